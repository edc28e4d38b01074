// Stand-in for Fluid.Controls.FluidControl of the Fluid touch controls library, which can't be
// had: the base of the lightweight controls painted on a FluidHost.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace Fluid.Controls
{
    public class FluidControl
    {
        private static readonly Font DefaultFont = new Font(FontFamily.GenericSansSerif, 9f);
        private static SizeF dpi;

        private Rectangle bounds;
        private bool visible = true;
        private bool enabled = true;
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private Font font;

        internal FluidControl Parent;
        internal FluidHost OwnerHost;

        /// <summary>
        /// Calls InitControl, which derived controls use to build themselves.
        /// </summary>
        public FluidControl()
        {
            Anchor = AnchorStyles.Top | AnchorStyles.Left;
            InitControl();
        }

        /// <summary>
        /// InitControl runs first, then the bounds are set.
        /// </summary>
        public FluidControl(int x, int y, int width, int height)
            : this()
        {
            Bounds = new Rectangle(x, y, width, height);
        }

        protected virtual void InitControl()
        {
        }

        #region Place and size
        public Rectangle Bounds
        {
            get { return bounds; }
            set
            {
                Rectangle old = bounds;
                bounds = value;
                if (old.Size != value.Size)
                {
                    OnSizeChanged(old.Size, value.Size);
                }
                Refresh();
            }
        }

        public int Left
        {
            get { return bounds.X; }
            set { Bounds = new Rectangle(value, bounds.Y, bounds.Width, bounds.Height); }
        }

        public int Top
        {
            get { return bounds.Y; }
            set { Bounds = new Rectangle(bounds.X, value, bounds.Width, bounds.Height); }
        }

        public int Width
        {
            get { return bounds.Width; }
            set { Bounds = new Rectangle(bounds.X, bounds.Y, value, bounds.Height); }
        }

        public int Height
        {
            get { return bounds.Height; }
            set { Bounds = new Rectangle(bounds.X, bounds.Y, bounds.Width, value); }
        }

        public int Right
        {
            get { return bounds.Right; }
        }

        public int Bottom
        {
            get { return bounds.Bottom; }
        }

        /// <summary>
        /// How the control follows its parent's size, as in Windows Forms.
        /// </summary>
        public AnchorStyles Anchor { get; set; }

        protected virtual void OnSizeChanged(Size oldSize, Size newSize)
        {
        }

        /// <summary>
        /// The value in pixels of this screen for a value at 96 DPI.
        /// </summary>
        public int ScaleX(int value)
        {
            return (int)(value * Dpi.Width / 96f);
        }

        public int ScaleY(int value)
        {
            return (int)(value * Dpi.Height / 96f);
        }

        private static SizeF Dpi
        {
            get
            {
                if (dpi.IsEmpty)
                {
                    try
                    {
                        using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                        {
                            dpi = new SizeF(g.DpiX, g.DpiY);
                        }
                    }
                    catch (Exception)
                    {
                        dpi = new SizeF(96f, 96f);
                    }
                }
                return dpi;
            }
        }
        #endregion

        #region Look
        public bool Visible
        {
            get { return visible; }
            set { visible = value; Refresh(); }
        }

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Refresh(); }
        }

        /// <summary>
        /// Empty or transparent paints no background.
        /// </summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Refresh(); }
        }

        /// <summary>
        /// The parent's, unless set.
        /// </summary>
        public Color ForeColor
        {
            get { return !foreColor.IsEmpty ? foreColor : Parent != null ? Parent.ForeColor : Color.Black; }
            set { foreColor = value; Refresh(); }
        }

        /// <summary>
        /// The parent's, unless set.
        /// </summary>
        public Font Font
        {
            get { return font ?? (Parent != null ? Parent.Font : DefaultFont); }
            set { font = value; Refresh(); }
        }

        /// <summary>
        /// The host paints double-buffered in any case.
        /// </summary>
        public bool EnableDoubleBuffer { get; set; }

        /// <summary>
        /// Repaints; safe from any thread.
        /// </summary>
        public void Refresh()
        {
            FluidHost host = Host;
            if (host != null)
            {
                host.Repaint();
            }
        }
        #endregion

        public event EventHandler Click;

        internal void PerformClick()
        {
            if (Click != null)
            {
                Click(this, EventArgs.Empty);
            }
        }

        #region Host side
        internal FluidHost Host
        {
            get
            {
                FluidControl top = this;
                while (top.Parent != null)
                {
                    top = top.Parent;
                }
                return top.OwnerHost;
            }
        }

        /// <summary>
        /// The control's top left corner on the host.
        /// </summary>
        internal Point HostLocation
        {
            get
            {
                Point p = bounds.Location;
                for (FluidControl c = Parent; c != null; c = c.Parent)
                {
                    p.Offset(c.bounds.Location);
                }
                return p;
            }
        }

        /// <summary>
        /// Paints the control into r, its place on the host.
        /// </summary>
        internal virtual void Paint(Graphics g, Rectangle r)
        {
            if (backColor.A > 0)
            {
                using (SolidBrush brush = new SolidBrush(backColor))
                {
                    g.FillRectangle(brush, r);
                }
            }
        }

        /// <summary>
        /// Paints the control with nothing outside r.
        /// </summary>
        internal void PaintClipped(Graphics g, Rectangle r)
        {
            System.Drawing.Drawing2D.GraphicsState state = g.Save();
            g.SetClip(r, System.Drawing.Drawing2D.CombineMode.Intersect);
            Paint(g, r);
            g.Restore(state);
        }

        /// <summary>
        /// The control that takes the mouse at p (in this control's coordinates).
        /// </summary>
        internal virtual FluidControl HitTest(Point p)
        {
            return this;
        }

        internal virtual void MouseDown(Point p)
        {
        }

        internal virtual void MouseUp()
        {
        }

        /// <summary>
        /// A drag or the wheel moved the content by dy; a list above scrolls.
        /// </summary>
        internal virtual void Drag(int dy)
        {
            if (Parent != null)
            {
                Parent.Drag(dy);
            }
        }

        internal virtual void ClickAt(Point p)
        {
            PerformClick();
        }
        #endregion
    }

    /// <summary>
    /// The children of a panel; the last one is on top.
    /// </summary>
    public class ControlCollection : Collection<FluidControl>
    {
        private readonly FluidControl owner;

        internal ControlCollection(FluidControl owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, FluidControl item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
            owner.Refresh();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            owner.Refresh();
        }
    }
}
