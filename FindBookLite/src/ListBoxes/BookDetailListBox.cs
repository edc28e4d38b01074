/*
 * Presents one BookDetail as a short list: a basic-info row, then rows holding two store prices
 * each, then either an introduction row or an introduction button. SetDataSource builds these rows
 * with ConvertToItemList and binds them. The template's LookMore event is re-raised as
 * SelectedItemChanged. The static Instance field points to the most recently initialized list.
 */
namespace FindBookLite.ListBoxes
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    using Fluid.Controls;

    using FindBookLite.Templates;
    using FindBookLiteLib.AppCode;
    using FindBookLiteLib.ValueObject;

    /// <summary>
    ///  顯示書籍明細、各網路書店價格與介紹的 ListBox
    /// </summary>
    public class BookDetailListBox : ListBoxDetailBase
    {
        #region 初始化書籍明細 ListBox

        /// <summary>
        /// 初始化書籍明細 ListBox
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();

            // listBox 每個項目的高度
            this.ItemHeight = 100;

            // 自己本身的 Instance
            Instance = this;

            // 這個 List 使用 BookDetailTemplate2 去產生項目
            this._template = new BookDetailTemplate2();
            this.Template = _template;

            // LookMore is forwarded as SelectedItemChanged with this list as the sender and
            // EventArgs.Empty, not with the template's own arguments.
            _template.LookMore += new EventHandler(_template_LookMore);
            // 有啟用新增刪除的畫面
            this.EnableInsertDeleteAnimation = true;
        }

        #endregion

        #region Single Instance

        /// <summary>
        /// Each InitControl overwrites this field, so it holds the last list initialized.
        /// </summary>
        public static BookDetailListBox Instance;

        #endregion

        #region SelectedItemChanged

        /// <summary>
        /// 當改變 ITem 時
        /// </summary>
        public event EventHandler SelectedItemChanged;

        #endregion

        #region ListBox Template & DataSource
        /// <summary>
        /// The detail last passed to SetDataSource, available to SelectedItemChanged handlers.
        /// </summary>
        public BookDetail SelectItem { get; private set; }
        private BookDetailTemplate2 _template;
        private NotifyList _dataSource;

        void _template_LookMore(object sender, EventArgs e)
        {
            if (this.SelectedItemChanged != null)
            {
                this.SelectedItemChanged(this, EventArgs.Empty);
            }
        }
        #endregion

        #region [method]SetDataSource
        /// <summary>
        /// 設定要顯示的書籍明細
        /// </summary>
        /// <param name="bookDetail"></param>
        public void SetDataSource(BookDetail bookDetail)
        {
            this.SelectItem = bookDetail;
            // 轉換 ListBox 的資料集
            _dataSource = ConvertToItemList(bookDetail);
            // 設定 ListBox 的 DataSource
            base.DataSource = _dataSource;
            // -1 clears any selection left over from the previous book.
            base.SelectedItemIndex = -1;
        }
        #endregion

        protected override void OnItemClick(int index)
        {
            base.OnItemClick(index);
        }

        /// <summary>
        /// 將書籍明細轉換為 ListBox 的項目
        /// </summary>
        /// <param name="bookDetailVO"></param>
        /// <returns></returns>
        private NotifyList ConvertToItemList(BookDetail bookDetailVO)
        {
            KeyValueItem item = null;
            NotifyList source = new NotifyList();

            // 加入基本資料
            item = new KeyValueItem();
            // ItemKey names the kind of row the template should draw; ItemValue3 carries the
            // object that row shows.
            item.ItemKey = "BookbaseInfo";
            item.ItemValue = string.Empty;
            item.ItemValue3 = bookDetailVO;

            source.Add(item);

            Boolean bintroduction = false;

            // Stores are paired two per row. With 5 stores the rows are (0,1), (2,3) and (4,null).
            // With 4 stores they are (0,1) and (2,3). With 0 stores there are no store rows.
            // SupplyStoreList must be non-null.
            for (int i = 0; i < bookDetailVO.SupplyStoreList.Count; i = i + 2)
            {
                // 每個項目顯示兩家書店
                item = new KeyValueItem();
                item.ItemKey = "SupplyStoreList";

                StorePrice[] store = new StorePrice[2];
                // 第一筆資料
                store[0] = bookDetailVO.SupplyStoreList[i];

                // With an odd store count, the last row has one empty slot and also carries the
                // introduction text in ItemValue.
                if (i + 1 >= bookDetailVO.SupplyStoreList.Count)
                {
                    store[1] = null;
                    item.ItemValue = bookDetailVO.Introduction;
                    bintroduction = true;
                }
                else // 第二筆資料
                {
                    store[1] = bookDetailVO.SupplyStoreList[i + 1];
                }
                item.ItemValue3 = store;

                source.Add(item);
            }

            #region 介紹
            // An even store count, including 0, adds a separate Introduction row. An odd count has
            // already placed the text in the last store row, so only an IntroductionButton row
            // with no value is added.
            if (!bintroduction)
            {
                item = new KeyValueItem();
                item.ItemKey = "Introduction";
                item.ItemValue = bookDetailVO.Introduction;

                source.Add(item);
            }
            else
            {
                item = new KeyValueItem();
                item.ItemKey = "IntroductionButton";
                item.ItemValue = string.Empty;
                source.Add(item);
            }
            #endregion
            return source;
        }

    }
}
