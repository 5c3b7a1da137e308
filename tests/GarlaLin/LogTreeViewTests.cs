/*
 * Checks how LogTreeView trims, orders, nests and expands log nodes. The test creates a
 * LogTreeViewRun in a fresh application domain and calls Run there. Run sets the static
 * thresholds, logs through Log into a standard view and an advanced view, and returns what the
 * views show as four strings for the test to compare.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Norrizo.Tools.Common;
using Norrizo.Tools.Gui;
using Xunit;

namespace GarlaLin.Tests.Bridge
{
    public class LogTreeViewTests
    {
        [Fact]
        public void ShowsMessagesAsNodesWithinTheThresholds()
        {
            // In a domain of its own, which no other test's messages reach.
            AppDomain domain = AppDomain.CreateDomain("LogTreeView", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            LogTreeViewRun run = (LogTreeViewRun)domain.CreateInstanceFromAndUnwrap(typeof(LogTreeViewRun).Assembly.Location, typeof(LogTreeViewRun).FullName);
            string[] nodes = run.Run();

            // Past 5 messages of a kind, the oldest go down to 3 (debug: past 4, down to 2).
            Assert.Equal("warning 3|warning 4|Title", nodes[0]);
            // The advanced view keeps the debug messages too, in the order they were logged, so
            // warnings and debug messages alternate.
            Assert.Equal("warning 3|debug 3|warning 4|debug 4|Title", nodes[1]);
            Assert.Equal("line 1|line 2|details AdminInfo", nodes[2]);
            // The standard view's last node is not expanded, while the advanced view's last node
            // stays expanded after Collapse because closing is disabled.
            Assert.Equal("False True True", nodes[3]);
        }
    }

    /// <summary>
    /// A standard view and an advanced one that cannot be collapsed, fed by Log.
    /// </summary>
    public class LogTreeViewRun : MarshalByRefObject
    {
        public string[] Run()
        {
            // These thresholds are static, so they hold for the whole domain; the separate domain
            // keeps them away from other tests.
            LogTreeView.ImportantHighThreshold = 5;
            LogTreeView.ImportantLowThreshold = 3;
            LogTreeView.DebugHighThreshold = 4;
            LogTreeView.DebugLowThreshold = 2;
            using (Form form = new Form())
            using (LogTreeView standard = new LogTreeView())
            using (LogTreeView advanced = new LogTreeView { Mode = LogTreeView.AdvancedMode.Advanced, ClosingEnabled = false, Height = 40 })
            {
                form.Controls.Add(standard);
                form.Controls.Add(advanced);
                form.Show();
                Log.FullTraceMode = true;
                for (int i = 0; i < 5; i++)
                {
                    Log.Warning("warning " + i);
                    Log.CodeDebug("debug " + i);
                }
                Log.Info("Title", "line 1\nline 2", "details");
                Application.DoEvents();
                // Drops the first nine characters of each node's text, so the comparisons see only
                // the message; a text shorter than nine characters would throw.
                Func<LogTreeView, string> texts = view => string.Join("|", view.Nodes.Cast<TreeNode>().Select(n => n.Text.Substring(9)));
                TreeNode info = advanced.Nodes.Cast<TreeNode>().Last();
                // Read before Collapse, it shows whether the newest node was scrolled into view in
                // the 40-pixel-high view.
                bool newestInView = info.IsVisible;
                info.Collapse();
                return new[]
                {
                    texts(standard),
                    texts(advanced),
                    string.Join("|", info.Nodes.Cast<TreeNode>().Select(n => n.Text)) + " " + info.ImageKey,
                    standard.Nodes.Cast<TreeNode>().Last().IsExpanded + " " + info.IsExpanded + " " + newestInView
                };
            }
        }
    }
}
