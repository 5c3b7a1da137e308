/*
 * Wraps an optional progress reporter so callers can report progress without null checks. When an
 * inner reporter is given, every member forwards to it, and its ShowProgressBarChanged event is
 * re-raised from this object. When it is null, progress and info messages go to the log instead,
 * and the bar-related members read as false. Percentage-only reports without a reporter are
 * thinned to one log line per 20-point band.
 */
using System;
using System.Collections.Generic;

namespace Norrizo.Tools.Common
{
    public class SecureReporter : IProgressReporter
    {
        private IProgressReporter reporter;

        /// <summary>
        /// Records the bands (percentage / 20) already logged when there is no inner reporter. The
        /// values are unused; the dictionary serves as a set.
        /// </summary>
        private Dictionary<int, object> alreadyLoggedProgress = new Dictionary<int, object>();

        public SecureReporter(IProgressReporter reporter)
        {
            this.reporter = reporter;

            // The handler is attached only when an inner reporter exists. It stays attached for
            // the wrapper's life, so the inner reporter keeps a reference to this wrapper.
            if (this.reporter != null)
                this.reporter.ShowProgressBarChanged += new EventHandler(reporter_ShowProgressBarChanged);
        }

        /// <summary>
        /// Re-raises with the original sender, so subscribers see the inner reporter, not this
        /// wrapper, as the source.
        /// </summary>
        void reporter_ShowProgressBarChanged(object sender, EventArgs e)
        {
            if (ShowProgressBarChanged != null)
                ShowProgressBarChanged(sender, e);
        }

        #region IProgressReporter Members

        public bool CancellationPending
        {
            get {
                if (reporter != null)
                    return reporter.CancellationPending;
                else
                    return false;
            }
        }

        public bool ShowProgressBar
        {
            get
            {
                if (reporter != null)
                    return reporter.ShowProgressBar;
                else
                    return false;
            }
            // Without a reporter the value is dropped, so the getter keeps returning false.
            set
            {
                if (reporter != null)
                    reporter.ShowProgressBar = value;
                else
                {
                }
            }
        }

        public event EventHandler ShowProgressBarChanged;

        public void ReportProgress(int progressPercentage, object args)
        {
            if (reporter != null)
                reporter.ReportProgress(progressPercentage, args);
            else
            {
                string message;
                // These arguments are routed to the log method matching their level. A level not
                // listed in the switch is not logged at all.
                if (args is ProgressionInformationsEventArgs)
                {
                    message = "progress%=" + progressPercentage + ", args=" + ((ProgressionInformationsEventArgs)args).Message;

                    switch (((ProgressionInformationsEventArgs)args).MessageLevel)
                    {
                        case ProgressionInformationsEventArgs.Level.CodeError:
                            Log.CodeError(message);
                            break;
                        case ProgressionInformationsEventArgs.Level.DsetaError:
                            Log.DsetaError(message);
                            break;
                        case ProgressionInformationsEventArgs.Level.Info:
                            Log.AdminInfo(message);
                            break;
                        case ProgressionInformationsEventArgs.Level.Warning:
                            Log.Warning(message);
                            break;
                    }
                }
                else
                {
                    // Any other argument, including null, is logged at admin-info level through
                    // ToString, with null giving an empty text.
                    message = "progress%=" + progressPercentage + ", args=" + (args == null ? "" : args.ToString());
                    Log.AdminInfo(message);
                }
            }
        }

        public void ReportProgress(int progressPercentage)
        {
            if (reporter != null)
                reporter.ReportProgress(progressPercentage);
            else
            {
                // Integer division groups percentages into bands of 20: 0 to 19 is band 0, 45 is
                // band 2, 100 is band 5. Only the first report to reach each band is logged, so a
                // run from 0 to 100 logs at most six lines. Division truncates toward zero, so -5
                // also falls into band 0.
                int band = progressPercentage / 20;
                if (!alreadyLoggedProgress.ContainsKey(band))
                {
                    alreadyLoggedProgress.Add(band, null);
                    Log.AdminInfo("progress%=" + progressPercentage);
                }
            }
        }

        public void ReportInfo(object args)
        {
            if (reporter != null)
                reporter.ReportInfo(args);
            else
            {
                string message;
                if (args is ProgressionInformationsEventArgs)
                {
                    // Unlike the two-argument ReportProgress, the message is logged without a
                    // percentage prefix.
                    message = ((ProgressionInformationsEventArgs)args).Message;
                    switch (((ProgressionInformationsEventArgs)args).MessageLevel)
                    {
                        case ProgressionInformationsEventArgs.Level.CodeError:
                            Log.CodeError(message);
                            break;
                        case ProgressionInformationsEventArgs.Level.DsetaError:
                            Log.DsetaError(message);
                            break;
                        case ProgressionInformationsEventArgs.Level.Info:
                            Log.AdminInfo(message);
                            break;
                        case ProgressionInformationsEventArgs.Level.Warning:
                            Log.Warning(message);
                            break;
                    }
                }
                else
                {
                    message = args == null ? "" : args.ToString();
                    Log.AdminInfo(message);
                }
            }
        }
        #endregion
    }
}
