/*
 * Checks the log information dialog in three states of the shared log. First a log4net
 * configuration written next to the test binaries, then no configuration after the file is
 * deleted, then a disposed log. In the middle state the full-trace check box and the four
 * threshold spinners are driven, and their values must reach Log.FullTraceMode and the static
 * LogTreeView thresholds at once. Those statics are shared process state, so they are saved first
 * and restored in a finally block. The "Log" collection keeps these tests from running in parallel
 * with the other tests that touch the log.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GarlaLin.Tests.Gui;
using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;
using Norrizo.Tools.Gui;
using Xunit;
using static GarlaLin.Tests.Gui.GuiThread;

namespace GarlaLin.Tests.GuiDialogs
{
    [Collection("Log")]
    public class LogInformationsFormTests
    {
        [Fact]
        public void ShowsTheLogOutputsAndEditsTheTraceModeAndTheThresholds()
        {
            GuiThread.Run(() =>
            {
                // Log.Init looks for the configuration under this name in the base directory,
                // which is why the file is written there rather than to a temporary folder.
                string config = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Log4NetAdapter.ConfigFileName);
                // Two appenders: "Xml" writes to a file, and "Memory" keeps events in memory. The
                // form lists the first under file outputs as Log.LogFileName and the second by its
                // name under other outputs.
                File.WriteAllText(config, "<log4net><appender name='Xml' type='log4net.Appender.FileAppender'><file value='Traces/form.log' />"
                    + "<layout type='log4net.Layout.SimpleLayout' /></appender><appender name='Memory' type='log4net.Appender.MemoryAppender' />"
                    + "<root><appender-ref ref='Xml' /><appender-ref ref='Memory' /></root></log4net>");
                // The file must be gone before the second Log.Init, which depends on finding no
                // configuration, so the delete sits in a finally block.
                try
                {
                    Log.Init();
                    using (LogInformationsForm form = new LogInformationsForm())
                    {
                        // The text box shows the full path of the configuration file, the same
                        // string built above.
                        Assert.Equal(config, Find<TextBox>(form, "textBoxConfigFile").Text);
                        Assert.True(Find<Button>(form, "buttonOpenConfigFile").Enabled);
                        Assert.Equal(new object[] { Log.LogFileName }, Find<ListBox>(form, "listBoxFileOutputs").Items.Cast<object>());
                        Assert.Equal(new object[] { "Memory" }, Find<ListBox>(form, "listBoxOtherOutputs").Items.Cast<object>());
                    }
                }
                finally
                {
                    File.Delete(config);
                }

                string[] names = { "DebugLow", "DebugHigh", "ImportantLow", "ImportantHigh" };
                // Indexed like names: saved[2] is the ImportantLow threshold, compared below
                // against its spinner's starting value.
                int[] saved = { LogTreeView.DebugLowThreshold, LogTreeView.DebugHighThreshold, LogTreeView.ImportantLowThreshold, LogTreeView.ImportantHighThreshold };
                // Re-initialised without the file, so the form reports the missing configuration
                // instead of a path. StartsWith is used because more text follows.
                Log.Init();
                LogInformationsForm fromCode = new LogInformationsForm();
                try
                {
                    fromCode.Show();
                    Assert.StartsWith("Configuration file does not exist", Find<TextBox>(fromCode, "textBoxConfigFile").Text);
                    Assert.False(Find<Button>(fromCode, "buttonOpenConfigFileFolder").Enabled);
                    Assert.Equal(Log.LogFileName, Find<ListBox>(fromCode, "listBoxFileOutputs").Items[0]);
                    Assert.Empty(Find<ListBox>(fromCode, "listBoxOtherOutputs").Items);
                    Assert.Equal(saved[2], Find<NumericUpDown>(fromCode, "numericUpDownImportantLowThreshold").Value);

                    CheckBox fullTrace = Find<CheckBox>(fromCode, "checkBoxFullTraceMode");
                    // The check box writes through to Log.FullTraceMode as soon as it changes; no
                    // OK step is needed.
                    fullTrace.Checked = true;
                    Assert.True(Log.FullTraceMode);
                    fullTrace.Checked = false;
                    Assert.False(Log.FullTraceMode);

                    // Pairs each name with a value by index: DebugLow gets 3000, DebugHigh 3001,
                    // ImportantLow 3002 and ImportantHigh 3003. The static properties must then
                    // read back the same four numbers.
                    for (int i = 0; i < names.Length; i++)
                        Find<NumericUpDown>(fromCode, "numericUpDown" + names[i] + "Threshold").Value = 3000 + i;
                    Assert.Equal(new[] { 3000, 3001, 3002, 3003 },
                        new[] { LogTreeView.DebugLowThreshold, LogTreeView.DebugHighThreshold, LogTreeView.ImportantLowThreshold, LogTreeView.ImportantHighThreshold });

                    // Exit disposes the form. The finally block still disposes it, so that a
                    // failing assertion before this click does not leave the form open.
                    Find<Button>(fromCode, "buttonExit").PerformClick();
                    Assert.True(fromCode.IsDisposed);
                }
                finally
                {
                    fromCode.Dispose();
                    LogTreeView.DebugLowThreshold = saved[0];
                    LogTreeView.DebugHighThreshold = saved[1];
                    LogTreeView.ImportantLowThreshold = saved[2];
                    LogTreeView.ImportantHighThreshold = saved[3];
                    // Reset to false regardless of its value before the test, because the check
                    // box steps above leave it false anyway.
                    Log.FullTraceMode = false;
                }

                // With the log disposed, the form has no configuration to show and disables its
                // options group, but Exit stays enabled so the dialog can still be closed.
                Log.Dispose();
                using (LogInformationsForm form = new LogInformationsForm())
                {
                    Assert.Equal("log4NetConfig.xml file not available", Find<TextBox>(form, "textBoxConfigFile").Text);
                    Assert.False(Find<GroupBox>(form, "groupBoxOptions").Enabled);
                    Assert.True(Find<Button>(form, "buttonExit").Enabled);
                }
            });
        }
    }
}
