/*
 * A three-level favourites stack: the favourites list, the chosen book's details, and its
 * introduction. Choosing a favourite first looks for stored details. If found, the favourite's
 * ISBN, image URL, name and introduction are copied in, saved and shown at once. Otherwise a
 * BackgroundWorker fetches the details, makes the same copy and save, and moves forward when done.
 * Tapping a detail row starts a second worker that fetches the introduction, then fills and shows
 * BrowserClient's thumbnail strip. Workers update controls through MainForm.Instance.Invoke and
 * are disposed and nulled when they finish.
 */
using System;
using Fluid.Controls;
using FindBookLite.ListBoxes;
using FindBookLiteLib.ValueObject;
using FindBookLite.AppCode;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FindBookLiteLib.AppCode;


namespace FindBookLite.MPages
{
    /// <summary>
    /// 我的收藏
    /// </summary>
    public class PagesMyFaveBook : basePages
    {
        /// <summary>
        /// Set when a favourite is chosen; the remove button reads it later.
        /// </summary>
        private BookDetail faveBookSelectItem = null;

        /// <summary>
        /// The pages are added to Pages in the order list, details, introduction, so these are
        /// indexes 0, 1 and 2.
        /// </summary>
        private PageControl faveBookPage;//初始頁面,我的書目
        private MyFaveBookListBox faveListBox;

        // 書目內容
        private BookDetail bookDetailSelectItem = null;
        private PageControl bookDetailPage;//內頁,書目詳細編號
        private BookDetailListBox bookDetailListBox;
        private BookContentInfoListBox bookDetailContextListBox;//書籍簡介
        private PageControl bookDetailContextPage;

        /// <summary>
        /// A new worker is created for each request and the field is set back to null in its
        /// completed handler.
        /// </summary>
        private BackgroundWorker mBWEventGetBookDetail;
        private BackgroundWorker mBWEventGetBookDetailFullbase;

        private FluidButton btnDelDetail;

        /// <summary>
        /// 初始化我的收藏書目畫面
        /// </summary>
        protected override void InitControl()//設置使用頁面
        {
            
            base.InitControl();

            faveBookPage = new PageControl("我的收藏");//添加頁面
            faveBookPage.Control = new MyFaveBookListBox();//書目種類列表

            // 書目內容 
            bookDetailPage = new PageControl("書籍詳細資料");//添加內頁
            bookDetailPage.Control = new BookDetailListBox();//書籍詳細內容列表
            // 書籍詳細
            bookDetailContextPage = new PageControl("書籍簡介");//書籍簡介
            bookDetailContextPage.Control = new BookContentInfoListBox();

            // The as-casts read back the list boxes created just above, so these fields point at
            // the same controls the pages display.
            faveListBox = faveBookPage.Control as MyFaveBookListBox;

            bookDetailListBox = bookDetailPage.Control as BookDetailListBox;
            bookDetailContextListBox = bookDetailContextPage.Control as BookContentInfoListBox;

            faveListBox.SelectedItemChanged += new EventHandler(faveListBox_SelectedItemChanged);//我的收藏列表點擊事件 

            bookDetailListBox.SelectedItemChanged += new EventHandler(bookDetailListBox_SelectedItemChanged);//詳細列表點擊事件

            Pages.Add(faveBookPage);//添加頁面
            Pages.Add(bookDetailPage);
            Pages.Add(bookDetailContextPage);

            // Starts at index 0, the favourites list.
            SelectedIndex = 0;

            // This is the only button here, and it sits on the details page, which is opened only
            // after faveBookSelectItem has been set by choosing a favourite.
            FluidButton bDelMyFav = new FluidButton("移除");
            bDelMyFav.ForeColor = Color.White;
            bDelMyFav.BackColor = Color.Red;
            bDelMyFav.Click += new EventHandler(bDelMyFav_Click);//按鈕點擊事件
            bookDetailPage.Buttons.Add(bDelMyFav);
        }

        /// <summary>
        /// 點擊移除按鈕後連動的反應
        /// </summary>
        private void bDelMyFav_Click(object sender, EventArgs e)
        {
            //設定反應--先讀取目前的我的收藏列表
            faveListBox.DataBind();
            //取得上一頁所點選的的isbn號碼
            string currentISBN = faveBookSelectItem.ISBN;
            //在資料庫中移除此isbn號碼
            ListBuilder.Instance.RemoveMyFaveBook(currentISBN);
            //更新現在的listBox狀態-重新呈現採集後的書目列表
            faveListBox.DataBind();
            //返回上一頁
            base.OnNavigateBack();
        }

