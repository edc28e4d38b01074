/*
 * Lets the user type an ISBN on an on-screen numeric pad and hands it to subscribers of Enter.
 * Each change to the pad's text is copied into the selected text box, which starts as the single
 * ISBN box. Before Enter is raised, OnEnter rejects an empty or shorter-than-ten-character ISBN
 * with a dialog. The special pad key hides this panel and shows the browser client instead. On
 * every resize, OnSizeChanged picks a portrait or landscape layout.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using Fluid;
using Fluid.Controls;
using FindBookLite.AppCode;
using FindBookLite.ListBoxes;
using FindBookLiteLib.AppCode;
using FindBookLiteLib;
using MobileUtility;
namespace FindBookLite 
{
	public class ISBNNumberFormPanel : FluidPanel
	{
		private NumericPad numPad;
		private FluidTextBox isbnTextBox;
		private FluidLabel isbnLabel;
		
		private FluidTextBox selectedTextBox;
		
		public ISBNNumberFormPanel(int x, int y, int w, int h) : base(x, y, w, h)
		{
			
		}
		
		protected override void InitControl()
		{
			base.InitControl();
			EnableDoubleBuffer = true;
			// Sets the panel's starting size to 240 by 300, so the pad created below at y 100 with
			// height 200 fills the lower part.
			Bounds =  new Rectangle(0, 0, 240, 300);
			BackColor =  Color.FromArgb(32, 32, 32);
			//
			numPad =  new NumericPad(0, 100, Width, 200);
			numPad.Buttons[3].Text = "清除";
			numPad.EnableDoubleBuffer = false;
			numPad.Corners = Fluid.Drawing.RoundedCorners.None;
			// Anchor None matters to the layout methods: they resize only controls whose anchor is
			// not None, so the pad keeps its own bounds while the label and box are stretched.
			numPad.Anchor = AnchorStyles.None;
			numPad.Buttons[11].Text = "離開";
			numPad.Buttons[11].BackColor = Color.FromArgb(48, 0, 0);
			
			numPad.SpecialKeyClick += new EventHandler(numPad_SpecialKeyClick);
			numPad.ButtonClick += new EventHandler<NumericPanelEventArgs>(numPad_ButtonClick);
			numPad.TextChanged += new EventHandler(numPad_TextChanged);
			// Buttons 12 and 14 are blanked and disabled, so they show no caption and cannot be
			// pressed.
			numPad.Buttons[12].Text = String.Empty;
			numPad.Buttons[12].Enabled =  false;
			
			numPad.Buttons[14].Text = String.Empty;
			numPad.Buttons[14].Enabled =  false;
			
			numPad.Enter += new EventHandler(numPad_Enter);
			numPad.Anchor = AnchorStyles.None;
			this.Controls.Add(numPad);
			
			// Passing the label by ref makes AddTextLabel assign isbnLabel as well as returning
			// the box.
			isbnTextBox = AddTextLabel("請輸入 ISBN 碼", 5, ref this.isbnLabel, true);
			isbnTextBox.TextChanged += new EventHandler(textbox_TextChanged);
			
			// With top 5, AddTextLabel puts the label at y 10 and the box at y 30, so this nudge
			// moves the box to y 34.
			isbnTextBox.Top += 4;
			
			// SelectedTextBox starts as the same control as isbnTextBox, so ISBN reads what
			// the pad writes until a caller sets another box.
			selectedTextBox = isbnTextBox;
			
			this.Controls.Add(isbnTextBox);
			
		}
		
		private void textbox_TextChanged(object sender, EventArgs e)
		{
		}
		
		public void Clear()
		{
			SelectedTextBox.Text = String.Empty;
			numPad.Text = String.Empty;
		}
		
		public FluidTextBox SelectedTextBox
		{
			get { return selectedTextBox; }
			set { selectedTextBox = value; }
		}
		
		private void numPad_TextChanged(object sender, EventArgs e)
		{
			string text = numPad.Text;
			
			// The equality check skips writing when the box already shows the pad's text, so the
			// caret is not reset for nothing.
			if (selectedTextBox.Text != text)
			{
				selectedTextBox.Text = text;
				// The caret goes after the last character, but its length comes from
				// isbnTextBox, which only equals the selected box while both are the same
				// control.
				selectedTextBox.Select(this.ISBN.Length, 0);
			}
		}
		
		public string ISBN
		{
			get { return isbnTextBox.Text; }
			set 
			{ 
				isbnTextBox.Text = value;
				// The pad is written last. If that raises the pad's TextChanged, the check in
				// numPad_TextChanged finds the box already equal and does nothing.
				SelectedTextBox.Text = value;
				numPad.Text = value;
			}
		}
		
		private FluidTextBox AddTextLabel(string title, int top, ref FluidLabel label, bool visible)
		{
			
			
			// The label sits 5 pixels below top and the box 25 pixels below it. Both get a
			// 10-pixel margin on each side.
			label = new FluidLabel(title, 10, top + 5, Width - 20, 20);
			label.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			label.Font = new Font(FontFamily.GenericSansSerif, 10, FontStyle.Regular);
			label.ForeColor = Color.White;
			label.ShadowColor = Color.Black;
			label.Visible = visible;
			this.Controls.Add(label);
			
			FluidTextBox textBox = new FluidTextBox("", 10, top + 25, Width - 20, 24);
			textBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			textBox.Visible = visible;
			// Turning off the input panel leaves input to the numeric pad.
			textBox.CanShowInputPanel = false;
			this.Controls.Add(textBox);
			
			return textBox;
		}
		
		private void numPad_SpecialKeyClick(object sender, EventArgs e)
		{
			this.Visible = false;
			BrowserClient.Instance.Visible = true;
			BrowserClient.Instance.Show(ShowTransition.FadeIn);
		}
		
		private void numPad_Enter(object sender, EventArgs e)
		{
			OnEnter();
		}
		
		public event EventHandler Enter;
		
		protected virtual void OnEnter()
		{
			// Nothing is checked or shown unless Enter has a subscriber.
			if (this.Enter != null)
			{
				if (ISBN != "")
				{
					// Only the length is checked: "12345" is refused here, while any value of ten
					// or more characters passes, with no check of digits or an upper limit.
					if (ISBN.Length < 10)
					{
						MessageDialog.Show("請輸入完整的 ISBN 碼", "確定");
						return;
					}
					BrowserClient.Instance.Visible = true;
					this.Enter(this, EventArgs.Empty);
				}
				else
				{
					MessageDialog.Show("您尚未輸入 ISBN 碼", "確定", null);
				}
				
			}
		}
		
		private void numPad_ButtonClick(object sender, NumericPanelEventArgs e)
		{
			if (this.IsNeedVibrate(e.ButtonIndex))
			{
				Vibrate.Play(Config.VibrateTime);
			}
		}
		
		private bool IsNeedVibrate(int nNumberIndex)
		{
			if (!Config.NumberPadVibrate)
			{
				return false;
			}
			
			// Indexes missing from this list never vibrate, among them 3 and 11, relabelled above,
			// and the disabled 12 and 14.
			int[] needPlays = new int[] { 0, 1, 2, 4, 5, 6, 8, 9, 10, 13 };
			
			foreach (int i in needPlays)
			{
				if (nNumberIndex == i)
				{
					return true;
				}
			}
			
				
			return false;
		}
		
		protected override void OnSizeChanged(Size oldSize, Size newSize)
		{
			base.OnSizeChanged(oldSize, newSize);
			// A square panel, where Height equals Width, takes the horizontal layout.
			if (Height > Width)
			{
				LayoutVertical(Width);
			}
			else
			{
				LayoutHorizontal(Height);
			}
		}
		
		private void LayoutHorizontal(int height)
		{
			// Stops while the panel has no children yet, since the code below reads isbnTextBox
			// and numPad.
			if (this.Controls.Count == 0)
			{
				return;
			}
			
			foreach (FluidControl control in this.Controls)
			{
				if (control.Anchor != AnchorStyles.None)
				{
					control.Width = ScaleX(170);
				}
			}
			
			int padLeft = isbnTextBox.Right + ScaleX(6);
			// The pad starts 6 scaled pixels right of the box and overhangs by 2 pixels at the top
			// and bottom and 1 at the right. Unscaled, in a panel 320 wide, the box ends at 180,
			// so the pad starts at 186 and is 135 wide.
			numPad.Bounds = new Rectangle(padLeft, -2, Width - padLeft + 1, height + 4);
		}
		
		private void LayoutVertical(int width)
		{
			if (this.Controls.Count == 0)
			{
				return;
			}
			
			foreach (FluidControl control in this.Controls)
			{
				if (control.Anchor != AnchorStyles.None)
				{
					control.Width = width - ScaleX(20);
				}
			}
			
			int padTop = isbnTextBox.Bottom + ScaleY(6);
			int maxPadHeight = numPad.ButtonHeight * 4;
			int inset = -1;
			int padHeight = Height - padTop - inset;
			// Both branches set padTop from the final height, so the pad is pinned to the bottom.
			// Worked example: Height 300, box bottom 58, unscaled gap 6, ButtonHeight 50. padTop
			// is 64 and padHeight is 237. That exceeds the four-row maximum of 200, so padHeight
			// becomes 200 and padTop becomes 101.
			if (maxPadHeight < padHeight)
			{
				padHeight = maxPadHeight;
				padTop = Height - padHeight - inset;
			}
			else
			{
				padTop = Height - padHeight - inset;
			}
			
			// inset is -1, so the pad reaches one pixel beyond each side edge.
			numPad.Bounds = new Rectangle(inset, padTop, Width - inset - inset, padHeight + 1);
		}
	}
}
