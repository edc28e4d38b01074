/*
 * A list of past searches that raises SelectedItemChanged when a row is tapped, after storing the
 * row's BookDetail in SelectItem. Rows are drawn with MyFaveBookTemplate at 95 high. The list is
 * filled from ListBuilder's search history at initialisation, and assigning DataSource later
 * replaces it.
 */
using System;
using Fluid.Controls;
using FindBookLiteLib.ValueObject;
using FindBookLite.Templates;
using FindBookLiteLib.AppCode;
using FindBookLite.AppCode;

namespace FindBookLite.ListBoxes
{
    /// <summary>
    /// 純內容,點擊後跳至下一頁
    /// </summary>
    public class SearchBookHistoryListBox : ListBoxDetailBase
    {
        MyFaveBookTemplate _template;

        //設置列表的樣板與查詢履歷資料
        protected override void InitControl()
        {
            base.InitControl();
            base.ItemHeight = 95;
            _template = new MyFaveBookTemplate();
            base.Template = _template;

            // The history is read once here. Later changes appear only when DataSource is
            // assigned.
            _dataSource = ListBuilder.Instance.GetSearchHistoryViewList();
            base.DataSource = _dataSource;
            base.EnableInsertDeleteAnimation = true;
        }
        //設置datasource
        private NotifyList _dataSource;
        public NotifyList DataSource
        {
            get { return _dataSource; }
            set { setDataSource(value); }
        }
        private void setDataSource(NotifyList listSource)
        {
            _dataSource = listSource;
            base.DataSource = _dataSource;
            // Resetting to -1 means no row is selected, so NavigateForward does nothing until the
            // next tap.
            base.SelectedItemIndex = -1;
        }
        //處理點選後反應的動作,先呼叫其父類別方法再跳至下一頁
        protected override void OnItemClick(int index)
        {
            base.OnItemClick(index);
            // Runs after base.OnItemClick, so the click reaches the base list before
            // SelectedItemIndex is read below.
            NavigateForward();
        }
        //跳到下個頁面
        public override bool NavigateForward()
        {
            // Returns true on every path, including an empty list and no selection; callers cannot
            // tell whether the event fired.
            if (_dataSource == null || _dataSource.Count == 0 || base.SelectedItemIndex == -1)
                return true;


            // The as-cast gives null for items that are not BookDetail. SelectItem is then cleared
            // and no event is raised.
            BookDetail item = _dataSource[base.SelectedItemIndex] as BookDetail;
            SelectItem = item;

            if (null != item)
            {
                if (this.SelectedItemChanged != null)//觸發選擇後的事件若選取不為空值的話
                {
                    this.SelectedItemChanged(this, EventArgs.Empty);
                }
            }

            return true;
        }
        //選擇後觸發的方法
        public event EventHandler SelectedItemChanged;

        //設置selectitem為bookdetail的物件
        private BookDetail m_BookDetail;
        public BookDetail SelectItem
        {
            get
            {
                return m_BookDetail;
            }
            private set
            {
                m_BookDetail = value;
            }
        }

    }
}
