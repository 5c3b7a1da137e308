/*
 * Checks SecureReporter in its two modes. With an inner IProgressReporter, it passes every call
 * and the ShowProgressBarChanged event through unchanged. With none, it turns progress and info
 * calls into Log messages. Recorder stores each call as text, so the forwarded order can be
 * compared as one array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;
using Xunit;
using Level = Norrizo.Tools.Common.ProgressionInformationsEventArgs.Level;

namespace GarlaLin.Tests.Common
{
    [Collection("Log")]
    public class SecureReporterTests
    {
        class Recorder : IProgressReporter
        {
            public readonly List<string> Calls = new List<string>();
            /// <summary>
            /// Recorder always reports true, so the assert on reporter.CancellationPending shows
            /// the value is read from the inner reporter; without one it is false.
            /// </summary>
            public bool CancellationPending { get { return true; } }
            public bool ShowProgressBar { get; set; }
            public event EventHandler ShowProgressBarChanged;
            public void Raise() { ShowProgressBarChanged(this, EventArgs.Empty); }
            public void ReportProgress(int progressPercentage, object args) { Calls.Add(progressPercentage + ":" + args); }
            public void ReportProgress(int progressPercentage) { Calls.Add(progressPercentage.ToString()); }
            public void ReportInfo(object args) { Calls.Add("info:" + args); }
        }

        [Fact]
        public void ForwardsToItsReporter()
        {
            Recorder recorder = new Recorder();
            SecureReporter reporter = new SecureReporter(recorder);
            object sender = null;
            reporter.ShowProgressBarChanged += (s, e) => sender = s;
            reporter.ReportProgress(10, "a");
            reporter.ReportProgress(20);
            reporter.ReportInfo("b");
            reporter.ShowProgressBar = true;
            // Raising the event on the recorder reaches the handler attached to reporter, with the
            // recorder, not the SecureReporter, as sender.
            recorder.Raise();
            Assert.Equal(new[] { "10:a", "20", "info:b" }, recorder.Calls);
            Assert.True(recorder.ShowProgressBar && reporter.ShowProgressBar && reporter.CancellationPending);
            Assert.Same(recorder, sender);
        }

        [Fact]
        public void FallsBackToTheLog()
        {
            SecureReporter reporter = new SecureReporter(null);
            using (LogCapture capture = new LogCapture(false))
            {
                // In the fallback, a Warning argument keeps its level and a plain string is logged
                // as AdminInfo, both with the text "progress%=N, args=X".
                reporter.ReportProgress(50, new ProgressionInformationsEventArgs(Level.Warning, "w"));
                reporter.ReportProgress(60, new ProgressionInformationsEventArgs(Level.BeginStep, "step"));
                reporter.ReportProgress(70, "text");
                reporter.ReportInfo(new ProgressionInformationsEventArgs(Level.CodeError, "e"));
                reporter.ReportInfo(new ProgressionInformationsEventArgs(Level.DsetaError, "d"));
                reporter.ReportInfo(new ProgressionInformationsEventArgs(Level.Info, "i"));
                reporter.ReportInfo(null);
                reporter.ReportProgress(5);
                reporter.ReportProgress(10);
                reporter.ReportProgress(25);
                reporter.ShowProgressBar = true;
                // The BeginStep call and the bare progress of 10 produce no message. A null info
                // logs an empty AdminInfo text, and the Info level maps to AdminInfo.
                Assert.Equal(new[] { "Warning progress%=50, args=w", "AdminInfo progress%=70, args=text", "CodeError e", "DsetaError d", "AdminInfo i", "AdminInfo ", "AdminInfo progress%=5", "AdminInfo progress%=25" },
                    capture.Messages.Select(m => m.Level + " " + m.Message));
            }
            // Without a reporter, setting ShowProgressBar has no effect and cancellation is never
            // pending.
            Assert.False(reporter.ShowProgressBar || reporter.CancellationPending);
        }
    }
}
