/*
 * Builds a fixed about screen on a 240-wide design: a title bar, a block of notice text and one
 * centred button. InitControl creates and places every child. OnSizeChanged re-centres the button
 * whenever the panel is resized. Pressing the button closes the panel and then raises Continue, so
 * the code that opened the screen can take over again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fluid.Controls;

namespace FindBookLite
{
    public class AboutmeScreen : FluidPanel
    {
        #region protected override void InitControl()

        /// <summary>
        /// The field initializer runs before the base constructor, so okBtn is already non-null if
        /// OnSizeChanged fires before InitControl replaces it with the real button.
        /// </summary>
        private FluidButton okBtn = new FluidButton();
        /// <summary>
        /// 初始化控件內容時
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();

            // All later coordinates assume this 240x300 design size.
            this.Bounds = new Rectangle(0, 0, 240, 300);

            BackColor = MobileUtility.MobileColor.GetColor("#489148");

            this.GradientFill = true;
            this.GradientFillOffset = 30;

            this.ForeColor = Color.White;

            FluidLabel lblTitle = new FluidLabel("關於 FindBookLite", 0, 0, 240, 40);
            lblTitle.ForeColor = Color.Black;
            lblTitle.Alignment = StringAlignment.Center;
            lblTitle.LineAlignment = StringAlignment.Center;
            lblTitle.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
            lblTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
            this.Controls.Add(lblTitle);

            String strContext = @"哈囉，歡迎您使用 FindBookLite 軟體，此軟體為個人研發所製，可以讓您買書時多一個參考。

有任何軟體問題，可直接電郵與我聯略
My email : support@mail.example 

資料提供為 FindBook 非官方授權。

使用時，會因為需要即時資料而使用到 Wifi or 3.5G 等付費型網路連線。";

            // The text starts at y 40, just below the 40-high title, and is inset 3 pixels on each
            // side: 240 - 6 = 234 wide.
            FluidLabel lblContext = new FluidLabel(strContext, 3,40, 240 - 6, 320);
            lblContext.ForeColor = Color.White;
            lblContext.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
            lblContext.Alignment = StringAlignment.Near;
            lblContext.LineAlignment = StringAlignment.Near;
            // Setting the flags to 0 clears any StringFormat flags the label sets by default, such
            // as NoWrap or NoClip.
            lblContext.Format.FormatFlags = 0;
            lblContext.Anchor = AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Left;
            this.Controls.Add(lblContext);

            // (240 - 100) / 2 = 70 centres the 100-wide button in the design width. OnSizeChanged
            // recomputes Left for other widths.
            this.okBtn = new FluidButton("繼續使用", (240 - 100) / 2, 260, 100, 32);
            okBtn.BackColor = MobileUtility.MobileColor.GetColor("#1338B9");
            okBtn.Click += new EventHandler(okBtn_Click);
            okBtn.ForeColor = Color.White;
            okBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.Controls.Add(okBtn);
        }

        /// <summary>
        /// 當點選"繼續使用"時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void okBtn_Click(object sender, EventArgs e)
        {
            // The screen is closed before Continue is raised, so handlers already see it closed.
            // The null check covers the case where nothing has subscribed.
            this.Close();
            if (this.Continue != null)
            {
                Continue(this, e);
            }
        }

        /// <summary>
        /// 當大小有更動時
        /// </summary>
        /// <param name="oldSize"></param>
        /// <param name="newSize"></param>
        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);

            // Only the horizontal position is recomputed; for example, a width of 320 gives (320 -
            // 100) / 2 = 110. The vertical position is left to the Bottom anchor.
            this.okBtn.Left = (this.Width - this.okBtn.Width) / 2;
        }

     
        #endregion



        #region Continue event

        /// <summary>
        /// 當按下繼續鈕時 > 回到之前的視窗
        /// </summary>
        public event EventHandler Continue;

        #endregion


    }
}
