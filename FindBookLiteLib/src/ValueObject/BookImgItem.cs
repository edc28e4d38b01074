using System.Drawing;

namespace FindBookLiteLib.ValueObject
{
    using System;

    /// <summary>
    /// 書籍のイメージ情報を格納する
    /// </summary>
    public class BookImgItem
    {
        #region Private Variables

        /// <summary>
        /// 書籍ISBN
        /// </summary>
        private string isbn;

        /// <summary>
        /// 書籍のイメージ
        /// </summary>
        private Image bookImage;

        /// <summary>
        /// Image URL
        /// </summary>
        private string filePath;

        /// <summary>
        /// キャッシュレコードの改正日
        /// </summary>
        private DateTime createDateTime;

        #endregion

        #region Public Properties

        /// <summary>
        /// 書籍ISBN
        /// </summary>
        private string ISBN
        {
            get { return this.isbn; }
            set { this.isbn = value; }
        }

        /// <summary>
        /// 書籍のイメージ
        /// </summary>
        private Image BookImage
        {
            get { return this.bookImage; }
            set { this.bookImage = value; }
        }

        /// <summary>
        /// キャッシュファイルパス
        /// </summary>
        private string FilePath
        {
            // The field comment calls this an image URL while the property comment calls it a
            // cache file path; the code does not fix which.
            get { return this.filePath; }
            set { this.filePath = value; }
        }

        /// <summary>
        /// キャッシュレコードの改正日
        /// </summary>
        private DateTime CreateDateTime
        {
            // Despite the name, the comments describe this as the cache record's revision date.
            get { return this.createDateTime; }
            set { this.createDateTime = value; }
        }

        #endregion
    }
}
