// Stand-in for Fluid.Controls.NumericPad of the Fluid touch controls library, which can't be had:
// the on-screen number keys.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Fluid.Drawing;

namespace Fluid.Controls
{
    /// <summary>
    /// 15 keys in rows of four, left to right: 1 2 3 [3] / 4 5 6 [7] / 7 8 9 [11] / [12] 0 [14].
    /// A digit adds to Text; [3] clears it; [7] raises Enter; [11] raises SpecialKeyClick; every
    /// press raises ButtonClick first.
    /// </summary>
    public class NumericPad : FluidPanel
    {
        private const int ClearKey = 3;
        private const int EnterKey = 7;
        private const int SpecialKey = 11;
        private static readonly string[] KeyTexts = { "1", "2", "3", "C", "4", "5", "6", "Enter", "7", "8", "9", "Esc", "*", "0", "#" };

        private FluidButton[] buttons;
        private string text = string.Empty;

        public NumericPad(int x, int y, int width, int height)
            : base(x, y, width, height)
        {
        }

        protected override void InitControl()
        {
            base.InitControl();
            BackColor = Color.FromArgb(16, 16, 16);
            Corners = RoundedCorners.All;
            buttons = new FluidButton[KeyTexts.Length];
            for (int i = 0; i < buttons.Length; i++)
            {
                FluidButton button = new FluidButton(KeyTexts[i]);
                button.BackColor = Color.FromArgb(64, 64, 64);
                button.PressedBackColor = Color.SteelBlue;
                button.ForeColor = Color.White;
                button.Font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold);
                button.Shape = ButtonShape.Oval;
                button.Anchor = AnchorStyles.None;
                int index = i;
                button.Click += delegate { Press(index); };
                buttons[i] = button;
                Controls.Add(button);
            }
        }

        public FluidButton[] Buttons
        {
            get { return buttons; }
        }

        /// <summary>
        /// The height a row of keys wants.
        /// </summary>
        public int ButtonHeight
        {
            get { return 50; }
        }

        public RoundedCorners Corners { get; set; }

        public string Text
        {
            get { return text; }
            set
            {
                value = value ?? string.Empty;
                if (text == value)
                {
                    return;
                }
                text = value;
                if (TextChanged != null)
                {
                    TextChanged(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler TextChanged;

        public event EventHandler Enter;

        public event EventHandler SpecialKeyClick;

        public event EventHandler<NumericPanelEventArgs> ButtonClick;

        private void Press(int index)
        {
            if (ButtonClick != null)
            {
                ButtonClick(this, new NumericPanelEventArgs(index));
            }
            if (index == ClearKey)
            {
                Text = string.Empty;
            }
            else if (index == EnterKey)
            {
                if (Enter != null)
                {
                    Enter(this, EventArgs.Empty);
                }
            }
            else if (index == SpecialKey)
            {
                if (SpecialKeyClick != null)
                {
                    SpecialKeyClick(this, EventArgs.Empty);
                }
            }
            else if (char.IsDigit(KeyTexts[index], 0))
            {
                Text += KeyTexts[index];
            }
        }

        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            int w = newSize.Width / 4;
            int h = newSize.Height / 4;
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Bounds = new Rectangle(i % 4 * w + 2, i / 4 * h + 2, w - 4, h - 4);
            }
        }

        internal override void Paint(Graphics g, Rectangle r)
        {
            GraphicsState state = g.Save();
            if (Corners != RoundedCorners.None && r.Width > 16 && r.Height > 16)
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    FluidButton.AddRounded(path, r, 16);
                    g.SetClip(path, CombineMode.Intersect);
                }
            }
            base.Paint(g, r);
            g.Restore(state);
        }
    }

    public class NumericPanelEventArgs : EventArgs
    {
        public NumericPanelEventArgs(int buttonIndex)
        {
            ButtonIndex = buttonIndex;
        }

        public int ButtonIndex { get; private set; }
    }
}

namespace Fluid.Drawing
{
    /// <summary>
    /// Which corners of a control are drawn round.
    /// </summary>
    public enum RoundedCorners
    {
        None,
        All
    }
}
