/*
 * Reads and writes book data by combining an ASMX web service with a local SQLite cache. Web calls
 * return byte arrays that ObjectBinaryFormate turns back into XML text, which is parsed into
 * BookDetail, StorePrice and Book66Item objects. Detail lookups and the Today 66 list read the
 * database first and fall back to the service; a cached detail older than one day is fetched
 * again. Favourites and search history are stored as ISBN rows whose details are then read from
 * tb_BookDetail. Every database method opens the per-thread connection when it is not open and
 * leaves it open until CloseConn is called.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FindBookLiteLib.ValueObject;
using FindBookLiteLib.WSFindBook;
using MobileUtility;
using System.Xml;
using System.Data;
using System.Data.SQLite;

namespace FindBookLiteLib.DAO
{
    public class FindBookDAO
    {
        /// <summary>
        /// One service proxy is shared by every instance and thread, and its Url is fixed on first
        /// use, so a later change to WSURL is not seen. The WSURL setting must end with a path
        /// separator, because the .asmx name is appended to it directly.
        /// </summary>
        private static FindBookLiteService _wsService = null;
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

        #region ----- 建構子 -----

        /// <summary>
        /// Closes only the calling thread's connection, which every instance on that thread shares.
        /// The connection object is kept, and the next database method opens it again.
        /// </summary>
        public void CloseConn()
        { 
            if(conn != null)
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close(); // 關閉資料庫連線
                } 
            }
        }


        #endregion

        #region ----- 公用屬性 -----

        /// <summary>
        /// 資料庫連線物件, one for each thread: the list workers use the database beside the UI thread.
        /// </summary> 
        [ThreadStatic]
        private static IDbConnection sqlConn;
        /// <summary>
        /// Although this is an instance property, its backing field is static per thread. Every
        /// FindBookDAO on one thread therefore uses the same connection, which is created on first
        /// use and never replaced.
        /// </summary>
        private IDbConnection conn
        {
            get
            {
                if (sqlConn==null)
                {
                     
                    string sConnType = Config.SqlitConn; //取得Sqlit連接字串               
                    // The connection string is read when a thread first touches conn, so a later
                    // change to the SqlitConn setting only reaches threads that have not used the
                    // database yet.
                    sqlConn = new SQLiteConnection(sConnType); 
 
                }
                return sqlConn;
            }
        }

        /// <summary>
        /// 加入SQL參數
        /// </summary>
        private static void AddParameter(IDbCommand oCmd, string name, object value)
        {
            IDbDataParameter oParam = oCmd.CreateParameter();
            oParam.ParameterName = name;
            // Null becomes an empty string, so columns written through this helper hold an empty
            // string rather than NULL, which keeps the GetString reads in this class from meeting
            // NULL in those rows.
            oParam.Value = value ?? string.Empty;
            oCmd.Parameters.Add(oParam);
        }

        #endregion

     
        

        #region ----- 圖像辨認CARD -----
        /// <summary>
        /// Returns the deserialized service text unchanged. Unlike getBookDetailWebCall there is no
        /// catch here, so a network error, or an InvalidCastException when the result is not a
        /// string, reaches the caller.
        /// </summary>
        public string getBookDetailBase(string ISBN)
        {
            byte[] oByte = FindBookService.GetBookDetailBaseBinary(ISBN);
            string strResult = (string)ObjectBinaryFormate.ChangeBytesToObject(oByte);
            return strResult; 
        }
        #endregion

        #region ----- 圖像辨認CARD -----

        /// <summary>
        /// Reads only the local cache and returns null when the ISBN has no tb_BookDetail row.
        /// </summary>
        public BookDetail getBookDetailByDB(string ISBN)
        {           
            BookDetail oBook = queryBookDetailByDB(ISBN);
            
            return oBook;
        }

        /// <summary>
        /// Cache-first lookup: a cached entry is used while it is younger than one day; otherwise
        /// the service is asked again, and with no cached entry the service is asked directly.
        /// Objects fetched from the web get CreateDateTime set to now in memory only, and nothing
        /// is inserted by this method.
        /// </summary>
        public BookDetail getBookDetail(string ISBN)
        {
            BookDetail oBook = queryBookDetailByDB(ISBN);
            if(oBook!=null)
            {
                //比對今日+1 天要重新取得
                if (DateTime.Now > oBook.CreateDateTime.AddDays(1))
                {
                    oBook = getBookDetailWebCall(ISBN);
                    // If the refetch fails, the method returns null, and because the delete below
                    // comes after this check, the stale cached rows are kept.
                    if (oBook == null)
                    {
                        return null;
                    }
                    oBook.CreateDateTime = DateTime.Now;
                    // Removes the cached detail and store-price rows for the ISBN that the service
                    // reported.
                    DeleteBookDetail(oBook.ISBN);
                }
            }

            if (oBook == null)
            {
                oBook = getBookDetailWebCall(ISBN);
                if (oBook == null)
                {
                    return null;
                }
                oBook.CreateDateTime = DateTime.Now;               
            }

            
             
            return oBook; 
        }


        /// <summary>
        /// 讀取XML可以允許空值
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="xmlKey"></param>
        /// <returns></returns>
        private string getXmlFieldValue(XmlDocument xmlDoc, string xmlKey)
        {
            // SelectSingleNode works relative to the document element. An empty element such as
            // <Author/> gives string.Empty, while a missing element makes SelectSingleNode return
            // null so the FirstChild access throws; getBookDetailWebCall catches that and returns
            // null.
            if (xmlDoc.DocumentElement.SelectSingleNode(xmlKey).FirstChild == null)
            {
                return string.Empty;
            }
            else
            {
                return xmlDoc.DocumentElement.SelectSingleNode(xmlKey).FirstChild.Value;
            }
        }

        /// <summary>
        /// Fetches one book from the service, parses the XML and returns a BookDetail with its
        /// store prices, or null on any exception. GC.Collect runs after every call, whether it
        /// succeeded or not.
        /// </summary>
        private BookDetail getBookDetailWebCall(string ISBN)
        {
            try
            {
                //asmx binary call
                byte[] oByte = FindBookService.GetBookDetailBinary(ISBN);
                // The byte array is deserialized back to a string before parsing; a result of any
                // other type fails the cast and ends in the catch.
                string strResult = (string)ObjectBinaryFormate.ChangeBytesToObject(oByte);
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver set, the parser does not fetch external DTDs or entities named
                // in the returned XML.
                xmlDoc.XmlResolver = null;
                xmlDoc.LoadXml(strResult);
                XmlNodeList nlBooklist = xmlDoc.DocumentElement.SelectNodes("Cotent");
                BookDetail oBookVO = new BookDetail();
                // Text fields go through getXmlFieldValue, so an empty element becomes an empty
                // string instead of an error.
                oBookVO.Author = getXmlFieldValue(xmlDoc, "Cotent/Author");
                oBookVO.BookName = getXmlFieldValue(xmlDoc, "Cotent/BookName");
                oBookVO.ISBN = getXmlFieldValue(xmlDoc, "Cotent/ISBN");
                oBookVO.Price = getXmlFieldValue(xmlDoc, "Cotent/Price");
                oBookVO.PublicDate = getXmlFieldValue(xmlDoc, "Cotent/PublicDate");
                oBookVO.Publisher = getXmlFieldValue(xmlDoc, "Cotent/Publisher");
                // IsExist is required: bool.Parse accepts only true or false in any letter case,
                // so a missing, empty or other value throws and the whole lookup yields null.
                oBookVO.IsExist = bool.Parse(xmlDoc.DocumentElement.SelectSingleNode("Cotent/IsExist").FirstChild.Value);

              

                // Store prices are the Cotent children of Cotent/SupplyStoreList. Each one needs
                // all four child elements with text, because an absent or empty one throws and
                // discards the whole result.
                nlBooklist = xmlDoc.DocumentElement.SelectNodes("Cotent/SupplyStoreList/Cotent");
                StorePrice oStorePrice = null;
                // The list is sized to the node count, and zero store elements give an empty list,
                // not null.
                IList<StorePrice> SupplyStoreList = new List<StorePrice>(nlBooklist.Count);
                for (int i = 0; i < nlBooklist.Count; i++)
                {
                    oStorePrice = new StorePrice();
                    oStorePrice.FreightageCost = nlBooklist[i]["FreightageCost"].FirstChild.Value;
                    oStorePrice.Price = nlBooklist[i]["Price"].FirstChild.Value;
                    oStorePrice.SupplyStore = nlBooklist[i]["SupplyStore"].FirstChild.Value;
                    oStorePrice.TotalPrice = nlBooklist[i]["TotalPrice"].FirstChild.Value;

                    SupplyStoreList.Add(oStorePrice);
                }

                oBookVO.SupplyStoreList = SupplyStoreList;
                
                nlBooklist = null;
                xmlDoc = null;
                return oBookVO;
                
            }
            catch (System.Exception e)
            {
                return null;
            }
            finally
            {
                GC.Collect();
            }
        }


        #endregion

        #region ----- Today 66 -----
        /// <summary>
        /// Fetches one page of the Today 66 list, stores it in tb_today66book and returns it. On
        /// any failure in the fetch, the parse or the insert, it returns the database rows for
        /// sToday instead.
        /// </summary>
        private IList<Book66Item> getToday66ListWebCall(string sToday, int pageIndex)
        {
            IList<Book66Item> oItemReList=null;
            XmlDocument myXml = null;
            XmlNodeList nlBooklist = null;
            Book66Item oBookItem = null;
            
            try
            {
                oItemReList = new List<Book66Item>();

                //asmx binary call
                byte[] oByte = FindBookService.GetToday66ListBinary(sToday, pageIndex);
                // Same byte-to-string step as the detail call; here the XML root holds one Cotent
                // element per book.
                string strResult = (string)ObjectBinaryFormate.ChangeBytesToObject(oByte);
                myXml = new XmlDocument();
                myXml.XmlResolver = null;
                myXml.LoadXml(strResult);
        
                nlBooklist = myXml.DocumentElement.SelectNodes("Cotent");
               
                for (int i = 0; i < nlBooklist.Count; i++)
                {
                    oBookItem = new Book66Item();

                    // Every listed element must exist and hold text; one missing value throws and
                    // switches to the database fallback.
                    oBookItem.ImageURL = nlBooklist[i]["ImageURL"].FirstChild.Value;
                    oBookItem.ISBN = nlBooklist[i]["ISBN"].FirstChild.Value;
                    oBookItem.BookName = nlBooklist[i]["BookName"].FirstChild.Value;
                    oBookItem.StorePrice = nlBooklist[i]["StorePrice"].FirstChild.Value;
                    oBookItem.Author = nlBooklist[i]["Author"].FirstChild.Value;
                    oBookItem.Introduction = nlBooklist[i]["Introduction"].FirstChild.Value;

                    oItemReList.Add(oBookItem);
                }

                //資料重建
                InsertToday66Book(oItemReList);

                // The returned list has already been written to the database, so a later call in
                // the same hour reads these rows back instead of calling the service.
                return oItemReList; 
            }
            catch (System.Exception e)
            {
                // When called from getToday66List, this batch was just found empty, so the
                // fallback returns an empty list unless some rows of the batch were written before
                // the failure.
                return queryToday66ListByDB(sToday);
            }
            finally
            {
                // Setting oItemReList to null here does not change the list already chosen for
                // return.
                myXml = null;
                nlBooklist = null;
                oBookItem = null;
                oItemReList = null;
            }
        }

        /// <summary>
        /// Reads the cached Today 66 rows for the current clock hour only. pageIndex is not used,
        /// and an empty list comes back when that hour has no batch.
        /// </summary>
        public IList<Book66Item> getToday66ListByDB(int pageIndex)
        {
            //取得年月日時 2010123114
            string sToday = System.DateTime.Now.ToString("yyyyMMddHH");
            IList<Book66Item> oItemReList = queryToday66ListByDB(sToday);
            return oItemReList;
        }


        /// <summary>
        /// 取得Today66清單(如果超過時間範圍回取WEB資料)
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public IList<Book66Item> getToday66List(int pageIndex)
        {
            //取得年月日時 2010123114
            string sToday = System.DateTime.Now.ToString("yyyyMMddHH");
            // The cache key is the current hour, so the first call in each hour goes to the
            // service and later calls in that hour read the database. The database path returns
            // every row of the batch, whatever pageIndex is.
            IList<Book66Item> oItemReList = queryToday66ListByDB(sToday);
            if (oItemReList.Count == 0)
            {
                oItemReList = getToday66ListWebCall(sToday, pageIndex);
            }
            
            return oItemReList;

           
        }


        /// <summary>
        /// 讀取DB Today 66 Book
        /// </summary>
        /// <param name="pk"></param>
        /// <returns></returns>
        private IList<Book66Item> queryToday66ListByDB(string pk)
        {
            // Returns the rows whose BatchNumber equals pk, in no set order, or an empty list;
            // database errors are rethrown to the caller.
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd = null;
            IDataReader rdrSource = null;

            IList<Book66Item> oItemReList = new List<Book66Item>();
            Book66Item oItemReVo = null;
            try
            {
                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();
                }


                #region ----- 取得BOOKDETAIL DATA -----

                // On a fresh builder this Remove changes nothing; the same clear-then-append
                // pattern lets methods that run several statements reuse one builder.
                oSQLBuilder.Remove(0, oSQLBuilder.Length);

                oSQLBuilder.Append(" Select BatchNumber,ImageURL,ISBN,BookName,Author,Introduction,StorePrice from tb_today66book ");
                oSQLBuilder.Append(" Where BatchNumber = @BatchNumber ");

                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@BatchNumber", pk);
                rdrSource = oCmd.ExecuteReader();
                //若有主藏DATA 塞DATA至VOB.
                while (rdrSource.Read())
                {
                    oItemReVo = new Book66Item();

                    // Column 0 is BatchNumber and is skipped; indexes 1 to 6 must follow the
                    // column order of the SELECT above.
                    oItemReVo.ImageURL = rdrSource.GetString(1);
                    oItemReVo.ISBN = rdrSource.GetString(2);
                    oItemReVo.BookName = rdrSource.GetString(3);
                    oItemReVo.Author = rdrSource.GetString(4);
                    oItemReVo.Introduction = rdrSource.GetString(5);
                    oItemReVo.StorePrice = rdrSource.GetString(6);


                    oItemReList.Add(oItemReVo); 
                }

                rdrSource.Close();              
                #endregion


                return oItemReList; 
            }            
            catch (Exception err)
            {
                throw err;  
            }
            finally
            {
                #region ----- 物件處理 -----
                // The reader is closed and disposed here only when an exception left it open,
                // since the normal path has already closed it.
                if (rdrSource != null)
                {
                    if (!rdrSource.IsClosed)
                    {
                        rdrSource.Close();
                        rdrSource.Dispose();
                        rdrSource = null;
                    }
                } 
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }


                oSQLBuilder = null;
             
                #endregion
            }
        }


   

        /// <summary>
        /// Inserts each item as its own row, with one command per item and no transaction, so a
        /// failure partway through leaves the earlier rows in place. The BatchNumber is taken from
        /// the clock here rather than passed in.
        /// </summary>
        public void InsertToday66Book(IList<Book66Item> listSource)
        {         

            #region ---- 變數宣告 ----
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd=null;
            //取得年月日時 2010123114
            string sToday = System.DateTime.Now.ToString("yyyyMMddHH");
            #endregion

            try
            {

                #region ----- Insert  ----- 
                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();                     
                }              
                
              

                //新增 列
                for (int i=0; i<listSource.Count;i++)
                {
                    // The "s" format is sortable, for example 2010-12-31T14:05:09, and every
                    // insert in this class stores timestamps this way.
                    string strNow = System.DateTime.Now.ToString("s");
                    //新增 列
                    oSQLBuilder.Remove(0, oSQLBuilder.Length);
                    oSQLBuilder.Append(" INSERT INTO tb_today66book ");
                    oSQLBuilder.Append(" (BatchNumber,ImageURL,ISBN,BookName,Author,Introduction,StorePrice,CreateDateTime) ");
                    oSQLBuilder.Append(" VALUES ( ");
                    oSQLBuilder.Append(" @BatchNumber ");
                    oSQLBuilder.Append(" ,@ImageURL ");
                    oSQLBuilder.Append(" ,@ISBN ");
                    oSQLBuilder.Append(" ,@BookName ");
                    oSQLBuilder.Append(" ,@Author ");
                    oSQLBuilder.Append(" ,@Introduction ");
                    oSQLBuilder.Append(" ,@StorePrice ");
                    oSQLBuilder.Append(" ,@CreateDateTime ");
                    oSQLBuilder.Append(" ); ");
 
                    // A new command is built for each item and disposed after it runs; the finally
                    // block disposes whichever command is current, which covers a throw from
                    // ExecuteNonQuery.
                    oCmd = new SQLiteCommand();
                    oCmd.Connection = conn;
                    oCmd.CommandType = CommandType.Text;
                    oCmd.CommandText = oSQLBuilder.ToString();
                    // All items share one BatchNumber, the hour computed at the start of the
                    // method, even if the loop runs past the end of that hour.
                    AddParameter(oCmd, "@BatchNumber", sToday);
                    AddParameter(oCmd, "@ImageURL", listSource[i].ImageURL);
                    AddParameter(oCmd, "@ISBN", listSource[i].ISBN);
                    AddParameter(oCmd, "@BookName", listSource[i].BookName);
                    AddParameter(oCmd, "@Author", listSource[i].Author);
                    AddParameter(oCmd, "@Introduction", listSource[i].Introduction);
                    AddParameter(oCmd, "@StorePrice", listSource[i].StorePrice);
                    AddParameter(oCmd, "@CreateDateTime", strNow);
                    oCmd.ExecuteNonQuery(); 
                    oCmd.Dispose();
                }
               
                #endregion               

            }
            catch (Exception err)
            { 
                throw err;
            } 
            finally
            {
                #region ----- 物件處理 -----  
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }
                oSQLBuilder = null; 
                #endregion
            }
       
        }
        #endregion

        #region ----- 圖像辨認查詢BOOK DB -----       

        /// <summary>
        /// Loads a cached book from tb_BookDetail and its store prices from tb_BookStorePrice. When
        /// no detail row exists it returns null without reading prices, and errors are rethrown.
        /// </summary>
        private BookDetail queryBookDetailByDB(string ISBN)
        {
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd = null;
            IDataReader rdrSource = null;

            IList<StorePrice> oStorePriceList = new List<StorePrice>(); 
            BookDetail oBookVO = null;
            StorePrice oStorePriceVO = null;
            try
            {
                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();
                }


                #region ----- 取得BOOKDETAIL DATA -----

                oSQLBuilder.Remove(0, oSQLBuilder.Length);

                oSQLBuilder.Append(" Select ");
                oSQLBuilder.Append(" ISBN,BookName,Introduction, ");
                oSQLBuilder.Append(" Price,PublicDate,Author, ");
                oSQLBuilder.Append(" CreateDateTime,Publisher,IntroductionFull ");
                oSQLBuilder.Append("  from tb_BookDetail ");
                oSQLBuilder.Append(" Where ISBN = @ISBN ");

                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@ISBN", ISBN);
                rdrSource = oCmd.ExecuteReader();
                //若有主藏DATA 塞DATA至VOB.
                while (rdrSource.Read())
                {
                    // If more than one row matches, each one replaces the previous object, so the
                    // last row wins; IsExist is true for anything found in the cache.
                    oBookVO = new BookDetail();
                    oBookVO.ISBN = rdrSource.GetString(0);
                    oBookVO.BookName = rdrSource.GetString(1);
                    oBookVO.Introduction = rdrSource.GetString(2);
                    oBookVO.Price = rdrSource.GetString(3);
                    oBookVO.PublicDate = rdrSource.GetString(4);
                    oBookVO.Author = rdrSource.GetString(5);
                    // CreateDateTime is read as a date; getBookDetail compares it with the current
                    // time to decide whether to refetch.
                    oBookVO.CreateDateTime = rdrSource.GetDateTime(6);
                    oBookVO.Publisher = rdrSource.GetString(7);
                    oBookVO.FullIntroduction = rdrSource.GetString(8);
                    oBookVO.IsExist = true;
                }

                rdrSource.Close();

                if (oBookVO == null)
                {
                    // Returning here skips the price query, so price rows that have no detail row
                    // are never read.
                    return null; 
                }
                #endregion

                #region ----- 取得通路價格DATA -----
                oSQLBuilder.Remove(0, oSQLBuilder.Length);
                oSQLBuilder.Append(" Select ");
                oSQLBuilder.Append(" SupplyStore,Price,TotalPrice,FreightageCost,IsCheap ");
                oSQLBuilder.Append(" from tb_BookStorePrice ");
                oSQLBuilder.Append(" Where ISBN = @ISBN ");


                // The first command is disposed, and a new one is built for the price query with
                // the same @ISBN value.
                oCmd.Dispose();
                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@ISBN", ISBN);
                rdrSource = oCmd.ExecuteReader();

                //若有主藏DATA 塞DATA至VOB.
                while (rdrSource.Read())
                {
                    oStorePriceVO = new StorePrice();
                    oStorePriceVO.SupplyStore = rdrSource.GetString(0);
                    oStorePriceVO.Price = rdrSource.GetString(1);
                    oStorePriceVO.TotalPrice = rdrSource.GetString(2);
                    oStorePriceVO.FreightageCost = rdrSource.GetString(3);
                    // InsertBookDetail stores IsCheap as 1 or 0, and any non-zero value reads back
                    // as true.
                    oStorePriceVO.IsCheap =  rdrSource.GetInt16(4)==0?false:true; 

                    oStorePriceList.Add(oStorePriceVO); 
                }

                rdrSource.Close();

                
                #endregion

                // A book with no price rows gets an empty list, not null.
                oBookVO.SupplyStoreList = oStorePriceList; 


                return oBookVO; 
            }
            catch (Exception err)
            {
                throw err;  
            }
            finally
            {
                #region ----- 物件處理 -----
                if (rdrSource != null)
                {
                    if (!rdrSource.IsClosed)
                    {
                        rdrSource.Close();
                        rdrSource.Dispose();
                        rdrSource = null;
                    }
                } 
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }


                oSQLBuilder = null;
                oStorePriceVO = null;               
                #endregion
            }
        }

        /// <summary>
        /// 讀取資料庫ISBN CARD
        /// </summary>
        /// <param name="ISBN"></param>
        /// <returns></returns>
        public int queryBookDetailCount(string ISBN)
        {

            #region ----- 變數宣告 -----
            // Counts the cached detail rows for the ISBN, which is normally 0 or 1 because
            // InsertBookDetail deletes before it inserts.
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd = null;
            #endregion

            try
            {

                #region ----- Select -----


                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();
                }

                oSQLBuilder.Remove(0, oSQLBuilder.Length);
                oSQLBuilder.Append(" Select Count(*) from tb_BookDetail ");
                oSQLBuilder.Append(" Where ISBN = @ISBN ");

                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@ISBN", ISBN);
              

                // Convert.ToInt16 throws OverflowException for counts above 32767; the result is
                // widened back to int.
                int iResult = Convert.ToInt16(oCmd.ExecuteScalar());

                return iResult;

                #endregion


                



            }

            catch (Exception err)
            {
                //處理HANDLE ERROR
                throw err;
            }
            finally
            {
                #region ----- 物件處理 -----  
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }
                oSQLBuilder = null;
                #endregion
            }
        }

        /// <summary>
        /// 刪除ISBN
        /// </summary>
        /// <param name="ISBN"></param>
        private void DeleteBookDetail(string ISBN)
        {          
            #region ---- 變數宣告 ----
            // Both DELETE statements run in one command and share its one @ISBN parameter,
            // removing the book's detail and price rows; an ISBN that is not cached deletes
            // nothing.
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd=null; 
            #endregion

            try
            {

                #region ----- Delete Book detail -----
                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();                     
                }

                //刪除原本列
                oSQLBuilder.Remove(0, oSQLBuilder.Length);
                oSQLBuilder.Append(" Delete from  tb_BookDetail Where ISBN = @ISBN; ");
                oSQLBuilder.Append(" Delete from  tb_BookStorePrice Where ISBN = @ISBN; ");
                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@ISBN", ISBN);
                oCmd.ExecuteNonQuery();
 

                #endregion

            }
            catch (Exception err) 
            {
                throw err;
            } 
            finally
            {
                #region ----- 物件處理 -----  
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }
                oSQLBuilder = null; 
                #endregion
            }
        }


        /// <summary>
        /// Replaces the cached copy of a book. The old detail and price rows are deleted first so
        /// duplicates do not build up, then the detail row and one row per store price are written
        /// without a transaction.
        /// </summary>
        public void InsertBookDetail(BookDetail oBookVO)
        {
           

            #region ---- 變數宣告 ----
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd=null; 
            #endregion

            try
            {

                #region ----- Insert Book detail -----
                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();                     
                }
                //資料刪除
                DeleteBookDetail(oBookVO.ISBN);
                // One timestamp is shared by the detail row and its price rows, and it is the
                // value getBookDetail later checks for the one-day age.
                string strNow = System.DateTime.Now.ToString("s");
                //新增 Book detail 列
                oSQLBuilder.Remove(0, oSQLBuilder.Length);
                oSQLBuilder.Append(" INSERT INTO tb_BookDetail ");
                oSQLBuilder.Append(" (ISBN,BookName,Introduction,Price,PublicDate,CreateDateTime,Author,Publisher,IntroductionFull) ");
                oSQLBuilder.Append(" VALUES ( ");
                oSQLBuilder.Append(" @ISBN ");
                oSQLBuilder.Append(" ,@BookName ");
                oSQLBuilder.Append(" ,@Introduction ");
                oSQLBuilder.Append(" ,@Price ");
                oSQLBuilder.Append(" ,@PublicDate ");
                oSQLBuilder.Append(" ,@CreateDateTime ");
                oSQLBuilder.Append(" ,@Author ");
                oSQLBuilder.Append(" ,@Publisher ");
                oSQLBuilder.Append(" ,@IntroductionFull ");
                oSQLBuilder.Append(" ); ");

                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@ISBN", oBookVO.ISBN);
                AddParameter(oCmd, "@BookName", oBookVO.BookName);
                AddParameter(oCmd, "@Introduction", oBookVO.Introduction);
                AddParameter(oCmd, "@Price", oBookVO.Price);
                AddParameter(oCmd, "@PublicDate", oBookVO.PublicDate);
                AddParameter(oCmd, "@CreateDateTime", strNow);
                AddParameter(oCmd, "@Author", oBookVO.Author);
                AddParameter(oCmd, "@Publisher", oBookVO.Publisher);
                AddParameter(oCmd, "@IntroductionFull", oBookVO.FullIntroduction);
                // SupplyStoreList must not be null: the loop below reads its Count only after the
                // detail row is written, so a null list throws and leaves a detail row with no
                // prices.
                oCmd.ExecuteNonQuery();

                //新增BookDetail通路市集價格資料
                for (int i = 0; i < oBookVO.SupplyStoreList.Count; i++)
                {
                    //新增 列
                    oSQLBuilder.Remove(0, oSQLBuilder.Length);
                    oSQLBuilder.Append(" INSERT INTO tb_BookStorePrice ");
                    oSQLBuilder.Append(" (ISBN,SupplyStore,Price,TotalPrice,FreightageCost,IsCheap,CreateDateTime) ");
                    oSQLBuilder.Append(" VALUES ( ");
                    oSQLBuilder.Append(" @ISBN ");
                    oSQLBuilder.Append(" ,@SupplyStore ");
                    oSQLBuilder.Append(" ,@Price ");
                    oSQLBuilder.Append(" ,@TotalPrice ");
                    oSQLBuilder.Append(" ,@FreightageCost ");
                    oSQLBuilder.Append(" ,@IsCheap ");
                    oSQLBuilder.Append(" ,@CreateDateTime ");
                    oSQLBuilder.Append(" ); ");

                    // The previous command, which on the first pass is the detail insert, is
                    // disposed before each new price insert.
                    oCmd.Dispose();
                    oCmd = new SQLiteCommand();
                    oCmd.Connection = conn;
                    oCmd.CommandType = CommandType.Text;
                    oCmd.CommandText = oSQLBuilder.ToString();
                    AddParameter(oCmd, "@ISBN", oBookVO.ISBN);
                    AddParameter(oCmd, "@SupplyStore", oBookVO.SupplyStoreList[i].SupplyStore);
                    AddParameter(oCmd, "@Price", oBookVO.SupplyStoreList[i].Price);
                    AddParameter(oCmd, "@TotalPrice", oBookVO.SupplyStoreList[i].TotalPrice);
                    AddParameter(oCmd, "@FreightageCost", oBookVO.SupplyStoreList[i].FreightageCost);
                    // Stored as the text "1" or "0", which queryBookDetailByDB reads back with
                    // GetInt16.
                    AddParameter(oCmd, "@IsCheap", oBookVO.SupplyStoreList[i].IsCheap ? "1" : "0");
                    AddParameter(oCmd, "@CreateDateTime", strNow);
                    oCmd.ExecuteNonQuery();
                }
                           

                #endregion




            }
            catch (Exception err)
            {
                //處理HANDLE ERROR
                throw err;
            } 
            finally
            {
                #region ----- 物件處理 -----  
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }
                oSQLBuilder = null; 
                #endregion
            }
        }


        /// <summary>
        /// 更新圖書詳細說明NEW
        /// </summary>
        /// <param name="ISBN"></param>
        /// <param name="fullIntroduction"></param>
        public void updateBookDetailIntroduction(string ISBN,string fullIntroduction)
        {

            #region ---- 變數宣告 ----
            // Changes only IntroductionFull; an ISBN with no cached row matches nothing and causes
            // no error.
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd = null;
            #endregion

            try
            {

                #region ----- Update Book detailIntroduction -----
                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();
                }
 
                string strNow = System.DateTime.Now.ToString("s");
                oSQLBuilder.Remove(0, oSQLBuilder.Length);
                // CreateDateTime is not touched, so updating the introduction does not reset the
                // one-day age that getBookDetail uses.
                oSQLBuilder.Append(" Update tb_BookDetail ");
                oSQLBuilder.Append(" Set IntroductionFull = @IntroductionFull ");
                oSQLBuilder.Append(" Where ISBN = @ISBN ");


                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@IntroductionFull", fullIntroduction);
                AddParameter(oCmd, "@ISBN", ISBN);
                oCmd.ExecuteNonQuery(); 
 
                #endregion




            }
            catch (Exception err)
            {
                //處理HANDLE ERROR
                throw err;
            }
            finally
            {
                #region ----- 物件處理 -----  
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }
                oSQLBuilder = null;
                #endregion
            }
        }
         

        #endregion  

        #region ----- 我的最愛BOOK detail -----
        /// <summary>
        /// 新增收藏文件夾Book
        /// </summary>
        /// <param name="ISBN"></param>
        public void InsertMyFaveBookDetail(string ISBN)
        {
           

            #region ---- 變數宣告 ----
            // Adds the ISBN to favourites only once: an existing row makes the method return
            // before inserting, and the finally block still disposes the count command.
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd=null; 
            #endregion

            try
            {

                #region ----- Insert  -----
                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();                     
                }

                oSQLBuilder.Remove(0, oSQLBuilder.Length);
                // The check is a count query followed by a separate insert with no transaction, so
                // the no-duplicate rule holds only for rows added through this method.
                oSQLBuilder.Append(" Select Count(*) from tb_MyFaveBook Where ISBN = @ISBN ");

                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@ISBN", ISBN);


                int iResult = Convert.ToInt16(oCmd.ExecuteScalar());
                //已存在終止
                if (iResult > 0)
                {
                    return;
                }
                
                string strNow = System.DateTime.Now.ToString("s");
                //新增 列
                oSQLBuilder.Remove(0, oSQLBuilder.Length);
                oSQLBuilder.Append(" INSERT INTO tb_MyFaveBook ");
                oSQLBuilder.Append(" (ISBN,CreateDateTime) ");
                oSQLBuilder.Append(" VALUES ( ");
                oSQLBuilder.Append(" @ISBN ");
                oSQLBuilder.Append(" ,@CreateDateTime ");
                oSQLBuilder.Append(" ); ");

                oCmd.Dispose();
                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@ISBN", ISBN);
                AddParameter(oCmd, "@CreateDateTime", strNow);
                oCmd.ExecuteNonQuery();

               

                #endregion




            }
            catch (Exception err)
            {
                //處理HANDLE ERROR
                throw err;
            }
            finally
            {
                #region ----- 物件處理 -----  
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }
                oSQLBuilder = null; 
                #endregion
            }
        }

        /// <summary>
        /// 刪除收藏文件夾Book
        /// </summary>
        /// <param name="ISBN"></param>
        public void DeleteMyFaveBook(string ISBN)
        {
         

            #region ---- 變數宣告 ----
            // Deletes every favourite row for the ISBN; an ISBN that is not there is a no-op.
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd=null; 
            #endregion

            try
            {

                #region ----- Delete  -----
                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();                     
                }

                string strNow = System.DateTime.Now.ToString("s");
                //刪除原本列
                oSQLBuilder.Remove(0, oSQLBuilder.Length);
                oSQLBuilder.Append(" Delete from  tb_MyFaveBook Where ISBN = @ISBN ");

                
                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@ISBN", ISBN);
                oCmd.ExecuteNonQuery(); 

                #endregion




            }
            catch (Exception err)
            {
                //處理HANDLE ERROR
                throw err;
            }
            finally
            {
                #region ----- 物件處理 -----  
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }
                oSQLBuilder = null; 
                #endregion
            }
        }



        /// <summary>
        /// 讀取我的最愛
        /// </summary>
        /// <returns></returns>
        public IList<BookDetail> queryMyFavBookList()
        {

            #region ----- 變數宣告 -----
            // Returns favourites newest first, loading each detail with queryBookDetailByDB while
            // this reader is still open on the same connection.
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd = null;
            IDataReader rdrSource = null;

            IList<BookDetail> oVoListSource = new List<BookDetail>();
            BookDetail oBookVO = null;
            #endregion

            try
            {

                #region ----- Select -----


                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();
                }

                oSQLBuilder.Remove(0, oSQLBuilder.Length);

                // Newest favourites come first because CreateDateTime holds the sortable "s" text
                // written at insert time.
                oSQLBuilder.Append(" Select ISBN from tb_MyFaveBook Order By CreateDateTime Desc");               


                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                rdrSource = oCmd.ExecuteReader();


                //若有主藏DATA 塞DATA至VOB.
                while (rdrSource.Read())
                {
                    // An ISBN with no tb_BookDetail row gets null from queryBookDetailByDB, and
                    // that null is added to the list as it is.
                    oBookVO = queryBookDetailByDB(rdrSource.GetString(0));
                    oVoListSource.Add(oBookVO);
                }

                rdrSource.Close();

                return oVoListSource;
                #endregion
            }

            catch (Exception err)
            {
                //處理HANDLE ERROR
                throw err;
            }
            finally
            {
                #region ----- 物件處理 -----
                if (rdrSource != null)
                {
                    if (!rdrSource.IsClosed)
                    {
                        rdrSource.Close();
                        rdrSource.Dispose();
                        rdrSource = null;
                    }
                }
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }
                oSQLBuilder = null; 
                #endregion
            }
        }
        #endregion

        #region ----- 查詢歷史記錄 -----
        /// <summary>
        /// 新增歷史記錄
        /// </summary>
        /// <param name="ISBN"></param>
        public void InsertSearchHistory(string ISBN)
        {
            

            #region ---- 變數宣告 ----
            // Records an ISBN in history only once. Because an existing row is left untouched, its
            // CreateDateTime, and so its place in querySearchHistoryList, stays that of the first
            // view.
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd=null; 
            #endregion

            try
            {

                #region ----- Insert history  -----
                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();                     
                }

                oSQLBuilder.Remove(0, oSQLBuilder.Length);
                oSQLBuilder.Append(" Select Count(*) from tb_HistoryView Where ISBN = @ISBN ");

                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@ISBN", ISBN);


                int iResult = Convert.ToInt16(oCmd.ExecuteScalar());
                //已存在終止
                if (iResult > 0)
                {
                    return;
                }

                string strNow = System.DateTime.Now.ToString("s");
                //新增 列
                oSQLBuilder.Remove(0, oSQLBuilder.Length);
                oSQLBuilder.Append(" INSERT INTO tb_HistoryView ");
                oSQLBuilder.Append(" (ISBN,CreateDateTime) ");
                oSQLBuilder.Append(" VALUES ( ");
                oSQLBuilder.Append(" @ISBN ");
                oSQLBuilder.Append(" ,@CreateDateTime ");
                oSQLBuilder.Append(" ); ");

                oCmd.Dispose();
                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                AddParameter(oCmd, "@ISBN", ISBN);
                AddParameter(oCmd, "@CreateDateTime", strNow);
                oCmd.ExecuteNonQuery();



                #endregion




            }
            catch (Exception err)
            {
                //處理HANDLE ERROR
                throw err;
            }
            finally
            {
                #region ----- 物件處理 -----  
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }
                oSQLBuilder = null; 
                #endregion
            }
        }


        /// <summary>
        /// Returns up to Config.HistoryItemCount history books, newest first, and then prunes
        /// tb_HistoryView down to just those books.
        /// </summary>
        public IList<BookDetail> querySearchHistoryList()
        {

            #region ----- 變數宣告 -----
            StringBuilder oSQLBuilder = new StringBuilder();
            IDbCommand oCmd = null;
            IDataReader rdrSource = null;

            IList<BookDetail> oVoListSource = new List<BookDetail>();
            BookDetail oBookVO = null;
            // This text comes from an int, so only digits and a minus sign reach the LIMIT clause;
            // SQLite treats a negative limit as no limit, and 0 returns no rows.
            string sLimitCount = Config.HistoryItemCount.ToString();
            string sBookList = string.Empty;
            IList<string> oHistoryISBNList = new List<string>();
            #endregion

            try
            {

                #region ----- Select -----


                if (this.conn.State != ConnectionState.Open)
                {
                    this.conn.Open();
                }

                oSQLBuilder.Remove(0, oSQLBuilder.Length);

                // Ordering by the "s" timestamp text puts the most recently added ISBNs first.
                oSQLBuilder.Append(" Select ISBN from tb_HistoryView Order By CreateDateTime Desc ");
                oSQLBuilder.Append(" limit " + sLimitCount + " ");

                oCmd = new SQLiteCommand();
                oCmd.Connection = conn;
                oCmd.CommandType = CommandType.Text;
                oCmd.CommandText = oSQLBuilder.ToString();
                rdrSource = oCmd.ExecuteReader();


                //若有主藏DATA 塞DATA至VOB.
                while (rdrSource.Read())
                {
                    // Each row runs two more queries through queryBookDetailByDB while this reader
                    // stays open.
                    oBookVO = queryBookDetailByDB(rdrSource.GetString(0));
                    // History entries whose detail is no longer cached are skipped here, and so
                    // are deleted by the pruning below.
                    if (oBookVO == null)
                    {
                        continue;
                    }

                    oVoListSource.Add(oBookVO);

                    // Builds one numbered placeholder per kept book, such as " @History0,
                    // @History1,", taking the number from the list count before the add; the
                    // trailing comma is cut below.
                    sBookList = sBookList + " @History" + oHistoryISBNList.Count + "," ;
                    oHistoryISBNList.Add(oBookVO.ISBN);
                }

                rdrSource.Close();

                // Example: with a limit of 3 and history A, B, C, D newest first, where B has no
                // detail, A and C are kept, the IN list becomes @History0, @History1, and B and D
                // are deleted. When nothing is kept no delete runs, so the history is never
                // emptied here.
                if (oVoListSource.Count != 0)
                {
                    // Drops the trailing comma so the IN list is valid SQL.
                    sBookList = sBookList.Substring(0, sBookList.Length - 1);

                    oSQLBuilder.Remove(0, oSQLBuilder.Length);
                    oSQLBuilder.Append(" Delete from tb_HistoryView  ");
                    oSQLBuilder.Append(" Where ISBN not in ( ");
                    oSQLBuilder.Append(" " + sBookList + " ");
                    oSQLBuilder.Append(" ); ");

                    // The reader was closed above, before this delete runs on the same connection.
                    oCmd.Dispose();
                    oCmd = new SQLiteCommand();
                    oCmd.Connection = conn;
                    oCmd.CommandType = CommandType.Text;
                    oCmd.CommandText = oSQLBuilder.ToString();
                    for (int i = 0; i < oHistoryISBNList.Count; i++)
                    {
                        // Parameter names match the placeholders by their position in
                        // oHistoryISBNList.
                        AddParameter(oCmd, "@History" + i, oHistoryISBNList[i]);
                    }
                    oCmd.ExecuteNonQuery();   
                }

                // The returned list holds only books with cached details, in history order.
                return oVoListSource;
                #endregion
            }

            catch (Exception err)
            {
                //處理HANDLE ERROR
                throw err;
            }
            finally
            {
                #region ----- 物件處理 -----
                if (rdrSource != null)
                {
                    if (!rdrSource.IsClosed)
                    {
                        rdrSource.Close();
                        rdrSource.Dispose();
                        rdrSource = null;
                    }
                }
                if (oCmd != null)
                {
                    oCmd.Dispose();
                    oCmd = null;
                }
                oSQLBuilder = null; 
                #endregion
            }
        }
        #endregion

         
    }
}
