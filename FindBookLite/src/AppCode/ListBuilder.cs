/*
 * Sits between the screens and FindBookDAO. It copies query results into NotifyList data sources
 * for list boxes, adds and removes search-history and favourite entries, and caches book details
 * and introductions. One DAO is created per ListBuilder in the constructor and used for the
 * object's whole life. Close shuts that DAO's connection, so it belongs after the last other call.
 */
using System;
using System.Collections.Generic;
using FindBookLite;
using FindBookLite.ListBoxes;
using FindBookLiteLib.AppCode;
using FindBookLiteLib.ValueObject;
using System.Collections;
using FindBookLiteLib.DAO;

namespace FindBookLite.AppCode
{
    /// <summary>
    /// 建構 ListBox 的項目
    /// </summary>
    public class ListBuilder
    {

        /// <summary>
        /// Nothing in this class assigns this field; it holds whatever ListBuilder other code
        /// stores in it.
        /// </summary>
        public static ListBuilder Instance;

        /// <summary>
        /// Owned by this instance and released only through Close.
        /// </summary>
        private FindBookDAO FinBDAO;

        public ListBuilder()
        {
            FinBDAO = new FindBookDAO();
        }

        /// <summary>
        /// 取得搜尋紀錄 ListBox 的 DataSource
        /// </summary>
        /// <returns></returns>
        public NotifyList GetSearchHistoryViewList()
        {
            // The results are copied one by one into a NotifyList, because that is the type the
            // list boxes bind to as DataSource.
            IList<BookDetail> queryList = FinBDAO.querySearchHistoryList();
            NotifyList dataSource = new NotifyList();
            foreach (BookDetail vo in queryList)
            {
                dataSource.Add(vo);
            }

            return dataSource;
        }

        /// <summary>
        /// 創建搜尋紀錄
        /// </summary>
        /// <param name="ISBN"></param>
        /// <returns></returns>
        public Boolean CreateSearchHistoryView(String ISBN)
        {
            // Any exception from the insert is swallowed and reported only as false, so the caller
            // gets no details about the failure.
            try
            {
                FinBDAO.InsertSearchHistory(ISBN);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }

        }

        /// <summary>
        /// 刪除已經正在關注的書籍
        /// </summary>
        /// <param name="ISBN"></param>
        public void RemoveMyFaveBook(String ISBN)
        {
            // Unlike the add and create methods, exceptions here are not caught and reach the
            // caller.
            FinBDAO.DeleteMyFaveBook(ISBN);
        }
        /// <summary>
        /// 取得最愛好書 ListBox 的 DataSource
        /// </summary>
        /// <returns></returns>
        public NotifyList GetMyFavBookList()
        {
            IList<BookDetail> queryList = FinBDAO.queryMyFavBookList();
            NotifyList dataSource = new NotifyList();
            foreach (BookDetail vo in queryList)
            {
                dataSource.Add(vo);
            }

            return dataSource;
        }

        /// <summary>
        /// 加到關注的書籍 
        /// </summary>
        /// <param name="ISBN"></param>
        public Boolean AddMyFaveBookDetail(String ISBN)
        {
            try
            {
                FinBDAO.InsertMyFaveBookDetail(ISBN);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// 取得書籍的完整介紹
        /// </summary>
        /// <param name="ISBN"></param>
        /// <returns></returns>
        public String GetBookDetailBase(String ISBN)
        {
            String xmlString = String.Empty;

            #region 0.先檢查是否有已經快取的 FullIntroduction
            // Requires a stored BookDetail for this ISBN; a null result would throw on the next
            // line.
            BookDetail bookResp = FinBDAO.getBookDetail(ISBN);
            xmlString = bookResp.FullIntroduction;
            #endregion


            #region 1.沒有快取時重新取得
            // Only an empty string triggers a fetch. A null FullIntroduction is returned
            // unchanged.
            if (xmlString == "")
            {
                // The fetched text is written back so the next call is served from storage. If it
                // comes back empty, the next call fetches again.
                xmlString = FinBDAO.getBookDetailBase(ISBN);
                //取得介紹並且更新
                FinBDAO.updateBookDetailIntroduction(ISBN, xmlString);
            }
            #endregion


            bookResp = null;
            return xmlString;
        }

        /// <summary>
        /// 將 FullIntroduction 加到收藏書的資料集
        /// </summary>
        /// <param name="ISBN"></param>
        /// <param name="fullIntroduction"></param>
        public void UpdateBookDetailFullIntroduction(String ISBN, String fullIntroduction)
        {
            FinBDAO.updateBookDetailIntroduction(ISBN, fullIntroduction); 
        }

        /// <summary>
        /// 書籍資料尚未存在時寫入資料庫
        /// </summary>
        /// <param name="oBookVO"></param>
        public void CreateBookDetailToDB(BookDetail oBookVO)
        {
            //判斷是否已有
            if (FinBDAO.queryBookDetailCount(oBookVO.ISBN) == 0)
            {
                // Inserts only when no row with this ISBN exists, so repeated calls add no
                // duplicates and never update an existing record.
                FinBDAO.InsertBookDetail(oBookVO);
            }
        }
        
        /// <summary>
        /// 從資料庫取得書籍資料，超過一天的資料視為無效
        /// </summary>
        /// <param name="ISBN"></param>
        public BookDetail GetBookDetailByDB(String ISBN)
        {
            BookDetail oBookVO = FinBDAO.getBookDetailByDB(ISBN);
            if (oBookVO != null)
            {
                // A record expires one day after CreateDateTime; for example, one created Monday
                // at 10:00 counts as stale after Tuesday at 10:00. A stale record returns null,
                // the same as a missing one, so callers treat both as "fetch again".
                if (DateTime.Now > oBookVO.CreateDateTime.AddDays(1))
                {
                    return null;
                }
            }
            return oBookVO;
        }

        /// <summary>
        ///  取得資料以便將資料寫入
        /// </summary>
        /// <param name="ISBN"></param>
        /// <returns></returns>
        public BookDetail GetBookDetail(String ISBN)
        {
            // Unlike GetBookDetailByDB, this applies no age check.
            BookDetail oBookVO = FinBDAO.getBookDetail(ISBN);
            return oBookVO;
        }

        /// <summary>
        ///  讀取 66
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public NotifyList GetToday66List(int pageIndex)
        {
            // pageIndex is passed straight to the DAO, which chooses the page of items.
            IList<Book66Item> book66List = FinBDAO.getToday66List(pageIndex);
            NotifyList source = new NotifyList();
            foreach (object item in book66List)
            {
                source.Add(item);
            }
            return source;
        }
        
        /// <summary>
        /// 關閉資料庫連線
        /// </summary>
        public void Close()
        {
            // After this call the DAO's connection is closed.
            FinBDAO.CloseConn();
        }
    }
}