        /// <summary>
        /// 返回上一頁
        /// </summary>
        protected override void OnNavigateBack()
        {
            //設置小書目圖片顯示否為false
            BrowserClient.Instance.bookDSPanel.Visible = false;
            // The strip is hidden before stepping back, so leaving the introduction page does not
            // leave the thumbnail showing. The remove button calls base.OnNavigateBack directly.
            base.OnNavigateBack();
        }
        
        /// <summary>
        /// 我的收藏中列表點選後連動的反應
        /// </summary>
        private void faveListBox_SelectedItemChanged(object sender, EventArgs e)
        {
            //取得目前我的收藏中被選取的書籍
            faveBookSelectItem = faveListBox.SelectItem;
            //用isbn號碼來判斷目前的書籍是否已經採集過其詳細介紹,這個在下一頁的設定內頁動作中會設定
            BookDetail detailBook = ListBuilder.Instance.GetBookDetailByDB(faveBookSelectItem.ISBN);


            //取得目前選取書籍的isbn號碼
            string[] imgList = { faveBookSelectItem.ISBN };
            //以正則表示和字串處理--取得我的顯示圖訊
            ImageUtil.CreateURLImageSmall(imgList);

            // A null result means nothing is stored for this ISBN, so the details must be fetched
            // from the network.
            if (detailBook == null)//判斷是否曾經採集過
            {
                FunctionMessage.CloseShow();
                FunctionMessage.Show("資料讀取中");
                // Creates a new worker; the chosen favourite is passed as the argument rather than
                // read from the field later.
                InitBWEventGetBookDetail();
                try//為採集網頁,建立背景執行緒
                {
                    mBWEventGetBookDetail.RunWorkerAsync(faveBookSelectItem);
                }
                catch (Exception ex)
                {
                    // An exception thrown while starting the worker is shown in a dialog, and the
                    // loading message stays open.
                    MessageDialog.Show(ex.Message, "", null);
                }
            }
            else//若曾經採集過直接跳到下一頁的設定內頁動作
            {
                detailBook.ISBN = faveBookSelectItem.ISBN;
                detailBook.ImageURL = faveBookSelectItem.ImageURL;
                detailBook.BookName = faveBookSelectItem.BookName;
                // "..." is treated as no introduction. A favourite whose Introduction is "..."
                // saves an empty string; any other text is kept as is.
                detailBook.Introduction = faveBookSelectItem.Introduction == "..." ? string.Empty : faveBookSelectItem.Introduction;
      
                // Saved again with the merged fields, so the stored row matches the favourite.
                ListBuilder.Instance.CreateBookDetailToDB(detailBook);

                bookDetailListBox.SetDataSource(detailBook);//設置書目詳細內容
                bookDetailPage.Title = getBookDetailNameValue(detailBook.BookName);

                // On this cached path the details list is bound synchronously and the page moves
                // forward right away.
                Forward();
                
            }

        }

        /// <summary>
        /// 書籍內容列表被點選後反應的動作
        /// </summary>
        private void bookDetailListBox_SelectedItemChanged(object sender, EventArgs e)
        {
            FunctionMessage.CloseShow();
            FunctionMessage.Show("資料讀取中");
            InitBWEventGetBookDetailFullbase();
            try//為採集網頁,建立背景執行緒
            {
                // The worker receives the details list's current SelectItem.
                mBWEventGetBookDetailFullbase.RunWorkerAsync(bookDetailListBox.SelectItem);
            }
            catch (Exception ex)
            {
                MessageDialog.Show(ex.Message, "", null);
            }
        }

