/*
 * Shows the user's favourite books in a list, with 95-pixel rows drawn by a book template.
 * DataBind loads the list directly. InitDataSource instead loads it on a background worker, and
 * that worker's completion starts a second worker that fetches small cover images for the ISBNs.
 * Each worker is disposed and its field cleared when it completes. Clicking a row stores the book
 * in SelectItem and raises SelectedItemChanged.
 */
using System;
using System.Windows.Forms;
using Fluid;
using Fluid.Controls;
using System.ComponentModel;
using FindBookLite.AppCode;
using FindBookLite.Templates;
using FindBookLiteLib.AppCode;
using FindBookLiteLib.ValueObject;
namespace FindBookLite.ListBoxes
{
	public class MyFaveBookListBox : ListBoxDetailBase
	{
		private MyFaveBookTemplate _template;
		private NotifyList _dataSource;
		
		private BackgroundWorker mBWEventGetMyFaveList = null;
		private BackgroundWorker mBWEventImgURL = null;
		
		protected override void InitControl()
		{
			base.InitControl();
			ItemHeight = 95;
			_template = new MyFaveBookTemplate();
			Template = _template;
			EnableInsertDeleteAnimation =  true;
		}
		
		public void DataBind()
		{
			_dataSource = ListBuilder.Instance.GetMyFavBookList();
			DataSource = _dataSource;
		}
		
		private void InitDataSource()
		{
			this.InitBWEventGetMyFaveList();
			try
			{
				this.mBWEventGetMyFaveList.RunWorkerAsync(null);
			}
			catch (Exception eException)
			{
				MessageDialog.Show(eException.Message, "", null);
				return;
			}
		}
		
		private void InitBWEventGetMyFaveList()
		{
			mBWEventGetMyFaveList = new BackgroundWorker(MainForm.Instance);
			
			mBWEventGetMyFaveList.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mBWEventGetMyFaveList_RunWorkerCompleted);
			mBWEventGetMyFaveList.DoWork += new DoWorkEventHandler(mBWEventGetMyFaveList_DoWork);
			mBWEventGetMyFaveList.WorkerReportsProgress = true;
			mBWEventGetMyFaveList.WorkerSupportsCancellation = true;
		}
		
		private void mBWEventGetMyFaveList_DoWork(object sender, DoWorkEventArgs e)
		{
			// The loaded list is stored both in _dataSource and as the control's DataSource.
			// DownloadImageURL and NavigateForward later read _dataSource.
			_dataSource = ListBuilder.Instance.GetMyFavBookList();
			DataSource = _dataSource;
			// The result is set before the cancellation check, so a cancelled run still carries
			// "OK" in Result.
			e.Result = "OK";
			if (this.mBWEventGetMyFaveList.CancellationPending)
			{
				e.Cancel = true;
			}
		}
		
		private  void mBWEventGetMyFaveList_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The handler acts only while the field still holds a worker. Once it is disposed and
			// set to null, a repeat completion does nothing.
			if (this.mBWEventGetMyFaveList != null)
			{
				DownloadImageURL();
				this.mBWEventGetMyFaveList.Dispose();
				this.mBWEventGetMyFaveList = null;
			}
		}
		
		
		private void DownloadImageURL()
		{
			this.InitBWEventImgURL();
			try
			{
				// Every item must be a BookDetail; any other type makes the cast throw, and the
				// exception is shown in a dialog. An empty list passes a zero-length array.
				String[] isbns = new String[this._dataSource.Count];
				for (int i = 0; i < this._dataSource.Count;i++)
				{
					isbns[i] = ((BookDetail)this._dataSource[i]).ISBN;
				}
				this.mBWEventImgURL.RunWorkerAsync(isbns);
			}
			catch (Exception eException)
			{
				MessageDialog.Show(eException.Message, "", null);
				return;
			}
		}
		
		private void InitBWEventImgURL()
		{
			this.mBWEventImgURL = new BackgroundWorker(MainForm.Instance);
			
			mBWEventImgURL.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mBWEventImgURL_RunWorkerCompleted);
			mBWEventImgURL.DoWork += new DoWorkEventHandler(mBWEventImgURL_DoWork);
			mBWEventImgURL.WorkerReportsProgress = true;
			mBWEventImgURL.WorkerSupportsCancellation = true;
		}
		
		private void mBWEventImgURL_DoWork(object sender, DoWorkEventArgs e)
		{
			String[] isbns = (String[]) e.Argument;
			ImageUtil.CreateURLImageSmall(isbns);
			if (this.mBWEventImgURL.CancellationPending)
			{
				e.Cancel = true;
			}
		}
		
		private  void mBWEventImgURL_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.mBWEventImgURL.Dispose();
			this.mBWEventImgURL = null;
		}
		
		protected override void OnItemClick(int index)
		{
			base.OnItemClick(index);
			NavigateForward();
		}
		

		
		public override bool  NavigateForward()
		{
			if ((_dataSource != null) && (_dataSource.Count != 0) && SelectedItemIndex != -1)
			{
				BookDetail bookDetail = _dataSource[SelectedItemIndex] as BookDetail;
				SelectItem = bookDetail;
				if ((bookDetail != null) && (this.SelectedItemChanged != null))
				{
					this.SelectedItemChanged(this, EventArgs.Empty);
				}
			}
			return true;
		}
		
		
		public event EventHandler SelectedItemChanged;
		
		///<summary>
		///Returns or sets selected item with NavigateForward function
		///</summary>
		public BookDetail SelectItem {get; private set;}
	}
	
	
}
