/*
 * Loads a list of Book66Item entries in the background and fetches each entry's small cover image,
 * then lets the user pick one. During InitControl an empty NotifyList is bound and a worker is
 * started that calls ListBuilder.GetToday66List(0). Its completed handler binds the fetched list
 * and, unless cancelled, starts a second worker that creates small images for every ISBN, clears
 * BookImageCache and then refreshes. Each worker is created for one run and then disposed and set
 * to null in its completed handler. A click goes through NavigateForward, which stores SelectItem
 * and raises SelectedItemChanged.
 */
using System;
using System.ComponentModel;
using Fluid;
using Fluid.Controls;
using FindBookLite.Templates;
using FindBookLiteLib.AppCode;
using FindBookLiteLib.ValueObject;
using FindBookLite.AppCode;
using FindBookLite.ListBoxes;

namespace FindBookLite.ListBoxes
{
    public class Today66BookListBox : ListBoxDetailBase
    {
        /// <summary>
        /// The list bound to base.DataSource; the image worker reads its ISBNs from this list.
        /// </summary>
        Today66BookTemplate _template;
        NotifyList _dataSource;
        private BackgroundWorker mBWEventImgURL;
        private BackgroundWorker mBWEventGetToday66;
        private EventHandler selectedItemChanged;

        protected override void InitControl()
        {
            base.InitControl();
            
            // The row height of 95 pairs with Today66BookTemplate, which draws each row.
            this.ItemHeight = 95;
            this._template = new Today66BookTemplate();
            this.Template = _template;

            // The fetch starts here, so rows appear asynchronously after InitControl has returned.
            this.InitDataSource();
            this.EnableInsertDeleteAnimation = true;
        }

        private void InitDataSource()
        {
            _dataSource = new NotifyList();
            // The empty list is bound first so that the control has a data source while the fetch
            // runs.
            base.DataSource = _dataSource;

            InitBWEventGetToday66();
            try
            {
                mBWEventGetToday66.RunWorkerAsync(null);
            }
            catch (Exception ex)
            {
                MessageDialog.Show(ex.Message, "", null);
            }
        }

        #region BWEventGetToday66

        void InitBWEventGetToday66()
        {
            this.mBWEventGetToday66 = new BackgroundWorker(MainForm.Instance);
            this.mBWEventGetToday66.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mBWEventGetToday66_RunWorkerCompleted);
            this.mBWEventGetToday66.DoWork += new DoWorkEventHandler(mBWEventGetToday66_DoWork);
            this.mBWEventGetToday66.WorkerReportsProgress = true;
            this.mBWEventGetToday66.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Fetches the list; the completed handler swaps the bound empty list for it.
        /// </summary>
        void mBWEventGetToday66_DoWork(object sender, DoWorkEventArgs e)
        {
            this._dataSource = ListBuilder.Instance.GetToday66List(0);
            // Cancellation is checked only after the fetch has returned, so it marks the run as
            // cancelled but does not cut the fetch short.
            if (mBWEventGetToday66.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        void mBWEventGetToday66_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FunctionMessage.CloseShow();
            // The fetched list is bound even when the run was cancelled; only the image download
            // is skipped.
            base.DataSource = this._dataSource;

            if (!e.Cancelled)
            {
                DownloadImageURL();
            }

            this.Refresh();
            this.mBWEventGetToday66.Dispose();
            // Once this is null, any later fetch must call InitBWEventGetToday66 again before
            // RunWorkerAsync.
            this.mBWEventGetToday66 = null;
        }
        #endregion BWEventGetToday66

        #region BWEventImgURL

        void InitBWEventImgURL()
        {
            this.mBWEventImgURL = new BackgroundWorker(MainForm.Instance);
            this.mBWEventImgURL.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mBWEventImgURL_RunWorkerCompleted);
            this.mBWEventImgURL.DoWork += new DoWorkEventHandler(mBWEventImgURL_DoWork);
            this.mBWEventImgURL.WorkerReportsProgress = true;
            this.mBWEventImgURL.WorkerSupportsCancellation = true;
            
        }

        void mBWEventImgURL_DoWork(object sender, DoWorkEventArgs e)
        {
            
            string[] strArray = (string[])e.Argument;
            strArray = new string[this._dataSource.Count];
            for (int i = 0; i < this._dataSource.Count; i++)
            {
                // This is a direct cast, so any entry that is not a Book66Item throws here and the
                // run ends with e.Error set.
                strArray[i] = ((Book66Item)this._dataSource[i]).ISBN;
            }
            ImageUtil.CreateURLImageSmall(strArray);
            // The cache is cleared after the new images are created; the completed handler's
            // Refresh then repaints the rows.
            BookImageCache.Clear();
            if (mBWEventImgURL.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        void mBWEventImgURL_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.Refresh();
            this.mBWEventImgURL.Dispose();
            this.mBWEventImgURL = null;
        }
        
        void DownloadImageURL()
        {
            InitBWEventImgURL();
            try
            {
                // The array has one ISBN per entry, in list order; for example, three entries give
                // a three-element array.
                string[] strArray = new string[this._dataSource.Count];
                for (int i = 0; i < this._dataSource.Count; i++)
                {
                    strArray[i] = ((Book66Item)this._dataSource[i]).ISBN;
                }
                mBWEventImgURL.RunWorkerAsync(strArray);
            }
            catch (Exception ex)
            {
                MessageDialog.Show(ex.Message, "", null);
            }
        }

        #endregion BWEventImgURL

        #region DataSource

        /// <summary>
        /// Inside this class DataSource means this private property, so the code uses
        /// base.DataSource to reach the list box's own binding.
        /// </summary>
        private NotifyList DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                setDataSource(value);
            }
        }

        public void setDataSource(NotifyList listSource)
        {
            _dataSource = listSource;
            base.DataSource = _dataSource;
            // The selection is reset so that NavigateForward does nothing until the user picks an
            // item in the new list.
            this.SelectedItemIndex = -1;
        }
        #endregion DataSource

        #region Event

        protected override void OnItemClick(int index)
        {
            base.OnItemClick(index);
            // The value returned by NavigateForward is ignored here.
            this.NavigateForward();
        }

        public override bool NavigateForward()
        {
            // Every path returns true. An empty list or no selection records nothing and raises no
            // event.
            if ((this._dataSource == null) || (this._dataSource.Count == 0))
            {
                return true;
            }
            if (base.SelectedItemIndex == -1)
            {
                return true;
            }
            // Because this uses an as cast, an entry that is not a Book66Item leaves SelectItem
            // null and raises no event.
            Book66Item item = this._dataSource[base.SelectedItemIndex] as Book66Item;
            this.SelectItem = item;
            if ((item != null) && (this.selectedItemChanged != null))
            {
                this.selectedItemChanged(this, EventArgs.Empty);
            }
            return true;
        }
        #endregion Event

        /// <summary>
        /// These accessors wrap the private delegate that NavigateForward invokes.
        /// </summary>
        public event EventHandler SelectedItemChanged
        {
            add
            {
                this.selectedItemChanged += value;
            }
            remove
            {
                this.selectedItemChanged -= value;
            }
        }

        /// <summary>
        /// This is set only by NavigateForward, to the entry under SelectedItemIndex at that
        /// moment.
        /// </summary>
        public Book66Item SelectItem { get; private set; }

    }
}
