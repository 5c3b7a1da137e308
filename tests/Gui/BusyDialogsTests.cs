/*
 * Tests the busy dialogs and status bars on the GUI thread that GuiThread.Run supplies. Each case
 * shows a parent form and captures log messages with LogCapture. It then drives the control
 * through its members, or clicks its buttons from GuiThread.When callbacks, and checks the window,
 * the cursor, the strip items and the log left behind. Belonging to the Log collection stops xUnit
 * from running these tests in parallel with others in that collection, so captured messages come
 * from one test at a time.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GarlaLin.Tests.Common;
using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;
using Norrizo.Tools.Gui;
using Xunit;
using Level = Norrizo.Tools.Common.ProgressionInformationsEventArgs.Level;

namespace GarlaLin.Tests.Gui
{
    [Collection("Log")]
    public class BusyDialogsTests
    {
        /// <summary>
        /// Allows one pixel either way because each centre comes from integer division. A parent at
        /// Left 100, Width 301 has its centre at 100 + 150 = 250, and a form at Left 176, Width 149
        /// has its centre at 176 + 74 = 250.
        /// </summary>
        static void AssertCentredOn(Form parent, Form form)
        {
            Point parentCentre = new Point(parent.Left + parent.Width / 2, parent.Top + parent.Height / 2);
            Point centre = new Point(form.Left + form.Width / 2, form.Top + form.Height / 2);
            Assert.InRange(centre.X - parentCentre.X, -1, 1);
            Assert.InRange(centre.Y - parentCentre.Y, -1, 1);
        }

        [Fact]
        public void BusyFormShowsOverTheFrozenFormUntilTheTaskEnds()
        {
            GuiThread.Run(() =>
            {
                using (Form parent = GuiThread.ShownForm())
                using (LogCapture log = new LogCapture(false))
                {
                    BusyForm busy;
                    // busy is declared outside the using so its state can still be checked after
                    // Dispose. While it is shown, the parent has the wait cursor and nothing has
                    // been logged yet.
                    using (busy = new BusyForm(parent, "Loading"))
                    {
                        Assert.True(busy.Visible);
                        AssertCentredOn(parent, busy);
                        Assert.Equal(Cursors.WaitCursor, parent.Cursor);
                        Assert.Empty(log.Messages);
                    }
                    // Dispose hides the form, restores the default cursor and writes one AdminInfo
                    // message naming the task, followed by a part in parentheses.
                    Assert.False(busy.Visible);
                    Assert.Equal(Cursors.Default, parent.Cursor);
                    Assert.Equal(LogLevel.AdminInfo, log.Messages.Single().Level);
                    Assert.Matches(@"^Task completed: Loading \(.+\)\.$", log.Messages.Single().Message);
                }
            });
        }

        [Fact]
        public void BackgroundBusyFormShowsTheProgressAndWaitsForOkAfterAWarning()
        {
            GuiThread.Run(() =>
            {
                using (Form parent = GuiThread.ShownForm())
                using (LogCapture log = new LogCapture(false))
                {
                    // The work reports a step at 10 percent, an info inside it, the step's end at
                    // 60 and then a warning. The tree should nest the info under the step and show
                    // the warning as a second top-level node.
                    DoWorkEventHandler work = (sender, e) =>
                    {
                        IProgressReporter reporter = (IProgressReporter)sender;
                        reporter.ReportProgress(10, new ProgressionInformationsEventArgs(Level.BeginStep, "Step"));
                        reporter.ReportInfo(new ProgressionInformationsEventArgs(Level.Info, "In the step"));
                        reporter.ReportProgress(60, new ProgressionInformationsEventArgs(Level.EndStep, null));
                        reporter.ReportInfo(new ProgressionInformationsEventArgs(Level.Warning, "Careful"));
                        e.Result = e.Argument + " done";
                    };
                    bool completedCalled = false;
                    // This run reports a warning and uses ConfirmOnExit.OnError, so the form is
                    // expected to wait for Ok and to title itself as completed with errors.
                    using (BackgroundBusyForm form = new BackgroundBusyForm(parent, "Import", new Bitmap(32, 32), work, "Import",
                        (s, e) => completedCalled = true, true, true, true, true, ConfirmOnExit.OnError))
                    {
                        bool centred = false;
                        GuiThread.WhenShown<BackgroundBusyForm>(shown => { AssertCentredOn(parent, shown); centred = true; });
                        // Once the work is over, Ok is enabled and the form waits for it.
                        GuiThread.When(() => form.Controls.Find("buttonOk", true).Any(b => b.Enabled), () => GuiThread.Click(form, "buttonOk"));
                        // ShowDialog returns only after the When callback clicks Ok; the asserts
                        // below then read the closed form's state.
                        form.ShowDialog(parent);

                        Assert.True(centred);
                        Assert.True(completedCalled);
                        Assert.Equal("Import done", form.RunWorkerCompletedEventArgs.Result);
                        Assert.Equal("Task completed with errors. See log for details.", form.Text);
                        Assert.Equal(60, GuiThread.Find<ProgressBar>(form, "progressBar").Value);
                        TreeView tree = GuiThread.Find<TreeView>(form, "treeViewInformations");
                        Assert.Equal(new[] { "Step", "Careful" }, tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
                        Assert.Equal("In the step", tree.Nodes[0].Nodes.Cast<TreeNode>().Single().Text);
                        Assert.Equal("Warning", tree.Nodes[1].ImageKey);
                        // After the run, Cancel is disabled.
                        Assert.False(GuiThread.Find<Button>(form, "buttonCancel").Enabled);
                    }
                    // The warning reaches the log when it is reported, ahead of the AdminInfo
                    // completion message.
                    Assert.Equal("Warning AdminInfo", string.Join(" ", log.Messages.Select(m => m.Level)));
                    Assert.Equal("Careful", log.Messages[0].Message);

                    // ConfirmOnExit.Always waits for Ok after a run without errors too.
                    using (BackgroundBusyForm form = new BackgroundBusyForm(parent, "Quick", null, (s, e) => { }, null, null, false, false, false, false, ConfirmOnExit.Always))
                    {
                        GuiThread.When(() => form.Controls.Find("buttonOk", true).Any(b => b.Enabled), () => GuiThread.Click(form, "buttonOk"));
                        form.ShowDialog(parent);
                        Assert.Equal("Task completed.", form.Text);
                    }
                }
            });
        }

        [Fact]
        public void BackgroundBusyFormCancelsOrAbortsTheWork()
        {
            GuiThread.Run(() =>
            {
                using (Form parent = GuiThread.ShownForm())
                using (LogCapture log = new LogCapture(false))
                {
                    bool started = false;
                    // The work loops until cancellation is requested and then sets e.Cancel, which
                    // the completion args report as Cancelled.
                    DoWorkEventHandler untilCancelled = (sender, e) =>
                    {
                        started = true;
                        while (!((IProgressReporter)sender).CancellationPending)
                            Thread.Sleep(10);
                        e.Cancel = true;
                    };
                    using (BackgroundBusyForm form = new BackgroundBusyForm(parent, "Wait", null, untilCancelled, null, null, true))
                    {
                        GuiThread.When(() => started, () => GuiThread.Click(form, "buttonCancel"));
                        form.ShowDialog(parent);
                        // Pumps messages until the completion args are set, so the assert does not
                        // depend on whether they arrive before or after the dialog closes.
                        GuiThread.Pump(() => form.RunWorkerCompletedEventArgs != null);
                        Assert.True(form.RunWorkerCompletedEventArgs.Cancelled);
                    }

                    started = false;
                    // This work never ends by itself, so only Abort ends the run. The completion
                    // then carries an OperationCanceledException as its error.
                    DoWorkEventHandler forever = (sender, e) => { started = true; Thread.Sleep(Timeout.Infinite); };
                    using (BackgroundBusyForm form = new BackgroundBusyForm(parent, "Hang", null, forever, null, null, false, true, false, false, ConfirmOnExit.Never))
                    {
                        GuiThread.When(() => started, () => GuiThread.Click(form, "buttonAbort"));
                        form.ShowDialog(parent);
                        Assert.IsType<OperationCanceledException>(form.RunWorkerCompletedEventArgs.Error);
                    }
                    // Each message is cut at its first parenthesis and trimmed, so "Task
                    // completed: Wait (x)" compares as "Task completed: Wait".
                    Assert.Equal(new[] { "Task completed: Wait", "Task canceled: Hang." }, log.Messages.Select(m => m.Message.Split('(')[0].Trim()));

                    // Disposed while its icon pulses, it does not wait for the pulse, which waits for this thread.
                    ManualResetEvent release = new ManualResetEvent(false);
                    started = false;
                    // The work blocks on release for at most 10 seconds, so it is still running
                    // when the form is disposed.
                    BackgroundBusyForm pulsing = new BackgroundBusyForm(parent, "Pulse", new Bitmap(32, 32), (sender, e) => { started = true; release.WaitOne(10000); });
                    pulsing.Show(parent);
                    GuiThread.Pump(() => started);
                    Thread.Sleep(700); // busy past two pulses (one every 300 ms)
                    // Dispose has to return while the work still runs; release then lets the work
                    // finish.
                    pulsing.Dispose();
                    release.Set();
                }
            });
        }

        [Fact]
        public void BackgroundBlinkerStartedTwiceBlinksOnce()
        {
            GuiThread.Run(() =>
            {
                using (Form form = GuiThread.ShownForm())
                using (BackgroundBlinker blinker = new BackgroundBlinker(form))
                {
                    blinker.BlinkingColor = Color.FromArgb(0, 0, 0);
                    blinker.SmoothnessLevel = 1;
                    blinker.IterationDelay = 100;
                    blinker.IterationsCount = 1;
                    // StartBlinking is called twice in a row. With one iteration of 100 ms the
                    // blinker should stop by itself, and the form is left with the blinking
                    // colour.
                    blinker.StartBlinking();
                    blinker.StartBlinking();
                    GuiThread.Pump(() => !blinker.IsBlinking);
                    Assert.Equal(Color.FromArgb(0, 0, 0), form.BackColor);
                }
            });
        }

        [Fact]
        public void ProgressReporterFormReportsProgressAndInformation()
        {
            GuiThread.Run(() =>
            {
                using (Form parent = GuiThread.ShownForm())
                using (LogCapture log = new LogCapture(false))
                {
                    // The form is visible once it is constructed. ReportProgress sets both the bar
                    // and the label, and ReportInfo replaces the label text.
                    using (ProgressReporterForm form = new ProgressReporterForm(parent, "Computing"))
                    {
                        IProgressReporter reporter = form;
                        Assert.True(form.Visible);
                        reporter.ReportProgress(40, "Half way");
                        Assert.Equal(40, GuiThread.Find<ProgressBar>(form, "progressBar").Value);
                        Assert.Equal("Half way", GuiThread.Find<Label>(form, "label").Text);
                        reporter.ReportInfo(new ProgressionInformationsEventArgs(Level.Info, "Almost"));
                        Assert.Equal("Almost", GuiThread.Find<Label>(form, "label").Text);
                        Assert.False(reporter.CancellationPending);
                        form.Close();
                    }
                    // After Close and Dispose, the parent's cursor is back to the default and
                    // exactly one AdminInfo message has been logged.
                    Assert.Equal(Cursors.Default, parent.Cursor);
                    Assert.Equal(LogLevel.AdminInfo, log.Messages.Single().Level);
                }
            });
        }

        [Fact]
        public void StatusBarsShowTheTaskInTheStripUntilItEnds()
        {
            GuiThread.Run(() =>
            {
                using (Form form = GuiThread.ShownForm())
                using (LogCapture log = new LogCapture(false))
                {
                    StatusStrip strip = new StatusStrip();
                    strip.Items.Add(new ToolStripStatusLabel("Ready"));
                    form.Controls.Add(strip);

                    // While the bar exists it adds four items after Ready. Text ?? "" turns null
                    // texts into empty strings, so only the task name shows, and disposing the bar
                    // leaves only Ready.
                    using (new BusyStatusBar(strip, "Saving", new Bitmap(16, 16), LogLevel.AdminInfo))
                        Assert.Equal(new[] { "Ready", "", "", "Saving", "" }, strip.Items.Cast<ToolStripItem>().Select(i => i.Text ?? ""));
                    Assert.Equal(1, strip.Items.Count);

                    ManualResetEvent seen = new ManualResetEvent(false);
                    RunWorkerCompletedEventArgs completed = null;
                    BackgroundBusyStatusBar bar = new BackgroundBusyStatusBar(strip, "Loading", new Bitmap(16, 16), (sender, e) =>
                    {
                        ((IProgressReporter)sender).ReportProgress(50, "half");
                        seen.WaitOne(10000);
                        e.Result = e.Argument;
                    }, 7, (s, e) => completed = e, false, true, true, true, LogLevel.AdminInfo);
                    bar.RunAsync();
                    // Reported progress shows in a progress item, and the reported text shows in
                    // parentheses.
                    GuiThread.Pump(() => strip.Items.OfType<ToolStripProgressBar>().Any(p => p.Value == 50));
                    Assert.Contains("(half)", strip.Items.Cast<ToolStripItem>().Select(i => i.Text));
                    seen.Set();
                    GuiThread.Pump(() => completed != null);
                    Assert.Equal(7, completed.Result);
                    Assert.Equal(1, strip.Items.Count);

                    completed = null;
                    bool started = false;
                    bar = new BackgroundBusyStatusBar(strip, "Hang", new Bitmap(16, 16), (sender, e) => { started = true; Thread.Sleep(Timeout.Infinite); },
                        null, (s, e) => completed = e, false, true, false, false, LogLevel.AdminInfo);
                    bar.RunAsync();
                    GuiThread.Pump(() => started);
                    // The strip's only button aborts the hanging work, which then completes with
                    // an OperationCanceledException.
                    strip.Items.OfType<ToolStripButton>().Single().PerformClick();
                    GuiThread.Pump(() => completed != null);
                    Assert.IsType<OperationCanceledException>(completed.Error);
                    Assert.Equal(1, strip.Items.Count);

                    // Disposed without being run, it leaves the strip as it was.
                    new BackgroundBusyStatusBar(strip, "Unused", new Bitmap(16, 16), (s, e) => { }, null, null, false, false, false, false, LogLevel.AdminInfo).Dispose();
                    Assert.Equal(1, strip.Items.Count);

                    // Made, run and disposed from a worker thread, they leave the strip as well.
                    completed = null;
                    // Even when built and run off the GUI thread, the bars remove their items; the
                    // test pumps messages until the completion callback has run.
                    Thread worker = new Thread(() =>
                    {
                        new BusyStatusBar(strip, "Printing", new Bitmap(16, 16), LogLevel.AdminInfo).Dispose();
                        new BackgroundBusyStatusBar(strip, "Sending", new Bitmap(16, 16), (s, e) => { }, null, (s, e) => completed = e,
                            false, false, false, false, LogLevel.AdminInfo).RunAsync();
                    });
                    worker.Start();
                    GuiThread.Pump(() => completed != null);
                    Assert.Equal(1, strip.Items.Count);

                    // Only these four messages are expected, in this order; Unused never ran and
                    // does not appear.
                    Assert.Equal(new[] { "Task completed: Saving", "Task completed: Loading", "Task canceled: Hang.", "Task completed: Printing" },
                        log.Messages.Select(m => m.Message.Split('(')[0].Trim()));
                }
            });
        }
    }
}
