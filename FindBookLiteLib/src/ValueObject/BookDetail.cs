/*
 * Holds one book's catalogue data (ISBN, title, author, introductions, price, publisher and date),
 * its cover URL, the supplying stores with prices, and flags for default use, read-only and
 * existence. Every property is a plain stored value with no validation, and strings such as Price
 * and PublicDate are kept as given rather than parsed. Although the class derives from
 * NotifyItemBase, no setter calls Modify, so changing a property does not mark the owning list as
 * modified unless the caller does so.
 */
using System;
using System.Collections.Generic;

namespace FindBookLiteLib.ValueObject
{
    public class BookDetail:FindBookLiteLib.AppCode.NotifyItemBase
    {

        public BookDetail()
        { }

        #region 種類1
        private bool _isDefault = false;
        /// <summary>
        /// 是否為預設(老師備課用途) 
        /// </summary>
        public bool IsDefault
        {
            get { return _isDefault; }
            set { _isDefault = value; }
        }
        #endregion
         
        #region 種類2 
        private bool _readOnly = false;
        /// <summary>
        /// 是否唯讀
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }
        #endregion

        #region 種類3
        /// <summary>
        /// Stays null until assigned; the class creates no empty list for it.
        /// </summary>
        private IList<StorePrice> _supplyStorelist;
        /// <summary>
        /// 供應店家及價目資料
        /// </summary>
        public IList<StorePrice> SupplyStoreList
        {
            get { return _supplyStorelist; }
            set { this._supplyStorelist = value; }
        } 
        #endregion

        private string _ImageURL;
        /// <summary>
        /// 封面圖片網路路徑
        /// </summary>
        public string ImageURL 
        {
            get { return _ImageURL; }
            set {  _ImageURL= value; }
        }

        #region 書籍資料
        private string _ISBN;
        public string ISBN {
            get { return _ISBN; }
            set { _ISBN = value; }
        }

        private string _BookName;
        public string BookName
        {
            get { return _BookName; }
            set { _BookName = value; }
        }
        private string _Author;
        public string Author
        {
            get { return _Author; }
            set { _Author = value; }
        }
        private string _Intro;
        public string Introduction
        {
            get { return _Intro; }
            set { _Intro = value; }
        }
        private string _fullIntroduction;
        public string FullIntroduction
        {
            // Unlike the other text properties, a missing full introduction is read back as an
            // empty string instead of null.
            get {
                if (_fullIntroduction == null)
                {
                    return string.Empty;
                }
                else
                return _fullIntroduction; }
            set { _fullIntroduction = value; }
        }

        private string _Price;
        public string Price
        {
            get { return _Price; }
            set { _Price = value; }
            
        }
        private string _PublicDate;
        public string PublicDate
        {
            get { return _PublicDate; }
            set { _PublicDate = value; }  
        }
        private string _Publisher;
        public string Publisher
        {
            get { return _Publisher; }
            set { _Publisher = value; }
        }
        #endregion
      
        #region 識別欄位
        /// <summary>
        /// Left unset, this holds DateTime.MinValue, the default for the struct.
        /// </summary>
        private DateTime _createDT;
        /// <summary>
        /// 建立/異動時間
        /// </summary>
        public DateTime CreateDateTime
        {
            get { return _createDT; }
            set { _createDT = value; }
        }
        /// <summary>
        /// Defaults to false, as do IsDefault and ReadOnly.
        /// </summary>
        private bool _isExist;
        public bool IsExist
        {
            get { return _isExist; }
            set { _isExist = value; }
        }
        
        #endregion
    }


}
