/*
 * A BindingList that marks itself modified on every change and raises ModifyChanged when that
 * happens. When an item derived from NotifyItemBase is added, the list gives that item a
 * back-reference to itself through its List property.
 */
using System;
using System.ComponentModel;

namespace FindBookLiteLib.AppCode
{
    /// <summary>
    /// 支援輕易變動
    /// </summary>
    public class NotifyList : BindingList<object>
    {
        /// <summary>
        /// Assigning true raises ModifyChanged every time, even when the flag was already true.
        /// Assigning false raises nothing.
        /// </summary>
        public bool Modified
        {
            get { return modified; }
            set
            {
                modified = value;
                if (modified)
                {
                    OnModified();
                }
            }
        }

        /// <summary>
        /// ListChanged subscribers run before an added item's List is set. Only ItemAdded prepares
        /// items, but every change type sets Modified.
        /// </summary>
        protected override void OnListChanged(ListChangedEventArgs e)
        {
            base.OnListChanged(e);
            switch (e.ListChangedType)
            {
                case ListChangedType.ItemAdded:
                    {
                        PrepareItem(this[e.NewIndex]);
                        break;
                    }
            }
            Modified = true;
        }

        private void OnModified()
        {
            EventHandler handler = ModifyChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void PrepareItem(object item)
        {
            NotifyItemBase newItem = item as NotifyItemBase;
            if (newItem != null)
            {
                newItem.List = this;
            }
        }

        private bool modified;
        public event EventHandler ModifyChanged;
    }
}
