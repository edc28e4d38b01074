// Stand-in for the phone framework's System.ComponentModel.BackgroundWorker, whose constructor
// takes the control that raises RunWorkerCompleted on the UI thread. It is compiled into the
// program itself, so that it wins over System.dll's worker (warning CS0436). DoWorkEventArgs and
// DoWorkEventHandler stay System.dll's.
using System.Threading;
using System.Windows.Forms;

namespace System.ComponentModel
{
    public class BackgroundWorker : IDisposable
    {
        private readonly Control control;

        public BackgroundWorker(Control control)
        {
            this.control = control;
        }

        public event DoWorkEventHandler DoWork;

        public event RunWorkerCompletedEventHandler RunWorkerCompleted;

        public bool WorkerReportsProgress { get; set; }

        public bool WorkerSupportsCancellation { get; set; }

        /// <summary>
        /// Nothing asks a worker to stop here.
        /// </summary>
        public bool CancellationPending
        {
            get { return false; }
        }

        /// <summary>
        /// Runs DoWork on a pool thread, then RunWorkerCompleted on the control's thread, once the
        /// control has a window handle.
        /// </summary>
        public void RunWorkerAsync(object argument)
        {
            ThreadPool.QueueUserWorkItem(delegate
            {
                DoWorkEventArgs work = new DoWorkEventArgs(argument);
                Exception error = null;
                try
                {
                    if (DoWork != null)
                    {
                        DoWork(this, work);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
                RunWorkerCompletedEventArgs done = new RunWorkerCompletedEventArgs(
                    error == null && !work.Cancel ? work.Result : null, error, work.Cancel);
                while (!control.IsHandleCreated && !control.IsDisposed)
                {
                    Thread.Sleep(20);
                }
                try
                {
                    control.BeginInvoke(new MethodInvoker(delegate
                    {
                        if (RunWorkerCompleted != null)
                        {
                            RunWorkerCompleted(this, done);
                        }
                    }));
                }
                catch (InvalidOperationException)
                {
                    // the control is gone
                }
            });
        }

        public void Dispose()
        {
        }
    }

    public delegate void RunWorkerCompletedEventHandler(object sender, RunWorkerCompletedEventArgs e);

    /// <summary>
    /// Result is null, not an exception, when DoWork failed.
    /// </summary>
    public class RunWorkerCompletedEventArgs : EventArgs
    {
        public RunWorkerCompletedEventArgs(object result, Exception error, bool cancelled)
        {
            Result = result;
            Error = error;
            Cancelled = cancelled;
        }

        public object Result { get; private set; }

        public Exception Error { get; private set; }

        public bool Cancelled { get; private set; }
    }
}
