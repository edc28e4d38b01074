// Stand-in for Fluid.Controls.FluidPanel of the Fluid touch controls library, which can't be had:
// a control holding others, shown on the host when it is a top-level panel.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Fluid.Controls
{
    public class FluidPanel : FluidControl, ICommandContainer
    {
        private ControlCollection controls;

        public FluidPanel()
        {
        }

        public FluidPanel(int x, int y, int width, int height)
            : base(x, y, width, height)
        {
        }

        public ControlCollection Controls
        {
            get
            {
                if (controls == null)
                {
                    controls = new ControlCollection(this);
                }
                return controls;
            }
        }

        /// <summary>
        /// Fills from a lighter shade of BackColor at the top down to BackColor.
        /// </summary>
        public bool GradientFill { get; set; }

        /// <summary>
        /// How much lighter the top of the gradient is.
        /// </summary>
        public int GradientFillOffset { get; set; }

        /// <summary>
        /// Raised when a button inside with a Command is clicked.
        /// </summary>
        public event EventHandler<CommandEventArgs> Command;

        public void RaiseCommand(CommandEventArgs e)
        {
            if (Command != null)
            {
                Command(this, e);
            }
            else if (Parent is ICommandContainer)
            {
                ((ICommandContainer)Parent).RaiseCommand(e);
            }
        }

        #region On the host
        /// <summary>
        /// Sized to the host and kept so.
        /// </summary>
        internal bool Maximized;

        public void ShowMaximized()
        {
            ShowMaximized(ShowTransition.None);
        }

        /// <summary>
        /// Puts the panel on the host at the host's size; transitions show at once.
        /// </summary>
        public void ShowMaximized(ShowTransition transition)
        {
            Maximized = true;
            Show(transition);
            Bounds = OwnerHost.ClientRectangle;
        }

        /// <summary>
        /// Puts the panel on the host if it is not there, else only makes it visible.
        /// </summary>
        public void Show(ShowTransition transition)
        {
            if (OwnerHost == null)
            {
                OwnerHost = FluidHost.Instance;
            }
            Visible = true;
            OwnerHost.Add(this);
        }

        /// <summary>
        /// Takes the panel off the host.
        /// </summary>
        public void Close()
        {
            if (OwnerHost != null)
            {
                FluidHost host = OwnerHost;
                OwnerHost = null;
                Maximized = false;
                host.Remove(this);
            }
        }
        #endregion

        /// <summary>
        /// Children move and stretch as their Anchor says, once the panel has had a size.
        /// </summary>
        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            if (oldSize.Width == 0 || oldSize.Height == 0)
            {
                return;
            }
            int dx = newSize.Width - oldSize.Width;
            int dy = newSize.Height - oldSize.Height;
            foreach (FluidControl child in Controls)
            {
                int x = child.Left, y = child.Top, width = child.Width, height = child.Height;
                Anchored(child.Anchor, AnchorStyles.Left, AnchorStyles.Right, dx, ref x, ref width);
                Anchored(child.Anchor, AnchorStyles.Top, AnchorStyles.Bottom, dy, ref y, ref height);
                child.Bounds = new Rectangle(x, y, width, height);
            }
        }

        private static void Anchored(AnchorStyles anchor, AnchorStyles near, AnchorStyles far, int delta, ref int position, ref int size)
        {
            if ((anchor & near) != 0 && (anchor & far) != 0)
            {
                size += delta;
            }
            else if ((anchor & far) != 0)
            {
                position += delta;
            }
            else if ((anchor & near) == 0)
            {
                position += delta / 2;
            }
        }

        internal override void Paint(Graphics g, Rectangle r)
        {
            if (GradientFill && BackColor.A > 0 && r.Height > 0)
            {
                Color top = Color.FromArgb(
                    Math.Min(255, BackColor.R + GradientFillOffset),
                    Math.Min(255, BackColor.G + GradientFillOffset),
                    Math.Min(255, BackColor.B + GradientFillOffset));
                using (LinearGradientBrush brush = new LinearGradientBrush(r, top, BackColor, LinearGradientMode.Vertical))
                {
                    g.FillRectangle(brush, r);
                }
            }
            else
            {
                base.Paint(g, r);
            }
            foreach (FluidControl child in Controls)
            {
                if (!child.Visible)
                {
                    continue;
                }
                Rectangle place = new Rectangle(r.X + child.Left, r.Y + child.Top, child.Width, child.Height);
                // Panels keep their children inside; a label's text may run over its edges.
                if (child is FluidPanel)
                {
                    child.PaintClipped(g, place);
                }
                else
                {
                    child.Paint(g, place);
                }
            }
        }

        internal override FluidControl HitTest(Point p)
        {
            for (int i = Controls.Count - 1; i >= 0; i--)
            {
                FluidControl child = Controls[i];
                if (child.Visible && child.Enabled && child.Bounds.Contains(p))
                {
                    return child.HitTest(new Point(p.X - child.Left, p.Y - child.Top));
                }
            }
            return this;
        }
    }

    /// <summary>
    /// A control that takes the commands of the buttons inside it.
    /// </summary>
    public interface ICommandContainer
    {
        void RaiseCommand(CommandEventArgs e);
    }

    public class CommandEventArgs : EventArgs
    {
        public CommandEventArgs(string command)
        {
            Command = command;
        }

        public string Command { get; private set; }
    }

    /// <summary>
    /// How a panel comes on screen; here every one shows at once.
    /// </summary>
    public enum ShowTransition
    {
        None,
        FromBottom,
        FadeIn
    }
}
