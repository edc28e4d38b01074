/*
 * Shows a single book as a 240x40 row: a small round picture on the left, the book name beside it
 * and a thin grey line along the bottom. Colours come from the current theme. InitControl creates
 * the placeholder controls, and SetDataSource replaces the image and text afterwards, so it must
 * only be called after InitControl has run.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fluid.Controls;

namespace FindBookLite
{
    public class BookDetailSmallPanel : FluidPanel
    {
        /// <summary>
        /// A disabled button used only to display the book's image.
        /// </summary>
        private FluidButton imgBookPhoto;

        private FluidLabel lblItem;
        private FluidLabel lblBorderBG;

        protected override void InitControl()
        {
            FindBookLiteLib.Themes.Theme theme = FindBookLiteLib.Themes.Theme.Current;
            base.InitControl();

            this.Bounds = new Rectangle(0, 0, 240, 40);

            this.BackColor = theme.ListBackColor;

           
            // 要讀取書的Icon
            Image littleCubeImage = FindBookLite.Properties.Resources.DemoEmpty;
            
            // 初始化按鈕
            this.imgBookPhoto = new FluidButton("", 3, 3, 30, 30);
            this.imgBookPhoto.LineAlignment = StringAlignment.Center;
            this.imgBookPhoto.Alignment = StringAlignment.Near;
            this.imgBookPhoto.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.imgBookPhoto.Image = littleCubeImage;
            // Disabled so the picture does not react to taps.
            this.imgBookPhoto.Enabled = false;
            this.imgBookPhoto.Shape = ButtonShape.Oval;

            this.Controls.Add(imgBookPhoto);


            // The text starts 3 pixels right of the picture: 3 + 30 + 3 = 36.
            this.lblItem = new FluidLabel("", this.imgBookPhoto.Right + 3, 3, 200, 40);
            lblItem.Alignment = StringAlignment.Near;
            lblItem.Format = new StringFormat(StringFormatFlags.NoClip);
            lblItem.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Left;
            lblItem.ForeColor = theme.ListForeColor;
            lblItem.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            this.Controls.Add(lblItem);

            // A 1-pixel line at y 38 forms the row's bottom border. At 300 wide it spans the 240
            // design width and more.
            lblBorderBG = new FluidLabel("", 0, 38, 300, 1);
            lblBorderBG.BackColor = Color.LightGray;
            this.Controls.Add(lblBorderBG);
        }

        /// <summary>
        /// 設定秀出的來源
        /// </summary>
        /// <param name="bookImage"></param>
        /// <param name="bookName"></param>
        public void SetDataSource(Image bookImage, String bookName)
        {
            this.imgBookPhoto.Image = bookImage;
            // bookName must be non-null. Names of 28 or more characters are cut to their first 26
            // plus "...", so a 40-character name becomes 29 characters; a 27-character name is
            // kept whole.
            if (bookName.Length >= 28)
            {
                bookName = bookName.Substring(0, 26) + "...";
            }
            this.lblItem.Text = bookName;
        }
    }
}
