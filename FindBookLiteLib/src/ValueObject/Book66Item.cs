/*
 * A plain data holder for one book's details, where each property is a bare get/set over its own
 * field with no validation. Deriving from NotifyItemBase lets a NotifyList set the item's List
 * when the item is added. These setters only assign their fields, so editing a property does not
 * mark the list modified.
 */
using FindBookLiteLib.AppCode;

namespace FindBookLiteLib.ValueObject
{
    public class Book66Item : NotifyItemBase
    {
        #region Private Variables
        private bool isDefault;
        private bool readOnly;
        private string imageURL;
        private string iSBN;
        private string bookName;
        private string author;
        private string introduction;
        private string storePrice;
        #endregion

        public Book66Item()
        {
        }

        #region Public Properties

        public bool IsDefault
        {
            get { return this.isDefault; }
            set { this.isDefault = value; }
        }

        public bool ReadOnly
        {
            get { return this.readOnly; }
            set { this.readOnly = value; }
        }

        public string ImageURL
        {
            get { return this.imageURL; }
            set { this.imageURL = value; }
        }

        public string ISBN
        {
            get { return this.iSBN; }
            set { this.iSBN = value; }
        }

        public string BookName
        {
            get { return this.bookName; }
            set { this.bookName = value; }
        }

        public string Author
        {
            get { return this.author; }
            set { this.author = value; }
        }

        public string Introduction
        {
            get { return this.introduction; }
            set { this.introduction = value; }
        }

        /// <summary>
        /// Stored as a string; no numeric parsing or validation happens here.
        /// </summary>
        public string StorePrice
        {
            get { return this.storePrice; }
            set { this.storePrice = value; }
        }
        #endregion
    }
}
