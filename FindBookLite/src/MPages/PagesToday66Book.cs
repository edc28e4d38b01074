/*
 * Runs a three-page flow for one list of Book66Item entries: the list itself, a detail page for
 * the chosen book, and an introduction page. Choosing a list item reads the BookDetail from the
 * local database when it is there. Otherwise a BackgroundWorker fetches it, saves it, fills the
 * detail page through Invoke, and then moves forward. Choosing an entry on the detail page starts
 * a second worker that loads the introduction text into the third page and shows a small title
 * panel. Each worker is created per request, closes the loading message on completion, and clears
 * its field.
 */
using System;
using System.Windows.Forms;
using Fluid.Controls;
using FindBookLite.ListBoxes;
using FindBookLiteLib.ValueObject;

namespace FindBookLite.MPages
{
    public class PagesToday66Book : basePages
    {
        /// <summary>
        /// The list entry last chosen; it stays set after a null selection returns early.
        /// </summary>
        private Book66Item today66SelectItem;
        private PageControl today66Page;
        private Today66BookListBox today66ListBox;

        /// <summary>
        /// Each detail-side page and its list box is built in InitControl and kept here so the
        /// workers and handlers can update them.
        /// </summary>
        private BookDetail bookDetailSelectItem;
        private PageControl bookDetailPage;
        private BookDetailListBox bookDetailListBox;
        private BookContentInfoListBox bookDetailContextListBox;
        private PageControl bookDetailContextPage;

        /// <summary>
        /// Each field holds the worker for the request in flight and is set back to null by its
        /// completed handler.
        /// </summary>
        private System.ComponentModel.BackgroundWorker mBWEventGetBookDetail;
        private System.ComponentModel.BackgroundWorker mBWEventGetBookDetailFullbase;

        private FluidButton btnAddMyFav;
        public ISBNNumberFormPanel inputForm;

        /// <summary>
        /// Pages are built and added in index order: list 0, detail 1, introduction 2.
        /// </summary>
        protected override void InitControl()
        {
            base.InitControl();

            today66Page = new PageControl("今日六六折");
            today66Page.Control = new Today66BookListBox();

            bookDetailPage = new PageControl("書籍詳細資料");
            bookDetailPage.Control = new BookDetailListBox();

            bookDetailContextPage = new PageControl("書籍簡介");
            bookDetailContextPage.Control = new BookContentInfoListBox();

            // Typed references to the list boxes just assigned, so the handlers and workers can
            // use SelectItem and SetDataSource directly.
            today66ListBox = today66Page.Control as Today66BookListBox;
            bookDetailListBox = bookDetailPage.Control as BookDetailListBox;
            bookDetailContextListBox = bookDetailContextPage.Control as BookContentInfoListBox;

            today66ListBox.SelectedItemChanged += new EventHandler(today66ListBox_SelectedIndexChanged);
            bookDetailListBox.SelectedItemChanged += new EventHandler(bookDetailListBox_SelectedItemChanged);

            // The order of these Add calls fixes each page's index, and SelectedIndex 0 below
            // starts on the list page.
            this.Pages.Add(today66Page);
            this.Pages.Add(bookDetailPage);
            this.Pages.Add(bookDetailContextPage);

            this.SelectedIndex = 0;
            
            // The add-to-favourites button is sized to its own image and placed only on the detail
            // page.
            btnAddMyFav = new FluidButton(ImageResource.AddNew);
            btnAddMyFav.Width = ImageResource.AddNew.Width;
            btnAddMyFav.Height = ImageResource.AddNew.Height;
            btnAddMyFav.Click += new EventHandler(bAddMyFav_Click);
            bookDetailPage.Buttons.Add(btnAddMyFav);
        }

        /// <summary>
        /// A new worker is made for each request and disposed when its run ends, so an earlier
        /// worker is never reused.
        /// </summary>
        private void InitBWEventGetBookDetailFullbase()
        {
            // Init BW Event
            mBWEventGetBookDetailFullbase = new System.ComponentModel.BackgroundWorker(MainForm.Instance);
            mBWEventGetBookDetailFullbase.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(mBWEventGetBookDetailFullbase_RunWorkerCompleted);
            mBWEventGetBookDetailFullbase.DoWork += new System.ComponentModel.DoWorkEventHandler(mBWEventGetBookDetailFullbase_DoWork);
            mBWEventGetBookDetailFullbase.WorkerReportsProgress = true;
            mBWEventGetBookDetailFullbase.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Runs off the UI thread, so the list's DataSource is assigned on the main form's thread.
        /// </summary>
        void mBWEventGetBookDetailFullbase_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The BookDetail passed by bookDetailListBox_SelectedItemChanged to RunWorkerAsync.
            BookDetail item = (BookDetail)e.Argument;
            
            // The introduction page gets a one-entry list keyed "Introduction", whose value is the
            // text GetBookDetailBase returns for this ISBN.
            KeyValueItem baseIntroduction = new KeyValueItem();
            baseIntroduction.ItemKey = "Introduction";
            baseIntroduction.ItemValue = FindBookLite.AppCode.ListBuilder.Instance.GetBookDetailBase(item.ISBN);
            

            FindBookLiteLib.AppCode.NotifyList oList = new FindBookLiteLib.AppCode.NotifyList();
            

            oList.Add(baseIntroduction);

            // Invoke waits until the UI thread has set the data source, so the third page is
            // filled before the completed handler moves forward.
            MainForm.Instance.Invoke(new MethodInvoker(delegate { bookDetailContextListBox.DataSource = oList; }));
            
            // The completed handler needs the book's ISBN and name from this result for the title
            // panel.
            e.Result = item;

            if (((System.ComponentModel.BackgroundWorker)sender).CancellationPending)
            {
                e.Cancel = true;
            }
        }

