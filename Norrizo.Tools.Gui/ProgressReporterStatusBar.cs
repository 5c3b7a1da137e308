/*
 * Places a progress bar and a text label, framed by two separators, on an existing status strip
 * and implements the progress-reporter contract by writing percentages to the bar and messages to
 * the label. Each message after the first is also appended to a running text that is shown as the
 * tooltip on both items. The strip is repainted at once after each change. Dispose releases the
 * created items, the events manager and, only when this object created it, the tooltip.
 */
using System;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    public class ProgressReporterStatusBar : IProgressReporter, IDisposable
    {
        public bool Visible
        {
            get => progressInfo.Visible;
            set
            {
                progressInfo.Visible = value;
                progressBar.Visible = value;
            }
        }

        /// <summary>
        /// Reads the label's alignment; the setter keeps the bar and label on the same side.
        /// </summary>
        public ToolStripItemAlignment ItemsAlignment
        {
            get => progressInfo.Alignment;

            set
            {
                progressBar.Alignment = value;
                progressInfo.Alignment = value;

                // Left alignment shows the left separator and hides the right one; any other value
                // does the reverse.
                if (value == ToolStripItemAlignment.Left)
                {
                    rightSeparator.Visible = false;
                    leftSeparator.Visible = true;
                }
                else
                {
                    leftSeparator.Visible = false;
                    rightSeparator.Visible = true;
                }
                // refresh
                progressInfo.Owner.Update();
            }
        }

        /// <summary>
        /// Creates its own tooltip, so disposeToolTip marks it as owned and Dispose will release
        /// it.
        /// </summary>
        public ProgressReporterStatusBar(StatusStrip parentStatusStrip)
            : this(parentStatusStrip, new ExtendedToolTip(0, 5000))
        {
            disposeToolTip = true;
        }

        /// <summary>
        /// Items are added in this order: left separator, bar, label, right separator. Right
        /// alignment with only the right separator visible matches the ItemsAlignment setter's
        /// non-left case.
        /// </summary>
        public ProgressReporterStatusBar(StatusStrip parentStatusStrip, ExtendedToolTip toolTip)
        {
            this.toolTip = toolTip;

            leftSeparator = new ToolStripSeparator();
            leftSeparator.Visible = false;
            parentStatusStrip.Items.Add(leftSeparator);

            progressBar = new ToolStripProgressBar();
            progressBar.Alignment = ToolStripItemAlignment.Right;

            parentStatusStrip.Items.Add(progressBar);

            progressInfo = new ToolStripLabel();
            progressInfo.Alignment = ToolStripItemAlignment.Right;

            parentStatusStrip.Items.Add(progressInfo);

            rightSeparator = new ToolStripSeparator();
            rightSeparator.Visible = true;

            parentStatusStrip.Items.Add(rightSeparator);

            progressBar.Visible = true;
            progressInfo.Visible = true;
        }

        /// <summary>
        /// This reporter offers no way to cancel, so it always reports false.
        /// </summary>
        public bool CancellationPending => false;

        EventHandler showProgressBarChanged;

        /// <summary>
        /// Add and remove lock on this instance, so subscriptions from several threads do not lose
        /// handlers.
        /// </summary>
        public event EventHandler ShowProgressBarChanged
        {
            add
            {
                lock (this)
                {
                    showProgressBarChanged += value;
                }
            }
            remove
            {
                lock (this)
                {
                    showProgressBarChanged -= value;
                }
            }
        }

        public bool ShowProgressBar
        {
            get => progressBar.Visible;

            set
            {
                // The event fires only on a real change; setting the current value again raises
                // nothing.
                if (progressBar.Visible != value)
                {
                    progressBar.Visible = value;
                    if(showProgressBarChanged != null)
                        showProgressBarChanged(this, EventArgs.Empty);
                }
            }
        }

        public void ReportProgress(int progressPercentage, object args)
        {
            ReportProgress(progressPercentage);
            ReportInfo(args);
        }

        /// <summary>
        /// Invalidate followed by Update repaints the strip synchronously, so progress shows even
        /// while the calling thread stays busy.
        /// </summary>
        public void ReportProgress(int progressPercentage)
        {
            // adjust progress only if maximum permits
            progressBar.Value = Math.Min(progressPercentage, progressBar.Maximum);

            progressBar.Owner.Invalidate();
            progressBar.Owner.Update();
        }

        public void ReportInfo(object args)
        {
            string msg;
            // ProgressionInformationsEventArgs supplies its Message; any other object is shown
            // through ToString.
            if (args is ProgressionInformationsEventArgs)
            {
                ProgressionInformationsEventArgs progressionInformationsEventArgs = (ProgressionInformationsEventArgs)args;
                msg = progressionInformationsEventArgs.Message;
            }
            else
                msg = args.ToString();

            // The first message only starts the tooltip text; the tooltip is set from the second
            // message on, e.g. "A" then "B" gives "A", newline, "B".
            if (toolTipText == null)
                toolTipText = msg;
            else
            {
                toolTipText += Environment.NewLine + msg;
                toolTip.SetToolTip(progressBar, toolTipText);
                toolTip.SetToolTip(progressInfo, toolTipText);
            }

            progressInfo.Text = msg;

            // refresh
            progressInfo.Owner.Invalidate();
            progressInfo.Owner.Update();
        }

        #region IDisposable
        ~ProgressReporterStatusBar()
        {
            Dispose(false);
        }

        bool isDisposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// isDisposed is set only on the disposing path, so a finalizer call leaves the flag
        /// unchanged and releases nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                if (disposing)
                {
                    // The tooltip is released only when this object created it; a caller-supplied
                    // one stays with its caller.
                    eventsManager.Dispose();
                    if (disposeToolTip)
                    {
                        toolTip.Dispose();
                    }
                    progressBar.Dispose();
                    progressInfo.Dispose();
                    leftSeparator.Dispose();
                    rightSeparator.Dispose();
                    isDisposed = true;
                }
            }
        }
        #endregion

        private EventsManager eventsManager = new EventsManager();

        private string toolTipText = null;

        private ExtendedToolTip toolTip;

        private ToolStripSeparator leftSeparator;
        private ToolStripProgressBar progressBar;
        private ToolStripLabel progressInfo;
        private ToolStripSeparator rightSeparator;

        private bool disposeToolTip = false;
    }
}
