/*
 * Extends the WinForms TreeView with its own selection list, so nodes can be picked by Ctrl-click,
 * by Shift-click or by a dashed rubber-band frame dragged from empty space, and siblings can be
 * reordered by dragging. The selection is kept in selectedNodes, with selectedNode as the primary
 * node and firstNode as the anchor for ranges. It is shown by recolouring nodes, with their own
 * colours saved in two dictionaries and restored later. A mouse down picks a MouseMoveMode that
 * the move, up and key handlers read. The OnBeforeSelect and OnAfterSelect overrides turn base
 * selection changes into list updates, and several flags stop the nested events that arise when
 * this code sets base.SelectedNode itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui {
    /// <summary>
    /// An extended treeview control that offer multi selection and drag and drop facilities at node level.
    /// To enable/disable these features set the respectives properties.
    /// </summary>
    public class ExtendedTreeView : TreeView {

        /// <summary>
        /// WndProc drops this message, so the base control never handles a left double-click.
        /// </summary>
        const int WM_LBUTTONDBLCLICK = 0x0203;
        const int WM_LBUTTONDOWN = 0x0201;

        /// <summary>
        /// Node beside which the reversible drop line is drawn now, or null when none is drawn;
        /// hideSeparator needs it to draw the same line again and so erase it.
        /// </summary>
        private TreeNode nodeSeparator = null;

        /// <summary>
        /// The selection list and the source of truth for painting. The SelectedNodes setter can
        /// replace it with the caller's list object, and Dispose sets it to null.
        /// </summary>
        protected List<TreeNode> selectedNodes = new List<TreeNode>();
        /// <summary>
        /// Set on every mouse down, read by the move, up and key handlers, and put back to None
        /// when a gesture ends or is cancelled.
        /// </summary>
        private MouseMoveMode mouseMoveMode;

        #region Drag and drop
        private bool allowNodeMove;

        /// <summary>
        /// When false, a left press on a node sets the mode to None, so that press starts neither a
        /// drag nor a rubber band.
        /// </summary>
        public bool AllowNodeMove {
            get { return allowNodeMove; }
            set { allowNodeMove = value; }
        }
        /// <summary>
        /// Node being dragged. It stays null until the first left-button move over the mouse-down
        /// node passes the BeforeNodeMove check.
        /// </summary>
        private TreeNode originDragNode;

        /// <summary>
        /// True only while the pointer is over another child of the dragged node's parent; the
        /// release reorders nodes only then.
        /// </summary>
        private bool allowedDrop;
        #endregion

        #region Multi selection
        /// <summary>
        /// Client coordinates of the last mouse down, which form one corner of the rubber-band
        /// frame.
        /// </summary>
        private Point ptOrigin = new Point();
        /// <summary>
        /// Opposite corner of the frame. An X of -1 means no frame is drawn, which is what dragMode
        /// tests.
        /// </summary>
        private Point ptLast = new Point(-1, -1);

        /// <summary>
        /// Node under the pointer at mouse down; a drag begins only if the first move is still over
        /// this node.
        /// </summary>
        private TreeNode mouseDownNode;
        #endregion
        
        /// <summary>
        /// Anchor of range selection: Shift-click and the rubber band select from this node to
        /// selectedNode among siblings.
        /// </summary>
        protected TreeNode firstNode;

        private TreeNode[] lastClickedNodes = new TreeNode[2];
        
        private ExtendedToolTip toolTip;

        /// <summary>
        /// Last node whose tooltip was shown, so moving within one node does not show it again.
        /// </summary>
        private TreeNode currentHoveredNode;

        /// <summary>
        /// Offset in pixels from a node's left edge and bottom edge at which the tooltip appears.
        /// </summary>
        private Point toolTipRelativePosition = new Point(10, 10);
        /// <summary>
        /// Exposes the tooltip instance so callers can configure it.
        /// </summary>
        public ExtendedToolTip ToolTip {
            get { return toolTip; }
        }
        public Point ToolTipRelativePosition {
            get { return toolTipRelativePosition; }
            set { toolTipRelativePosition = value; }
        }

        /// <summary>
        /// Gets or sets the font size of the tool tip.
        /// </summary>
        public float ToolTipFontSize {
            get { return toolTip.Font.SizeInPoints; }
            set { toolTip.ChangeFontSize(value); }
        }

        /// <summary>
        /// True while OnBeforeSelect assigns base.SelectedNode itself, so the nested OnBeforeSelect
        /// cancels.
        /// </summary>
        private bool beingSelecting = false;
        /// <summary>
        /// Nesting depth of OnBeforeSelect. Any call made while another call is running is
        /// cancelled.
        /// </summary>
        private int inOnBeforeSelect = 0;
        /// <summary>
        /// Set by OnMouseDown when a click has been handled already (empty area, Ctrl-deselect,
        /// right click on a multiple selection), so the next OnBeforeSelect cancels the base change
        /// once.
        /// </summary>
        private bool cancelSelect = false;

        /// <summary>
        /// Primary node. It can point to a node no longer in the list, so the getter repairs it
        /// with updateSelectedNode.
        /// </summary>
        private TreeNode selectedNode = null;

        /// <summary>
        /// Select multiple nodes of the same level.
        /// </summary>
        public void Select(params TreeNode[] selectedNodes) {
            // Copies the array into a new list and hands it to the SelectedNodes setter, which
            // makes the first node primary; Ctrl+A uses this.
            SelectedNodes = new List<TreeNode>(selectedNodes);
        }

        /// <summary>
        /// Gets or sets the selected node.
        /// </summary>
        public new TreeNode SelectedNode {
            // Repairs selectedNode against the list before returning it.
            get {
                updateSelectedNode();
                return this.selectedNode;
            }
            // Raises BeforeSelect through the base handler, which bypasses this class's override,
            // then replaces the whole selection with the single value, or with nothing for null.
            set {
                base.OnBeforeSelect(new TreeViewCancelEventArgs(value, false, TreeViewAction.Unknown));
                this.selectedNode = value;

                // Paint is removed before the list is cleared, because removePaintFromNodes
                // returns at once on an empty list.
                removePaintFromNodes();
                selectedNodes.Clear();

                if (value != null) {
                    selectedNodes.Add(value);
                    paintNode(value);
                }

                // The OnBeforeSelect override lets this through when no modifier key is held,
                // because e.Node already equals selectedNode.
                base.SelectedNode = value;

                if (this.SelectedNodesChanged != null) {
                    SelectedNodesChanged(this, new EventArgs());
                }

                // AfterSelect is raised directly on the base, so the override's list rebuild does
                // not run for it.
                base.OnAfterSelect(new TreeViewEventArgs(value));
            }
        }

        /// <summary>
        /// While true, updateSelectedNodes returns at once and OnBeforeSelect takes no Ctrl toggle,
        /// so the base setter cannot rebuild the list that is being replaced.
        /// </summary>
        private bool updatingSelectedNodes = false;

        /// <summary>
        /// Gets or sets the selected nodes, replacing the previous selection.
        /// </summary>
        public List<TreeNode> SelectedNodes {
            // Returns a copy, so changing the returned list does not change the selection; a
            // caller must assign it back through the setter.
            get {
                if (selectedNodes == null) {
                    return new List<TreeNode>();
                } else {
                    return new List<TreeNode>(selectedNodes);
                }
            }
            // The flag makes updateSelectedNodes and the Ctrl toggle in OnBeforeSelect stand aside
            // while base.SelectedNode moves below.
            set {
                try {
                    updatingSelectedNodes = true;

                    // Paint is removed before the clear, because removePaintFromNodes returns at
                    // once on an empty list.
                    removePaintFromNodes();

                    if (selectedNodes != null) {
                        selectedNodes.Clear();
                    }
                    // The caller's list object itself becomes the internal list, so later edits to
                    // it change the selection. A null value leaves the old list, now empty.
                    if (value != null) {
                        selectedNodes = value;
                    }

                    // The first entry becomes both the primary node and the base control's
                    // selected node.
                    if (selectedNodes.Count > 0) {
                        selectedNode = selectedNodes[0];
                        base.SelectedNode = selectedNodes[0];
                    } else {
                        selectedNode = null;
                        base.SelectedNode = null;
                    }

                    paintSelectedNodes();
                } finally {
                    // The flag is reset and SelectedNodesChanged is raised even when an exception
                    // leaves the try block.
                    updatingSelectedNodes = false;

                    if (SelectedNodesChanged != null) {
                        SelectedNodesChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Raised when the user change the user selection without using the node selected property.
        /// </summary>
        public event EventHandler SelectedNodesChanged;

        /// <summary>
        /// Original colours of each node painted now. A key present means the node is highlighted,
        /// and removePaintFromNode restores the colours and drops the key.
        /// </summary>
        private Dictionary<TreeNode, Color> realForeColors = new Dictionary<TreeNode, Color>();
        private Dictionary<TreeNode, Color> realBackColors = new Dictionary<TreeNode, Color>();

        /// <summary>
        /// Copy of the selection saved by StartCustomPaint and assigned back by StopCustomPaint.
        /// </summary>
        private List<TreeNode> selectionBeforeCustomPaint = new List<TreeNode>();
        /// <summary>
        /// Node highlighted outside the selection; a non-null value means a custom paint is in
        /// progress.
        /// </summary>
        private TreeNode customNodeToPaint = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ExtendedTreeView() {
            // With AllowNodeMove on by default, any left press on a node enters drag mode.
            AllowNodeMove = true;
            mouseMoveMode = MouseMoveMode.None;
            allowedDrop = false;

            // Each of the three MouseMove handlers acts only in its own mode: MultiSelection,
            // DragAndDrop and None, in that order.
            MouseMove += new MouseEventHandler(multiSelection_MouseMove);
            MouseMove += new MouseEventHandler(dragAndDrop_MouseMove);
            MouseMove += new MouseEventHandler(toolTips_MouseMove);

            MouseLeave += new EventHandler(multiSelection_MouseLeave);

            // Order matters: multiSelection_MouseUp must read the mode before dragAndDrop_MouseUp,
            // which always resets it to None.
            MouseUp += new MouseEventHandler(multiSelection_MouseUp);
            MouseUp += new MouseEventHandler(dragAndDrop_MouseUp);
            
            // Repaints the selection whenever the control loses focus.
            LostFocus += new EventHandler(multiSelection_LostFocus);

            toolTip = new ExtendedToolTip(500, 30000);
        }

        #region Drag and Drop
        /// <summary>
        /// Raised once a dragged node has been reinserted at its new index.
        /// </summary>
        public event AfterNodeMoveHandler AfterNodeMove;
        /// <summary>
        /// Fire an afterNodeMove event.
        /// </summary>
        /// <param name="e">Contains the event info</param>
        protected virtual void onAfterNodeMove(AfterNodeMoveEventArgs e) {
            try {
                if (AfterNodeMove != null) {
                    try {
                        this.Cursor = Cursors.WaitCursor;
                        AfterNodeMove(this, e);
                    } finally {
                        this.Cursor = Cursors.Default;
                    }
                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }

        /// <summary>
        /// Handlers may set Cancel to stop a drag before it starts.
        /// </summary>
        public event BeforeNodeMoveHandler BeforeNodeMove;
        /// <summary>
        /// Fire an onBeforeNodeMove event.
        /// </summary>
        /// <param name="e">Contains the event info</param>
        protected virtual void onBeforeNodeMove(BeforeNodeMoveEventArgs e) {
            try {
                if (BeforeNodeMove != null) {
                    BeforeNodeMove(this, e);
                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }

        /// <summary>
        /// Handles the mouse move event when dragging and dropping nodes.
        /// </summary>
        private void dragAndDrop_MouseMove(object sender, MouseEventArgs e) {
            try {
                if (mouseMoveMode == MouseMoveMode.DragAndDrop) {

                    if (e.Button == MouseButtons.None) {
                        dragAndDrop_MouseUp(sender, e);

                    } else if (AllowNodeMove && originDragNode == null && e.Button == MouseButtons.Left) {
                        TreeNode node = this.GetNodeAt(e.X, e.Y);
                        // Only nodes with a parent can be dragged, so root nodes never start a
                        // move.
                        if (mouseDownNode == node && node.Parent != null) {
                            BeforeNodeMoveEventArgs eBeforeNode = new BeforeNodeMoveEventArgs(node);
                            onBeforeNodeMove(eBeforeNode);

                            if (eBeforeNode.Cancel) {
                                mouseMoveMode = MouseMoveMode.None;
                                this.Cursor = Cursors.Default;
                            } else {
                                // From here on originDragNode is set, so later moves take the
                                // final branch below.
                                originDragNode = node;
                                hideSeparator();
                                this.Cursor = Cursors.NoMoveVert;
                            }
                        }
                    } else {
                        // A drop is allowed only over a different node with the same parent.
                        // Elsewhere the cursor shows NoMoveVert over the dragged node itself and
                        // No anywhere else.
                        TreeNode node = GetNodeAtWithoutLine(e.Location);

                        if (originDragNode != null && node != null && node.Parent == originDragNode.Parent && node != originDragNode) {
                            showSeparator(node);
                            allowedDrop = true;

                        } else {
                            if (node == originDragNode) {
                                this.Cursor = Cursors.NoMoveVert;
                            } else {
                                this.Cursor = Cursors.No;
                            }
                            hideSeparator();
                            allowedDrop = false;
                        }
                    }
                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }

        /// <summary>
        /// Handles the mouse up event when dragging and dropping nodes.
        /// </summary>
        private void dragAndDrop_MouseUp(object sender, MouseEventArgs e) {
            try {
                this.Cursor = Cursors.Arrow;

                if (mouseMoveMode == MouseMoveMode.DragAndDrop) {

                    // Check if we need to reposition the node
                    if (allowedDrop) {
                        // The line must be erased before the reorder, because drawSeparator places
                        // it by comparing sibling indexes that the move changes.
                        hideSeparator();

                        // The index of the target is taken before removal. Siblings A,B,C,D:
                        // dragging A onto C gives index 2, removal leaves B,C,D, insertion gives
                        // B,C,A,D. Dragging D onto B gives index 1 and A,D,B,C.
                        TreeNode node = GetNodeAtWithoutLine(e.Location);
                        TreeNode parent = node.Parent;

                        int index = parent.Nodes.IndexOf(node);

                        parent.Nodes.Remove(originDragNode);
                        parent.Nodes.Insert(index, originDragNode);

                        allowedDrop = false;

                        // Assigning base.SelectedNode goes through the selection overrides.
                        base.SelectedNode = originDragNode;

                        // The index computed before removal is also the node's final index: 2 for
                        // A and 1 for D in the example above.
                        onAfterNodeMove(new AfterNodeMoveEventArgs(originDragNode, index));
                    }
                }

                // Drag state is cleared whether or not a move happened.
                mouseMoveMode = MouseMoveMode.None;
                allowedDrop = false;
                originDragNode = null;
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }

        #endregion

        /// <summary>
        /// Handles the mouse down.
        /// </summary>
        /// <param name="e">Contains the event info.</param>
        protected override void OnMouseDown(MouseEventArgs e) {
            try {
                cancelSelect = false;
                // Returns null for points in the node's row that lie outside its label and image
                // area, so such a press counts as empty space.
                TreeNode node = GetNodeAtWithoutLine(e.Location);

                if (e.Button == MouseButtons.Left) {
                    if (node == null) {
                        mouseMoveMode = MouseMoveMode.MultiSelection;
                        
                    } else if (AllowNodeMove) {
                        toolTip.Hide(this);
                        mouseMoveMode = MouseMoveMode.DragAndDrop;
                        mouseDownNode = this.GetNodeAt(e.X, e.Y);
                    } else {
                        mouseMoveMode = MouseMoveMode.None;
                    }
                } else {
                    mouseMoveMode = MouseMoveMode.None;
                }
                // Every press records the origin and resets ptLast, so dragMode stays false until
                // the first band move draws a frame.
                ptOrigin.X = e.X;
                ptOrigin.Y = e.Y;
                // Keep ptLast in correct phase with mouse origin setting
                ptLast.X = -1;
                ptLast.Y = -1;

                paintSelectedNodes();

                base.OnMouseDown(e);

                // A right click on a multiple selection keeps it. cancelSelect makes
                // OnBeforeSelect undo any base selection change.
                if (e.Button == MouseButtons.Right && selectedNodes.Count > 1) {
                    cancelSelect = true;

               } else {
                    // The comparisons use ==, so Ctrl and Shift held together count as neither.
                    bool ctlKey = Control.ModifierKeys == Keys.Control;
                    bool shiftKey = Control.ModifierKeys == Keys.Shift;

                    // A press on empty space without modifiers clears the selection, and
                    // cancelSelect blocks the base from selecting a node.
                    if (node == null) {
                        if (!ctlKey && !shiftKey) {
                            clearSelection();
                        }
                        cancelSelect = true;

                        if (SelectedNodesChanged != null) {
                            SelectedNodesChanged(this, new EventArgs());
                        }
                        return;
                    } else if (ctlKey && selectedNodes.Remove(node)) {
                        removePaintFromNode(node);
                        updateSelectedNode();

                        cancelSelect = true;

                        if (SelectedNodesChanged != null) {
                            SelectedNodesChanged(this, new EventArgs());
                        }
                        return;
                    }

                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }

        /// <summary>
        /// Clear the selected nodes.
        /// </summary>
        private void clearSelection() {
            this.removePaintFromNodes();
            selectedNodes.Clear();
            selectedNode = null;
            base.SelectedNode = null;
            firstNode = null;
        }

        /// <summary>
        /// Updates the selected node
        /// </summary>
        private void updateSelectedNode() {
            if (selectedNode == null) {
                if (selectedNodes.Count > 0) {
                    selectedNode = selectedNodes[0];
                }
            } else if (!selectedNodes.Contains(selectedNode)) {
                if (selectedNodes.Count > 0) {
                    selectedNode = selectedNodes[0];
                } else {
                    selectedNode = null;
                }
                base.SelectedNode = null;
            }
            if (!selectedNodes.Contains(firstNode)) {
                firstNode = selectedNode;
            }
        }

        /// <summary>
        /// Handles the mouse move event when doing a multiple selection;
        /// </summary>
        private void multiSelection_MouseMove(object sender, MouseEventArgs e) {
            try {
                if (mouseMoveMode == MouseMoveMode.MultiSelection) {
                    removeOldLines();

                    if (this.RectangleToScreen(this.ClientRectangle).Contains(this.PointToScreen(e.Location)) && Control.MouseButtons == MouseButtons.Left) {
                        createNewLines(e.Location);
                    }
                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }

        /// <summary>
        /// Handles the mouse leave event when doing multiple selection;
        /// In this event we erase the rectangle
        /// </summary>
        private void multiSelection_MouseLeave(object sender, EventArgs e) {
            try {
                if (mouseMoveMode == MouseMoveMode.MultiSelection) {
                    removeOldLines();
                    ptLast.X = -1;
                    ptLast.Y = -1;
                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }

        /// <summary>
        /// Handles the mouse up event when doing multiple selection.
        /// </summary>
        private void multiSelection_MouseUp(object sender, MouseEventArgs e) {
            try {
                if (mouseMoveMode == MouseMoveMode.MultiSelection) {
                    if (dragMode) {
                        removeOldLines();

                        if (Nodes.Count != 0) {
                            Rectangle rc = getFocusRectangle(true);

                            TreeNode currentNode = getFirstAndLastFocusedNodes(rc);
                            if (firstNode != null) {
                                // When the ends have different parents and the top end is not
                                // deeper, the anchor moves to the first child of the bottom end's
                                // parent. With R1 expanded over C1,C2, a band from R1 to C2
                                // selects C1..C2.
                                if (firstNode.Parent != currentNode.Parent && firstNode.Level <= currentNode.Level) {
                                    firstNode = currentNode.Parent.FirstNode;
                                }
                                // When the top end is deeper, as in a band from child C2 down to
                                // root R2, selectSiblingNodes finds the levels differ and selects
                                // only R2.
                                selectedNode = currentNode;

                                // Select only the visible child nodes of the parent
                                selectSiblingNodes();
                                this.Focus();
                            }

                            // Both corners are reset so dragMode turns false and later selection
                            // events take their normal path.
                            ptLast.X = -1;
                            ptLast.Y = -1;
                            ptOrigin.X = -1;
                            ptOrigin.Y = -1;

                            TreeViewEventArgs tvwEventArgs = new TreeViewEventArgs(selectedNode);

                            if (SelectedNodesChanged != null) {
                                SelectedNodesChanged(this, new EventArgs());
                            }

                            // AfterSelect is raised directly on the base for the band result.
                            base.OnAfterSelect(tvwEventArgs);
                        }
                    }

                    mouseMoveMode = MouseMoveMode.None;
                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }


        /// <summary>
        /// Checks if the selection begins, and if yes, prevents the base method from executing.
        /// </summary>
        protected override void OnBeforeSelect(TreeViewCancelEventArgs e) {
            try {
                inOnBeforeSelect++;

                if (beingSelecting || inOnBeforeSelect > 1) {
                    e.Cancel = true;
                    return;
                }

                // A pending cancel from OnMouseDown, or an active band, consumes cancelSelect. It
                // puts the base selection back on selectedNode under beingSelecting, so the nested
                // event cancels, then cancels this change.
                if (cancelSelect || dragMode) {
                    cancelSelect = false;

                    try {
                        beingSelecting = true;
                        if (base.SelectedNode != selectedNode) {
                            base.SelectedNode = selectedNode;
                        }
                    } finally {
                        beingSelecting = false;
                    }

                    e.Cancel = true;
                    return;
                }

                // Choosing the primary node again with no modifiers passes through without moving
                // the anchor.
                if (e.Node == selectedNode && Control.ModifierKeys == Keys.None) {
                    return;
                }

                // Ctrl on an already selected node, as through the keyboard, removes it and
                // cancels the change. If the base had it highlighted, the first remaining node or
                // null takes its place.
                if (Control.ModifierKeys == Keys.Control && !updatingSelectedNodes && selectedNodes.Contains(e.Node)) {
                    e.Cancel = true;
                    selectedNodes.Remove(e.Node);
                    if (base.SelectedNode == e.Node) {
                        if (selectedNodes.Count > 0) {
                            selectedNode = selectedNodes[0];
                        } else {
                            selectedNode = null;
                        }
                        base.SelectedNode = selectedNode;
                    }
                    paintSelectedNodes();

                } else {
                    // The anchor becomes the current primary unless Shift is held with an anchor
                    // already set. That way Shift-click extends from the earlier anchor.
                    if (Control.ModifierKeys != Keys.Shift || firstNode == null) {
                        firstNode = selectedNode;
                    }
                    base.OnBeforeSelect(e);
                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            } finally {
                inOnBeforeSelect--;
            }
        }

        /// <summary>
        /// This method updates the selected nodes (paints it and saves it) based on the selection mode being click or ctrl+click.
        /// Note: This method is also executed when the user switch from one node to another with the keybard.
        /// </summary>
        protected override void OnAfterSelect(TreeViewEventArgs e) {
            try {
                if (dragMode) {
                    return;
                }

                selectedNode = e.Node;

                // Deselection through the base clears the whole list and its paint.
                if (e.Node == null && !dragMode) {
                    removePaintFromNodes();
                    selectedNodes.Clear();
                    base.OnAfterSelect(new TreeViewEventArgs(null));
                    return;
                }

                // With an anchor, the list is rebuilt by modifier key: Ctrl toggles, Shift selects
                // a range and no key selects a single node.
                if (firstNode != null && selectedNode != null) {
                    updateSelectedNodes();
                }

                // Without an anchor the selection becomes just this node. Base AfterSelect is
                // raised only when the primary ends up in the list, so it is not raised when a
                // Ctrl toggle empties the selection.
                if (selectedNode != null) {
                    if (firstNode == null) {
                        selectedNodes.Clear();
                        selectedNodes.Add(selectedNode);
                    }
                    if (selectedNodes.Contains(selectedNode)) {
                        base.OnAfterSelect(e);
                    }
                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            } finally {
                // Raised in finally on every call, including the early return during a band.
                if (SelectedNodesChanged != null) {
                    SelectedNodesChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Handles the key down event.
        /// </summary>
        /// <param name="e">Contains the event info.</param>
        protected override void OnKeyDown(KeyEventArgs e) {
            base.OnKeyDown(e);

            if (e.Control && e.KeyCode == Keys.A) {
                List<TreeNode> listNodes = new List<TreeNode>();

                if (base.SelectedNode == null || base.SelectedNode.Parent == null) {
                    foreach (TreeNode node in this.Nodes) {
                        listNodes.Add(node);
                    }
                } else {
                    foreach (TreeNode node in base.SelectedNode.Parent.Nodes) {
                        listNodes.Add(node);
                    }
                }

                Select(listNodes.ToArray());

            } else if (e.KeyCode == Keys.Escape) {
                if (mouseMoveMode == MouseMoveMode.DragAndDrop) {
                    hideSeparator();
                } else if (mouseMoveMode == MouseMoveMode.MultiSelection) {
                    removeOldLines();
                    ptLast.X = -1;
                    ptLast.Y = -1;
                }
                this.Cursor = Cursors.Default;
                mouseMoveMode = MouseMoveMode.None;
                clearSelection();
            }
        }

        /// <summary>
        /// Handles the lost focus event.
        /// </summary>
        private void multiSelection_LostFocus(object sender, EventArgs e) {
            try {
                paintSelectedNodes();
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }

        #region Node separator
        /// <summary>
        /// Shows the node separator.
        /// </summary>
        private void showSeparator(TreeNode node) {
            hideSeparator();

            if (nodeSeparator == null) {
                drawSeparator(node);
                nodeSeparator = node;
            }
        }

        /// <summary>
        /// Hides the separator.
        /// </summary>
        private void hideSeparator() {
            if (nodeSeparator != null) {
                drawSeparator(nodeSeparator);
                nodeSeparator = null;
            }
        }

        /// <summary>
        /// Draws the node separator.
        /// </summary>
        private void drawSeparator(TreeNode node) {
            Rectangle rc = this.RectangleToScreen(node.Bounds);

            Point p1, p2;
            if (node.Index > originDragNode.Index) {
                p1 = new Point(rc.X, rc.Y + rc.Height);
                p2 = new Point(rc.X + rc.Width, rc.Y + rc.Height);
                this.Cursor = Cursors.PanSouth;
            } else {
                p1 = new Point(rc.X, rc.Y);
                p2 = new Point(rc.X + rc.Width, rc.Y);
                this.Cursor = Cursors.PanNorth;
            }

            ControlPaint.DrawReversibleLine(p1, p2, Color.Black);
            p1.Offset(0, -1);
            p2.Offset(0, -1);
            ControlPaint.DrawReversibleLine(p1, p2, Color.Black);
            p1.Offset(0, 2);
            p2.Offset(0, 2);
            ControlPaint.DrawReversibleLine(p1, p2, Color.Black);
        }
        #endregion

        /// <summary>
        /// Verify if a selection starts with a mouse down.
        /// </summary>
        private bool dragMode {
            get { return ptLast.X != -1; }
        }

        /// <summary>
        /// Removes the focus rectangle.
        /// </summary>
        private void removeOldLines() {
            if (dragMode) {
                paintFocusRectangle(ptOrigin, ptLast);
            }
        }

        /// <summary>
        /// Creates the focus rectangle.
        /// </summary>
        private void createNewLines(Point lastPoint) {
            ptLast = lastPoint;
            paintFocusRectangle(ptOrigin, ptLast);
        }

        /// <summary>
        /// Walk through the visible nodes to look for the start and end of the focused nodes.
        /// </summary>
        private TreeNode getFirstAndLastFocusedNodes(Rectangle rc) {
            firstNode = null;
            TreeNode currentNode = null;
            for (TreeNode node = Nodes[0]; node != null; node = (node == node.NextVisibleNode ? null : node.NextVisibleNode)) {
                if (rc.IntersectsWith(node.Bounds)) {
                    if (firstNode == null) {
                        firstNode = node;
                    }
                    currentNode = node;
                }
            }
            return currentNode;
        }

        /// <summary>
        /// Gets the focus rectangle.
        /// </summary>
        private Rectangle getFocusRectangle(bool controlRelative) {
            Rectangle rc = new Rectangle();
            Point p1, p2;
            if (controlRelative) {
                p1 = ptOrigin;
                p2 = ptLast;
            } else {
                p1 = this.PointToScreen(ptOrigin);
                p2 = this.PointToScreen(ptLast);
            }

            if (p1.X < p2.X) {
                rc.X = p1.X;
                rc.Width = p2.X - p1.X;
            } else {
                rc.X = p2.X;
                rc.Width = p1.X - p2.X;
            }

            if (p1.Y < p2.Y) {
                rc.Y = p1.Y;
                rc.Height = p2.Y - p1.Y;
            } else {
                rc.Y = p2.Y;
                rc.Height = p1.Y - p2.Y;
            }
            return rc;
        }

        /// <summary>
        /// Paints the focus rectangle.
        /// </summary>
        private void paintFocusRectangle(Point p1, Point p2) {
            Rectangle rc = getFocusRectangle(false);
            ControlPaint.DrawReversibleFrame(rc, Color.Black, FrameStyle.Dashed);
        }

        /// <summary>
        /// In this method is considered the line 1 pixel width;
        /// </summary>
        public TreeNode GetNodeAtWithoutLine(Point location) {
            try {
                int imageListWidth = 0;
                if (this.ImageList != null) {
                    imageListWidth = this.ImageList.ImageSize.Width;
                }

                TreeNode node = GetNodeAt(location.X, location.Y);
                if (node != null) {
                    Rectangle rc = new Rectangle(node.Bounds.X - imageListWidth, node.Bounds.Y, node.Bounds.Width + imageListWidth, node.Bounds.Height);
                    if (rc.Contains(location.X, location.Y)) {
                        return node;
                    }
                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
            return null;
        }

        /// <summary>
        /// Updates the list of selected nodes taking into account the keyboard keys.
        /// Note: This method works with the nodes in 'selected' state, this will work together with paintSelectedNodes and removePaintFromNodes
        /// </summary>
        private void updateSelectedNodes() {
            if (updatingSelectedNodes) {
                return;
            }

            bool ctlKey = Control.ModifierKeys == Keys.Control;
            bool shiftKey = Control.ModifierKeys == Keys.Shift;
            try {
                this.SuspendLayout();

                updatingSelectedNodes = true;
                if (ctlKey) {
                    firstNode = selectedNode;
                    if (selectedNodes.Remove(selectedNode)) {
                        removePaintFromNode(selectedNode);
                        if (selectedNodes.Count > 0) {
                            selectedNode = selectedNodes[selectedNodes.Count - 1];
                        } else {
                            selectedNode = null;
                        }
                    } else {
                        selectedNodes.Add(selectedNode);
                        paintNode(selectedNode);
                    }

                } else if (shiftKey || dragMode) {
                    selectSiblingNodes();

                } else {
                    if (selectedNodes != null && selectedNodes.Count > 0) {
                        firstNode = selectedNode;
                        removePaintFromNodes();
                        selectedNodes.Clear();
                    }

                    selectedNodes.Add(selectedNode);

                    paintSelectedNodes();
                }
            } finally {
                updatingSelectedNodes = false;
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Make the selection of and between nodes of the same level.
        /// </summary>
        private void selectSiblingNodes() {
            removePaintFromNodes();
            selectedNodes.Clear();
            int firstIndex, lastIndex;

            if (firstNode.Level != selectedNode.Level || (selectedNode.Level != 0 && !selectedNode.Parent.Equals(firstNode.Parent))) {
                firstNode = selectedNode;
            }
            if (firstNode.Index <= selectedNode.Index) {
                firstIndex = firstNode.Index;
                lastIndex = selectedNode.Index;
            } else {
                lastIndex = firstNode.Index;
                firstIndex = selectedNode.Index;
            }

            TreeNodeCollection nodes = null;
            if (firstNode.Level == 0 && firstNode.TreeView != null) {
                nodes = firstNode.TreeView.Nodes;
            } else if (firstNode.Level > 0) {
                nodes = firstNode.Parent.Nodes;
            }

            if (nodes != null) {
                for (int i = firstIndex; i <= lastIndex; i++) {
                    selectedNodes.Add(nodes[i]);
                }
            }
            paintSelectedNodes();
        }

        // It checks if the node 1 is in a top position in the tree view nodes and sets the first node accordingly
        private bool isUpperInTreeView(TreeNode node1, TreeNode node2) {
            // We build two list of nodes for each node passed as a paramater
            List<TreeNode> node1Path = new List<TreeNode>();
            List<TreeNode> node2Path = new List<TreeNode>();

            // Builds each node's path from the root down by inserting every ancestor at the front.
            for (TreeNode parent = node1; parent != null; parent = parent.Parent) {
                node1Path.Insert(0, parent);
            }

            for (TreeNode parent = node2; parent != null; parent = parent.Parent) {
                node2Path.Insert(0, parent);
            }

            // The first level where the paths differ decides the order, and firstNode becomes
            // node1's ancestor at that level in either case. Paths [R0, C at index 2] and [R0, D
            // at index 5] give true with firstNode C. If one path is a prefix of the other, the
            // shallower node wins, and equal nodes give false.
            for (int i = 0; i < System.Math.Min(node1Path.Count, node2Path.Count); i++) {
                if (node1Path[i].Index < node2Path[i].Index) {
                    firstNode = node1Path[i];
                    return true;
                } else if (node1Path[i].Index > node2Path[i].Index) {
                    firstNode = node1Path[i];
                    return false;
                }
            }

            // The nodes have the same parent, therefore the node with less level is at upper position
            return node1.Level < node2.Level;
        }

        /// <summary>
        /// Return the parent node if the 'ancestorNode' is an partento of the 'deepestNode', or the same node if the 'ancestorNode' is its parent.
        /// </summary>
        private TreeNode reachAncestorNode(TreeNode deepestNode, TreeNode ancestorNode) {
            // Climbs from deepestNode until its level is no greater than ancestorNode's, returning
            // the node at that level in deepestNode's own chain. A level 3 node with a level 1
            // ancestor gives its grandparent, and a shallower deepestNode is returned unchanged.
            TreeNode parentNode = deepestNode;
            for (; parentNode.Level > ancestorNode.Level; parentNode = parentNode.Parent) { }
            return parentNode;
        }

        /// <summary>
        /// Returns if the selected nodes have the same parent;
        /// </summary>
        public bool SelectedNodesHaveSameParent() {
            TreeNode parentNode;
            return SelectedNodesHaveSameParent(out parentNode);
        }

        /// <summary>
        /// Returns if the selected nodes have the same parent;
        /// </summary>
        public bool SelectedNodesHaveSameParent(out TreeNode parentNode) {
            // Checks the internal list directly, not a copy.
            return NodesHaveSameParent(selectedNodes, out parentNode);
        }
        
        /// <summary>
        /// Returns if the selected nodes have the same parent;
        /// </summary>
        public static bool NodesHaveSameParent(List<TreeNode> selectedNodes) {
            TreeNode parentNode;
            return NodesHaveSameParent(selectedNodes, out parentNode);
        }

        /// <summary>
        /// Returns if the selected nodes have the same parent;
        /// </summary>
        public static bool NodesHaveSameParent(List<TreeNode> selectedNodes, out TreeNode parentNode) {
            // An empty list gives false. All-root lists give true with a null parentNode, because
            // roots share a null Parent.
            if (selectedNodes.Count == 0) {
                parentNode = null;
                return false;
            } else {
                parentNode = selectedNodes[0].Parent;
                foreach (TreeNode t in selectedNodes) {
                    if (t.Parent != parentNode) {
                        parentNode = null;
                        return false;
                    }
                }
                return true;
            }
        }

        #region TreeNode paint
        /// <summary>
        /// Paint the Node with the HighLight color
        /// </summary>
        private void paintNode(TreeNode treeNode) {
            Color highlight = SystemColors.Highlight;
            Color highlightText = SystemColors.HighlightText;

            if (treeNode.BackColor != highlight) {
                realBackColors[treeNode] = treeNode.BackColor;

                if (!realForeColors.ContainsKey(treeNode)) {
                    realForeColors[treeNode] = treeNode.ForeColor;
                }
                if (!object.Equals(treeNode.BackColor, highlight)) {
                    treeNode.BackColor = highlight;
                }
            }

            if (treeNode.ForeColor != highlightText) {
                realForeColors[treeNode] = treeNode.ForeColor;

                if (!object.Equals(treeNode.ForeColor, highlightText)) {
                    treeNode.ForeColor = highlightText;
                }

                if (!realBackColors.ContainsKey(treeNode)) {
                    realBackColors[treeNode] = treeNode.BackColor;
                }
            }
        }

        /// <summary>
        /// Removes the HighLight color from the specified Node.
        /// </summary>
        private void removePaintFromNode(TreeNode treeNode) {
            if (treeNode.BackColor != this.BackColor) {
                if (realForeColors.ContainsKey(treeNode)) {
                    treeNode.ForeColor = realForeColors[treeNode];
                    treeNode.BackColor = realBackColors[treeNode];

                    realForeColors.Remove(treeNode);
                    realBackColors.Remove(treeNode);
                }
            }
        }

        /// <summary>
        /// Paint the HighLight color for all the nodes in the SelectedNodes list;
        /// </summary>
        protected void paintSelectedNodes() {
            if (selectedNodes == null || selectedNodes.Count == 0) {
                return;
            }

            foreach (TreeNode n in selectedNodes) {
                paintNode(n);
            }
        }
        /// <summary>
        /// Removes the HighLight color from all the painted nodes;
        /// </summary>
        protected void removePaintFromNodes() {
            if (selectedNodes == null || selectedNodes.Count == 0) {
                return;
            }
            foreach (TreeNode n in new List<TreeNode>(realForeColors.Keys)) {
                removePaintFromNode(n);
            }
        }
        #endregion

        /// <summary>
        /// Refresh the treeview view.
        /// </summary>
        public override void Refresh() {
            base.Refresh();
            foreach (TreeNode node in Nodes) {
                if (selectedNodes.Contains(node)) {
                    paintNode(node);
                } else {
                    removePaintFromNode(node);
                }
            }
        }

        /// <summary>
        /// Removes the paint from the unselected child nodes after expand.
        /// </summary>
        protected override void OnAfterExpand(TreeViewEventArgs e) {
            if (e.Node != null) {
                try {
                    base.OnAfterExpand(e);
                    foreach (TreeNode childNode in e.Node.Nodes) {
                        if (selectedNodes == null || !selectedNodes.Contains(childNode)) {
                            removePaintFromNode(childNode);
                        }
                    }
                } catch (Exception ex) {
                    Log.CodeError(ex);
                }
            }
        }

        /// <summary>
        /// Calls the base method only when there is a node to expand.
        /// </summary>
        protected override void OnBeforeExpand(TreeViewCancelEventArgs e) {
            try {
                if (e.Node != null) {
                    base.OnBeforeExpand(e);
                }
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }

        /// <summary>
        /// Begins a temporary custom paint. Take care that this function removes the selection!
        /// </summary>
        public void StartCustomPaint(TreeNode nodeToPaint) {
            if (nodeToPaint != null && !selectedNodes.Contains(nodeToPaint)) {
                StopCustomPaint();

                selectionBeforeCustomPaint = new List<TreeNode>(this.SelectedNodes);
                this.SelectedNode = null;

                paintNode(nodeToPaint);
                customNodeToPaint = nodeToPaint;
            }
        }

        /// <summary>
        /// Finishes the temporary custom paint and restores the selected nodes at the moment when the paint was started.
        /// </summary>
        public void StopCustomPaint() {
            if (customNodeToPaint != null) {
                removePaintFromNode(customNodeToPaint);
                customNodeToPaint = null;
                this.SelectedNodes = selectionBeforeCustomPaint;
            }
        }


        /// <summary>
        /// Runs only when no gesture is active and the built-in ShowNodeToolTips is off. The
        /// tooltip is shown once per newly hovered node for 10000 ms at the node's left edge and
        /// bottom plus the offset: bounds X 40, bottom 56 and offset (10,10) give (50,66). Leaving
        /// all nodes hides it and forgets the node. Errors go to a message form, not the log.
        /// </summary>
        private void toolTips_MouseMove(object sender, MouseEventArgs e) {
            try {
                if (mouseMoveMode != MouseMoveMode.None) {
                    return;
                }

                TreeNode node = GetNodeAtWithoutLine(e.Location);
                if (node != null) {
                    if (!ShowNodeToolTips) {
                        if (node != currentHoveredNode) {
                            currentHoveredNode = node;

                            if (node.ToolTipText == null) {
                                toolTip.Hide(this);
                            } else {
                                toolTip.Show(node.ToolTipText, this, node.Bounds.X + toolTipRelativePosition.X, node.Bounds.Bottom + toolTipRelativePosition.Y, 10000);
                            }
                        }
                    }
                } else {
                    ToolTip.Hide(this);
                    currentHoveredNode = null;
                }
            } catch (Exception ex) {
                SimpleMessageForm.Show(FindForm(), ex);
            }
        }

        /// <summary>
        /// Returns the last word of the param lparam expecting a little-endian architecture.
        /// </summary>
        public static int GetXLParam(int lparam) {
            return LowWord(lparam);
        }

        /// <summary>
        /// Returns the first word of the param lparam expecting a little-endian architecture.
        /// </summary>
        public static int GetYLParam(int lparam) {
            return HighWord(lparam);
        }

        /// <summary>
        /// Returns the last word of the param lparam expecting a little-endian architecture.
        /// </summary>
        public static int LowWord(int word) {
            return word & 0xffff;
        }

        /// <summary>
        /// Returns the first word of the param lparam expecting a little-endian architecture.
        /// </summary>
        public static int HighWord(int word) {
            return word >> 16;
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        protected override void WndProc(ref Message m) {
            try {
                if (m.Msg == WM_LBUTTONDBLCLICK) {
                    // Don't invoke the base class wndproc
                    return;
                }
                base.WndProc(ref m);
            } catch (Exception ex) {
                Log.CodeError(ex);
            }
        }


        #region IDisposable Members

        /// <summary>
        /// The finalizer path only reaches base.Dispose(false); managed references are released in
        /// the disposing branch.
        /// </summary>
        ~ExtendedTreeView() {
            Dispose(false);
        }

        /// <summary>
        /// Clears the selection state and drop references and disposes the tooltip. After this,
        /// selectedNodes and toolTip are null.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // Managed Resources
                selectionBeforeCustomPaint.Clear();
                originDragNode = null;
                mouseDownNode = null;
                nodeSeparator = null;
                if (selectedNodes != null) {
                    selectedNodes.Clear();
                    selectedNodes = null;
                }
                selectedNode = null;
                firstNode = null;

                if (toolTip != null) {
                    toolTip.Dispose();
                    toolTip = null;
                }
                currentHoveredNode = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Auxiliar enums and classes

        /// <summary>
        /// Immutable data for AfterNodeMove: the moved node and its index among its parent's
        /// children after the move.
        /// </summary>
        public class AfterNodeMoveEventArgs : EventArgs {
            TreeNode movedNode;
            int newIndex;
            public AfterNodeMoveEventArgs(TreeNode movedNode, int newIndex) {
                this.movedNode = movedNode;
                this.newIndex = newIndex;
            }

            public TreeNode MovedNode {
                get { return movedNode; }
            }

            public int NewIndex {
                get { return newIndex; }
            }
        }

        /// <summary>
        /// Data for BeforeNodeMove; Cancel starts false, and handlers set it to stop the drag.
        /// </summary>
        public class BeforeNodeMoveEventArgs : EventArgs {
            TreeNode movedNode;
            bool cancel;
            public BeforeNodeMoveEventArgs(TreeNode movedNode) {
                this.movedNode = movedNode;
                this.cancel = false;
            }

            public TreeNode MovedNode {
                get { return movedNode; }
            }

            public bool Cancel {
                get { return cancel; }
                set { cancel = value; }
            }
        }

        /// <summary>
        /// Gesture chosen at mouse down. None also lets tooltips show.
        /// </summary>
        private enum MouseMoveMode {
            MultiSelection,
            DragAndDrop,
            None
        }

        /// <summary>
        /// Handler signatures for the two node-move events.
        /// </summary>
        public delegate void AfterNodeMoveHandler(object sender, AfterNodeMoveEventArgs e);
        public delegate void BeforeNodeMoveHandler(object sender, BeforeNodeMoveEventArgs e);
        #endregion
    }
}
