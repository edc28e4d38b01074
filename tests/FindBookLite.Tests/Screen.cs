using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Fluid.Controls;

namespace FindBookLite.Tests
{
    /// <summary>
    /// The program's window made as Program makes it, shown under Xvfb, and a finger on it.
    /// </summary>
    public sealed class Screen : IDisposable
    {
        public readonly MainForm Form;
        public readonly FluidHost Host;

        public Screen()
        {
            Form = new MainForm();
            Form.Show();
            Host = (FluidHost)Form.Controls[0];
            FluidListBox today = (FluidListBox)Browser.pageToday66.Pages[0].Control;
            IList empty = today.DataSource;
            // today's list is read by a worker, and its covers by another
            WaitFor(() => today.DataSource != empty);
            Pump(500);
        }

        public BrowserClient Browser
        {
            get { return BrowserClient.Instance; }
        }

        /// <summary>
        /// Runs the window's messages until the condition holds; false when time runs out.
        /// </summary>
        public bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Application.DoEvents();
            return true;
        }

        public void Pump(int milliseconds)
        {
            WaitFor(() => false, milliseconds);
        }

        /// <summary>
        /// Runs no message until the condition holds, and a little longer: a worker has done its
        /// part then, and what it leaves to the window's thread must not have happened yet.
        /// </summary>
        public static bool WaitWithoutMessages(Func<bool> condition)
        {
            bool held = SpinWait.SpinUntil(condition, 10000);
            Thread.Sleep(300);
            return held;
        }

        /// <summary>
        /// A tap on row index of the list, scrolled to the top.
        /// </summary>
        public void TapRow(FluidListBox list, int index)
        {
            Tap(list.HostLocation.X + list.Width / 2, list.HostLocation.Y + index * list.ItemHeight + list.ItemHeight / 2);
        }

        /// <summary>
        /// A press and release of the left button at (x, y) of the host; no message runs.
        /// </summary>
        public void Tap(int x, int y)
        {
            Mouse("OnMouseDown", x, y, 0);
            Mouse("OnMouseUp", x, y, 0);
        }

        /// <summary>
        /// A tap on the control, dy pixels below its middle.
        /// </summary>
        public void Tap(FluidControl control, int dy = 0)
        {
            Tap(control.HostLocation.X + control.Width / 2, control.HostLocation.Y + control.Height / 2 + dy);
        }

        /// <summary>
        /// Turns the wheel over the control to its end.
        /// </summary>
        public void ScrollToEnd(FluidControl control)
        {
            for (int i = 0; i < 50; i++)
            {
                Mouse("OnMouseWheel", control.HostLocation.X + 5, control.HostLocation.Y + 5, -120);
            }
        }

        private void Mouse(string method, int x, int y, int delta)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Host, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, delta) });
        }

        /// <summary>
        /// The panel on top of the host.
        /// </summary>
        public FluidPanel Top
        {
            get { return Host.Panels.Last(); }
        }

        /// <summary>
        /// The text of the message dialog on top, or null.
        /// </summary>
        public string Dialog
        {
            get
            {
                MessageDialog dialog = Top as MessageDialog;
                return dialog == null ? null : dialog.Message;
            }
        }

        /// <summary>
        /// Presses the dialog's OK button.
        /// </summary>
        public void Answer()
        {
            FluidPanel box = (FluidPanel)Top.Controls[0];
            Tap(box.Controls[0]);
            Application.DoEvents();
        }

        /// <summary>
        /// The label of the small panel on top, e.g. the loading message.
        /// </summary>
        public string TopLabel
        {
            get
            {
                FluidLabel label = Top.Controls.FirstOrDefault() as FluidLabel;
                return label == null ? null : label.Text;
            }
        }

        public System.Windows.Forms.MenuItem Menu(int index)
        {
            return Form.Menu.MenuItems[index];
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }
}
