using System;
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

        /// <summary>
        /// A press and release of the left button at (x, y) of the host.
        /// </summary>
        public void Tap(int x, int y)
        {
            Mouse("OnMouseDown", x, y);
            Mouse("OnMouseUp", x, y);
            Application.DoEvents();
        }

        /// <summary>
        /// A tap in the middle of the control.
        /// </summary>
        public void Tap(FluidControl control)
        {
            Tap(control.HostLocation.X + control.Width / 2, control.HostLocation.Y + control.Height / 2);
        }

        private void Mouse(string method, int x, int y)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Host, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>
        /// The panel on top of the host.
        /// </summary>
        public FluidPanel Top
        {
            get { return Host.Panels.Last(); }
        }

        public void Dispose()
        {
            Form.Close();
            Form.Dispose();
        }
    }
}
