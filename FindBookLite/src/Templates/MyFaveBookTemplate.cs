/*
 * Draws one row of the favourite-books list: a cover picture, three lines of text and a fixed
 * "more" hint. OnBindValue runs for each bound value and reuses the same controls and one
 * StringBuilder. For a BookDetail it fills the text and picks the cover size from the row width.
 * For anything else, including null, it clears the text and shows a placeholder image at its own
 * size.
 */
namespace FindBookLite.Templates
{
    using FindBookLite;
    using FindBookLiteLib.AppCode;
    using FindBookLiteLib.ValueObject;
    using Fluid.Controls;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public class MyFaveBookTemplate : FluidTemplate
    {
        
        /// <summary>
        /// Height of the text label in pixels.
        /// </summary>
        private const int fontSizeHeight = 30;
        /// <summary>
        /// Shared by every getItemContext call and cleared at the start of each one, so text from
        /// one row does not carry into the next.
        /// </summary>
        private StringBuilder sBuilder = new StringBuilder();

        // 要秀出圖片的按鈕，做為 Layout 使用
        private FluidButton btnBookImage;
        private FluidLabel lblISBN;

        protected override void InitControl()
        {
            base.InitControl();

            base.Bounds = new Rectangle(0, 0, 240, 35);

            Image image1 = FindBookLite.Properties.Resources.DemoEmpty;

            // 小圖
            this.btnBookImage = new FluidButton("", 7, 7, 48, 48);
            this.btnBookImage.LineAlignment = StringAlignment.Center;
            this.btnBookImage.Alignment = StringAlignment.Near;
            this.btnBookImage.Anchor = AnchorStyles.None;
            this.btnBookImage.Image = image1;
            // Disabled because the button only displays the cover.
            this.btnBookImage.Enabled = false;
            this.btnBookImage.Shape = ButtonShape.Oval;
            this.Controls.Add(this.btnBookImage);

            int labY = 8;
            // The text starts 5 pixels right of the picture: 7 + 48 + 5 = 60.
            int labX = this.btnBookImage.Right + 5;
            this.lblISBN = new FluidLabel("", labX, labY, 180, fontSizeHeight);
            this.lblISBN.Alignment = StringAlignment.Near;
            this.lblISBN.Format = new StringFormat(StringFormatFlags.NoClip);
            this.lblISBN.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblISBN.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            this.Controls.Add(this.lblISBN);

            // The "more" hint is anchored top, bottom and right: it keeps its place under the text
            // when the row grows to its item height, and follows the row's right edge.
            FluidLabel lblViewMore = new FluidLabel("", 140, 77, 100, 10);
            lblViewMore.Alignment = StringAlignment.Far;
            lblViewMore.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            lblViewMore.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            lblViewMore.Text = "看更多簡介 >>";
            this.Controls.Add(lblViewMore);
        }


        #region [method]繫節資料來源
        protected override void OnBindValue(object value)
        {
            BookDetail item = value as BookDetail;
            // The "as" cast yields null for null and for any type other than BookDetail, and both
            // take the else branch.
            if (item != null)
            {
                this.lblISBN.Text = this.getItemContext(item);
                // At 240 wide or narrower the cover is forced to 48x67. Wider rows use the image's
                // own size.
                if (base.Width <= 240)
                {
 
                    this.btnBookImage.Image = ImageUtil.GetISBNImageFileSmall(item.ISBN);
                    this.btnBookImage.Width = 48;
                    this.btnBookImage.Height = 67;
                    return;
                }
                else if (base.Width > 240)
                {
                     // The wider branch loads the small ISBN image three times: once for the
                     // picture and twice more for its width and height.
                     this.btnBookImage.Image = ImageUtil.GetISBNImageFileSmall(item.ISBN);
                    this.btnBookImage.Width = ImageUtil.GetISBNImageFileSmall(item.ISBN).Width;
                    this.btnBookImage.Height = ImageUtil.GetISBNImageFileSmall(item.ISBN).Height;
                    return;
                }
            }
            else
            {
                // Clears the row and shows the placeholder at its natural size.
                this.lblISBN.Text = string.Empty;
                this.btnBookImage.Image = ImageResource.DemoBookEmptyS;
                this.btnBookImage.Width = ImageResource.DemoBookEmptyS.Width;
                this.btnBookImage.Height = ImageResource.DemoBookEmptyS.Height;
            }
        }

        #endregion

        /// <summary>
        ///  每個 Item 應該要呈現的內容
        /// </summary>
        /// <param name="oItemVO"></param>
        /// <returns></returns>
        private string getItemContext(BookDetail oItemVO)
        {
            sBuilder.Remove(0, sBuilder.Length);
            string bookName = oItemVO.BookName;

            sBuilder.Append(bookName);
            // BookName must be non-empty, or Substring(-1) throws. A newline is appended only if
            // the name doesn't already end with one, so the name always ends its own line.
            if (bookName.Substring(bookName.Length - 1) != "\n")
            {
                sBuilder.Append("\n");
            }
            // This store line shows the Publisher value.
            sBuilder.Append("網路書店 : " + oItemVO.Publisher + "\n");
            // The author text passes through StringUtil.offSetString with 10 and 8 before it is
            // shown. The result is three lines, each ending in a newline, for example "Name\n網路書店
            // : P\n作者 : A\n".
            string author = StringUtil.offSetString(oItemVO.Author, 10, 8);            
            sBuilder.Append("作者 : " + author + "\n");
            return sBuilder.ToString();
        }


    }
}
