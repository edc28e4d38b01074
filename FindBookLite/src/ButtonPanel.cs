/*
 * Builds a toolbar of four oval image buttons that carry the commands "A" to "D". Owners get the
 * buttons through Buttons, for example to hook their Click events or read Command. InitControl
 * creates and styles them at fixed design positions, and the first button is hidden. OnSizeChanged
 * re-lays the buttons with scaled sizes: in a row when the panel is wider than tall, otherwise in
 * a column.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Fluid.Controls;

namespace FindBookLite
{
    public class ButtonPanel : FluidPanel
    {
        /// <summary>
        /// Used as unscaled design values in InitControl and passed through ScaleX/ScaleY in
        /// OnSizeChanged.
        /// </summary>
        public const int ButtonWidth = 50;
        public const int ButtonHeight = 36;
        private const int ButtonTop = 8;
        
        private const int Space = 8;

        private FluidButton btn1;
        private FluidButton btn2;
        private FluidButton btn3;
        private FluidButton btn4;

        /// <summary>
        /// Holds the same four objects as btn1 to btn4. The styling loops go through this array,
        /// while the layout code uses the fields.
        /// </summary>
        private FluidButton[] buttons = new FluidButton[4];


        protected override void InitControl()
        {
            FindBookLiteLib.Themes.Theme theme = FindBookLiteLib.Themes.Theme.Current;
            base.InitControl();

            this.Bounds = new Rectangle(0, 0, 240, 40);

            this.BackColor = theme.ButtonsBackColor;
            this.GradientFill = theme.ButtonsGradianted;
            this.GradientFillOffset = 25;

            // 建立四個按鈕
            this.buttons[0] = btn1 = new FluidButton("", Space, ButtonTop, ButtonWidth, ButtonHeight);
            // The left edges step by ButtonWidth + Space = 58: 8, 66, 124, 182.
            this.buttons[1] = btn2 = new FluidButton("", 66, ButtonTop, ButtonWidth, ButtonHeight);
            this.buttons[2] = btn3 = new FluidButton("", 124, ButtonTop, ButtonWidth, ButtonHeight);
            this.buttons[3] = btn4 = new FluidButton("", 182, ButtonTop, ButtonWidth, ButtonHeight);



            
            #region 按鈕圖片使用
            this.buttons[0].Image = ImageResource.FunBtn01;
            this.buttons[1].Image = ImageResource.FunBtn02;
            this.buttons[2].Image = ImageResource.FunBtn03;
            this.buttons[3].Image = ImageResource.FunBtn04;
            #endregion

            #region 指定 Command
            // These strings are what distinguishes the buttons for code that reads Command.
            btn1.Command = "A";
            btn2.Command = "B";

            btn3.Command = "C";
            btn4.Command = "D";
            #endregion

            // 調整畫面參數
            Color btnBackgroundColor = theme.ButtonsButtonBackColor;
            foreach (FluidButton btn in this.buttons)
            {
                btn.Anchor = AnchorStyles.None;
                btn.Shape = ButtonShape.Oval;
                btn.BackColor = btnBackgroundColor;
                btn.ForeColor = Color.White;

            }
            // 取消前一頁(藝術指導口頭取消)
            btn1.Visible = false;

            // The hidden button is still added and still laid out, so it keeps its slot and the
            // other three do not shift.
            this.Controls.Add(btn1);
            this.Controls.Add(btn2);

            this.Controls.Add(btn3);
            this.Controls.Add(btn4);


            // Runs after the styling loop and gives every button a dark-blue pressed colour.
            MakeButtonsGlowing();
        }

        private void MakeButtonsGlowing()
        {
            foreach (FluidButton btn in this.buttons)
            {
                btn.PressedBackColor = Color.DarkBlue;
            }
        }

        private void Instance_ModifiedChanged(object sender, EventArgs e)
        {
        }
 
        /// <summary>
        /// Returns the internal array itself, not a copy, so callers can change its elements.
        /// </summary>
        public FluidButton[] Buttons
        {
            get
            {
                return this.buttons;
            }
        }

        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            // Exits while the buttons don't exist yet, for example if a resize arrives before
            // InitControl.
            if (this.btn1 == null)
                return;

            // ButtonWidth 是 50
            int width = this.ScaleX(ButtonWidth);
            // ButtonHeight 是 36
            int height = this.ScaleY(ButtonHeight);
            int btnTop = this.ScaleY(ButtonTop);

            int btnLeft;
            // Row layout: button n starts at s + n * (s + w). At a scale of 1 this gives 8, 66,
            // 124, 182, the same positions InitControl uses.
            if (this.Width > this.Height)
            {// 水平間距為 Space = 8
                btnLeft = this.ScaleX(Space);
                this.btn1.Bounds = new Rectangle(btnLeft, btnTop, width, height);
                this.btn2.Bounds = new Rectangle(btnLeft + (btnLeft + width), btnTop, width, height);
                this.btn3.Bounds = new Rectangle(btnLeft + (btnLeft + width) * 2, btnTop, width, height);
                this.btn4.Bounds = new Rectangle(btnLeft + (btnLeft + width) * 3, btnTop, width, height);
            }
            else
            {// 垂直間距為 Top = 8 / Space = 8
                // Column layout: every button sits at x = scaled Space, and button n starts at y =
                // t + n * (t + h). At a scale of 1 this gives 8, 52, 96, 140.
                int btnTopSpace = this.ScaleY(Space);
                this.btn1.Bounds = new Rectangle(btnTopSpace, btnTop, width, height);
                this.btn2.Bounds = new Rectangle(btnTopSpace, btnTop + (btnTop + height), width, height);
                this.btn3.Bounds = new Rectangle(btnTopSpace, btnTop + (btnTop + height) * 2, width, height);
                this.btn4.Bounds = new Rectangle(btnTopSpace, btnTop + (btnTop + height) * 3, width, height);
            }
        }
    }
}