        void mBWEventGetBookDetailFullbase_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The loading message shown before RunWorkerAsync is closed whatever the outcome.
            FunctionMessage.CloseShow();
            // A failure shows the network message; the worker that ran is released either way.
            if (e.Error == null && e.Result != null && !e.Cancelled)
            {
                BookDetail item = (BookDetail)e.Result;

                // The shared panel sits just below the header, spans the full width, and is 40
                // scaled pixels tall.
                BookDetailSmallPanel bookDSPanel = BrowserClient.Instance.bookDSPanel;
                int nPanelHeight = this.ScaleX(40);
                bookDSPanel.Bounds = new System.Drawing.Rectangle(0, this.Header.Height, this.Width, nPanelHeight);
                bookDSPanel.Visible = true;
                bookDSPanel.SetDataSource(FindBookLiteLib.AppCode.ImageUtil.GetISBNImageFileSmall(item.ISBN), item.BookName);
                this.Forward(); // 建立詳細介紹頁面呈現

            }
            else
            {
                // Any failure lands here, including an exception thrown inside DoWork, which
                // arrives as e.Error.
                MessageDialog.Show("網路連線錯誤,請確定網路連線", "確定");
            }
            ((System.ComponentModel.BackgroundWorker)sender).Dispose();
            // Clearing the field makes the next selection build a fresh worker through
            // InitBWEventGetBookDetailFullbase.
            mBWEventGetBookDetailFullbase = null;
        }

        private void InitBWEventGetBookDetail()
        {
            // Init BW Event
            mBWEventGetBookDetail = new System.ComponentModel.BackgroundWorker(MainForm.Instance);
            mBWEventGetBookDetail.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(mBWEventGetBookDetail_RunWorkerCompleted);
            mBWEventGetBookDetail.DoWork += new System.ComponentModel.DoWorkEventHandler(mBWEventGetBookDetail_DoWork);
            mBWEventGetBookDetail.WorkerReportsProgress = true;
            mBWEventGetBookDetail.WorkerSupportsCancellation = true;
        }    
                

        void mBWEventGetBookDetail_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // The Book66Item passed by today66ListBox_SelectedIndexChanged.
            Book66Item selectItem = (Book66Item)e.Argument;

            // A network fetch; an exception here ends the worker with e.Error set, and the
            // completed handler shows the network message.
            BookDetail bookDetailInfo = FindBookLite.AppCode.ListBuilder.Instance.GetBookDetail(selectItem.ISBN);
            
            // The item chosen when the worker started, even if the UI thread has chosen another
            // book since.
            bookDetailInfo.ISBN = selectItem.ISBN;
            bookDetailInfo.ImageURL = selectItem.ImageURL;
            bookDetailInfo.BookName = selectItem.BookName;
            // An introduction that is exactly "..." is stored as empty; any other value is copied
            // unchanged.
            bookDetailInfo.Introduction = selectItem.Introduction == "..." ? string.Empty : selectItem.Introduction;
            
            // Saving lets a later selection of the same ISBN be found by GetBookDetailByDB and
            // skip this worker; the ISBN is also added to search history.
            FindBookLite.AppCode.ListBuilder.Instance.CreateBookDetailToDB(bookDetailInfo);
            FindBookLite.AppCode.ListBuilder.Instance.CreateSearchHistoryView(bookDetailInfo.ISBN);

            // The detail list and the shortened page title are set on the UI thread before the
            // result is set, so the page is filled before Forward runs.
            MainForm.Instance.Invoke(new MethodInvoker(delegate
            {
                bookDetailListBox.SetDataSource(bookDetailInfo);
                bookDetailPage.Title = getBookDetailNameValue(bookDetailInfo.BookName);
            }));
            // Any non-null result counts as success in the completed handler; the string itself is
            // not read.
            e.Result = "OK";

