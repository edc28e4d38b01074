// Stand-in for Fluid.Controls.MessageDialog of the Fluid touch controls library, which can't be
// had: a message box over the whole screen until one of its buttons is pressed.
using System;
using System.Drawing;
using System.Windows.Forms;
using Fluid.Classes;

namespace Fluid.Controls
{
    public class MessageDialog : FluidPanel
    {
        private FluidPanel box;
        private FluidLabel message;
        private FluidButton ok;
        private FluidButton cancel;

        protected override void InitControl()
        {
            base.InitControl();
            BackColor = Color.FromArgb(128, 0, 0, 0);
            box = new FluidPanel(0, 0, 200, 120);
            box.BackColor = Color.FromArgb(48, 48, 48);
            box.ForeColor = Color.White;
            message = new FluidLabel(string.Empty, 10, 10, 180, 64);
            message.Format = new StringFormat();
            message.Alignment = StringAlignment.Center;
            message.LineAlignment = StringAlignment.Center;
            ok = new FluidButton(string.Empty, 10, 80, 180, 30);
            cancel = new FluidButton(string.Empty, 105, 80, 85, 30);
            foreach (FluidButton button in new[] { ok, cancel })
            {
                button.BackColor = Color.SteelBlue;
                button.PressedBackColor = Color.DarkBlue;
                button.Shape = ButtonShape.Oval;
                box.Controls.Add(button);
            }
            ok.Click += delegate { Answer(DialogResult.OK); };
            cancel.Click += delegate { Answer(DialogResult.Cancel); };
            box.Controls.Add(message);
            Controls.Add(box);
            OkText = "OK";
        }

        /// <summary>
        /// Shows a dialog with an OK button, and a cancel button when cancelText is given.
        /// </summary>
        public static void Show(string message, string okText, string cancelText = null)
        {
            MessageDialog dialog = new MessageDialog();
            dialog.Message = message;
            dialog.OkText = okText;
            dialog.CancelText = cancelText;
            dialog.ShowModal(ShowTransition.FadeIn);
        }

        public string Message
        {
            get { return message.Text; }
            set { message.Text = value; }
        }

        public string OkText
        {
            get { return ok.Text; }
            set { ok.Text = value; }
        }

        /// <summary>
        /// Null or empty shows no cancel button.
        /// </summary>
        public string CancelText
        {
            get { return cancel.Text; }
            set { cancel.Text = value; }
        }

        /// <summary>
        /// Raised with the button pressed, after the dialog has gone.
        /// </summary>
        public event EventHandler<DialogEventArgs> Result;

        /// <summary>
        /// Puts the dialog over everything; it takes every click until a button is pressed.
        /// </summary>
        public void ShowModal(ShowTransition transition)
        {
            bool twoButtons = !string.IsNullOrEmpty(CancelText);
            cancel.Visible = twoButtons;
            ok.Width = twoButtons ? 85 : 180;
            ShowMaximized(transition);
        }

        public void Dispose()
        {
            Close();
        }

        private void Answer(DialogResult result)
        {
            Close();
            if (Result != null)
            {
                Result(this, new DialogEventArgs(result));
            }
        }

        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            box.Bounds = new Rectangle((newSize.Width - box.Width) / 2, (newSize.Height - box.Height) / 2, box.Width, box.Height);
        }
    }
}

namespace Fluid.Classes
{
    public class DialogEventArgs : EventArgs
    {
        public DialogEventArgs(DialogResult result)
        {
            Result = result;
        }

        public DialogResult Result { get; private set; }
    }
}
