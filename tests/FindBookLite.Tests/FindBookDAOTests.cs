/*
 * Exercises FindBookDAO against the tests' database. Books are stored first with TestData.Book;
 * then favourites, search history, a full book detail and today's list are written and read back,
 * and the order and contents of each read are checked. Inserts that must sort by time are kept
 * more than a second apart.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FindBookLiteLib;
using FindBookLiteLib.DAO;
using FindBookLiteLib.ValueObject;
using Xunit;

namespace FindBookLite.Tests
{
    /// <summary>
    /// The local cache, through FindBookDAO and the tests' own database.
    /// </summary>
    public class FindBookDAOTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so each test gets its own DAO.
        /// </summary>
        private readonly FindBookDAO dao = new FindBookDAO();

        public FindBookDAOTests()
        {
            // Runs before every test, so counts such as the three history rows start from an empty
            // database.
            TestData.ClearDatabase();
        }

        private void StoreBook(string isbn)
        {
            // The second argument of TestData.Book is the number of store prices. One is enough
            // here, since the favourite and history lists are only checked for books that are
            // stored.
            dao.InsertBookDetail(TestData.Book(isbn, 1));
        }

        private static string[] ISBNs(IList<BookDetail> books)
        {
            // Turns a list into its ISBNs, so order and content are checked in one assertion.
            return books.Select(b => b.ISBN).ToArray();
        }

        [Fact]
        public void Favourites_KeepOneCopyEach_NewestFirst_AndDeleteRemoves()
        {
            StoreBook("111");
            StoreBook("222");
            dao.InsertMyFaveBookDetail("111");
            // The repeated insert must not make a second entry: the expected list holds "111"
            // once.
            dao.InsertMyFaveBookDetail("111");
            // CreateDateTime has whole seconds.
            Thread.Sleep(1100);
            dao.InsertMyFaveBookDetail("222");

            Assert.Equal(new[] { "222", "111" }, ISBNs(dao.queryMyFavBookList()));

            // Deleting "222" leaves "111" in place.
            dao.DeleteMyFaveBook("222");
            Assert.Equal(new[] { "111" }, ISBNs(dao.queryMyFavBookList()));
        }

        [Fact]
        public void SearchHistory_NewestFirst_AtMostHistoryItemCount_OlderRowsPruned()
        {
            // The expected lists below assume three entries. Of books 1 to 4, the oldest, "1", is
            // dropped, and inserting "4" again keeps it on top without adding a row.
            Assert.Equal(3, Config.HistoryItemCount);
            foreach (string isbn in new[] { "1", "2", "3", "4" })
            {
                StoreBook(isbn);
                dao.InsertSearchHistory(isbn);
                Thread.Sleep(1100);
            }
            dao.InsertSearchHistory("4");

            Assert.Equal(new[] { "4", "3", "2" }, ISBNs(dao.querySearchHistoryList()));
            // Counting the table itself shows that older rows are deleted, not only left out of
            // the query.
            Assert.Equal(3, TestData.CountRows("tb_HistoryView"));

            // an entry whose book is no longer stored is left out
            dao.InsertSearchHistory("5");
            // "5" still takes one of the three places, so "2" falls out as well and only two
            // entries are shown.
            Assert.Equal(new[] { "4", "3" }, ISBNs(dao.querySearchHistoryList()));
        }

        [Fact]
        public void BookDetail_WithStorePrices_IsWrittenAndReadBack()
        {
            BookDetail book = TestData.Book("9789861234567", 3);
            // Set on its own, to check that it is written along with the rest of the detail.
            book.FullIntroduction = "Full introduction";
            dao.InsertBookDetail(book);

            BookDetail read = dao.getBookDetailByDB("9789861234567");
            Assert.True(read.IsExist);
            Assert.Equal(new[] { book.BookName, book.Author, book.Publisher, book.PublicDate, book.Price, book.Introduction, "Full introduction" },
                new[] { read.BookName, read.Author, read.Publisher, read.PublicDate, read.Price, read.Introduction, read.FullIntroduction });
            // Store i has price 250 + i and freight 30, so Store1 totals 251 + 30 = 281; only
            // Store0, the lowest total, is marked cheap.
            Assert.Equal(new[] { "Store0 250 30 280 True", "Store1 251 30 281 False", "Store2 252 30 282 False" },
                read.SupplyStoreList.Select(s => s.SupplyStore + " " + s.Price + " " + s.FreightageCost + " " + s.TotalPrice + " " + s.IsCheap).ToArray());
            // An unknown ISBN gives null, not a BookDetail with IsExist false.
            Assert.Null(dao.getBookDetailByDB("0000000000"));
        }

        [Fact]
        public void TodayList_IsWrittenAndReadBack_ForTheCurrentHour()
        {
            List<Book66Item> list = new List<Book66Item>();
            foreach (string isbn in new[] { "9861111111", "9862222222" })
            {
                Book66Item item = new Book66Item();
                item.ISBN = isbn;
                item.BookName = "Name " + isbn;
                item.Author = "Author";
                item.ImageURL = "http://example.invalid/" + isbn + ".jpg";
                item.Introduction = "...";
                item.StorePrice = "199";
                list.Add(item);
            }
            dao.InsertToday66Book(list);

            // The two items come back in the order they were inserted, with their fields intact.
            IList<Book66Item> read = dao.getToday66List(0);
            Assert.Equal(new[] { "9861111111", "9862222222" }, read.Select(b => b.ISBN).ToArray());
            Assert.Equal("Name 9862222222", read[1].BookName);
            Assert.Equal("199", read[1].StorePrice);
        }
    }
}
