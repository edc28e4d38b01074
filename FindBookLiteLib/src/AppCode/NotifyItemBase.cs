/*
 * Items keep a back-reference to their owning NotifyList; Modify sets that list's Modified flag
 * and does nothing while the item belongs to no list.
 */
using System.Collections.Generic;

namespace FindBookLiteLib.AppCode
{
    /// <summary>
    /// ModifyNotfiy 子對象基底，當其中任一值只要異動，便追至其List中並設定影響註記
    /// </summary>
    public class NotifyItemBase
    {
        private NotifyList _list;
        public NotifyList List
        {
            get { return _list; }
            set { _list = value; }
        }

        public void Modify()
        {
            if (List != null)
            {
                List.Modified = true;
            }
        }
    }
}
