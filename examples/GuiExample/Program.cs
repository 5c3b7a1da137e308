/*
 * Opens a window where each button shows one dialog of the GUI library on sample data, and a
 * status strip reports answers and results. The constructor draws a gradient bitmap once and
 * creates the buttons through add. The background task button runs priceLegs on a worker, which
 * reports progress and stops when cancellation is asked. Main initializes logging before the form
 * runs and disposes it after the form closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using Norrizo.Tools.Common;
using Norrizo.Tools.Gui;

namespace GuiExample
{
    /// <summary>
    /// A calling program of the GUI library: one button a dialog, each opened on sample input.
    /// </summary>
    public class ExampleForm : Form
    {
        const string SampleStack = "System.InvalidOperationException: no market data for leg 2\n"
            + "   at Sample.Pricing.Pricer.Compute(Int32 leg) in C:\\src\\Sample\\Pricing\\Pricer.cs:line 42\n"
            + "   at Sample.Pricing.Program.Main()\n";

        readonly FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill };
        readonly StatusStrip statusStrip = new StatusStrip();
        readonly ToolStripStatusLabel status = new ToolStripStatusLabel("Ready");
        /// <summary>
        /// Filled once in the constructor and shown by the Image button for the life of the form.
        /// </summary>
        readonly Bitmap sampleImage = new Bitmap(320, 200);

        public ExampleForm()
        {
            Text = "Norrizo.Tools.Gui example";
            ClientSize = new Size(520, 200);
            StartPosition = FormStartPosition.CenterScreen;
            statusStrip.Items.Add(status);
            Controls.Add(buttons);
            Controls.Add(statusStrip);
            // The Graphics and the brush are disposed right after the fill, while the bitmap keeps
            // the drawn pixels.
            using (Graphics graphics = Graphics.FromImage(sampleImage))
            using (Brush brush = new LinearGradientBrush(new Rectangle(0, 0, 320, 200), Color.SteelBlue, Color.White, 45f))
                graphics.FillRectangle(brush, 0, 0, 320, 200);

            add("Message", delegate
            {
                MessageFormDialogResult result = SimpleMessageForm.Show(this, "Quote saved",
                    "The quote is saved in C:\\Quotes\\quote.xml, see http://localhost/quotes.", MessageFormLevel.Question, MessageFormButtons.YesNoCancel);
                status.Text = "Answer: " + result;
            });
            add("Error", delegate
            {
                // Throwing and catching gives the exception a stack trace for the dialog to show.
                try { throw new InvalidOperationException("No market data for leg 2"); }
                catch (Exception exception) { SimpleMessageForm.Show(this, "Pricing failed", exception); }
            });
            add("Busy", delegate
            {
                // The busy form lives for the using block, that is, for the 1.5 s sleep on the UI
                // thread.
                using (new BusyForm(this, "Loading market data"))
                    Thread.Sleep(1500);
            });
            add("Background task", delegate
            {
                RunWorkerCompletedEventHandler completed = (sender, e) => status.Text = "Background task: " + (e.Cancelled ? "cancelled" : "done");
                // The 10 reaches priceLegs as e.Argument, so each leg adds 10 to the percentage;
                // completed writes "cancelled" or "done" to the status strip.
                using (BackgroundBusyForm form = new BackgroundBusyForm(this, "Pricing 10 legs", null, priceLegs, 10, completed,
                    true, true, true, true, ConfirmOnExit.OnError))
                    form.ShowDialog(this);
            });
            add("Progress", delegate
            {
                using (ProgressReporterForm form = new ProgressReporterForm(this, "Computing"))
                {
                    // Stops after leg 10 or as soon as the form reports a cancellation; leg * 10
                    // reports 10, 20, up to 100.
                    for (int leg = 1; leg <= 10 && !form.CancellationPending; leg++)
                    {
                        form.ReportProgress(leg * 10, "Leg " + leg);
                        // The loop runs on the UI thread, so DoEvents lets the form repaint and
                        // take a cancel click between steps.
                        Application.DoEvents();
                        Thread.Sleep(200);
                    }
                }
            });
            add("Stack details", delegate
            {
                using (StackDetailsForm form = new StackDetailsForm())
                {
                    form.RichTextBox.Text = SampleStack;
                    form.ShowDialog(this);
                }
            });
            add("Proxy settings", delegate
            {
                // Opens with no proxy, port 8080 and empty strings; its values are read back only
                // when the dialog ends with OK.
                using (ProxySettingsForm form = new ProxySettingsForm(NetTools.WebProxyType.NoProxy, "", 8080, "", ""))
                {
                    if (form.ShowDialog(this) == DialogResult.OK)
                        status.Text = "Proxy: " + form.WebProxyType + " " + form.Address + ":" + form.Port;
                }
            });
            add("Log informations", delegate
            {
                using (LogInformationsForm form = new LogInformationsForm())
                    form.ShowDialog(this);
            });
            // Added without a handler so the handler can capture imageButton, which cannot be used
            // inside its own initializer.
            Button imageButton = add("Image", null);
            imageButton.Click += delegate { SimpleImageViewer.ShowImage(sampleImage, imageButton); };
        }

        Button add(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            // With a null handler the button is added with no Click handler.
            if (click != null)
                button.Click += click;
            buttons.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Runs on the worker: sender is the reporter and e.Argument the leg count; with 10 legs,
        /// leg 3 reports 3 * 100 / 10 = 30 in integer division, and a count of 0 runs no step.
        /// </summary>
        static void priceLegs(object sender, DoWorkEventArgs e)
        {
            IProgressReporter reporter = (IProgressReporter)sender;
            int legs = (int)e.Argument;
            for (int leg = 1; leg <= legs; leg++)
            {
                // Setting e.Cancel before returning marks the run as cancelled, which the
                // completed handler reads as e.Cancelled.
                if (reporter.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }
                reporter.ReportProgress(leg * 100 / legs, new ProgressionInformationsEventArgs(ProgressionInformationsEventArgs.Level.Info, "Leg " + leg + " priced"));
                Thread.Sleep(300);
            }
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Log.Init();
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
            // Reached only after Application.Run returns, when the form has closed.
            Log.Dispose();
        }
    }
}
