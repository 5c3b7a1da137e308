/*
 * Shows log messages as tree nodes and keeps their number bounded. Messages arrive on any thread
 * through log_NewMessage, which filters them and queues them under a lock. It then posts
 * addPendingMessages to the control's thread. OnHandleCreated drains whatever arrived before the
 * handle existed. addPendingMessages takes the whole queue at once, adds a node for each message
 * inside BeginUpdate and EndUpdate, and trims the oldest nodes through two first-in first-out
 * queues, one for debug nodes and one for the others. It then scrolls to the newest node. The
 * constructor subscribes to Log.Singleton and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;

namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// Shows the messages of Log.Singleton as a tree: a node per message, with its level's image,
    /// and its message, details and stack lines as child nodes. Messages arrive on any thread and
    /// are added on the control's thread.
    /// </summary>
    public class LogTreeView : TreeView
    {
        #region Nested Types

        /// <summary>
        /// Standard shows the errors, warnings and information; Advanced shows the debug levels too.
        /// </summary>
        public enum AdvancedMode
        {
            /// <summary>
            /// Debug messages are dropped on arrival in this mode, so switching to Advanced later
            /// does not bring back the ones already dropped.
            /// </summary>
            Standard,
            Advanced
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Guards pendingMessages, which logging threads add to and the control's thread drains.
        /// </summary>
        private readonly object pendingLock = new object();
        /// <summary>
        /// Several messages can pile up between posts. One drain takes them all, and the later
        /// posted calls find the list empty.
        /// </summary>
        private readonly List<LogMessage> pendingMessages = new List<LogMessage>();
        /// <summary>
        /// Nodes in the order they were added, oldest first, so trim removes the oldest.
        /// </summary>
        private readonly Queue<TreeNode> debugNodes = new Queue<TreeNode>();
        private readonly Queue<TreeNode> importantNodes = new Queue<TreeNode>();
        private bool closingEnabled = true;

        #endregion

        #region Thresholds

        /// <summary>
        /// Past a High threshold, the oldest nodes of that kind (debug or important) are removed
        /// down to the Low threshold.
        /// </summary>
        public static int DebugLowThreshold { get; set; } = Properties.Settings.Default.LogDebugLowThreshold;

        /// <summary>
        /// These thresholds are static and shared by every instance, and they are read on each
        /// trim. With High 1000 and Low 800, the 1001st node triggers the removal of the 201
        /// oldest, which leaves 800.
        /// </summary>
        public static int DebugHighThreshold { get; set; } = Properties.Settings.Default.LogDebugHighThreshold;

        public static int ImportantLowThreshold { get; set; } = Properties.Settings.Default.LogImportantLowThreshold;

        public static int ImportantHighThreshold { get; set; } = Properties.Settings.Default.LogImportantHighThreshold;

        #endregion

        #region Constructors

        public LogTreeView()
        {
            ImageList images = new ImageList();
            // Each key is a level name, matching the ImageKey that addMessage sets from
            // msg.Level.ToString().
            images.Images.Add(LogLevel.CodeError.ToString(), Properties.Resources.LogInternalError);
            images.Images.Add(LogLevel.DsetaError.ToString(), Properties.Resources.LogDsetaError);
            images.Images.Add(LogLevel.Warning.ToString(), Properties.Resources.LogWarning);
            images.Images.Add(LogLevel.AdminInfo.ToString(), Properties.Resources.LogAdminInfo);
            images.Images.Add(LogLevel.DsetaDebug.ToString(), Properties.Resources.LogDebug);
            images.Images.Add(LogLevel.CodeDebug.ToString(), Properties.Resources.LogDebug);
            this.ImageList = images;
            this.ShowNodeToolTips = true;
            // Log.Singleton keeps a reference to this control until Dispose removes the handler.
            Log.Singleton.NewMessage += log_NewMessage;
        }

        #endregion

        #region Properties

        [DefaultValue(AdvancedMode.Standard)]
        public AdvancedMode Mode { get; set; }

        /// <summary>
        /// When false, every message node is shown expanded and cannot be collapsed.
        /// </summary>
        [DefaultValue(true)]
        public bool ClosingEnabled
        {
            get { return closingEnabled; }
            set
            {
                closingEnabled = value;
                // Setting the property back to true leaves the nodes expanded; nothing collapses
                // them.
                if (!value)
                {
                    ExpandAll();
                }
            }
        }

        #endregion

        #region Event Handlers

        private void log_NewMessage(object source, LogMessage msg)
        {
            // Indent and unindent messages carry no text to show, so they are dropped.
            if (msg.Content == LogActionType.Indent || msg.Content == LogActionType.Unindent)
            {
                return;
            }
            if (Mode == AdvancedMode.Standard && isDebug(msg.Level))
            {
                return;
            }
            lock (pendingLock)
            {
                pendingMessages.Add(msg);
            }
            // Before the handle exists, the messages wait for OnHandleCreated.
            if (IsHandleCreated && !IsDisposed)
            {
                try
                {
                    // Queues the drain on the control's thread, since nodes may only be added
                    // there.
                    BeginInvoke(new MethodInvoker(addPendingMessages));
                }
                catch (InvalidOperationException)
                {
                    // The handle was destroyed in between: the control is closing.
                }
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Runs on the control's thread, with messages that arrived before the handle existed.
            addPendingMessages();
        }

        protected override void OnBeforeCollapse(TreeViewCancelEventArgs e)
        {
            // While ClosingEnabled is false, every collapse is cancelled, which keeps the nodes
            // expanded.
            e.Cancel = !closingEnabled;
            base.OnBeforeCollapse(e);
        }

        protected override void Dispose(bool disposing)
        {
            // Without this, Log.Singleton would keep calling a disposed control.
            Log.Singleton.NewMessage -= log_NewMessage;
            base.Dispose(disposing);
        }

        #endregion

        #region Private Methods

        private static bool isDebug(LogLevel level)
        {
            return level == LogLevel.CodeDebug || level == LogLevel.DsetaDebug;
        }

        private void addPendingMessages()
        {
            List<LogMessage> messages;
            lock (pendingLock)
            {
                // Copies and clears the list under the lock, then builds the nodes outside it, so
                // logging threads never wait on the tree.
                messages = new List<LogMessage>(pendingMessages);
                pendingMessages.Clear();
            }
            // Empty when an earlier posted call has already drained the messages.
            if (messages.Count == 0)
            {
                return;
            }
            BeginUpdate();
            TreeNode node = null;
            try
            {
                foreach (LogMessage msg in messages)
                {
                    // After the loop, node holds the newest message's node. It is not null,
                    // because the list is not empty here.
                    node = addMessage(msg);
                }
                trim(debugNodes, DebugHighThreshold, DebugLowThreshold);
                trim(importantNodes, ImportantHighThreshold, ImportantLowThreshold);
            }
            finally
            {
                // In finally, so drawing resumes even if adding a node throws.
                EndUpdate();
            }
            // After EndUpdate: Mono ignores EnsureVisible during an update.
            if (node.TreeView != null)
            {
                // TreeView is null when the trim has already removed this node.
                node.EnsureVisible();
            }
        }

        private TreeNode addMessage(LogMessage msg)
        {
            // Without a title, the message's first line is the node's text and the rest its children.
            string[] titleLines = splitLines(msg.Title);
            // With no title, Message "Open failed\r\nfile x" gives the text "12:03:05 Open failed"
            // and one child "file x". With a title, every message line becomes a child.
            string[] messageLines = splitLines(msg.Message);
            bool hasTitle = titleLines.Length > 0;
            string text = hasTitle ? titleLines[0] : (messageLines.Length > 0 ? messageLines[0] : string.Empty);
            TreeNode node = new TreeNode(msg.Date.ToString("HH:mm:ss") + " " + text);
            node.ImageKey = node.SelectedImageKey = msg.Level.ToString();
            node.ToolTipText = msg.Level.ToString();
            for (int i = hasTitle ? 0 : 1; i < messageLines.Length; i++)
            {
                addLine(node, messageLines[i]);
            }
            foreach (string line in splitLines(msg.Details))
            {
                addLine(node, line);
            }
            foreach (string line in splitLines(msg.StackString))
            {
                addLine(node, line);
            }
            Nodes.Add(node);
            if (!closingEnabled)
            {
                // Keeps new nodes expanded while collapsing is disabled.
                node.ExpandAll();
            }
            (isDebug(msg.Level) ? debugNodes : importantNodes).Enqueue(node);
            return node;
        }

        private static string[] splitLines(string text)
        {
            // Null counts as empty, and blank lines are dropped, so "\r\n" produces no empty
            // child.
            return (text ?? string.Empty).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static void addLine(TreeNode node, string line)
        {
            TreeNode child = node.Nodes.Add(line);
            // Children reuse the parent's level image.
            child.ImageKey = child.SelectedImageKey = node.ImageKey;
        }

        private void trim(Queue<TreeNode> nodes, int highThreshold, int lowThreshold)
        {
            // Nothing is removed until the count passes the High threshold. Then removal goes down
            // to the Low threshold in one pass, so trimming happens in batches rather than one
            // node per message.
            if (nodes.Count <= highThreshold)
            {
                return;
            }
            while (nodes.Count > lowThreshold)
            {
                // Remove detaches the node, with its children, from the tree.
                nodes.Dequeue().Remove();
            }
        }

        #endregion
    }
}