            if (((System.ComponentModel.BackgroundWorker)sender).CancellationPending)
            {
                e.Cancel = true;
            }
        }

        void mBWEventGetBookDetail_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The loading message is closed before the outcome is checked, as in the other
            // completed handler.
            FunctionMessage.CloseShow();
            if (e.Error == null && e.Result !=null && !e.Cancelled )
            {
                this.Forward();

            }else{
                MessageDialog.Show("網路連線錯誤,請確定網路連線", "確定");
            }
            ((System.ComponentModel.BackgroundWorker)sender).Dispose();
            // Cleared so the next uncached selection builds a new worker.
            mBWEventGetBookDetail = null;
        }

        /// <summary>
        /// Keeps the page title short: "ABCDEFG" becomes "ABCDE...". A name of five characters or
        /// fewer stays as it is, and a null name throws.
        /// </summary>
        private string getBookDetailNameValue(string bookName)
        {
            if (bookName.Length > 5)
                return bookName.Substring(0, 5) + "...";
            else
                return bookName;
        }

        void bAddMyFav_Click(object sender, EventArgs e)
        {
            // The detail entry the favourites call uses is the one currently selected in
            // bookDetailListBox.
            BookDetail bookItem = bookDetailListBox.SelectItem;

            // A true result shows the added message and false shows the failure message.
            bool bResult = FindBookLite.AppCode.ListBuilder.Instance.AddMyFaveBookDetail(bookItem.ISBN);
            if (bResult == true)
            {
                MessageDialog.Show("已加入我的收藏","OK");
            }
            else
            {
                MessageDialog.Show("加入失敗", "OK");
            }
        }

        void bookDetailListBox_SelectedItemChanged(object sender, EventArgs e)
        {
            // A cleared selection starts no work.
            if (bookDetailListBox.SelectItem == null)
                return;            
            
            // Any earlier loading message is closed first, so only one is shown while the worker
            // runs.
            FunctionMessage.CloseShow();
            FunctionMessage.Show("資料讀取中");
            InitBWEventGetBookDetailFullbase();
            try
            {
                // An exception thrown when starting the worker is shown as its message. Errors
                // inside the worker go to the completed handler instead.
                mBWEventGetBookDetailFullbase.RunWorkerAsync(bookDetailListBox.SelectItem);
            }
            catch (Exception ee)
            {
                MessageDialog.Show(ee.Message, "");
            }
          
        }

        protected override void OnNavigateBack()
        {            
            // Hides the title panel that the introduction worker made visible, before the base
            // class navigates.
            BrowserClient.Instance.bookDSPanel.Visible = false;
            base.OnNavigateBack();
        }

        /// <summary>
        /// Two paths give the same detail page: a cached record is filled and shown at once, and a
        /// missing one is fetched by the worker with a loading message.
        /// </summary>
        void today66ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            today66SelectItem = today66ListBox.SelectItem;
            if (today66SelectItem == null)
                return;

            // A null result means this ISBN has no saved detail yet.
            FindBookLiteLib.ValueObject.BookDetail oBookDetail= FindBookLite.AppCode.ListBuilder.Instance.GetBookDetailByDB(today66SelectItem.ISBN);
            if (oBookDetail == null)
            {
                FunctionMessage.CloseShow();
                FunctionMessage.Show("資料讀取中");
                InitBWEventGetBookDetail();
                try
                {

                    mBWEventGetBookDetail.RunWorkerAsync(today66SelectItem);

                    
                }
                catch (Exception ee)
                {
                    MessageDialog.Show(ee.Message, "");
                }
            }
            else
            {
                // The saved record is overwritten with the list entry's fields and normalised as
                // in the worker path; for example, "..." becomes an empty introduction.
                oBookDetail.ISBN = today66SelectItem.ISBN;
                oBookDetail.ImageURL = today66SelectItem.ImageURL;
                oBookDetail.BookName = today66SelectItem.BookName;
                oBookDetail.Introduction = today66SelectItem.Introduction == "..." ? string.Empty : today66SelectItem.Introduction;

                // The record is saved again and history is recorded, just as on the worker path.
                FindBookLite.AppCode.ListBuilder.Instance.CreateBookDetailToDB(oBookDetail);
                FindBookLite.AppCode.ListBuilder.Instance.CreateSearchHistoryView(oBookDetail.ISBN);
                bookDetailListBox.SetDataSource(oBookDetail);
                bookDetailPage.Title = getBookDetailNameValue(oBookDetail.BookName);
                // The cached path moves forward at once, with no loading message and no worker.
                this.Forward();
            }
        }
        
        /// <summary>
        /// Index 0 is the list page, the first page added in InitControl.
        /// </summary>
        public void DataBind()
        {
            this.Forward(0);
        }
    }
}
