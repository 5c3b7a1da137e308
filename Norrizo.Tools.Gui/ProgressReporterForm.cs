/*
 * A small owned window shows a progress bar, an image and a message while a task runs on behalf of
 * another form, and serves as an IProgressReporter for that task. The constructor makes that form
 * the owner, gives it the wait cursor, centres this window on it, re-centres it whenever the owner
 * moves, and shows the window at once. A static field keeps one window on screen at a time: each
 * window closes the previous one when it loads. On close, the elapsed time since load is logged at
 * the chosen log level, and disposing restores the owner's default cursor and detaches from it.
 * ReportProgress and ReportInfo update the controls and call Refresh, which repaints immediately
 * rather than waiting for the message loop.
 */
using Norrizo.Tools.Common;
using System;
using System.Windows.Forms;
using System.Drawing;
using Norrizo.Tools.Common.LogTools;

namespace Norrizo.Tools.Gui
{
    public class ProgressReporterForm : Form, IProgressReporter
    {

        #region Constructors

        #region ProgressReporterForm

        /// <summary>
        /// With no image given, the Clock resource is used, and AdminInfo is the default level for
        /// the completion log line.
        /// </summary>
        public ProgressReporterForm(Form frozenForm, string title) : this(frozenForm, title, null, LogLevel.AdminInfo) { }
        public ProgressReporterForm(Form frozenForm, string title, Image image) : this(frozenForm, title, image, LogLevel.AdminInfo) { }
        public ProgressReporterForm(Form frozenForm, string title, Image image, LogLevel logLevel)
            : base()
        {

            // Required by VS.NET Forms Designer
            InitializeComponent();
            this.frozenForm = frozenForm;
            Owner = this.frozenForm;
            // Records whether the owner was the active form at this point, before Show at the end
            // of the constructor; OnLoad uses it to bring the owner back to the front.
            bringToFrontOnLoad = frozenForm == Form.ActiveForm;
            this.logLevel = logLevel;

            if (image != null)
            {
                pictureBox.Image = image;
            }
            else
            {
                pictureBox.Image = Properties.Resources.Clock;
            }

            this.title = title;
            label.Text = title;
            // The label is placed right of the progress bar with both margins kept, and the form
            // width is then taken from the label's right edge plus its margin and 8 pixels.
            label.Left = progressBar.Right + progressBar.Margin.Right + label.Margin.Left;
            Width = label.Right + label.Margin.Right + 8;

            if (this.frozenForm != null)
            {
                // Keeps this window centred on the owner as the owner moves; Dispose removes the
                // handler.
                this.frozenForm.Move += frozenForm_Move;
            }
            else
            {
                // With no owner the window is still shown, just unowned and centred by CenterForm
                // with a null reference.
                Log.CodeError("Form given to ProgressReporterForm should not be null !");
            }

            FormClosed += ProgressReporterForm_FormClosed;
            // The Load handler stamps the start time used by the completion message.
            Load += ProgressReporterForm_Load;

            if (this.frozenForm != null)
            {
                // Follows the owner's minimized state, so the window does not appear on its own
                // over a minimized owner.
                if (this.frozenForm.WindowState == FormWindowState.Minimized)
                {
                    WindowState = FormWindowState.Minimized;
                }
                else
                {
                    WindowState = FormWindowState.Normal;
                }
                // Dispose puts the default cursor back.
                this.frozenForm.Cursor = Cursors.WaitCursor;

            }

            DrawingTools.CenterForm(this, this.frozenForm);

            new BouncesOnFormManager(this, frozenForm);
            // Show with an owner is non-modal and returns at once, so the caller continues its
            // task while this window stays above the owner.
            Show(this.frozenForm);
            Refresh();
        }

        #region Events

        private void frozenForm_Activated(object sender, EventArgs e)
        {
        }

        private void frozenForm_Move(object sender, EventArgs e)
        {

            try
            {
                // Errors while re-centring are shown in a dialog, not thrown into the owner's Move
                // event.
                DrawingTools.CenterForm(this, frozenForm);
            }
            catch (Exception ex)
            {
                SimpleMessageForm.Show(this, ex);
            }
        }

        protected override void OnLoad(EventArgs e)
        {

            try
            {
                // Brings the owner back to the front only if it was active when this window was
                // built.
                if (bringToFrontOnLoad && frozenForm != null)
                {
                    frozenForm.Activate();
                    frozenForm.BringToFront();
                }

                // Only one instance is displayed at a time; a new one closes the previous one when
                // it loads, which gives the previous owner the default cursor back, so this owner
                // gets the wait cursor again.
                if (progressReporterFormDisplayed != null)
                {
                    progressReporterFormDisplayed.Close();
                    if (frozenForm != null) { frozenForm.Cursor = Cursors.WaitCursor; }
                }
                // This assignment must follow the Close above, because closing the previous window
                // runs its OnClosed, which sets the shared field to null; in the opposite order
                // the new window would be wiped from the field.
                progressReporterFormDisplayed = this;
                Refresh();
                // The base call raises Load, which runs ProgressReporterForm_Load and stamps
                // startingDate, so the timing starts once the previous window has been closed.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                SimpleMessageForm.Show(this, ex);
            }

        }

