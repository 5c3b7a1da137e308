/*
 * Shows a progress window that runs a caller-supplied DoWork handler on an
 * ExtendedBackgroundWorker once the form is shown, and lays out in code its picture, title label,
 * optional progress bar, information tree, Cancel and Abort buttons, then sizes the window to what
 * was added. Worker reports arrive through ProgressChanged: a percentage moves the bar, and a user
 * state becomes a tree node, with BeginStep and EndStep nesting nodes and warnings and errors
 * counted. While the work runs, a second thread makes the image pulse between full size and a
 * thumbnail. On completion the form either closes itself or shows an OK button and waits,
 * depending on ConfirmOnExit and the reported errors. Closing logs a done or failed message at the
 * chosen log level, and Dispose sets a locked flag that stops the image thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Norrizo.Tools.Common;
using Norrizo.Tools.Gui.Properties;
using Timer=System.Windows.Forms.Timer;
using LogLevel=Norrizo.Tools.Common.LogTools.LogLevel;

namespace Norrizo.Tools.Gui
{
	public partial class BackgroundBusyForm : Form
	{
		/// <summary>
		/// Lets the DoWork code report through the worker. The form handles those reports only when
		/// reportsProgress or reportsInformations was set, because ProgressChanged is subscribed
		/// only in that case.
		/// </summary>
		public IProgressReporter ProgressReporter
		{ get { return backgroundWorker; } }
		/// <summary>
		/// Edge in pixels of the square thumbnail that the pulsing image shrinks to. The aspect
		/// ratio of the source image is not kept.
		/// </summary>
		private static int thumbnailImageSize = 14;
		/// <summary>
		/// Passed to RunWorkerAsync when the form is shown. A value set after that moment does not
		/// reach the running work.
		/// </summary>
		public object BackgroundWorkArgument
		{
			get { return backgroundWorkArgument; }
			set { backgroundWorkArgument = value; }
		}
		/// <summary>
		/// Reads the completion arguments through to the worker, so a caller can inspect the
		/// outcome after the form has closed.
		/// </summary>
		public RunWorkerCompletedEventArgs RunWorkerCompletedEventArgs
		{
			get { return backgroundWorker.RunWorkerCompletedEventArgs; }
		}
		/// <summary>
		/// Spacing in pixels. marginBorder separates the window edge from the controls and each
		/// stacked section from the one above it. marginInterControl separates neighbours on one
		/// row and pads the bottom under a button row.
		/// </summary>
		private const int marginBorder = 24;
		private const int marginInterControl = 12;
		private const int marginInterControlAndButton = 24;
		private Label label;
		private PictureBox pictureBox;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem toolStripMenuItemKill;
		private Button buttonCancel;
		private TreeView treeViewInformations;
		private ImageList imageList;
		private ProgressBar progressBar;
		/// <summary>
		/// Partie ok pouvant être cachée si pas de signalement d'erreurs
		/// </summary>
		private Button buttonOk;
		/// <summary>
		/// Abort bouton
		/// </summary>
		private Button buttonAbort;
		private ToolStripMenuItem abortToolStripMenuItem;

		/// <summary>
		/// Holds the event subscriptions made in the constructor. Dispose disposes it together with
		/// the worker.
		/// </summary>
		private EventsManager eventsManager;
		private ExtendedBackgroundWorker backgroundWorker;
		private object backgroundWorkArgument;
		/// <summary>
		/// Always shows OK when the work completes. OnError shows it as soon as a warning or error
		/// is reported. In any other case the form closes itself on completion.
		/// </summary>
		private ConfirmOnExit confirmOnExit;

		/// <summary>
		/// Used to centre the window, to mirror the parent's minimised state and to reactivate the
		/// parent on closing. It may be null; a warning is then logged and those steps are skipped.
		/// </summary>
		private Form parentForm;

		/// <summary>
		/// True when the parent was the active form at construction. OnLoad then brings the parent
		/// to the front.
		/// </summary>
		private bool bringToFrontOnLoad = false;
		private Norrizo.Tools.Common.LogTools.LogLevel logLevel;

		/// <summary>
		/// Incremented by addProgressionInformations for error-level and warning-level messages. A
		/// nonzero count changes the completion title and, under OnError, shows the OK button.
		/// </summary>
		private int errorsSent = 0;
		private int warningsSent = 0;
		/// <summary>
		/// Launch a background operation and displays its execution progression in a modal form.
		/// </summary>
		/// <param name="parentForm">Not null</param>
		/// <param name="title">Window and label title</param>
		/// <param name="image">Image otje the form</param>
		/// <param name="doWork">Worker work</param>
		public BackgroundBusyForm(Form parentForm, string title, Image image, DoWorkEventHandler doWork) :
			this(parentForm, title, image, doWork, null, null, false, false, false, false, LogLevel.AdminInfo, ConfirmOnExit.OnError)
		{ }
		/// <summary>
		/// Leaves abort, progress and information display off, and uses AdminInfo logging with
		/// OnError confirmation.
		/// </summary>
		public BackgroundBusyForm(Form parentForm, string title, Image image, DoWorkEventHandler doWork, object doWorkArgument, RunWorkerCompletedEventHandler workCompleted, bool supportsCancellation) :
			this(parentForm, title, image, doWork, doWorkArgument, workCompleted, supportsCancellation, false, false, false, LogLevel.AdminInfo, ConfirmOnExit.OnError)
		{ }
		/// <summary>
		/// Same as the full constructor, with the log level defaulted to AdminInfo.
		/// </summary>
		public BackgroundBusyForm(Form parentForm, string title, Image image, DoWorkEventHandler doWork, object doWorkArgument, RunWorkerCompletedEventHandler workCompleted, bool supportsCancellation, bool supportsAbort, bool reportsProgress, bool reportsInformations, ConfirmOnExit confirmOnExit) :
			this(parentForm, title, image, doWork, doWorkArgument, workCompleted, supportsCancellation, supportsAbort, reportsProgress, reportsInformations, LogLevel.AdminInfo, confirmOnExit)
		{ }


		/// <param name="parentForm">Not null</param>
		/// <param name="title">Title message</param>
		/// <param name="image">Image linked to this action</param>
		/// <param name="doWork">background thread work</param>
		/// <param name="supportsCancellation">Allow client to cancel the thread</param>
		/// <param name="reportsProgress">A particular progress bar appears</param>
		/// <param name="logLevel">Log level used at startup and shutdown of the form</param>
		public BackgroundBusyForm(Form parentForm, string title, Image image, DoWorkEventHandler doWork, object doWorkArgument, RunWorkerCompletedEventHandler workCompleted, bool supportsCancellation, bool supportsAbort, bool reportsProgress, bool reportsInformations, LogLevel logLevel, ConfirmOnExit confirmOnExit)
		{
			// Must run first, because the layout below repositions the controls it creates, and
			// Controls.Clear then removes everything it added.
			InitializeComponent();

			if (parentForm == null)
			{ Log.Warning("BackgroundBusyForm with null parent", "Should not happen because then it is not modal"); }
			this.parentForm = parentForm;
			// Compared now, before this form is shown and becomes the active form itself.
			this.bringToFrontOnLoad = (parentForm == Form.ActiveForm);

			this.eventsManager = new EventsManager();
	
			this.reportsProgress = reportsProgress;
			this.reportsInformations = reportsInformations;
			this.supportsCancellation = supportsCancellation;
			this.supportsAbort = supportsAbort;
			this.showProgressBar = true;

			this.logLevel = logLevel;

			this.backgroundWorker = new ExtendedBackgroundWorker(title);

			// Background worker
			this.backgroundWorker.ReportsProgress = (reportsProgress || reportsInformations); // If there is a display of the label... We should not do that... but it was more or less the case before
			// The worker's ShowProgressBar is registered for change notification only after this
			// assignment, so this first value is not mirrored into the form. The form's own flag
			// starts as true.
			this.backgroundWorker.ShowProgressBar = reportsProgress;
			this.backgroundWorker.WorkerSupportsCancellation = supportsCancellation;
			// Worker-side changes are copied into this form's ShowProgressBar, which switches the
			// bar between Blocks and Marquee.
			eventsManager.Register(backgroundWorker, "ShowProgressBarChanged", new EventHandler(backgroundWorker_ShowProgressBarChanged));

			eventsManager.Register(backgroundWorker, "DoWork", doWork);
			this.backgroundWorkArgument = doWorkArgument;
			// The form's own completion handler sets the title and either closes the form or
			// enables OK. A caller's handler is added alongside it only when one is given.
			eventsManager.Register(backgroundWorker, "RunWorkerCompleted", new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted));
			if (workCompleted != null)
			{ eventsManager.Register(backgroundWorker, "RunWorkerCompleted", workCompleted); }
			// Without this subscription, progress and information messages from the worker are not
			// displayed.
			if (backgroundWorker.ReportsProgress)
			{ eventsManager.Register(backgroundWorker, "ProgressChanged", new ProgressChangedEventHandler(backgroundWorker_ProgressChanged)); }

			this.title = title;
			this.label.Text = title;
			if (image != null)
			{
				pictureBox.Image = image;
				this.regularImage = image;
				// The thumbnail is made only when an image exists. The image thread starts only
				// when both images are non-null.
				this.thumbnailImage = image.GetThumbnailImage(thumbnailImageSize, thumbnailImageSize, null, IntPtr.Zero);
			}
			else
			{
				this.regularImage = null;
				this.thumbnailImage = null;
			}

			#region Form content layout
			// On reprend constructeur généré
			this.Controls.Clear();

			// On positionne le controle en premier car width auto
			pictureBox.Location = new Point(marginBorder, marginBorder);
			// The picture is placed first, because the label's X position is computed from its
			// width.
			this.Controls.Add(pictureBox);

			// On positionne le controle en second car width auto
			label.Location = new Point(pictureBox.Location.X + pictureBox.Width + marginInterControl, marginBorder);
			this.Controls.Add(label);
			// bottom tracks the lowest edge placed so far. Each optional section is stacked
			// marginBorder below it and moves it down.
			int bottom = label.Bottom;

			// ProgressBar
			if (this.reportsProgress)
			{
				progressBar.Location = new Point(marginBorder, bottom + marginBorder);
				// Width here is still the designer window width. updateFormSize sets the final
				// size later.
				progressBar.Width = Width - 2 * marginBorder;
				this.Controls.Add(this.progressBar);
				bottom = progressBar.Bottom;
			}

			// Add zone
			if (this.reportsInformations)
			{
				// Zone List
				treeViewInformations.Location = new Point(marginBorder, bottom + marginBorder);
				// The tree is the only section that makes the window resizable.
				treeViewInformations.Width = Width - 2 * marginBorder;
				this.Controls.Add(treeViewInformations);
				// Become a resizable window
				FormBorderStyle = FormBorderStyle.SizableToolWindow;
				bottom = treeViewInformations.Bottom;
			}

			// Cancel button
			if (this.supportsCancellation)
			{
				// Right-aligns Cancel. For example, with Width 400, a button 75 wide and
				// Margin.Horizontal 6, the left edge is 400 - 24 - 75 - 6 = 295.
				buttonCancel.Location = new Point(Width - marginBorder - buttonCancel.Size.Width - buttonCancel.Margin.Horizontal, bottom + marginBorder);
				this.Controls.Add(buttonCancel);
				bottom = buttonCancel.Bottom;
			}

			// Abort button
			if (supportsAbort)
			{
				int abortLeft;
				int abortTop;
				if (supportsCancellation) // Putting to the left
				{
					// When Cancel exists, Abort shares its row and sits marginInterControl to its
					// left, so bottom does not grow.
					abortLeft = buttonCancel.Left - marginInterControl - buttonAbort.Width;
					abortTop = buttonCancel.Top;
				}
				else
				{
					abortLeft = Width - marginBorder - buttonAbort.Width - buttonAbort.Margin.Horizontal;
					abortTop = bottom + marginBorder;
				}
				buttonAbort.Location = new Point(abortLeft, abortTop);
				this.Controls.Add(buttonAbort);
				bottom = buttonAbort.Bottom;
			}
			
			// Called after every section is added, because the size is computed from the final
			// bottom edge and from the controls present.
			updateFormSize(bottom);
	
			// Anchors
			treeViewInformations.Anchor = treeViewInformations.Anchor | AnchorStyles.Bottom;
			if (this.reportsInformations)
			{
				// 439 pixels is the minimum width. The current height becomes the minimum height,
				// so the user can only enlarge the window.
				this.MinimumSize = new Size(439, this.Size.Height);
				// The tree width is recomputed from the final window width, this time also
				// subtracting the tree's margin.
				treeViewInformations.Width = Width - 2 * marginBorder - treeViewInformations.Margin.Horizontal;
			}

			this.confirmOnExit = confirmOnExit;

			// Anchored after sizing, so that enlarging a resizable window keeps the buttons in the
			// bottom-right corner.
			buttonAbort.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			#endregion

			// Events
			eventsManager.Register(this, "Shown", new EventHandler(BackgroundBusyForm_Shown));
			// FormClosed writes the done or failed log line.
			eventsManager.Register(this, "FormClosed", new FormClosedEventHandler(BackgroundBusyForm_FormClosed));		
			// The window starts in the parent's minimised or normal state, and SizeChanged keeps
			// the two in step afterwards.
			if (this.parentForm != null)
			{
				if (this.parentForm.WindowState == FormWindowState.Minimized)
				{ WindowState = FormWindowState.Minimized; }
				else
				{ WindowState = FormWindowState.Normal; }
				eventsManager.Register(this.parentForm, "SizeChanged", new EventHandler(parentForm_SizeChanged));
				new BouncesOnFormManager(this, parentForm);
			}
		}
		/// <summary>
		/// Width is the larger of the caption text width and the rightmost control edge, each plus
		/// margins and window borders. Height is the non-client height plus bottom plus padding.
		/// For example, Width 300 with ClientSize.Width 292 gives a border of 4 per side. A
		/// non-client height of 30 with bottom 200 and buttons present gives a height of 30 + 200 +
		/// 12 = 242.
		/// </summary>
		private void updateFormSize(int bottom)
		{
			// Size of the window dialog with borders and title bar
			int windowDialogBorderSize = (Width - ClientSize.Width) / 2;
			// This difference covers the title bar and both horizontal borders together.
			int windowDialogTitleBarSize = Height - ClientSize.Height;

			// Size computed on title
			int sizeOfTitle = TextRenderer.MeasureText(Text, SystemFonts.CaptionFont).Width + 2 * marginBorder + 2 * windowDialogBorderSize;

			// Size computed on controls
			int defaultWidth = label.Right + label.Margin.Right + marginBorder + 2 * windowDialogBorderSize;
			if(Controls.Contains(treeViewInformations))
			{
				int sizeOfLog = treeViewInformations.Right + treeViewInformations.Margin.Right + marginBorder + 2 * windowDialogBorderSize;
				defaultWidth = Math.Max(defaultWidth, sizeOfLog);
			}
			
			// Kept size
			int width = Math.Max(sizeOfTitle, defaultWidth);
			int height = windowDialogTitleBarSize + bottom;
			// OK is not added until displayOkButton runs, so at construction time this test
			// depends on Cancel or Abort being present.
			if (this.Controls.Contains(buttonCancel) || this.Controls.Contains(buttonOk) || this.Controls.Contains(buttonAbort))
			{
				height += marginInterControl;
			}
			else
			{
				height += marginBorder;
			}

			// If window border is resizable, increase the size of the drag hole
			// Should have been at the right but to do so we need the final size of the window which is not set yet
			if (FormBorderStyle == FormBorderStyle.SizableToolWindow)
			{
				// A resizable window gets extra room for the sizing grip. Every button is shifted
				// up and left by the same amount so that it stays clear of the grip.
				height += SystemInformation.DragSize.Height;
				width += SystemInformation.DragSize.Width;
				buttonOk.Top -= SystemInformation.DragSize.Height;
				buttonCancel.Top -= SystemInformation.DragSize.Height;
				buttonAbort.Top -= SystemInformation.DragSize.Height;
				buttonOk.Left -= SystemInformation.DragSize.Width;
				buttonCancel.Left -= SystemInformation.DragSize.Width;
				buttonAbort.Left -= SystemInformation.DragSize.Width;
			}
			// Centring happens only after the final size is known.
			Size = new Size(width, height);
			if (this.parentForm != null)
			{ DrawingTools.CenterForm(this, this.parentForm); }
		}


		/// <summary>
		/// The worker may raise this off the UI thread. The ShowProgressBar setter marshals the
		/// style change to the UI thread.
		/// </summary>
		private void backgroundWorker_ShowProgressBarChanged(object sender, EventArgs e)
		{ ShowProgressBar = backgroundWorker.ShowProgressBar; }

		private void parentForm_SizeChanged(object sender, EventArgs e)
		{
			if (parentForm.WindowState == FormWindowState.Minimized)
			{ WindowState = FormWindowState.Minimized; }
			else
			{ WindowState = FormWindowState.Normal; }
		}

		/// <summary>
		/// Bringing the parent to the front before base.OnLoad keeps it directly behind this window
		/// when the parent was active.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			if (bringToFrontOnLoad && parentForm != null)
			{ parentForm.BringToFront(); }

			base.OnLoad(e);
		}

		/// <summary>
		/// The work starts only once the form is visible, so progress reports find the controls
		/// already created. The PerfWatcher started here provides the duration that is logged on
		/// close.
		/// </summary>
		private void BackgroundBusyForm_Shown(object sender, System.EventArgs e)
		{
			this.performancesWatcher = new PerfWatcher();
			if (this.regularImage != null && this.thumbnailImage != null)
			{
				imageThread = new Thread(imageThreadWork);
				imageThread.Name = "Dseta BusyForm ImageThreadWork";
				imageThread.Start();
			}
			backgroundWorker.RunWorkerAsync(backgroundWorkArgument);
		}

		private Thread imageThread;

		private bool isDisposed = false;
		private object isDisposedLocker = new object();
		private Image thumbnailImage;
		private Image regularImage;
		private PerfWatcher performancesWatcher;
		private string title;
		private bool reportsProgress;
		private bool reportsInformations;
		private bool supportsCancellation;
		private bool supportsAbort;
		private bool showProgressBar;
		private delegate void updateImageDelegate(bool thumbnail);
		/// <summary>
		/// Runs on its own thread and swaps the regular and thumbnail image every 300 ms to make
		/// the icon pulse. The dispose check and the UI call share isDisposedLocker with Dispose,
		/// so once Dispose has set isDisposed no further swap is sent to the picture box.
		/// </summary>
		private void imageThreadWork()
		{
			// Flipped after each swap, so the image alternates between its two sizes.
			bool thumbnail = false;
			while (true)
			{
				lock (isDisposedLocker)
				{
					if (this.isDisposed)
					{ return; }
					// The swap touches a control, so off the UI thread it is marshalled with
					// BeginInvoke. It does not wait for the UI thread, which may be waiting for
					// the lock in Dispose.
					if (this.pictureBox.InvokeRequired)
					{ this.pictureBox.BeginInvoke(new updateImageDelegate(updateImage), thumbnail); }
					else
					{ updateImage(thumbnail); }
					thumbnail = !thumbnail;
				}
				// Sleeping outside the lock means Dispose is never blocked for the full 300 ms.
				Thread.Sleep(300);
			}
		}

		/// <summary>
		/// Both images must be non-null, which the thread's start condition guarantees. The picture
		/// box moves by half the size difference so the image stays centred. For example, a 32
		/// pixel image and a 14 pixel thumbnail give a move of (32 - 14) / 2 = 9 pixels. Note that
		/// a true argument shows the regular image.
		/// </summary>
		private void updateImage(bool thumbnail)
		{
			if (thumbnail)
			{
				pictureBox.Image = regularImage;
				pictureBox.Location = new Point(pictureBox.Location.X - (regularImage.Width - thumbnailImage.Width) / 2,
				                                pictureBox.Location.Y - (regularImage.Height - thumbnailImage.Height) / 2);
			}
			else
			{
				pictureBox.Image = thumbnailImage;
				pictureBox.Location = new Point(pictureBox.Location.X + (regularImage.Width - thumbnailImage.Width) / 2,
				                                pictureBox.Location.Y + (regularImage.Height - thumbnailImage.Height) / 2);
			}
		}

		/// <summary>
		/// Stops following the parent's size and, if this window is active, hands activation back
		/// to the parent. Owner is cleared first. Any exception is shown in a message form instead
		/// of being propagated.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			try
			{
				if (parentForm != null)
				{
					parentForm.SizeChanged -= new EventHandler(parentForm_SizeChanged);
					
					if (this == ActiveForm)
					{
						Owner = null;
						parentForm.Activate();
						parentForm.BringToFront();
					}
					parentForm.Refresh();
				}
			}
			catch (Exception exception)
			{
				SimpleMessageForm.Show(this.FindForm(), exception);
			}
		}
		private void BackgroundBusyForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// failed is set by the completion handler, and a cancelled run counts as failed.
				// Log levels not listed in the switch write nothing.
				string message = null;
				if (!failed)
				{ message = string.Format(Resources.BusyTaskDone, title, DateTimeTools.TimeSpanFormatWithMilliseconds(performancesWatcher.CurrentTimeSpan)); }
				else
				{ message = string.Format(Resources.BusyTaskFailed, title); }
				
				switch (logLevel)
				{
					case LogLevel.AdminInfo: Log.AdminInfo(message); break;
					case LogLevel.Warning: Log.Warning(message); break;
					case LogLevel.CodeError: Log.CodeError(message); break;
					case LogLevel.DsetaError: Log.DsetaError(message); break;
					case LogLevel.CodeDebug: Log.CodeDebug(message); break;
					case LogLevel.DsetaDebug: Log.DsetaDebug(message); break;
				}
			}
			catch (Exception exception)
			{
				SimpleMessageForm.Show(this.FindForm(), exception);
			}
		}
		
		#region Worker methods

		/// <summary>
		/// Node under which new messages are added. Null means they become root nodes.
		/// </summary>
		private TreeNode currentParentNode;
		/// <summary>
		/// Ensures displayOkButton lays out and adds the OK button only once. When set, completion
		/// enables OK instead of closing the form.
		/// </summary>
		private bool buttonOkDisplayed = false;
		
		private bool failed;
		
		/// <summary>
		/// When called off the UI thread, it re-invokes itself synchronously on the UI thread, and
		/// the second pass runs the branch below.
		/// </summary>
		private void backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs args)
		{
			buttonCancel.Enabled = false;
			// Read when the form closes to choose between the "done with duration" log message and
			// the "failed" one, which a cancelled run gets too.
			failed = (args.Error != null || args.Cancelled);

			if (InvokeRequired)
			{ Invoke(new RunWorkerCompletedEventHandler(backgroundWorker_RunWorkerCompleted), sender, args); }
			else
			{
				// For example, 2 errors and 1 warning format TaskCompletedWithErrorsMessage with
				// the values 2 and 1.
				if (errorsSent != 0 || warningsSent != 0)
				{ this.Text = string.Format(Resources.TaskCompletedWithErrorsMessage, errorsSent, warningsSent); }
				else
				{ this.Text = Resources.TaskCompletedMessage; }

				// Stops the pulsing image once the work is over.
				if (this.imageThread != null && this.imageThread.IsAlive)
				{ this.imageThread.Abort(); }

				if (confirmOnExit == ConfirmOnExit.Always)
				{ displayOkButton(); }

				// If no OK button is shown, the form closes at once. Otherwise OK becomes the only
				// enabled button, and the user must close the form.
				if (!buttonOkDisplayed)
				{ Close(); }
				else
				{
					buttonOk.Enabled = true;
					buttonAbort.Enabled = false;
					buttonCancel.Enabled = false;
				}
			}
		}

		/// <summary>
		/// The bar and the information tree are updated independently, each only when it was
		/// requested at construction.
		/// </summary>
		private void backgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (reportsProgress)
			{
				// Should never happen because the backgroundWorker sets the test violation to CANCELLED if the percentage is not in range
				if (e.ProgressPercentage < progressBar.Minimum || e.ProgressPercentage > progressBar.Maximum)
				{ Log.Warning("BackgroundBusyForm ProgressBar bad value '" + e.ProgressPercentage + "'"); }	
				else
				{ progressBar.Value = e.ProgressPercentage; }
			}
			if (reportsInformations)
			{
				if (e.UserState != null)
				{
					// A user state that is not a ProgressionInformationsEventArgs is shown as an
					// Info message using its ToString.
					if (e.UserState is ProgressionInformationsEventArgs)
					{
						addProgressionInformations((ProgressionInformationsEventArgs)e.UserState);
					}
					else
					{ addProgressionInformations(new ProgressionInformationsEventArgs(ProgressionInformationsEventArgs.Level.Info, e.UserState.ToString())); }
				}
			}
		}
		
		/// <summary>
		/// EndStep creates no node; it only moves back to the previous parent. For example,
		/// BeginStep "A", Info "x", EndStep, Info "y" gives A at the root with child x, and y at
		/// the root.
		/// </summary>
		private void addProgressionInformations(ProgressionInformationsEventArgs e)
		{
			TreeNode node = null;
			if (e.MessageLevel != ProgressionInformationsEventArgs.Level.EndStep)
			{ node = new TreeNode(e.Message); }
		
			switch (e.MessageLevel)
			{
				case ProgressionInformationsEventArgs.Level.BeginStep:
					node.ImageKey = "Step";
					node.SelectedImageKey = "Step";
					break;
				case ProgressionInformationsEventArgs.Level.EndStep:
					// An EndStep at root level leaves the parent null, so extra EndSteps are
					// ignored.
					if(currentParentNode != null)
					{ currentParentNode = currentParentNode.Parent; } // back to previous parent
					break;
				case ProgressionInformationsEventArgs.Level.Info:
					// Info messages are traced with the elapsed time rather than written to Log.
					performancesWatcher.TraceAndLog(this.title + " - " + e.Message);
					node.ImageKey = "Info";
					node.SelectedImageKey = "Info";
					break;
				case ProgressionInformationsEventArgs.Level.Warning:
					Log.Warning(e.Message);
					node.ImageKey = "Warning";
					node.SelectedImageKey = "Warning";
					warningsSent++;
					
					break;
				case ProgressionInformationsEventArgs.Level.DsetaError:
					Log.DsetaError(e.Message);
					node.ImageKey = "DsetaError";
					node.SelectedImageKey = "DsetaError";
					errorsSent++;
					break;
				case ProgressionInformationsEventArgs.Level.CodeError:
					Log.CodeError(e.Message);
					node.ImageKey = "CodeError";
					node.SelectedImageKey = "CodeError";
					errorsSent++;
					break;
			}
			
			if (e.MessageLevel != ProgressionInformationsEventArgs.Level.EndStep)
			{
				if (currentParentNode == null)
				{ treeViewInformations.Nodes.Add(node); } // root nodes
				else
				{ currentParentNode.Nodes.Add(node); }
				// The step node becomes the parent of the messages that follow, until the matching
				// EndStep.
				if (e.MessageLevel == ProgressionInformationsEventArgs.Level.BeginStep)
				{ currentParentNode = node; }
					
				// Warnings and errors are always scrolled into view. Other messages are scrolled
				// into view only while the user has not selected a node.
				if (e.MessageLevel == ProgressionInformationsEventArgs.Level.CodeError || e.MessageLevel == ProgressionInformationsEventArgs.Level.DsetaError || e.MessageLevel == ProgressionInformationsEventArgs.Level.Warning)
				{ node.EnsureVisible(); } // Always visibles
				else
				{
					if(treeViewInformations.SelectedNode == null)
					{ node.EnsureVisible(); } // Visible if no interactions
				}
			}

			// Under OnError, the first warning or error shows the OK button while the work is
			// still running.
			if (errorsSent != 0 || warningsSent != 0)
			{
				if (confirmOnExit == ConfirmOnExit.OnError)
				{ displayOkButton(); }
			}
		}
		
		/// <summary>
		/// Places OK to the left of Abort, or else to the left of Cancel, or else on a new bottom
		/// row that makes the window taller. The button stays disabled until the completion handler
		/// enables it, so the form cannot be closed early through it.
		/// </summary>
		private void displayOkButton()
		{
			if (!buttonOkDisplayed)
			{
				// On bricole pour l'affichage du bouton OK qd anchor
				buttonOkDisplayed = true;
				if (supportsAbort)
				{ buttonOk.Location = new Point(buttonAbort.Left - buttonOk.Size.Width - marginInterControl, buttonAbort.Top); }
				else if (supportsCancellation)
				{ buttonOk.Location = new Point(buttonCancel.Left - buttonOk.Size.Width - marginInterControl, buttonCancel.Top); }
				else
				{
					AnchorStyles saveTreViewAnchors = treeViewInformations.Anchor;
					// The tree is anchored only to the top while Height grows, so the extra height
					// goes to the new button row and the tree is not stretched.
					treeViewInformations.Anchor = AnchorStyles.Top;
				
					// Uses the current window size, so the button is placed inside the old bottom
					// edge and then kept there by the growth in Height below.
					buttonOk.Location = new Point(Width - buttonOk.Width - 2 * SystemInformation.BorderSize.Width - buttonOk.Margin.Horizontal - marginBorder, Height - buttonOk.Height - SystemInformation.BorderSize.Height - marginBorder);
					Height += buttonOk.Height + marginBorder;

					treeViewInformations.Anchor = saveTreViewAnchors;
				}
				buttonOk.Enabled = false;

				Controls.Add(buttonOk);
				this.AcceptButton = buttonOk;
			}
		}

		/// <summary>
		/// True draws a block bar showing percentages, and false draws a Marquee bar with no known
		/// progress. Off the UI thread, the setter waits for the style change through Invoke.
		/// </summary>
		public bool ShowProgressBar
		{
			get { return showProgressBar; }
			set
			{
				showProgressBar = value;
				if (progressBar.InvokeRequired)
				{ Invoke(new MethodInvoker(this.updateProgressBarStyle)); }
				else
				{ updateProgressBarStyle(); }
			}
		}
		
		private void updateProgressBarStyle()
		{ progressBar.Style = showProgressBar ? ProgressBarStyle.Blocks : ProgressBarStyle.Marquee; }

		#endregion

		/// <summary>
		/// The sender must be a Form, or the cast throws. That form is then disposed.
		/// </summary>
		private void buttonOkBounds_Click(object sender, EventArgs e)
		{
			Form form = (Form)sender;
			form.Dispose();
		}
		
		/// <summary>
		/// Ends the whole process with exit code 1, not just the background work.
		/// </summary>
		private void toolStripMenuItemKill_Click(object sender, EventArgs e)
		{ Environment.Exit(1); }

		/// <summary>
		/// Same call as the Abort button, but it leaves the buttons enabled.
		/// </summary>
		private void abortToolStripMenuItem_Click(object sender, EventArgs e)
		{ backgroundWorker.Abort(); }

		#region Controls

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// Requests cancellation and disables the button so the request is sent once. The form
			// stays open until the completion handler runs.
			backgroundWorker.CancelAsync();
			this.buttonCancel.Enabled = false;
		}
		private void buttonAbort_Click(object sender, EventArgs e)
		{
			// Both buttons are disabled so that neither can be used again while the abort is in
			// progress.
			backgroundWorker.Abort();
			buttonAbort.Enabled = false;
			buttonCancel.Enabled = false;
		}

		private void buttonOk_Click(object sender, EventArgs e)
		{
			// Closing raises FormClosed, which writes the done or failed log line.
			this.Close();
		}

		#endregion

		#region Dispose

		~BackgroundBusyForm()
		{
			// Runs with disposing false, so the component container is skipped.
			Dispose(false);
		}

		/// <summary>
		/// Guarded by isDisposed, so repeated calls do nothing. The flag is set under the image
		/// thread's lock, so no image swap is queued after this point. The window is closed before
		/// the event subscriptions and the worker are disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!isDisposed)
			{
				lock (this.isDisposedLocker)
				{ this.isDisposed = true; }

				Close();
				if (disposing)
				{
					if (components != null)
					{ components.Dispose(); }
				}
				this.eventsManager.Dispose();
				this.backgroundWorker.Dispose();
				this.backgroundWorkArgument = null;
				base.Dispose(disposing);
			}
		}
		
		#endregion
	}
}
