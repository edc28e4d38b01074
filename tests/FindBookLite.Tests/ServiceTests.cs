/*
 * Checks the library's web reads against the service that ServiceFixture starts for the "Service"
 * collection: today's list, a book's detail with its stores, the full introduction, and small
 * covers. The fixture is shared and injected, so one test can stop and restart it. Each test
 * starts from an emptied database, so rows stored by one test cannot answer another test's reads.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using FindBookLiteLib.AppCode;
using FindBookLiteLib.DAO;
using FindBookLiteLib.ValueObject;
using Xunit;

namespace FindBookLite.Tests
{
    /// <summary>
    /// The library's web paths, through FindBookDAO and ImageUtil against the service stand-in.
    /// </summary>
    [Collection("Service")]
    public class ServiceTests
    {
        /// <summary>
        /// The assertions below treat the first ISBN as having a detail, four stores and a cover,
        /// and the second as having none of these.
        /// </summary>
        public const string KnownISBN = "9789869000035";
        public const string UnknownISBN = "9789990000000";

        private readonly ServiceFixture service;

        public ServiceTests(ServiceFixture service)
        {
            this.service = service;
            // xUnit makes a new instance for every test, so the database is emptied before each
            // one.
            TestData.ClearDatabase();
        }

        [Fact]
        public void TodayList_ComesFromTheService_AndIsStoredForTheNextRead()
        {
            Book66Item[] fromService = new FindBookDAO().getToday66List(0).ToArray();
            Assert.Equal(7, fromService.Length);
            Book66Item cat = fromService.Single(b => b.ISBN == KnownISBN);
            Assert.Equal(new[] { "海邊的貓", "張小雨", "書香網 182", "..." }, new[] { cat.BookName, cat.Author, cat.StorePrice, cat.Introduction });

            // With the service stopped, the second read can only be answered from what the first
            // read stored. The finally restarts the service so later tests in the collection can
            // still reach it.
            service.Stop();
            try
            {
                Assert.Equal(fromService.Select(b => b.ISBN), new FindBookDAO().getToday66List(0).Select(b => b.ISBN));
            }
            finally
            {
                service.Start();
            }
        }

        [Fact]
        public void BookDetail_OfAKnownISBN_HasItsStores_AndAnUnknownISBNDoesNotExist()
        {
            FindBookDAO dao = new FindBookDAO();
            BookDetail book = dao.getBookDetail(KnownISBN);
            Assert.True(book.IsExist);
            Assert.Equal(new[] { "海邊的貓", "藍鯨童書", "2010/01/20", "260" }, new[] { book.BookName, book.Publisher, book.PublicDate, book.Price });
            // Each string is store, price, freight and total; in every row the total is price plus
            // freight, e.g. 172 + 40 = 212.
            Assert.Equal(new[] { "雲端書店 172 40 212", "書香網 182 0 182", "讀冊坊 180 30 210", "快遞書城 195 0 195" },
                book.SupplyStoreList.Select(s => s.SupplyStore + " " + s.Price + " " + s.FreightageCost + " " + s.TotalPrice));

            BookDetail unknown = dao.getBookDetail(UnknownISBN);
            Assert.False(unknown.IsExist);
            Assert.Empty(unknown.SupplyStoreList);
        }

        [Fact]
        public void FullIntroduction_ComesFromTheService()
        {
            Assert.StartsWith("一隻住在漁港的橘貓", new FindBookDAO().getBookDetailBase(KnownISBN));
        }

        [Fact]
        public void Covers_AreSavedForKnownISBNsOnly_AndTheRestGetThePlaceholder()
        {
            // ImageUtil's cache folder beside the library's assembly is deleted and the in-memory
            // cache is cleared, so the file check sees only what this call writes.
            string folder = Path.Combine(Path.GetDirectoryName(typeof(ImageUtil).Assembly.Location), "ImgCacheTemp");
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            BookImageCache.Clear();

            // The known ISBN is passed twice, yet exactly one file is expected, so a repeat must
            // not add a file, and the unknown ISBN must write none.
            ImageUtil.CreateURLImageSmall(new[] { KnownISBN, UnknownISBN, KnownISBN });

            Assert.Equal(new[] { KnownISBN + "_s.jpg" }, Directory.GetFiles(folder).Select(Path.GetFileName));
            Bitmap cover = (Bitmap)ImageUtil.GetISBNImageFileSmall(KnownISBN);
            Bitmap placeholder = (Bitmap)ImageUtil.GetISBNImageFileSmall(UnknownISBN);
            // Pixel (24, 10) tells the two images apart: it is white on the placeholder and not
            // white on the fetched cover.
            Assert.NotEqual(Color.White.ToArgb(), cover.GetPixel(24, 10).ToArgb());
            Assert.Equal(Color.White.ToArgb(), placeholder.GetPixel(24, 10).ToArgb());
        }
    }
}
