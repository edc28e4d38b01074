/*
 * Draws one row of a book-detail list from a KeyValueItem. Its ItemKey, compared
 * case-insensitively, chooses which prebuilt control group appears: basic book info with a
 * column-header bar, up to two store prices, introduction text with a "more" button, or that
 * button alone. InitControl creates all controls once at fixed pixel positions. Each bind first
 * hides everything through InitTemplateControl and then shows one group, so a reused row never
 * keeps controls from an earlier value. Clicking the more button raises LookMore for the owning
 * list to handle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fluid.Controls;
using FindBookLiteLib.ValueObject;


namespace FindBookLite.Templates
{
    public class BookDetailTemplate2 : FluidTemplate
    {

        /// <summary>
        /// Shared by two cases: the introduction row, and the single-store case where it sits under
        /// the first price.
        /// </summary>
        FluidLabel lblItem;
        FluidButton imgBookImage;
        /// <summary>
        /// Holds the small cover image; it is disabled so it only displays.
        /// </summary>
        FluidButton btnBookImage;
        FluidButton btnCrownImage;
        FluidLabel lblBookName, lblPublisher, lblPublicDate, lblAuthor, lblContent;
        FluidButton btnLook;
        FluidLabel lblLookInfo;

        FluidLabel lblStoreName, lblStorePrice, lblPriceDetail,lblBorderBG;
        FluidLabel lblStoreName2, lblStorePrice2, lblPriceDetail2,lblBorderBG2;
        FluidLabel lblTitleBG;
        FluidButton btnBookDetailMore;

        
        /// <summary>
        /// Both images are read from resources once for each template instance.
        /// </summary>
        Image iLook = FindBookLite.Properties.Resources.look;
        Image iCrown = FindBookLite.Properties.Resources.crown;
        
        protected override void InitControl()
        {
            base.InitControl();
            // The width of 240 set here is what CreateStorePriceTemplate reads when it places the
            // crown icon, so it must be set before those calls.
            this.Bounds = new Rectangle(0, 0, 240, 34);
            CreateBookBaseInfoTemplate();
            CreateHeadTitleTemplate();
            CreateStorePriceTemplate();

            // Anchored on all four sides, so the text label stretches with the row.
            lblItem = new FluidLabel("", 3, 3, 240, 40);
            lblItem.Alignment = StringAlignment.Near;
            lblItem.Anchor = AnchorStyles.Right | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Top;
            lblItem.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            this.Controls.Add(lblItem);

            // Anchored to the bottom and hidden until an "Introduction" or "IntroductionButton"
            // row shows it.
            btnBookDetailMore = new FluidButton("看更多簡介", 0, 0, 240, 40);
            btnBookDetailMore.Alignment = StringAlignment.Center;
            btnBookDetailMore.LineAlignment = StringAlignment.Center;
            btnBookDetailMore.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            btnBookDetailMore.Font = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold);
            btnBookDetailMore.Visible = false;
            btnBookDetailMore.BackColor = FindBookLiteLib.Themes.Theme.Current.ButtomSeemore;
            btnBookDetailMore.Click += new EventHandler(bItemMore_Click);
            btnBookDetailMore.ForeColor = Color.White;
            this.Controls.Add(btnBookDetailMore);
        }

        private void bItemMore_Click(object sender, EventArgs e)
        {
            // LookMore is raised only when a handler is attached.
            if (LookMore != null)
                LookMore(this, EventArgs.Empty);
        }

        public event EventHandler LookMore;

        void CreateStorePriceTemplate()
        {
            // Store names sit in a column at x 5 and totals at x 105, under the header bar's two
            // headings.
            lblStoreName = new FluidLabel("", 5, 3, 100, 20);
            lblStoreName.ForeColor = Color.FromArgb(0, 77, 148);
            lblStoreName.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            this.Controls.Add(lblStoreName);

            lblStorePrice = new FluidLabel("", 105, 3, 80, 20);
            lblStorePrice.ForeColor = Color.Black;
            lblStorePrice.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            this.Controls.Add(lblStorePrice);

            btnCrownImage = new FluidButton(iCrown);
            // this.Width is 240 at this point, so the crown is placed at x 210.
            btnCrownImage.Bounds = new Rectangle(this.Width-30, 3, 16, 16);
            btnCrownImage.Enabled = false;
            this.Controls.Add(btnCrownImage);


            // Vertical layout: the price ends at 3 + 20 = 23, so the detail sits at 26 and ends at
            // 42. The first divider is at 47.
            lblPriceDetail = new FluidLabel("", 5, lblStorePrice.Bottom+3, 240, 16);
            lblPriceDetail.ForeColor = Color.Gray;
            lblPriceDetail.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            this.Controls.Add(lblPriceDetail);
            
            // The 1-pixel dividers are 300 wide, wider than the 240 row, so they reach the right
            // edge.
            lblBorderBG = new FluidLabel("", 0, lblPriceDetail.Bottom+5, 300, 1);
            lblBorderBG.BackColor = Color.LightGray;
            this.Controls.Add(lblBorderBG);


            // The second store starts 3 below the first divider (48 + 3 = 51). Its detail then
            // sits at 74 and its divider at 95.
            lblStoreName2 = new FluidLabel("", 5, lblBorderBG.Bottom+3 , 100, 20);
            lblStoreName2.ForeColor = Color.FromArgb(0, 77, 148);
            lblStoreName2.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            this.Controls.Add(lblStoreName2);

            lblStorePrice2 = new FluidLabel("", 105, lblBorderBG.Bottom+3, 80, 20);
            lblStorePrice2.ForeColor = Color.Black;
            lblStorePrice2.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Bold);
            this.Controls.Add(lblStorePrice2);

            lblPriceDetail2 = new FluidLabel("", 5, lblStorePrice2.Bottom+3, 240, 16);
            lblPriceDetail2.ForeColor = Color.Gray;
            lblPriceDetail2.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            this.Controls.Add(lblPriceDetail2);

            lblBorderBG2 = new FluidLabel("", 0, lblPriceDetail2.Bottom+5, 300, 1);
            lblBorderBG2.BackColor = Color.LightGray;
            this.Controls.Add(lblBorderBG2);
        }

        void CreateHeadTitleTemplate() 
        {
            // The spaces in the text place the two headings roughly over the name and price
            // columns.
            lblTitleBG = new FluidLabel("  網路書店            總價(NT)", 0, 0, 300, 20);
            lblTitleBG.ForeColor = Color.White;
            lblTitleBG.BackColor = Color.FromArgb(49, 81, 148);
            lblTitleBG.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            this.Controls.Add(lblTitleBG);
        }

        void CreateBookBaseInfoTemplate()
        {
            btnBookImage = new FluidButton();
            // The cover is a 49x49 disabled button at the left of the info block.
            btnBookImage.Bounds = new Rectangle(10, 5, 49, 49);
            btnBookImage.Enabled = false;
            this.Controls.Add(btnBookImage);

            // Publisher, date and name are stacked at y 5, 22 and 40 in a column starting at x 70,
            // each 16 tall.
            lblPublisher = new FluidLabel("出版社", 70, 5, 200, 16);
            lblPublisher.ForeColor = Color.Black;
            lblPublisher.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            this.Controls.Add(lblPublisher);

            lblPublicDate = new FluidLabel("出版日期", 70, 22, 200, 16);
            lblPublicDate.ForeColor = Color.Black;
            lblPublicDate.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            this.Controls.Add(lblPublicDate);

            lblBookName = new FluidLabel("書名", 70, 40, 200, 16);
            lblBookName.ForeColor = Color.Black;
            lblBookName.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            this.Controls.Add(lblBookName);

            btnLook = new FluidButton(iLook);
            // The icon and the label beside it both use btnLook_Click as their click handler.
            btnLook.Bounds = new Rectangle(73, 40, 16, 16);
            btnLook.Shape = ButtonShape.Ellipser;
            btnLook.Click += new EventHandler(btnLook_Click);
            this.Controls.Add(btnLook);

            lblLookInfo = new FluidButton("觀看內容簡介", btnLook.Right + 3, 40, 75, 16);
            lblLookInfo.ForeColor = Color.Black;
            lblLookInfo.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
            lblLookInfo.Click += new EventHandler(btnLook_Click);
            lblLookInfo.BackColor = Color.White;           
            this.Controls.Add(lblLookInfo);

            // The author line spans the full width in a smaller font and ends at y 76. OnBindValue
            // uses that bottom to place the header bar.
            lblAuthor = new FluidLabel("作者", 5, 60, 240, 16);
            lblAuthor.ForeColor = Color.Black;
            lblAuthor.Font = new Font(FontFamily.GenericSansSerif, 7, FontStyle.Regular);
            this.Controls.Add(lblAuthor);

        }

        /// <summary>
        /// Called at the start of every bind, so each value starts from a row with nothing visible.
        /// </summary>
        void InitTemplateControl()
        {
            btnBookImage.Visible = false;
            lblPublisher.Visible = false;
            lblPublicDate.Visible = false;
            lblAuthor.Visible = false;
            btnLook.Visible = false;
            lblLookInfo.Visible = false;
            lblBookName.Visible = false;
            lblItem.Visible = false;

            lblStoreName.Visible = false;
            lblStorePrice.Visible = false;
            lblPriceDetail.Visible = false;
            lblBorderBG.Visible = false;
            btnCrownImage.Visible = false;
            lblStoreName2.Visible = false;
            lblStorePrice2.Visible = false;
            lblPriceDetail2.Visible = false;
            lblBorderBG2.Visible = false;   

            lblTitleBG.Visible = false;

            btnBookDetailMore.Visible = false;
        }

        /// <summary>
        /// Shows the basic-info labels and the cover but not btnLook or lblLookInfo.
        /// </summary>
        void InitBookBaseInfoTemplateControl()
        {
            btnBookImage.Visible = true;
            lblPublisher.Visible = true;
            lblPublicDate.Visible = true;
            lblAuthor.Visible = true;
            lblBookName.Visible = true;
        }

        void InitStorePriceTemplateControl()
        {
            lblStoreName.Visible = true;
            lblStorePrice.Visible = true;
            lblPriceDetail.Visible = true;
            lblBorderBG.Visible = true;     
        }

        void InitStorePriceTemplateControl2()
        {
            lblStoreName2.Visible = true;
            lblStorePrice2.Visible = true;
            lblPriceDetail2.Visible = true;
            lblBorderBG2.Visible = true;
        }

        void btnLook_Click(object sender, EventArgs e)
        {
        }

        int nLastHeight = 0;
        protected override void OnBindValue(object value)
        {
            // A value that is not a KeyValueItem, including null, goes to the else branch, which
            // hides everything and clears the texts.
            KeyValueItem bodyValue = value as KeyValueItem;
           
            if (bodyValue != null)
            {
                InitTemplateControl();

                // Both sides are lowercased, so "BOOKBASEINFO" and "bookbaseinfo" both match here.
                if (bodyValue.ItemKey.ToLower() == "BookbaseInfo".ToLower())
                {
                    InitBookBaseInfoTemplateControl();

                    // For this key, ItemValue3 carries the BookDetail.
                    BookDetail item = (BookDetail)bodyValue.ItemValue3;

                    // Author and title are shortened with StringUtil.offSetString before display
                    // so they fit the fixed-width labels.
                    lblAuthor.Text = FindBookLiteLib.AppCode.StringUtil.offSetString(item.Author, 25, 18);
                    lblPublicDate.Text = item.PublicDate;
                    lblPublisher.Text = item.Publisher;

                    // The cover is the small image file that ImageUtil finds for this ISBN.
                    btnBookImage.Image = FindBookLiteLib.AppCode.ImageUtil.GetISBNImageFileSmall(item.ISBN);

                    lblBookName.Text = "書名:" + FindBookLiteLib.AppCode.StringUtil.offSetString(item.BookName, 10, 10);

                    


                    
                    lblTitleBG.Visible = true;
                    // The author label ends at 60 + 16 = 76, so the header bar starts at 79.
                    lblTitleBG.Top = lblAuthor.Bottom+3;


                }
                else if (bodyValue.ItemKey.ToLower() == "SupplyStoreList".ToLower())
                {
                    InitStorePriceTemplateControl();
                    InitStorePriceTemplateControl2();

                    // For this key, ItemValue3 is a StorePrice array. Indexes 0 and 1 are both
                    // read, so it needs at least two slots, and the second may be null.
                    StorePrice[] valueObject = (StorePrice[])bodyValue.ItemValue3;

                    StorePrice item = valueObject[0];
                    StorePrice item2 = valueObject[1];
                    
                    lblStoreName.Text = item.SupplyStore;
                    lblStorePrice.Text = item.TotalPrice;
                    lblPriceDetail.Text = "售價 " + item.Price + " ; 運費 " + item.FreightageCost;

                    // Only the first store can show the crown; InitTemplateControl hides it again
                    // on the next bind.
                    if (item.IsCheap == true)
                    {
                        btnCrownImage.Visible = true;
                    }

                    // A null second entry hides the second price row and shows the introduction
                    // text from ItemValue in its place.
                    if (item2 != null)
                    {
                        lblStoreName2.Text = item2.SupplyStore;
                        lblStorePrice2.Text = item2.TotalPrice;
                        lblPriceDetail2.Text = "售價 " + item2.Price + " ; 運費 " + item2.FreightageCost;
                    }
                    else
                    {
                        lblStoreName2.Text = string.Empty;
                        lblStorePrice2.Text = string.Empty;
                        lblPriceDetail2.Text = string.Empty;
                        lblStoreName2.Visible = false;
                        lblStorePrice2.Visible = false;
                        lblPriceDetail2.Visible = false;

                        lblItem.Visible = true;
                        // The text goes just under the first divider: its bottom is 48, so Top
                        // becomes 51.
                        lblItem.Top = lblBorderBG.Bottom + 3;

                        lblItem.Text = getIntroductionValue(bodyValue.ItemValue);

                        lblBorderBG2.Visible = false;

                    }
                    
                }
                else if (bodyValue.ItemKey.ToLower() == "Introduction".ToLower())
                {
                    // The introduction row puts its text at the top of the row, with the "more"
                    // button shown as well.
                    lblItem.Visible = true;
                    lblItem.Top = 0;
                    lblItem.Text = getIntroductionValue(bodyValue.ItemValue);
                    this.btnBookDetailMore.Visible = true;

                }
                else if (bodyValue.ItemKey.ToLower() == "IntroductionButton".ToLower())
                {
                    // This key shows only the button; any other key leaves every control hidden.
                    this.lblItem.Visible = false;
                    this.btnBookDetailMore.Visible = true;
                }
                
            }
            else
            {
                // Hides every control and clears the basic-info and first-store texts.
                InitTemplateControl();
                lblAuthor.Text = string.Empty;
                lblPublicDate.Text = string.Empty;
                lblPublisher.Text = string.Empty;
                lblStoreName.Text = string.Empty;
                lblStorePrice.Text = string.Empty;
                lblPriceDetail.Text = string.Empty;
               
            }
            
        }

        /// <summary>
        /// An empty string returns empty with no "簡介" heading; a null value still goes on to
        /// StringUtil.offSetString.
        /// </summary>
        private string getIntroductionValue(string sIntroduction)
        {
            if (sIntroduction == "")
                return string.Empty;

            return "簡介 : \n" + FindBookLiteLib.AppCode.StringUtil.offSetString(sIntroduction, 17, 0);
        }
    }
}
