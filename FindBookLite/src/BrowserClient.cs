/*
 * Builds the main browsing panel. Three full-size pages share the origin, and only one is shown at
 * a time: today's books, favourites and search history. A button bar sits beside them, and a small
 * book-detail strip is shared by all pages. InitControl stores this panel in the static Instance,
 * which MainForm and PagesMyFaveBook use to reach bookDSPanel and ShowHistoryView, so Instance
 * stays null until InitControl has run. Bar commands hide every page through InitDisplayPage, then
 * rebind and show one page. OnSizeChanged puts the bar along the bottom in portrait and along the
 * right edge in landscape.
 */
using System;
using Fluid.Controls;
using System.Drawing;
using System.Windows.Forms;
using Fluid;
using FindBookLite.MPages;

namespace FindBookLite
{
    /// <summary>
    /// 在此初始化下方的四種功能,並個設置手機目前的顯示大小,和確定事件等
    /// </summary>
    public class BrowserClient : FluidPanel ,ICommandContainer
    {
        // 透過序列 & 透過ISBN或是書名搜尋
        // 操作內容及選項:
        // 1. ISBN
        // 2. 書名關鍵字

        // 在手機的螢幕按鈕
        const int ButtonPanelSize = 48;

        /// <summary>
        /// 今日66本書
        /// </summary>
        public PagesToday66Book pageToday66;

        /// <summary>
        /// 我的收藏
        /// </summary>
        private PagesMyFaveBook pageMyFave;
        
        /// <summary>
        /// 本次搜尋紀錄
        /// </summary>
        private PagesSearchBookHistory pageSearchHistoryBook;

        /// <summary>
        /// 功能列
        /// </summary>
        private ButtonPanel buttonPanel;


        /// <summary>
        /// PagesMyFaveBook moves this strip under its header and shows it after loading an
        /// introduction. Bar commands, ShowHistoryView and the favourites back navigation hide it
        /// again.
        /// </summary>
        public BookDetailSmallPanel bookDSPanel;//左上角的書籍縮圖(共用)

        /// <summary>
        /// Each InitControl overwrites this, so it holds the panel that was initialised last.
        /// </summary>
        private static BrowserClient instance;

        // 設置dm
        public static BrowserClient Instance
        {
            get
            {
                return instance;
            }
            private set
            {
                instance = value;
            }
        }

