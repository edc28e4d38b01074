// Stand-in for Fluid.Controls.FluidHost of the Fluid touch controls library, which can't be had:
// the one Windows Forms control that the top-level panels are painted on and take the mouse from.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Fluid.Controls
{
    public class FluidHost : Control
    {
        /// <summary>
        /// The host that panels are shown on: the one made last.
        /// </summary>
        internal static FluidHost Instance;

        /// <summary>
        /// Top-level panels, the last one on top.
        /// </summary>
        internal readonly List<FluidPanel> Panels = new List<FluidPanel>();

        private FluidControl captured;
        private Point lastPoint;
        private bool dragged;
        private bool painting;

        public FluidHost()
        {
            Instance = this;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public Rectangle ClientBounds
        {
            get { return ClientRectangle; }
        }

        internal void Add(FluidPanel panel)
        {
            if (!Panels.Contains(panel))
            {
                Panels.Add(panel);
            }
            Repaint();
        }

        internal void Remove(FluidPanel panel)
        {
            Panels.Remove(panel);
            Repaint();
        }

        /// <summary>
        /// Asks for a paint, from any thread; a paint itself asks for none.
        /// </summary>
        internal void Repaint()
        {
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(new MethodInvoker(Invalidate));
                }
                catch (InvalidOperationException)
                {
                    // the handle went away meanwhile
                }
            }
            else if (!painting)
            {
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            painting = true;
            try
            {
                base.OnPaint(e);
                foreach (FluidPanel panel in Panels.ToArray())
                {
                    if (panel.Visible)
                    {
                        panel.PaintClipped(e.Graphics, panel.Bounds);
                    }
                }
            }
            finally
            {
                painting = false;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            foreach (FluidPanel panel in Panels.ToArray())
            {
                if (panel.Maximized)
                {
                    panel.Bounds = ClientRectangle;
                }
            }
        }

        /// <summary>
        /// The deepest visible, enabled control under the point, in the topmost visible panel there.
        /// </summary>
        private FluidControl ControlAt(Point p)
        {
            for (int i = Panels.Count - 1; i >= 0; i--)
            {
                FluidPanel panel = Panels[i];
                if (panel.Visible && panel.Bounds.Contains(p))
                {
                    return panel.HitTest(new Point(p.X - panel.Left, p.Y - panel.Top));
                }
            }
            return null;
        }

        private static Point Local(FluidControl control, Point p)
        {
            Point origin = control.HostLocation;
            return new Point(p.X - origin.X, p.Y - origin.Y);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            captured = ControlAt(e.Location);
            lastPoint = e.Location;
            dragged = false;
            if (captured != null)
            {
                captured.MouseDown(Local(captured, e.Location));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (captured == null)
            {
                return;
            }
            if (Math.Abs(e.X - lastPoint.X) + Math.Abs(e.Y - lastPoint.Y) > 4)
            {
                dragged = true;
            }
            if (dragged)
            {
                captured.Drag(e.Y - lastPoint.Y);
                lastPoint = e.Location;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            FluidControl control = captured;
            captured = null;
            if (control == null)
            {
                return;
            }
            Point p = Local(control, e.Location);
            control.MouseUp();
            if (!dragged && new Rectangle(Point.Empty, control.Bounds.Size).Contains(p))
            {
                control.ClickAt(p);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            FluidControl control = ControlAt(e.Location);
            if (control != null)
            {
                control.Drag(e.Delta / 3);
            }
        }
    }
}