        protected  override void OnClosed(EventArgs e)
        {
            
            try
            {
                // Frees the shared slot so the next window finds nothing to close.
                progressReporterFormDisplayed = null;
                base.OnClosed(e);
            }
            catch (Exception ex)
            {
                SimpleMessageForm.Show(this, ex);
            }
        }

        #endregion

        #endregion

        #endregion

        #region ProgressReporterForm Event handlers

        private void ProgressReporterForm_Load(object sender, EventArgs e)
        {
            try
            {
                startingDate = DateTime.Now;
            }
            catch (Exception ex)
            {
                SimpleMessageForm.Show(this, ex);
            }
        }

        private void ProgressReporterForm_FormClosed(object sender, FormClosedEventArgs e)
        {

            try
            {
                // The message combines the title with the time elapsed since Load, formatted by
                // DateTimeTools.
                string taskDone = string.Format(Properties.Resources.BusyTaskDone, title, DateTimeTools.TimeSpanFormat(DateTime.Now - startingDate));
                // Each level maps to the Log method of the same name; a level with no matching
                // case writes nothing.
                switch (logLevel)
                {
                    case LogLevel.AdminInfo:
                        Log.AdminInfo(taskDone);
                        break;
                    case LogLevel.Warning:
                        Log.Warning(taskDone);
                        break;
                    case LogLevel.CodeError:
                        Log.CodeError(taskDone);
                        break;
                    case LogLevel.DsetaError:
                        Log.DsetaError(taskDone);
                        break;
                    case LogLevel.CodeDebug:
                        Log.CodeDebug(taskDone);
                        break;
                    case LogLevel.DsetaDebug:
                        Log.DsetaDebug(taskDone);
                        break;
                }

            }
            catch (Exception ex)
            {
                SimpleMessageForm.Show(this, ex);
            }

        }

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // Only the managed path touches the owner: it restores the default cursor and unhooks
            // the handlers, so the owner's Move event no longer holds this window.
            if (disposing)
            {
                if (components != null) { components.Dispose(); }
                if (frozenForm != null)
                {
                    frozenForm.Cursor = Cursors.Default;
                    frozenForm.Move -= frozenForm_Move;
                    frozenForm.Activated -= frozenForm_Activated;
                    frozenForm = null;
                }

                FormClosed -= ProgressReporterForm_FormClosed;
                Load -= ProgressReporterForm_Load;
            }
            base.Dispose(disposing);
        }

        #endregion

        #region IProgressReporter Members

        /// <summary>
        /// The form offers no way to cancel, so a task checking this goes on.
        /// </summary>
        public bool CancellationPending
        {
            get { return false; }
        }

        public bool ShowProgressBar
        {
            get
            {
                // Always true; the setter ignores the value it receives and only raises
                // ShowProgressBarChanged.
                return true;
            }
            set
            {
                if (ShowProgressBarChanged != null) { ShowProgressBarChanged(this, EventArgs.Empty); }
            }
        }

        public event EventHandler ShowProgressBarChanged;

        public void ReportProgress(int progressPercentage, object args)
        {
            // Updates the bar first, then the message.
            ReportProgress(progressPercentage);
            ReportInfo(args);
        }

        public void ReportProgress(int progressPercentage)
        {
            // Values above Maximum are capped, so 130 with a Maximum of 100 shows 100.
            progressBar.Value = Math.Min(progressPercentage, progressBar.Maximum);
            Refresh();
        }

        public void ReportInfo(object args)
        {

            string message;
            // Progress event args supply their Message; any other object is shown through
            // ToString.
            if (args is ProgressionInformationsEventArgs)
            {
                ProgressionInformationsEventArgs progressionInformationsEventArgs = (ProgressionInformationsEventArgs)args;
                message = progressionInformationsEventArgs.Message;
            }
            else
            {
                message = args.ToString();
            }

            label.Text = message;
            Refresh();

        }

        #endregion

        #region Components & Variables

        /// <summary>
        /// Shared by all instances: the window currently on screen, set in OnLoad and cleared in
        /// OnClosed.
        /// </summary>
        private static ProgressReporterForm progressReporterFormDisplayed = null;
        /// <summary>
        /// The form whose cursor, position and minimized state this window follows; set to null in
        /// Dispose.
        /// </summary>
        private Form frozenForm;
        private DateTime startingDate;
        private string title;
        private bool bringToFrontOnLoad = false;
        private LogLevel logLevel;
        private System.Windows.Forms.Label label;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.ProgressBar progressBar;

        private System.ComponentModel.IContainer components = null;

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressReporterForm));
            this.label = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label.Name = "label";
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.Name = "progressBar";
            // 
            // ProgressReporterForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.label);
            this.Controls.Add(this.pictureBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "ProgressReporterForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