        //以下為設定背景執行緒的顯示和取得,並在完成後回呼
        private void  InitBWEventGetBookDetail()
        {
            mBWEventGetBookDetail
                = new BackgroundWorker(MainForm.Instance);
            mBWEventGetBookDetail.RunWorkerCompleted
                += new RunWorkerCompletedEventHandler(mBWEventGetBookDetail_RunWorkerCompleted);
            mBWEventGetBookDetail.DoWork
                += new DoWorkEventHandler(mBWEventGetBookDetail_DoWork);
            mBWEventGetBookDetail.WorkerReportsProgress = true;
            mBWEventGetBookDetail.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Runs the network fetch for the favourite that was chosen when it was started.
        /// </summary>
        private void mBWEventGetBookDetail_DoWork(object sender, DoWorkEventArgs e)
        {

            // Reads the book from e.Argument, so this run keeps working on the favourite chosen
            // when it started.
            BookDetail faveItem = (BookDetail)e.Argument;

            BookDetail detailBook = ListBuilder.Instance.GetBookDetail(faveItem.ISBN);


            detailBook.ISBN = faveItem.ISBN;
            detailBook.ImageURL = faveItem.ImageURL;
            detailBook.BookName = faveItem.BookName;
            detailBook.Introduction = faveItem.Introduction == "..." ? string.Empty : faveItem.Introduction;


            ListBuilder.Instance.CreateBookDetailToDB(detailBook);

            // Invoke runs the binding on the form's UI thread and waits for it, so the details
            // list is filled before RunWorkerCompleted moves forward.
            MainForm.Instance.Invoke(new MethodInvoker(delegate
            {
                bookDetailListBox.SetDataSource(detailBook);//設置書目詳細內容
                bookDetailPage.Title = getBookDetailNameValue(detailBook.BookName);
            }));

            // Any non-null Result counts as success in the completed handler; "OK" is just a
            // marker.
            e.Result = "OK";

            // Cancellation is checked only after all the work is done, so it changes only how
            // completion is reported.
            if (((BackgroundWorker)sender).CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void mBWEventGetBookDetail_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FunctionMessage.CloseShow();

            // An exception from DoWork arrives as e.Error and shows the network error dialog
            // instead of moving forward.
            if (e.Error == null && e.Result != null && e.Cancelled == false)
            {
                Forward();//跳到下一頁
            }
            else
            {
                MessageDialog.Show("網路連線錯誤,請確定網路連線", "確定");
            }
            ((BackgroundWorker)sender).Dispose();//背景執行緒取消dispose
            // Cleared so the next selection builds a new worker.
            mBWEventGetBookDetail = null;
        }


        private void InitBWEventGetBookDetailFullbase()
        {
            mBWEventGetBookDetailFullbase
                = new BackgroundWorker(MainForm.Instance);
            mBWEventGetBookDetailFullbase.RunWorkerCompleted
                += new RunWorkerCompletedEventHandler(mBWEventGetBookDetailFullbase_RunWorkerCompleted);
            mBWEventGetBookDetailFullbase.DoWork
                += new DoWorkEventHandler(mBWEventGetBookDetailFullbase_DoWork);
            mBWEventGetBookDetailFullbase.WorkerReportsProgress = true;
            mBWEventGetBookDetailFullbase.WorkerSupportsCancellation = true;
        }

        //取得書籍介紹內容,完成後顯示小書目圖
        private void mBWEventGetBookDetailFullbase_DoWork(object sender, DoWorkEventArgs e)
        {
            BookDetail detailBook = (BookDetail)e.Argument;

            // A single KeyValueItem keyed "Introduction" holds the fetched text.
            // BookContentInfoTemplate displays its ItemValue.
            KeyValueItem item = new KeyValueItem();
            item.ItemKey = "Introduction";
            item.ItemValue = ListBuilder.Instance.GetBookDetailBase(detailBook.ISBN);//取得書籍介紹內容


            NotifyList listSource = new NotifyList();
            listSource.Add(item);
            MainForm.Instance.Invoke(new MethodInvoker(delegate { bookDetailContextListBox.DataSource = listSource; }));
            // Passes the book to the completed handler, which needs its ISBN and name for the
            // strip.
            e.Result = detailBook;

            if (((BackgroundWorker)sender).CancellationPending)
            {
                e.Cancel = true;
            }
        }

        private void mBWEventGetBookDetailFullbase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FunctionMessage.CloseShow();

            if (e.Error == null && e.Result != null && e.Cancelled == false)
            {
                BookDetail detailBook = (BookDetail)e.Result;

                #region smallImg

                BookDetailSmallPanel smPanel = BrowserClient.Instance.bookDSPanel ;
                int height = ScaleX(40);
                // The strip spans the page's width just below its header. With a header 30 high
                // and ScaleX(40) = 40, it covers y = 30 to 70.
                smPanel.Bounds = new Rectangle(0, this.Header.Height, this.Width, height);

                smPanel.Visible = true;//左上角書籍圖片顯示
                smPanel.SetDataSource(ImageUtil.GetISBNImageFileSmall(detailBook.ISBN), detailBook.BookName);
                #endregion


                Forward();//跳到下一個頁面
            }
            else
            {
                MessageDialog.Show("網路連線錯誤,請確定網路連線", "確定");
            }
            ((BackgroundWorker)sender).Dispose();
            mBWEventGetBookDetailFullbase = null;//讀取後消失
        }

        #region 補充方法

        /// <summary>
        /// 顯示書籍詳細內容名稱
        /// </summary>
        private string getBookDetailNameValue(string bookName)
        {
            // Names of more than 5 characters are cut to their first 5 plus "...", e.g. "ABCDEFG"
            // becomes "ABCDE..." and "ABCDE" stays "ABCDE". A null name throws.
            if (bookName.Length > 5)
                return bookName.Substring(0, 5) + "...";
            else
                return bookName;

        }
        #endregion
        /// <summary>
        /// 查詢我的收藏
        /// </summary>
        public void DataBind()
        {
            // Returns to index 0, the favourites list, before reloading it. BrowserClient's "C"
            // command calls this when it opens favourites.
            Forward(0);
            faveListBox.DataBind();

        }

    }
}
