/*
 * Lets menu items emphasize tree nodes. Each ToolStripItem key in the supplied dictionary maps to
 * a predicate over TreeNode, and clicking an item moves it through three styles: yellow
 * background, bold font and italic font. Three fields record which item holds each style, and that
 * item's Image shows the style. After every click, RefreshStyles looks up the predicates of the
 * assigned items and walks the whole tree recursively, setting or clearing each active style per
 * node. When an item gives up a style, the matching reset walk removes that style from every node
 * first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    public class TreeViewEmphasizer : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Tree whose nodes are styled; its Font is the starting font for nodes that have none, and
        /// its BackColor is what yellow nodes go back to.
        /// </summary>
        private TreeView treeView;
        /// <summary>
        /// Holds the Click registrations made in the constructor and is disposed in Dispose.
        /// </summary>
        private EventsManager eventsManager = new EventsManager();

        /// <summary>
        /// The constructor replaces this empty dictionary with the caller's own instance, so both
        /// share one object.
        /// </summary>
        private Dictionary<ToolStripItem, FilterEmphasizedNodesMethod> filters = new Dictionary<ToolStripItem, FilterEmphasizedNodesMethod>();
        
        /// <summary>
        /// Each of these holds the item that currently owns that style, or null. The click handler
        /// frees an item's current style before giving it another, so an item holds at most one
        /// style and each style has at most one item.
        /// </summary>
        private ToolStripItem italicConditionToolStripItem = null;
        private ToolStripItem boldConditionToolStripItem = null;
        private ToolStripItem yellowConditionToolStripItem = null;

        #endregion

        #region Delegates

        /// <summary>
        /// Returns true when the node should carry the style; it is called once per node for each
        /// active style on every refresh.
        /// </summary>
        public delegate bool FilterEmphasizedNodesMethod(TreeNode treeNode);

        #endregion

        #region Constructors

        /// <summary>
        /// Every key in filters gets filterToolStripItem_Click as its Click handler, so clicks on
        /// any of them go through the same cycle.
        /// </summary>
        public TreeViewEmphasizer(Dictionary<ToolStripItem, FilterEmphasizedNodesMethod> filters, TreeView treeView)
        {
            this.filters = filters;
            
            this.treeView = treeView;

            foreach(ToolStripItem t in filters.Keys)
            {
                this.eventsManager.Register(t, "Click", new EventHandler(filterToolStripItem_Click));
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Chooses the item's next style from its current one and from which styles are free, then
        /// reapplies all styles to the tree.
        /// </summary>
        private void filterToolStripItem_Click(object sender, EventArgs e)
        {
            try
            {
                ToolStripItem item = (ToolStripItem)sender;
                if (item == this.yellowConditionToolStripItem)
                {
                    resetYellowStyles();
                    // Example with items A and B: A gets yellow and B gets bold. Clicking A again
                    // frees yellow and, since bold is taken and italic is free, A moves straight
                    // to italic.
                    if (this.boldConditionToolStripItem != null && this.italicConditionToolStripItem == null)
                    {
                        this.assignItalicCondition(item);
                    }
                    else
                    {
                        // assignBoldCondition resets any other bold holder first, so that item
                        // loses bold to this one.
                        this.assignBoldCondition(item);
                    }
                }
                else if (item == this.boldConditionToolStripItem)
                {
                    resetBoldStyles();
                    // Bold normally moves on to italic, but goes back to yellow when italic is
                    // taken and yellow is free.
                    if (this.italicConditionToolStripItem != null && this.yellowConditionToolStripItem == null)
                    {
                        this.assignYellowCondition(item);
                    }
                    else
                    {
                        this.assignItalicCondition(item);
                    }
                }
                else if (item == this.italicConditionToolStripItem)
                {
                    // An italic item is only released, so its next click starts the cycle again at
                    // the first free style.
                    resetItalicStyles();
                }
                else
                {
                    // An item without a style takes the first free one in the order yellow, bold,
                    // italic.
                    if (this.yellowConditionToolStripItem == null)
                    {
                        this.assignYellowCondition(item);
                    }
                    else if (this.boldConditionToolStripItem == null)
                    {
                        this.assignBoldCondition(item);
                    }
                    else if (this.italicConditionToolStripItem == null)
                    {
                        this.assignItalicCondition(item);
                    }
                    else
                    {
                        // With all three taken, the item takes italic and the item that held it
                        // loses it through resetItalicStyles.
                        this.assignItalicCondition(item);
                    }
                }
                // Runs after every branch, so the nodes match the new assignment before the
                // handler returns.
                this.RefreshStyles();
            }
            catch(Exception ex)
            {
                // Any failure, such as an item missing from filters, is logged here and never
                // escapes into the click event.
                Log.CodeError(ex);
            }
        }

        #endregion

        #region Assign Styles

        /// <summary>
        /// The previous italic holder is reset before this item is stored, so its image is cleared
        /// and italic fonts are removed from all nodes; RefreshStyles then applies the new
        /// predicate.
        /// </summary>
        private void assignItalicCondition(ToolStripItem menuItem)
        {
            this.resetItalicStyles();
            menuItem.Image = Gui.Properties.Resources.FontStyleItalic.ToBitmap();
            this.italicConditionToolStripItem = menuItem;
        }

        private void assignBoldCondition(ToolStripItem menuItem)
        {
            this.resetBoldStyles();
            menuItem.Image = Gui.Properties.Resources.FontStyleBold.ToBitmap();
            this.boldConditionToolStripItem = menuItem;
        }

        private void assignYellowCondition(ToolStripItem menuItem)
        {
            this.resetYellowStyles();
            menuItem.Image = Gui.Properties.Resources.Color_Yellow.ToBitmap();
            this.yellowConditionToolStripItem = menuItem;
        }

        #endregion

        #region Emphasize Nodes

        /// <summary>
        /// Clears the images and styles of all three holders; it does not call RefreshStyles, and
        /// with no holders left a refresh would change nothing.
        /// </summary>
        public void StopEmphasize()
        {
            resetBoldStyles();
            resetItalicStyles();
            resetYellowStyles();
        }

        #region Refresh Nodes

        public void RefreshStyles()
        {
            FilterEmphasizedNodesMethod boldFilter = null;
            FilterEmphasizedNodesMethod italicFilter = null;
            FilterEmphasizedNodesMethod yellowFilter = null;

            // A style with no holder keeps a null filter and is skipped on every node.
            if (this.boldConditionToolStripItem != null)
            {
                boldFilter = this.filters[this.boldConditionToolStripItem];
            }
            if (this.italicConditionToolStripItem != null)
            {
                italicFilter = this.filters[this.italicConditionToolStripItem];
            }
            if (this.yellowConditionToolStripItem != null)
            {
                yellowFilter = this.filters[this.yellowConditionToolStripItem];
            }

            // Only root nodes are looped here; refreshStyles descends into their children.
            foreach (TreeNode t in this.treeView.Nodes)
            {
                this.refreshStyles(t, boldFilter, italicFilter, yellowFilter);
            }
        }

        /// <summary>
        /// Depth-first walk over the node and all its descendants, including collapsed ones, with
        /// each non-null filter applied in the order bold, italic, yellow.
        /// </summary>
        private void refreshStyles(TreeNode treeNode, FilterEmphasizedNodesMethod boldFilter, FilterEmphasizedNodesMethod italicFilter, FilterEmphasizedNodesMethod yellowFilter)
        {
            if (boldFilter != null)
            {
                this.boldTreeNode(treeNode, boldFilter);
            }
            if (italicFilter != null)
            {
                this.italicTreeNode(treeNode, italicFilter);
            }
            if (yellowFilter != null)
            {
                this.yellowTreeNode(treeNode, yellowFilter);
            }

            foreach (TreeNode n in treeNode.Nodes)
            {
                this.refreshStyles(n, boldFilter, italicFilter, yellowFilter);
            }
        }

        #endregion

        #region Apply Condition Styles

        private void boldTreeNode(TreeNode treeNode, FilterEmphasizedNodesMethod filterMethod)
        {
            // Italic is checked with NodeFont.Italic and yellow with BackColor, so bold changes
            // here leave other styles in place.
            bool doesMeetsCondition = filterMethod(treeNode);
            // A node without a font of its own takes the tree's.
            if (treeNode.NodeFont == null) { treeNode.NodeFont = treeView.Font; }

            // The font is only replaced when the node's state differs from the filter result.
            if(doesMeetsCondition != treeNode.NodeFont.Bold)
            {
                FontStyle fontStyle;
                if(doesMeetsCondition)
                {
                    // Example: Italic becomes Bold | Italic.
                    fontStyle = treeNode.NodeFont.Style | FontStyle.Bold;
                }
                else
                {
                    // Clearing keeps only the Italic bit, so Bold | Italic becomes Italic, and
                    // Bold | Underline becomes Regular.
                    fontStyle = treeNode.NodeFont.Style & System.Drawing.FontStyle.Italic;
                }

                // The node font becomes whatever FontManager.GetFont returns for the current font
                // and the computed style.
                treeNode.NodeFont = FontManager.GetFont(treeNode.NodeFont, fontStyle);
            }
        }

        private void italicTreeNode(TreeNode treeNode, FilterEmphasizedNodesMethod filterMethod)
        {
            bool doesMeetsCondition = filterMethod(treeNode);
            if (treeNode.NodeFont == null) { treeNode.NodeFont = treeView.Font; }

            // Mirrors boldTreeNode: a font is only computed when the node's italic state differs
            // from the predicate result.
            if(doesMeetsCondition != treeNode.NodeFont.Italic)
            {
                FontStyle fontStyle;
                if(doesMeetsCondition)
                {
                    fontStyle = treeNode.NodeFont.Style | FontStyle.Italic;
                }
                else
                {
                    // Clearing keeps only the Bold bit, so Bold | Italic becomes Bold.
                    fontStyle = treeNode.NodeFont.Style & FontStyle.Bold;
                }

                treeNode.NodeFont = FontManager.GetFont(treeNode.NodeFont, fontStyle);
            }
        }

        private void yellowTreeNode(TreeNode treeNode, FilterEmphasizedNodesMethod filterMethod)
        {
            this.colorTreeNode(treeNode, filterMethod, Color.Yellow);
        }

        private void colorTreeNode(TreeNode treeNode, FilterEmphasizedNodesMethod filterMethod, Color backColor)
        {
            bool doesMeetsCondition = filterMethod(treeNode);

            // A node counts as colored only when its BackColor equals backColor exactly; nodes
            // that already match the predicate result are left untouched.
            if(doesMeetsCondition != (treeNode.BackColor == backColor))
            {
                if(doesMeetsCondition)
                {
                    treeNode.BackColor = backColor;
                }
                else
                {
                    // A node that fails the predicate goes back to the tree's background color.
                    treeNode.BackColor = treeView.BackColor;
                }
            }

        }

        #endregion

        #region Bold Style

        /// <summary>
        /// Does nothing when no item holds bold. Otherwise it clears the holder's image and field
        /// and then strips bold from every node.
        /// </summary>
        private void resetBoldStyles()
        {
            if(boldConditionToolStripItem != null)
            {
                boldConditionToolStripItem.Image = null;
                this.boldConditionToolStripItem = null;
                foreach (TreeNode t in this.treeView.Nodes)
                {
                    this.resetBoldStylesOnTreeNodes(t);
                }
            }
        }

        private void resetBoldStylesOnTreeNodes(TreeNode treeNode)
        {
            if (treeNode.NodeFont != null && treeNode.NodeFont.Bold)
            {
                // Any bold node gets FontStyle.Regular, so an italic bit on that node is cleared
                // as well; a later refresh with an italic filter sets it again.
                treeNode.NodeFont = FontManager.GetFont(treeNode.NodeFont, FontStyle.Regular);
            }

            foreach (TreeNode n in treeNode.Nodes)
            {
                this.resetBoldStylesOnTreeNodes(n);
            }
        }

        #endregion

        #region Italic Style

        /// <summary>
        /// Same pattern as resetBoldStyles, for the italic holder and italic fonts.
        /// </summary>
        private void resetItalicStyles()
        {
            if (italicConditionToolStripItem != null)
            {
                italicConditionToolStripItem.Image = null;
                this.italicConditionToolStripItem = null;
                foreach (TreeNode t in this.treeView.Nodes)
                {
                    this.resetItalicStylesOnTreeNodes(t);
                }
            }
        }

        private void resetItalicStylesOnTreeNodes(TreeNode treeNode)
        {
            if (treeNode.NodeFont != null && treeNode.NodeFont.Italic)
            {
                treeNode.NodeFont = FontManager.GetFont(treeNode.NodeFont, FontStyle.Regular);
            }

            foreach (TreeNode n in treeNode.Nodes)
            {
                this.resetItalicStylesOnTreeNodes(n);
            }
        }

        #endregion

        #region Yellow Style

        /// <summary>
        /// Same pattern for the yellow holder: its image and field are cleared before the tree is
        /// walked.
        /// </summary>
        private void resetYellowStyles()
        {
            if (this.yellowConditionToolStripItem != null)
            {
                this.yellowConditionToolStripItem.Image = null;
                this.yellowConditionToolStripItem = null;
                foreach (TreeNode t in this.treeView.Nodes)
                {
                    this.resetBackColorOnTreeNodes(t, Color.Yellow);
                }
            }
        }

        private void resetBackColorOnTreeNodes(TreeNode treeNode, Color backColor)
        {
            // Only nodes whose BackColor equals backColor go back to the tree's BackColor; other
            // colors stay.
            if (treeNode.BackColor == backColor)
            {
                treeNode.BackColor = this.treeView.BackColor;
            }

            foreach (TreeNode n in treeNode.Nodes)
            {
                this.resetBackColorOnTreeNodes(n, backColor);
            }
        }

        #endregion

        #endregion

        #region Implement IDisposable

        /// <summary>
        /// Passes false, so nothing is released when the finalizer runs.
        /// </summary>
        ~TreeViewEmphasizer()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// All work happens only when disposing is true. Node styles and item images are left as
        /// they are.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                // This empties the dictionary the caller passed in, since the field refers to that
                // same instance.
                filters.Clear();
                if (this.eventsManager != null)
                {
                    this.eventsManager.Dispose();
                    this.eventsManager = null;
                }
                this.italicConditionToolStripItem = null;
                this.boldConditionToolStripItem = null;
                this.yellowConditionToolStripItem = null;
            }
        }

        #endregion
    }
}
