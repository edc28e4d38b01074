/*
 * A list box that renders its items with BookContentInfoTemplate, with each item 1500 pixels tall.
 * Assigning DataSource binds the given NotifyList and clears the selection. Each resize keeps the
 * control pinned at x 0, y 35 without changing its size.
 */
namespace FindBookLite.ListBoxes
{
    using FindBookLite.Templates;
    using Fluid.Controls;
    using System.Drawing;
    using System.Windows.Forms;
    using FindBookLiteLib.AppCode;

    public class BookContentInfoListBox : ListBoxDetailBase
    {
        private BookContentInfoTemplate _template;
        private NotifyList _dataSource;

        protected override void InitControl()
        {
            base.InitControl();
            // Each item is 1500 pixels tall, much taller than the other lists' rows.
            base.ItemHeight = 1500;
            this._template = new BookContentInfoTemplate();
            base.Template = this._template;
        }

        protected override void OnSizeChanged(System.Drawing.Size oldSize, System.Drawing.Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);
            // Whatever the new size, the left edge is reset to 0 and the top to 35; width and
            // height are kept.
            base.Bounds = new Rectangle(0, 35, base.Width, base.Height);
        }

        public NotifyList DataSource
        {
            set
            {
                this.setDataSource(value);
            }
        }

        private void setDataSource(NotifyList listSource)
        {
            this._dataSource = listSource;
            base.DataSource = this._dataSource;
            // -1 leaves no item selected after rebinding.
            base.SelectedItemIndex = -1;
        }
    }
}