        protected override void InitControl()
        {
            // Assigned before any child is built. InitDisplayPage and the bar handler act through
            // Instance, not this, so they affect whichever panel was initialised last.
            Instance = this;//主視窗給與dm

            base.InitControl();

            // 設置控件的背景color
            BackColor = Color.Transparent;

            // 設置控件的尺寸和位置
            Bounds = new Rectangle(0, 0, 240, 300);//無作用,outpanel.bounds會影響此值
            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;


            #region "今日66本書"
            //今日66本書的畫面
            pageToday66 = new PagesToday66Book();//此為初始顯示的畫面

            //pageToday66的畫面選擇,若選擇結果目錄(非內頁--先前命名不慎)的話
            pageToday66.SelectedIndexChanged
                += new EventHandler<ChangedEventArgs<int>>(pageToday66_SelectedIndexChanged);

            // 顯示pageToday66在畫面的大小和位置
            pageToday66.Bounds = new Rectangle(0, 0, this.Width, this.Height - 44);
            // With no anchors the pages do not follow the parent, so OnSizeChanged sets their
            // bounds itself.
            pageToday66.Anchor = AnchorStyles.None;
            // The today's-books page is the only one visible at start; the other two begin hidden.
            pageToday66.Visible = true;
            Controls.Add(pageToday66);//將pageToday66顯示在主畫面上
            #endregion
            #region "我的收藏"
            //我的收藏畫面
            pageMyFave = new PagesMyFaveBook();

            //選擇我的收藏連結處裡
            pageMyFave.SelectedIndexChanged
                += new EventHandler<ChangedEventArgs<int>>(pageMyFave_SelectedIndexChanged);

            // 顯示pageMyFave在畫面的大小和位置
            pageMyFave.Bounds = new Rectangle(0, 0, this.Width, this.Height - 44);
            pageMyFave.Anchor = AnchorStyles.None;
            pageMyFave.Visible = false;//我的收藏預設為false

            Controls.Add(pageMyFave);//將pageMyFave顯示在主畫面上
           
            #endregion

            #region "好書查詢紀錄"
            //好書查詢畫面
            pageSearchHistoryBook = new PagesSearchBookHistory();

            //選擇好書查詢的連結處理
            pageSearchHistoryBook.SelectedIndexChanged
                += new EventHandler<ChangedEventArgs<int>>(pageSearchHistoryBook_SelectedIndexChanged);

             // 顯示pageSearchHistoryBook在畫面的大小和位置
            pageSearchHistoryBook.Bounds = new Rectangle(0, 0, this.Width, this.Height - 44);
            pageSearchHistoryBook.Anchor = AnchorStyles.None;
            pageSearchHistoryBook.Visible = false;//設置同我的收藏預設為false 

            Controls.Add(pageSearchHistoryBook);//將pageSearchHistoryBook顯示在主畫面上
            #endregion
            #region "下方四個小圖示"
            buttonPanel = new ButtonPanel();//按鈕畫面
            // The bar starts at the bottom edge of pageToday66. At the initial height of 300 the
            // pages are 300 - 44 = 256 high, so the bar spans y = 256 with a height of 48.
            buttonPanel.Bounds = new Rectangle(0, pageToday66.Bounds.Bottom, this.Width, ButtonPanelSize);
            buttonPanel.Anchor = AnchorStyles.None;
            // Every bar tap goes through buttonPanel_Command, which switches on the command
            // string.
            buttonPanel.Command += new EventHandler<CommandEventArgs>(buttonPanel_Command);
            Controls.Add(buttonPanel);//將按鈕畫面顯示在主畫面上
            #endregion
            #region "左上角書籍縮圖"
            //左上角的書籍縮圖
            bookDSPanel = new BookDetailSmallPanel();
            // Starts as a 60-high strip across the top. PagesMyFaveBook later resets it to
            // ScaleX(40) high, just below its own header.
            bookDSPanel.Bounds = new Rectangle(0, 0, this.Width, 60);
            bookDSPanel.Anchor = AnchorStyles.None;//設置畫面select與anchor為None
            bookDSPanel.Visible = false;//左上角書籍縮圖預設為false
            Controls.Add(bookDSPanel);//將畫面顯示在主畫面上
            #endregion
        }

        #region "頁面SelectedIndexChanged事件"
        private void pageSearchHistoryBook_SelectedIndexChanged(object sender, ChangedEventArgs<int> e)
        {
           
        }

      
        private void pageMyFave_SelectedIndexChanged(object sender, ChangedEventArgs<int> e)
        {
            
        }

        #endregion

        #region "改變頁面以及初始化畫面"
        /// <summary>
        /// 隱藏所有頁面,並設置主視窗顯示
        /// </summary>
        public void InitDisplayPage()
        {
            // Only hides the three pages and makes Instance visible. The caller must show the page
            // it wants afterwards. The bar and bookDSPanel are left untouched here.
            BrowserClient.Instance.Visible = true;//主視窗設置為true
            pageMyFave.Visible = false;//我的收藏預設為false
            pageToday66.Visible = false;//今日66本書預設為false
            

            pageSearchHistoryBook.Visible = false;//好書查詢預設為false
        }
        #endregion

        #region 底部圖示選擇事件

