using System.Drawing;
using Fluid.Controls;

namespace FindBookLite
{
    /// <summary>
    /// 讀取中的訊息: a small panel over the screen while data is read.
    /// </summary>
    public static class FunctionMessage
    {
        private static FluidPanel messagePanel;

        /// <summary>
        /// Shows the message in the middle of the screen, in place of any earlier one.
        /// </summary>
        public static void Show(string text)
        {
            CloseShow();
            Size screen = BrowserClient.Instance.Bounds.Size;
            messagePanel = new FluidPanel((screen.Width - 160) / 2, (screen.Height - 40) / 2, 160, 40);
            messagePanel.BackColor = Color.FromArgb(200, 0, 0, 0);

            FluidLabel lblMessage = new FluidLabel(text, 0, 0, 160, 40);
            lblMessage.ForeColor = Color.White;
            lblMessage.Alignment = StringAlignment.Center;
            lblMessage.LineAlignment = StringAlignment.Center;
            messagePanel.Controls.Add(lblMessage);

            messagePanel.Show(ShowTransition.FadeIn);
        }

        /// <summary>
        /// Removes the message, if shown.
        /// </summary>
        public static void CloseShow()
        {
            if (messagePanel != null)
            {
                messagePanel.Close();
                messagePanel = null;
            }
        }
    }
}
