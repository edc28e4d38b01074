// Stand-in for Fluid.Controls.NavigationPanel and PageControl of the Fluid touch controls library,
// which can't be had: pages shown one at a time under a header with a back button.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using Fluid;

namespace Fluid.Controls
{
    public class NavigationPanel : FluidPanel
    {
        private NavigationHeader header;
        private FluidPanel content;
        private PageCollection pages;
        private int selectedIndex = -1;

        protected override void InitControl()
        {
            base.InitControl();
            content = new FluidPanel();
            header = new NavigationHeader(this);
            pages = new PageCollection(this);
            Controls.Add(content);
            Controls.Add(header);
        }

        public NavigationHeader Header
        {
            get { return header; }
        }

        public FluidButton BackButton
        {
            get { return header.BackButton; }
        }

        public Collection<PageControl> Pages
        {
            get { return pages; }
        }

        /// <summary>
        /// The page shown; setting another raises SelectedIndexChanged.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (value == selectedIndex)
                {
                    return;
                }
                int old = selectedIndex;
                selectedIndex = value;
                for (int i = 0; i < pages.Count; i++)
                {
                    pages[i].Control.Visible = i == value;
                }
                header.ShowPage(value >= 0 && value < pages.Count ? pages[value] : null, value > 0);
                if (SelectedIndexChanged != null)
                {
                    SelectedIndexChanged(this, new ChangedEventArgs<int>(old, value));
                }
            }
        }

        public event EventHandler<ChangedEventArgs<int>> SelectedIndexChanged;

        /// <summary>
        /// Shows the next page.
        /// </summary>
        public void Forward()
        {
            if (selectedIndex < pages.Count - 1)
            {
                SelectedIndex = selectedIndex + 1;
            }
        }

        public void Forward(int index)
        {
            SelectedIndex = index;
        }

        /// <summary>
        /// The back button calls it; it shows the previous page.
        /// </summary>
        protected virtual void OnNavigateBack()
        {
            if (selectedIndex > 0)
            {
                SelectedIndex = selectedIndex - 1;
            }
        }

        internal void NavigateBack()
        {
            OnNavigateBack();
        }

        internal void Added(PageControl page)
        {
            page.Owner = this;
            page.Control.Visible = pages.IndexOf(page) == selectedIndex;
            content.Controls.Add(page.Control);
            LayoutPages();
        }

        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            header.Bounds = new Rectangle(0, 0, newSize.Width, header.Height);
            content.Bounds = new Rectangle(0, header.Height, newSize.Width, Math.Max(0, newSize.Height - header.Height));
            LayoutPages();
        }

        /// <summary>
        /// Each page's control gets the size of the space under the header; where it sits in it
        /// is its own.
        /// </summary>
        private void LayoutPages()
        {
            foreach (PageControl page in pages)
            {
                if (page.Control.Width != content.Width || page.Control.Height != content.Height)
                {
                    page.Control.Bounds = new Rectangle(page.Control.Left, page.Control.Top, content.Width, content.Height);
                }
            }
        }

        private class PageCollection : Collection<PageControl>
        {
            private readonly NavigationPanel owner;

            public PageCollection(NavigationPanel owner)
            {
                this.owner = owner;
            }

            protected override void InsertItem(int index, PageControl item)
            {
                base.InsertItem(index, item);
                owner.Added(item);
            }
        }
    }

    /// <summary>
    /// The bar over a NavigationPanel: back button, the page's title and the page's buttons.
    /// </summary>
    public class NavigationHeader : FluidPanel
    {
        private readonly NavigationPanel owner;
        private PageControl page;

        internal NavigationHeader(NavigationPanel owner)
        {
            this.owner = owner;
            Bounds = new Rectangle(0, 0, 240, 32);
            BackButton = new FluidButton("Back", 4, 4, 48, 24);
            BackButton.Shape = ButtonShape.Oval;
            BackButton.Visible = false;
            BackButton.Click += delegate { this.owner.NavigateBack(); };
            Controls.Add(BackButton);
        }

        public FluidButton BackButton { get; private set; }

        internal void ShowPage(PageControl shown, bool canGoBack)
        {
            if (page != null)
            {
                foreach (FluidButton button in page.Buttons)
                {
                    Controls.Remove(button);
                }
            }
            page = shown;
            BackButton.Visible = canGoBack;
            if (page != null)
            {
                foreach (FluidButton button in page.Buttons)
                {
                    Controls.Add(button);
                }
            }
            LayoutButtons();
        }

        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            if (BackButton != null)
            {
                LayoutButtons();
            }
        }

        /// <summary>
        /// The page's buttons stand at the right, in their own size or sized to their text.
        /// </summary>
        private void LayoutButtons()
        {
            if (page == null)
            {
                return;
            }
            int right = Width - 4;
            for (int i = page.Buttons.Count - 1; i >= 0; i--)
            {
                FluidButton button = page.Buttons[i];
                int w = button.Width > 0 ? button.Width : System.Windows.Forms.TextRenderer.MeasureText(button.Text, button.Font).Width + 16;
                int h = button.Height > 0 ? Math.Min(button.Height, Height - 4) : Height - 8;
                right -= w;
                button.Bounds = new Rectangle(right, (Height - h) / 2, w, h);
                right -= 4;
            }
        }

        internal override void Paint(Graphics g, Rectangle r)
        {
            base.Paint(g, r);
            if (page == null)
            {
                return;
            }
            int left = BackButton.Visible ? BackButton.Right + 4 : 8;
            int right = Width;
            foreach (FluidButton button in page.Buttons)
            {
                right = Math.Min(right, button.Left);
            }
            using (SolidBrush brush = new SolidBrush(ForeColor))
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
            {
                format.LineAlignment = StringAlignment.Center;
                format.Trimming = StringTrimming.EllipsisCharacter;
                g.DrawString(page.Title, Font, brush, new RectangleF(r.X + left, r.Y, Math.Max(0, right - left), r.Height), format);
            }
        }
    }

    /// <summary>
    /// One page of a NavigationPanel.
    /// </summary>
    public class PageControl
    {
        private string title;

        internal NavigationPanel Owner;

        public PageControl(string title)
        {
            this.title = title;
            Buttons = new Collection<FluidButton>();
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                if (Owner != null)
                {
                    Owner.Refresh();
                }
            }
        }

        public FluidControl Control { get; set; }

        /// <summary>
        /// Shown in the header while the page is the one shown.
        /// </summary>
        public Collection<FluidButton> Buttons { get; private set; }
    }
}

namespace Fluid
{
    public class ChangedEventArgs<T> : EventArgs
    {
        public ChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; private set; }

        public T NewValue { get; private set; }
    }
}