        private void buttonPanel_Command(object sender, CommandEventArgs e)
        {
            // Clears any loading message and the thumbnail strip before switching, so neither
            // carries over to the new page.
            FunctionMessage.CloseShow();

            BrowserClient.Instance.bookDSPanel.Visible = false;//點下後將小圖訊面板設置為false

            // "B" always rebinds the history page and opens ISBN input, even if that page is
            // already shown. "C" and "D" act only when their page is hidden, so tapping the
            // current page's button keeps its state. Any other command only closes the message and
            // hides the strip.
            switch (e.Command)
            {
                case "B":
                    InitDisplayPage();
                    pageSearchHistoryBook.Visible = true;//點擊後好書查詢頁面為true
                    pageSearchHistoryBook.DataBind();//查詢最近的搜尋記錄
                    // Runs after DataBind, so the input form opens over the freshly loaded
                    // history.
                    pageSearchHistoryBook.ShowISBNInputForm();//顯示isbn搜尋
                    break;
                case "C":
                    if (pageMyFave.Visible == false)
                    {
                        InitDisplayPage();
                        // PagesMyFaveBook.DataBind jumps back to page index 0, the favourites
                        // list, before reloading it. Reopening favourites therefore always starts
                        // at the list.
                        pageMyFave.DataBind();
                        pageMyFave.Visible = true;//點擊後我的收藏頁面設置為true
                    }
                    break;
                case "D":
                    if (pageToday66.Visible == false)
                    {
                        InitDisplayPage();
                        pageToday66.DataBind();
                        pageToday66.Visible = true;//點擊後為今日66本書頁面為true
                    }
                    break;
            }
        }

        #endregion
        #region "處理主畫面上controller的事件"
        private void pageToday66_SelectedIndexChanged(object sender, ChangedEventArgs<int> e)
        {
           
        }
        /// <summary>
        /// Called from MainForm's history menu item. It does the same as command "B" but does not
        /// open the ISBN input form.
        /// </summary>
        public void ShowHistoryView()
        {
            FunctionMessage.CloseShow();

            BrowserClient.Instance.bookDSPanel.Visible = false;//小圖訊面板設置為false

            //設置成沒有選取的情況
            InitDisplayPage();
            pageSearchHistoryBook.Visible = true;//好書查詢頁面為true
            pageSearchHistoryBook.DataBind();//查詢最近搜尋紀錄
        }
        #endregion

        /// <summary>
        /// 依螢幕方向調整頁面與功能列的位置
        /// </summary>
        /// <param name="oldSize"></param>
        /// <param name="newSize"></param>
        protected override void OnSizeChanged(Size oldSize, Size newSize)
        {
            base.OnSizeChanged(oldSize, newSize);

            // InitControl assigns Bounds before creating any page. A resize at that point would
            // find the page fields still null, so the method returns early.
            if (pageToday66 == null)
                return;

            // Portrait is Width < Height, so a square size takes the landscape branch. For
            // example, 240x320 with ScaleX(48) = 48 gives pages of 240x272 and the bar at y = 272.
            if (this.Width < this.Height)
            {
                int h = this.ScaleX(ButtonPanelSize);

                pageToday66.Bounds = new Rectangle(0, 0, this.Width, this.Height - h);

                pageMyFave.Bounds = new Rectangle(0, 0, this.Width, this.Height - h);

                pageSearchHistoryBook.Bounds = new Rectangle(0, 0, this.Width, this.Height - h);

                buttonPanel.Bounds = new Rectangle(0, pageToday66.Bounds.Bottom, this.Width, h);
            }
            else
            {
                // Landscape puts a ScaleX(66)-wide bar on the right. For example, 320x240 with
                // ScaleX(66) = 66 gives pages of 254x240 and the bar at x = 254.
                int w = this.ScaleX(66);

                pageToday66.Bounds = new Rectangle(0, 0, this.Width - w, this.Height);

                pageMyFave.Bounds = new Rectangle(0, 0, this.Width - w, this.Height);

                pageSearchHistoryBook.Bounds = new Rectangle(0, 0, this.Width - w, this.Height);

                buttonPanel.Bounds = new Rectangle(pageToday66.Bounds.Right, 0, w, this.Height);
            }
        }
    }
}
