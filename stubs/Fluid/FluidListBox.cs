// Stand-in for Fluid.Controls.FluidListBox and FluidTemplate of the Fluid touch controls library,
// which can't be had: a scrolling list whose rows are painted by one template bound to each item.
using System;
using System.Collections;
using System.Drawing;

namespace Fluid.Controls
{
    public class FluidListBox : FluidControl
    {
        private FluidTemplate template;
        private IList dataSource;
        private int itemHeight = 32;
        private int selectedItemIndex = -1;
        private int scroll;

        public FluidTemplate Template
        {
            get { return template; }
            set
            {
                template = value;
                template.Parent = this;
                Refresh();
            }
        }

        public int ItemHeight
        {
            get { return itemHeight; }
            set { itemHeight = value; Refresh(); }
        }

        /// <summary>
        /// The items; read again at every paint. A new list scrolls back to the top.
        /// </summary>
        public IList DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                scroll = 0;
                Refresh();
            }
        }

        public int SelectedItemIndex
        {
            get { return selectedItemIndex; }
            set { selectedItemIndex = value; Refresh(); }
        }

        /// <summary>
        /// Rows come and go at once here.
        /// </summary>
        public bool EnableInsertDeleteAnimation { get; set; }

        /// <summary>
        /// The colour of the line around the list.
        /// </summary>
        public Color BorderColor { get; set; }

        /// <summary>
        /// Paints one row: its back colour, then the template bound to the item.
        /// </summary>
        protected virtual void OnPaintItem(ListBoxItemPaintEventArgs e)
        {
            using (SolidBrush brush = new SolidBrush(e.BackColor))
            {
                e.Graphics.FillRectangle(brush, e.ClipRectangle);
            }
            template.ForeColor = e.ForeColor;
            template.Paint(e.Graphics, e.ClipRectangle);
        }

        /// <summary>
        /// A row was clicked outside any button of its template; it is selected already.
        /// </summary>
        protected virtual void OnItemClick(int index)
        {
        }

        private int Count
        {
            get { return dataSource == null ? 0 : dataSource.Count; }
        }

        /// <summary>
        /// Sizes the template to a row and binds it to item index.
        /// </summary>
        private void Bind(int index)
        {
            if (template.Width != Width || template.Height != itemHeight)
            {
                template.Bounds = new Rectangle(0, 0, Width, itemHeight);
            }
            template.Bind(dataSource[index]);
        }

        internal override void Paint(Graphics g, Rectangle r)
        {
            base.Paint(g, r);
            if (template != null && itemHeight > 0)
            {
                for (int i = scroll / itemHeight; i < Count && i * itemHeight - scroll < r.Height; i++)
                {
                    Bind(i);
                    Rectangle row = new Rectangle(r.X, r.Y + i * itemHeight - scroll, r.Width, itemHeight);
                    System.Drawing.Drawing2D.GraphicsState state = g.Save();
                    g.SetClip(Rectangle.Intersect(row, r), System.Drawing.Drawing2D.CombineMode.Intersect);
                    OnPaintItem(new ListBoxItemPaintEventArgs(g, row, BackColor, ForeColor));
                    g.Restore(state);
                }
            }
            if (!BorderColor.IsEmpty)
            {
                using (Pen pen = new Pen(BorderColor))
                {
                    g.DrawRectangle(pen, r.X, r.Y, r.Width - 1, r.Height - 1);
                }
            }
        }

        internal override void Drag(int dy)
        {
            int max = Math.Max(0, Count * itemHeight - Height);
            scroll = Math.Max(0, Math.Min(max, scroll - dy));
            Refresh();
        }

        /// <summary>
        /// A click goes to the visible, enabled button of the row's template under it; else the row
        /// is selected and OnItemClick runs.
        /// </summary>
        internal override void ClickAt(Point p)
        {
            base.ClickAt(p);
            if (template == null || itemHeight <= 0)
            {
                return;
            }
            int index = (p.Y + scroll) / itemHeight;
            if (index >= Count)
            {
                return;
            }
            Bind(index);
            FluidButton button = template.HitTest(new Point(p.X, p.Y + scroll - index * itemHeight)) as FluidButton;
            if (button != null)
            {
                button.PerformClick();
                return;
            }
            SelectedItemIndex = index;
            OnItemClick(index);
        }
    }

    public class ListBoxItemPaintEventArgs : EventArgs
    {
        internal ListBoxItemPaintEventArgs(Graphics graphics, Rectangle clipRectangle, Color backColor, Color foreColor)
        {
            Graphics = graphics;
            ClipRectangle = clipRectangle;
            BackColor = backColor;
            ForeColor = foreColor;
        }

        internal Graphics Graphics { get; private set; }

        internal Rectangle ClipRectangle { get; private set; }

        public Color BackColor { get; set; }

        public Color ForeColor { get; set; }
    }

    /// <summary>
    /// The controls of one list row, bound to each item in turn.
    /// </summary>
    public class FluidTemplate : FluidPanel
    {
        internal void Bind(object value)
        {
            OnBindValue(value);
        }

        protected virtual void OnBindValue(object value)
        {
        }
    }
}
