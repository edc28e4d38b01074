/*
 * Drives a three-page lookup: a search-history list, a book-detail list and a book-introduction
 * list. A book is reached in one of two ways: by picking a history entry, which reads the book
 * from the database, or by entering an ISBN in the input form. If the database has no copy, or the
 * ISBN was typed, the mBWEventGetBookDetail worker downloads the details. A successful lookup
 * fills the detail list, saves the book and records it in the history, then moves forward. Picking
 * a detail row starts the Fullbase worker, which loads the introduction text, shows a small
 * summary panel and moves forward again. Each worker is created for one run and released when it
 * completes. Going back hides the panel and reloads the history.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Fluid;
using Fluid.Controls;
using FindBookLiteLib.AppCode;
using FindBookLiteLib.ValueObject;
using FindBookLite.AppCode;
using FindBookLite.ListBoxes;
using FindBookLite.MPages;
using LibResources=FindBookLite.Properties.Resources;

namespace FindBookLite.MPages
{
    public class PagesSearchBookHistory : basePages
    {
        /// <summary>
        /// Holds the history entry most recently picked; it is null when the history list reports
        /// no selection.
        /// </summary>
        BookDetail historySelectItem;
        private PageControl historyPage;
        private SearchBookHistoryListBox historyListBox;
        BookDetail bookDetailSelectItem;
        private PageControl bookDetailPage;
        private BookDetailListBox bookDetailListBox;
        private BookContentInfoListBox bookDetailContextListBox;
        private PageControl bookDetailContextPage; 
        private BackgroundWorker mBWEventGetBookDetail;
        private BackgroundWorker mBWEventGetBookDetailFullbase;
        private ISBNNumberFormPanel inputForm;
        /// <summary>
        /// Holds the add-to-favourites dialog that is currently open; dialog_Result disposes it and
        /// clears this field.
        /// </summary>
        MessageDialog dialog;
        protected override void InitControl()
        {
            base.InitControl();    
            
            #region Start
            this.historyPage = new PageControl("查詢記錄");
            this.historyPage.Control = new SearchBookHistoryListBox();
        
            this.bookDetailPage = new PageControl("書籍詳細資料");
            this.bookDetailPage.Control = new BookDetailListBox();

            this.bookDetailContextPage = new PageControl("書籍簡介");
            this.bookDetailContextPage.Control = new BookContentInfoListBox();

            this.historyListBox = this.historyPage.Control as SearchBookHistoryListBox;
            this.bookDetailListBox = this.bookDetailPage.Control as BookDetailListBox;
            this.bookDetailContextListBox = this.bookDetailContextPage.Control as BookContentInfoListBox;

            this.historyListBox.SelectedItemChanged += new EventHandler(historyListBox_SelectedItemChanged);
            this.bookDetailListBox.SelectedItemChanged += new EventHandler(bookDetailListBox_SelectedItemChanged);

            // The order of these Add calls sets page indexes 0, 1 and 2, and SelectedIndex 0 opens
            // on the history list.
            this.Pages.Add(historyPage);
            this.Pages.Add(bookDetailPage);
            this.Pages.Add(bookDetailContextPage);

            this.SelectedIndex = 0;
            #endregion

            #region Add Button
            // The add-to-favourites button appears only in the detail page's header.
            FluidButton bAddMyFav = new FluidButton(ImageResource.AddNew);
            bAddMyFav.Width = ImageResource.AddNew.Width;
            bAddMyFav.Height = ImageResource.AddNew.Height;
            bAddMyFav.Click += new EventHandler(bAddMyFav_Click);
            this.bookDetailPage.Buttons.Add(bAddMyFav);
            #endregion

            // The form is built, shown and then hidden at startup. ShowISBNInputForm later makes
            // it visible, clears it and shows it again.
            this.inputForm = new ISBNNumberFormPanel(0, 0, 240, 400);
            inputForm.ShowMaximized();
            inputForm.Enter += new EventHandler(inputForm_Enter);
            inputForm.Clear();
            inputForm.Show(ShowTransition.FromBottom);
            this.inputForm.Visible = false;
        }

        void bAddMyFav_Click(object sender, EventArgs e)
        {
            BookDetail item = bookDetailListBox.SelectItem;
            // The book is taken from the detail list's SelectItem. Both outcomes show an OK-only
            // dialog, because CancelText is null.
            bool ret = ListBuilder.Instance.AddMyFaveBookDetail(item.ISBN);

            if (ret)
            {
                dialog = new MessageDialog();
                dialog.Message = "已加入我的收藏";
                dialog.OkText = "OK";
                dialog.CancelText = null;
                dialog.Result += new EventHandler<Fluid.Classes.DialogEventArgs>(dialog_Result);
                dialog.ShowModal(ShowTransition.FromBottom);
            }
            else
            {
                dialog = new MessageDialog();
                dialog.Message = "加入失敗";
                dialog.OkText = "OK";
                dialog.CancelText = null;
                dialog.Result += new EventHandler<Fluid.Classes.DialogEventArgs>(dialog_Result);
                dialog.ShowModal(ShowTransition.FromBottom);
            }
        }

        void dialog_Result(object sender, Fluid.Classes.DialogEventArgs e)
        {
            dialog.Dispose();
            dialog = null;
        }
        #region BWEventGetBookDetail

        /// <summary>
        /// A fresh worker is created for each lookup and bound to MainForm.Instance. The completed
        /// handler releases the worker that ran, whatever its result.
        /// </summary>
        void InitBWEventGetBookDetail()
        {
            this.mBWEventGetBookDetail = new BackgroundWorker(MainForm.Instance);
            this.mBWEventGetBookDetail.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mBWEventGetBookDetail_RunWorkerCompleted);
            this.mBWEventGetBookDetail.DoWork += new DoWorkEventHandler(mBWEventGetBookDetail_DoWork);
            this.mBWEventGetBookDetail.WorkerReportsProgress = true;
            this.mBWEventGetBookDetail.WorkerSupportsCancellation = true;
        }

        void mBWEventGetBookDetail_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the ISBN string passed by inputForm_Enter or by
            // historyListBox_SelectedItemChanged.
            string isbn = (string)e.Argument;
            BookDetail bookDetailItem;
            // 下載圖片
            ImageUtil.CreateURLImageSmall(new string[] { isbn });
            
            // 02. 資料下載
            bookDetailItem = ListBuilder.Instance.GetBookDetail(isbn);

            // There are three outcomes: "OK", "Not IsExist" and "NotOK". The completed handler
            // matches these exact strings.
            if (bookDetailItem != null)
            {
                if (bookDetailItem.IsExist)
                {
                    // The looked-up ISBN is written back, and ImageURL and Introduction are
                    // blanked; the introduction page gets its text from the Fullbase worker.
                    bookDetailItem.ISBN = isbn;
                    bookDetailItem.ImageURL = string.Empty;
                    bookDetailItem.Introduction = string.Empty;
                    // DoWork runs off the form's thread, so the list box is filled through
                    // MainForm.Instance.Invoke.
                    MainForm.Instance.Invoke(new MethodInvoker(delegate { this.bookDetailListBox.SetDataSource(bookDetailItem); }));

                    // The book is saved to the database and added to the search history only after
                    // the detail list has been filled.
                    ListBuilder.Instance.CreateBookDetailToDB(bookDetailItem);
                    ListBuilder.Instance.CreateSearchHistoryView(bookDetailItem.ISBN);

                    e.Result = "OK";
                }
                else
                {
                    e.Result = "Not IsExist";
                }
            }
            else
            {
                e.Result = "NotOK";
            }

            // Cancellation is checked only once, after all the steps have finished.
            if (((BackgroundWorker)sender).CancellationPending)
            {
                e.Cancel = true;
            }
        }

        void mBWEventGetBookDetail_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FunctionMessage.CloseShow();

            // A failed, null or cancelled run is reported the same way as a network failure.
            if (e.Error == null && e.Result != null && !e.Cancelled)
            {
                // Only "OK" moves forward to the detail page; the other two results show a message
                // and leave the page as it is.
                if (e.Result.ToString() == "OK")
                {
                    Forward();
                }
                else if (e.Result.ToString() == "Not IsExist")
                {
                    MessageDialog.Show("查無此書籍", "確定");
                }
                else if (e.Result.ToString() == "NotOK")
                {
                    MessageDialog.Show("網路連線錯誤,請確定網路連線", "確定");
                }

            }
            else
            {
                MessageDialog.Show("網路連線錯誤,請確定網路連線", "確定");
            }

            ((BackgroundWorker)sender).Dispose();
            this.mBWEventGetBookDetail = null;
        }
        #endregion BWEventGetBookDetail

        #region BWEventGetBookDetailFullbase

        void InitBWEventGetBookDetailFullbase()
        {
            this.mBWEventGetBookDetailFullbase = new BackgroundWorker(MainForm.Instance);
            this.mBWEventGetBookDetailFullbase.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mBWEventGetBookDetailFullbase_RunWorkerCompleted);
            this.mBWEventGetBookDetailFullbase.DoWork += new DoWorkEventHandler(mBWEventGetBookDetailFullbase_DoWork);
            this.mBWEventGetBookDetailFullbase.WorkerReportsProgress = true;
            this.mBWEventGetBookDetailFullbase.WorkerSupportsCancellation = true;
        }

        void mBWEventGetBookDetailFullbase_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the detail list's SelectItem, passed by
            // bookDetailListBox_SelectedItemChanged.
            BookDetail bookDetailItem = (BookDetail)e.Argument;

            // 讀取書籍簡介
            KeyValueItem keyValueItem = new KeyValueItem();
            keyValueItem.ItemKey = "Introduction";
            // The introduction text is fetched by ISBN and wrapped as a single key-value item
            // named "Introduction".
            keyValueItem.ItemValue = ListBuilder.Instance.GetBookDetailBase(bookDetailItem.ISBN);

            NotifyList notifyList = new NotifyList();
            notifyList.Add(keyValueItem);
            // The introduction list is bound on the form's thread through Invoke, as in the detail
            // worker.
            MainForm.Instance.Invoke(new MethodInvoker(delegate { bookDetailContextListBox.DataSource = notifyList; }));

            

            // The book is returned so that the completed handler can fill the summary panel.
            e.Result = bookDetailItem;

            if (((BackgroundWorker)sender).CancellationPending)
            {
                e.Cancel = true;
            }
        }

        void mBWEventGetBookDetailFullbase_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FunctionMessage.CloseShow();

            if (e.Error == null && e.Result != null && !e.Cancelled)
            {
                BookDetail bi = (BookDetail)e.Result;
                // The shared panel from BrowserClient.Instance is placed directly under the header
                // at full width, with a height of ScaleX(40). OnNavigateBack hides it again.
                BookDetailSmallPanel myPanel = BrowserClient.Instance.bookDSPanel;
                int h = ScaleX(40);
                myPanel.Bounds = new Rectangle(0, Header.Height, this.Width, h);
                myPanel.Visible = true;
                // The panel shows the small cover image found by ISBN, together with the book
                // name.
                myPanel.SetDataSource(ImageUtil.GetISBNImageFileSmall(bi.ISBN), bi.BookName);

                Forward();



            }
            else
            {
                MessageDialog.Show("網路連線錯誤,請確定網路連線", "確定");
            }

            ((BackgroundWorker)sender).Dispose();
            this.mBWEventGetBookDetailFullbase = null;
        }
        #endregion BWEventGetBookDetailFullbase

        void inputForm_Enter(object sender, EventArgs e)
        {
            FunctionMessage.CloseShow();
            string _isbn = inputForm.ISBN;

            // Any input shorter than 10 characters is rejected. For example, 9 characters shows
            // the prompt and returns, while 10 or 13 characters go on to the lookup; no upper
            // limit is checked.
            if (_isbn.Length < 10)
            {
                MessageDialog.Show("請輸入完整的 ISBN 碼", "確定");
                return;
            }
            GC.Collect();
            InitBWEventGetBookDetail();
            try
            {
                // The loading message is shown before the worker starts, and the completed handler
                // closes it.
                FunctionMessage.Show("資料讀取中");
                mBWEventGetBookDetail.RunWorkerAsync(_isbn);
            }
            catch (Exception ex)
            {
                MessageDialog.Show(ex.Message, "", null);
            }

        }

        void bookDetailListBox_SelectedItemChanged(object sender, EventArgs e)
        {
            // Any message already showing is closed first, so only one loading message is visible.
            FunctionMessage.CloseShow();
            FunctionMessage.Show("資料讀取中");

            InitBWEventGetBookDetailFullbase();
            try
            {
                mBWEventGetBookDetailFullbase.RunWorkerAsync(bookDetailListBox.SelectItem);
            }
            catch (Exception ex)
            {
                MessageDialog.Show(ex.Message, "", null);
            }
        }

        void historyListBox_SelectedItemChanged(object sender, EventArgs e)
        {
            // If the history list reports no selection, the handler does nothing.
            this.historySelectItem = this.historyListBox.SelectItem;

            if (this.historySelectItem == null)
            {
                return;
            }

            string isbn = this.historySelectItem.ISBN;
            // The image is created synchronously here, before the database lookup.
            ImageUtil.CreateURLImageSmall(new string[] { isbn });
            
            // The database copy is tried first; only when it is null does the same worker used for
            // typed ISBNs download the book.
            BookDetail item = ListBuilder.Instance.GetBookDetailByDB(isbn);
            
            if (item == null)
            {
                InitBWEventGetBookDetail();
                try
                {
                    mBWEventGetBookDetail.RunWorkerAsync(isbn);
                }
                catch (Exception ex)
                {
                    MessageDialog.Show(ex.Message, "", null);
                }
            }
            else
            {
                // The cached book is prepared the same way as in the download path. It is then
                // saved and added to the history again, and the handler moves forward directly
                // without a worker.
                item.ISBN = isbn;
                item.ImageURL = string.Empty;
                item.Introduction = string.Empty;
                bookDetailListBox.SetDataSource(item);

                ListBuilder.Instance.CreateBookDetailToDB(item);
                ListBuilder.Instance.CreateSearchHistoryView(item.ISBN);

                Forward();
            }
        }

        protected override void OnNavigateBack()
        {
            // The summary panel is hidden, and the history is reloaded so that books looked up on
            // this visit appear in it.
            BrowserClient.Instance.bookDSPanel.Visible = false;
            this.historyListBox.DataSource = ListBuilder.Instance.GetSearchHistoryViewList();
            base.OnNavigateBack();
        }


        public void DataBind()
        {
            // The history is reloaded before returning to page 0, so the list is current each time
            // the page is bound.
            this.historyListBox.DataSource = ListBuilder.Instance.GetSearchHistoryViewList();
            this.Forward(0);
        }

        public void ShowISBNInputForm()
        {
            // BrowserClient.Instance is hidden while the ISBN form is shown.
            BrowserClient.Instance.Visible = false;
            this.inputForm.Visible = true;
            inputForm.Clear();
            inputForm.Show(ShowTransition.FromBottom);
            
        }
    }
}
