/*
 * Supplies small book-cover images keyed by ISBN, backed by an in-memory BookImageCache and a
 * folder of "<ISBN>_s.jpg" files beside the application. CreateURLImageSmall narrows the requested
 * ISBNs to those with no file yet, asks the FindBookLite web service for their image bytes, and
 * saves each returned image to that folder as a JPEG. GetISBNImageFileSmall serves an image from
 * the memory cache, or loads the file and caches it, or falls back to the built-in default
 * picture. A cover therefore appears only once it has been downloaded.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Collections;
using FindBookLiteLib.WSFindBook;

namespace FindBookLiteLib.AppCode
{
    public class ImageUtil
    {
        /// <summary>
        /// 放置快取圖檔的資料夾名稱
        /// </summary>
        private const string ImgCacheTemp = "ImgCacheTemp";

        private static FindBookLiteService _wsService = null;
        
        /// <summary>
        /// Creates the service proxy on first use and reuses it afterwards; Config.WSURL is joined
        /// to the .asmx name with no separator added, so it has to end with one.
        /// </summary>
        private static FindBookLiteService FindBookService
        {
            get
            {
                if (_wsService == null)
                {
                    _wsService = new FindBookLiteService();
                    _wsService.Url = Config.WSURL + "FindBookLiteService.asmx";  
                }
                return _wsService;
            }
        }
        
        /// <summary>
        /// 應用程式目錄
        /// </summary>
        private static string mobileAppPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName);

        /// <summary>
        /// 預設貼圖
        /// </summary>
        private static Image demoEmpty = SysResource.DemoEmpty;

        /// <summary>
        /// 回傳快取中的相關書影(小)圖片物件，若無找到則回傳預設貼圖
        /// </summary>
        /// <param name="ISBN"></param>
        /// <returns></returns>
        public static Image GetISBNImageFileSmall(string ISBN)
        {
            // A cache hit returns the stored Image instance itself without touching the disk.
            if (BookImageCache.Contains(ISBN))
            {
                return BookImageCache.GetImage(ISBN);
            }

            //需使用相同的處理邏輯，若無找到暫存相關圖檔則回demoEmpty
            //由於target看不到第一次取得的圖檔，此處只好模擬相同載入動作

          string imgPath = mobileAppPath + @"\" + ImgCacheTemp + @"\" + ISBN + "_s.jpg";

            Image img = null;
            // When no file exists, the default picture is returned and nothing is cached, so later
            // calls check the disk again and pick up the file once it has been downloaded.
            if (File.Exists(imgPath) == true)  
            {
                try
                {
                    if (BookImageCache.Contains(ISBN) == true)
                    {
                        img = BookImageCache.GetImage(ISBN);
                    }
                    else
                    {   //在Paint EventHandler中進行Dispose() 三次會拋出MObjectDisposedException
                         img = MobileUtility.MobileImage.FromFile(imgPath);//需配合MobileUtility library
                         BookImageCache.Add(ISBN, img);//放進晝面資料快取
                    }
                }
                catch (Exception ex)
                {
                   ex.Message.ToString();
                   throw ex;
                }
            }
            else 
            { img = demoEmpty; }
            return img;
        }
        /// <summary>
        /// 傳入陣列，自本機ImgCacheTemp資料夾檢查是否存在該ISBN檔名之小圖，若無則下載轉存於ImgCacheTemp資料夾中
        /// </summary>
        /// <param name="ISBN"></param>
        public static void CreateURLImageSmall(string[] ISBN)
        {
            // Only ISBNs without a local file are requested, each once; with none left, the method
            // returns before creating the folder or calling the service.
            string[] updatedISBN = ReplaceISBN(ISBN);
            if (updatedISBN.Length == 0)
            {                 
                return;
            }
            string BaseImgFileName = mobileAppPath + @"\" + ImgCacheTemp + @"\";
            if (Directory.Exists(BaseImgFileName) == false)
            {
                Directory.CreateDirectory(BaseImgFileName);
            }
            //取得網路URL圖片之Byte陣列 傳回給迴圈呼叫CreateURLImageFileSmall
            object[] oImgStream = FindBookService.GetImageURL(updatedISBN);
            // The reply is a two-item array: element 0 is the ISBN list the service answered for,
            // and element 1 holds the matching image byte arrays, paired with it by index in the
            // loop below.
            updatedISBN = (string[])oImgStream[0];
            object[] arrImageStream = ((object[])oImgStream[1]);

            byte[] ImgOriginalFile = null;
            Image ImgNew = null;
            for (int loop = 0; loop < arrImageStream.Length; loop++)
            {
                ImgOriginalFile = (byte[])arrImageStream[loop];

                string ssSaveFile = mobileAppPath + @"\" + ImgCacheTemp + @"\" + updatedISBN[loop] + "_s.jpg";
                // Existing files are never overwritten, and a null byte entry is skipped, which
                // leaves that ISBN to the default picture.
                if (File.Exists(ssSaveFile) == false && ImgOriginalFile != null)
                {
                    ImgNew = MobileUtility.MobileImage.ByteConvertToImage(ImgOriginalFile);
                   
                    // The path is built with backslashes and converted to the platform separator
                    // only for the save.
                    ImgNew.Save(ssSaveFile.Replace('\\', Path.DirectorySeparatorChar), ImageFormat.Jpeg);
                    ImgNew.Dispose(); ImgNew = null;
                }
            }
            
            updatedISBN = null; oImgStream = null;arrImageStream=null;ImgOriginalFile=null;ImgNew=null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        /// <summary>
        /// 從ImgCacheTemp資料夾檢查是否存在ISBN_s.jpg檔名之檔案，若有則從範例集中排除，並去除重複的ISBN
        /// </summary>
        /// <param name="sISBNSource"></param>
        /// <returns></returns>
        private static string[] ReplaceISBN(string[] sISBNSource)
        {
            string ssSaveFile = string.Empty;
            ArrayList aNewISBN = new ArrayList();
            for (int loop = 0; loop < sISBNSource.Length; loop++)
            {
                // For example, input {"A","B","A"} where only B_s.jpg exists gives {"A"}: B is
                // dropped because its file exists, and the second A is dropped as a duplicate; the
                // array must not be null.
                ssSaveFile = mobileAppPath + @"\" + ImgCacheTemp + @"\" + sISBNSource[loop] + "_s.jpg";
                if (File.Exists(ssSaveFile) == false)
                {
                    if (aNewISBN.Contains(sISBNSource[loop]) == false)
                    {
                        aNewISBN.Add(sISBNSource[loop]);
                    }
                }
            }
            string[] sISBNTarget = new string[aNewISBN.Count];
            for (int loop = 0; loop < aNewISBN.Count; loop++)
            {
                sISBNTarget[loop] = aNewISBN[loop].ToString();
            }
            aNewISBN = null;
            return sISBNTarget;
        }
    }
}
