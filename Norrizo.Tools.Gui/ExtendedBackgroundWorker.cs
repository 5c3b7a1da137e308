using System;
using System.ComponentModel;
using System.Threading;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
	/// <summary>
	/// Background worker that is also an IProgressReporter: its work reports progress and
	/// information through it, and it keeps the arguments of its last completion. Abort stops the
	/// work thread; the run then completes with an OperationCanceledException as its error.
	/// </summary>
	public class ExtendedBackgroundWorker : BackgroundWorker, IProgressReporter
	{
		private readonly string title;
		private readonly object workThreadLocker = new object();
		private Thread workThread;
		private bool showProgressBar;
		private int progressPercentage;
		private RunWorkerCompletedEventArgs runWorkerCompletedEventArgs;

		public event EventHandler ShowProgressBarChanged;

		public ExtendedBackgroundWorker(string title)
		{
			this.title = title;
		}

		public bool ReportsProgress
		{
			get { return WorkerReportsProgress; }
			set { WorkerReportsProgress = value; }
		}

		public bool ShowProgressBar
		{
			get { return showProgressBar; }
			set
			{
				if (showProgressBar == value)
					return;
				showProgressBar = value;
				EventHandler handler = ShowProgressBarChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Arguments of the last completion, null until the first run ends.
		/// </summary>
		public RunWorkerCompletedEventArgs RunWorkerCompletedEventArgs
		{
			get { return runWorkerCompletedEventArgs; }
		}

		public new void ReportProgress(int progressPercentage)
		{
			ReportProgress(progressPercentage, null);
		}

		public new void ReportProgress(int progressPercentage, object args)
		{
			this.progressPercentage = progressPercentage;
			base.ReportProgress(progressPercentage, args);
		}

		/// <summary>
		/// Reports the information with the last percentage reported.
		/// </summary>
		public void ReportInfo(object args)
		{
			ReportProgress(progressPercentage, args);
		}

		/// <summary>
		/// Stops the work thread at once; the work gets no chance to end by itself.
		/// </summary>
		public void Abort()
		{
			lock (workThreadLocker)
			{
				if (workThread != null)
					workThread.Abort();
			}
		}

		protected override void OnDoWork(DoWorkEventArgs e)
		{
			lock (workThreadLocker)
			{ workThread = Thread.CurrentThread; }
			try
			{
				progressPercentage = 0;
				base.OnDoWork(e);
			}
			catch (ThreadAbortException)
			{
				Thread.ResetAbort();
				throw new OperationCanceledException("'" + title + "' aborted");
			}
			finally
			{
				lock (workThreadLocker)
				{ workThread = null; }
			}
		}

		protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
		{
			runWorkerCompletedEventArgs = e;
			base.OnRunWorkerCompleted(e);
		}
	}
}
