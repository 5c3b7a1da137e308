/*
 * Defines how long-running work reports a percentage or info, checks for a cancellation request,
 * and shows or hides a progress bar with a change event.
 */
using System;

namespace Norrizo.Tools.Common {
    public interface IProgressReporter {
        bool CancellationPending { get; }
        bool ShowProgressBar { get; set; }

        event EventHandler ShowProgressBarChanged;

        void ReportProgress(int progressPercentage, object args);
        void ReportProgress(int progressPercentage);
        void ReportInfo(object args);
    }
}
