/*
 * Lays controls out side by side in one row, each one in its own SplitContainer so the user can
 * drag the boundary between neighbours. Each added control's container is placed in the right
 * panel of the previous one, starting from a root container, so the row is a nesting chain. A map
 * from control to container and a linked list in left-to-right order are kept in step by
 * AddControl and ClearControlsAtRight. Dragging a splitter raises EventSplitContainerResize with
 * the next control and the splitter's x position in the row. AlignControls and
 * SetControlLeftDistance use that x position to line up a control with a control in another row.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// Sample usage:
    /// Control control1 = new DataGridView();
    /// Control control2 = new TextBox();
    /// mrc.AddControl(control1);
    /// mrc.AddControl(control2);
    /// </summary>
    public class MultiResizableControlRow : UserControl
    {
        private static Random random = new Random();
        /// <summary>
        /// Root of the chain; its left panel starts collapsed, so the first control sits at the
        /// row's left edge until AlignControls opens it to leave a left margin.
        /// </summary>
        private SplitContainer splitContainerBase;
        private EventSplitContainerResized splitContainerResized;

        private void InitializeComponent()
        {
            this.splitContainerBase = new System.Windows.Forms.SplitContainer();
            this.splitContainerBase.SuspendLayout();
            this.SuspendLayout();
            this.splitContainerBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerBase.Location = new System.Drawing.Point(0, 0);
            this.splitContainerBase.Name = "splitContainerBase";
            this.splitContainerBase.Panel1Collapsed = true;
            this.splitContainerBase.Size = new System.Drawing.Size(333, 65);
            this.splitContainerBase.SplitterDistance = 111;
            this.splitContainerBase.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainerBase);
            this.Name = "MultiResizableControlPanel";
            this.Size = new System.Drawing.Size(333, 65);
            this.splitContainerBase.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private IContainer components = null;
        /// <summary>
        /// Each control maps to the container whose left panel holds it; SetWidth and the splitter
        /// lookups depend on this entry.
        /// </summary>
        private Dictionary<Control, SplitContainer> allControls = new Dictionary<Control, SplitContainer>();
        /// <summary>
        /// Holds the controls in left-to-right order, which the dictionary does not provide; the
        /// previous and next lookups search this list.
        /// </summary>
        private LinkedList<Control> linkedControls = new LinkedList<Control>();
        /// <summary>
        /// The rightmost container; the next AddControl puts its new container into this one's
        /// right panel.
        /// </summary>
        private SplitContainer currentSplitContainer;

        public event EventSplitContainerResized EventSplitContainerResize
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.splitContainerResized += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.splitContainerResized -= value;
            }
        }

        public MultiResizableControlRow()
        {
            this.InitializeComponent();

            this.Height = 50;
            this.currentSplitContainer = this.splitContainerBase;


        }

        /// <summary>
        /// Removes every control to the right of startControl and makes startControl's container
        /// the end of the chain again. Clearing its right panel detaches all nested containers at
        /// once; the loop then drops their map and list entries from the last one back. The removed
        /// controls are returned rightmost first and are not disposed; an unknown startControl
        /// gives an empty list.
        /// </summary>
        public List<Control> ClearControlsAtRight(Control startControl)
        {
            if (!this.allControls.ContainsKey(startControl))
            {
                return new List<Control>();
            }

            SplitContainer splitContainer = this.allControls[startControl];
            splitContainer.Panel2.Controls.Clear();
            currentSplitContainer = splitContainer;
            List<Control> removedControls = new List<Control>();

            LinkedListNode<Control> cursor = this.linkedControls.Last;

            while (cursor != null && cursor.Value != startControl)
            {
                removedControls.Add(cursor.Value);
                // The control leaves its container, which is released.
                this.allControls[cursor.Value].Panel1.Controls.Remove(cursor.Value);
                this.allControls[cursor.Value].Dispose();
                this.allControls.Remove(cursor.Value);
                cursor = cursor.Previous;
                this.linkedControls.RemoveLast();
            }

            return removedControls;
        }

        public void AddControl(Control control)
        {
            // The width is read before docking, since DockStyle.Fill makes the control follow its
            // panel's size.
            int width = control.Width;
            control.Dock = DockStyle.Fill;

            SplitContainer splitContainer = new SplitContainer();
            splitContainer.Panel1MinSize = 25;
            // A zero minimum for the right panel lets a control take the full remaining width when
            // nothing follows it.
            splitContainer.Panel2MinSize = 0;
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Panel1.Controls.Add(control);
            splitContainer.SplitterMoved += splitContainer_SplitterMoved;
            splitContainer.Tag = control;

            this.linkedControls.AddLast(control);

            // A control that is already in the row makes this Add throw.
            this.allControls.Add(control, splitContainer);

            this.currentSplitContainer.Panel1MinSize = 25;
            // The current container's right panel must be visible to show the new container.
            this.currentSplitContainer.Panel2Collapsed = false;
            currentSplitContainer.Panel2.Controls.Add(splitContainer);
            // The control's width before docking becomes its initial column width, once the
            // container has its size in the row.
            splitContainer.SplitterDistance = width;
            this.currentSplitContainer = splitContainer;
        }

        /// <summary>
        /// Only fires the event when there is a control to the right of the moved splitter; the
        /// last control's splitter only changes its own empty right panel. Any exception is shown
        /// in a message form instead of escaping the UI event.
        /// </summary>
        void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            try
            {
                if (this.splitContainerResized != null)
                {
                    SplitContainer myContainer = (SplitContainer)sender;
                    Control controlOwner = (Control)myContainer.Tag; 
                    Control nextControl = this.getNextControl(controlOwner);
                    if (nextControl != null)
                    {
                        int xpos = this.getXSplitPositionInUserControl(myContainer);
                        this.splitContainerResized(nextControl, xpos);
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleMessageForm.Show(FindForm(), Properties.Resources.InternalErrorTitle, exc);
            }
        }

        /// <summary>
        /// The control must be in the row, or the lookup throws KeyNotFoundException.
        /// </summary>
        public void SetWidth(int width, Control control)
        {
            SplitContainer myContainer = allControls[control];
            myContainer.SplitterDistance = width;
        }

        public void SetWidthPercent(int percent, Control control)
        {
            // Integer division truncates: with a row 333 wide and 25 percent, 8325 / 100 gives 83.
            int width = this.Width * percent / 100;
            this.SetWidth(width, control);
        }

        /// <summary>
        /// Moves slaveControl in this row so its left edge sits where masterControl's left edge
        /// sits in masterRow. Nothing happens when masterControl is first in its row or that row is
        /// empty. When slaveControl is first here, the root's left panel is opened so the root
        /// splitter can push it right.
        /// </summary>
        public void AlignControls(MultiResizableControlRow masterRow, Control masterControl, Control slaveControl)
        {
            if (masterRow.linkedControls.First != null && masterRow.linkedControls.First.Value != masterControl)
            {
                if (this.linkedControls.First != null && this.linkedControls.First.Value == slaveControl)
                {
                    this.splitContainerBase.Panel1Collapsed = false;
                }

                SplitContainer leftContainer = masterRow.getPreviousSplitContainer(masterControl);
                int x = masterRow.getXSplitPositionInUserControl(leftContainer);
                this.SetControlLeftDistance(slaveControl, x);
            }
        }

        /// <summary>
        /// Shifts the splitter left of slaveControl by the gap between its current row position and
        /// leftDistance. Example: SplitterDistance 100 at row x 150 with leftDistance 200 gives 100
        /// + 50 = 150, putting the splitter at x 200. A result below zero is clamped to 0.
        /// </summary>
        public void SetControlLeftDistance(Control slaveControl, int leftDistance)
        {
            SplitContainer parentContainer = this.getPreviousSplitContainer(slaveControl);
            int x = this.getXSplitPositionInUserControl(parentContainer);
            int distance = parentContainer.SplitterDistance + (leftDistance - x);
            if (distance < 0)
            {
                distance = 0;
            }
            if (parentContainer.SplitterDistance != distance)
            {
                parentContainer.SplitterDistance = distance;
            }
        }
        /// <summary>
        /// returns the position of the slider of the splitter relative to the content of this control.
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        private int getXSplitPositionInUserControl(SplitContainer control)
        {
            // Adds up the Left offsets from the container up through each parent until this row,
            // so the container must be inside this row.
            int x = control.Left;
            Control parentPointer = control.Parent;
            while (parentPointer != this)
            {
                x += parentPointer.Left;
                parentPointer = parentPointer.Parent;
            }
            x += control.SplitterDistance;
            return x;
        }

        public IEnumerable<Control> GetRowControls()
        {
            // Returns the live key collection, in the dictionary's order rather than the linked
            // list's left-to-right order.
            return this.allControls.Keys;
        }

        private SplitContainer getPreviousSplitContainer(Control control)
        {

            Control previousControl = getPreviousControl(control);
            if (previousControl == null)
            {
                return this.splitContainerBase;
            }
            return this.allControls[previousControl];
        }

        private Control getNextControl(Control control)
        {
            // Find returns null for a control not in the row, so the control must be present
            // before this call.
            LinkedListNode<Control> node = this.linkedControls.Find(control);
            if (node.Next == null)
            {
                return null;
            }
            return node.Next.Value;
        }

        private Control getPreviousControl(Control control)
        {
            LinkedListNode<Control> node = this.linkedControls.Find(control);
            if (node.Previous == null)
            {
                return null;
            }
            return node.Previous.Value;
        }

        /// <summary>
        /// The finalizer passes false, which skips all the control and container cleanup below.
        /// </summary>
        ~MultiResizableControlRow()
        {
            this.Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.currentSplitContainer = null;
                foreach (Control control in this.allControls.Keys)
                {
                    this.allControls[control].Dispose();
                    control.Dispose();
                }
                this.allControls.Clear();
                foreach (Control control in this.linkedControls)
                {
                    control.Dispose();
                }
                this.linkedControls.Clear();

                if (this.components != null)
                {
                    this.components.Dispose();
                }

            }
            base.Dispose(disposing);
        }

        public override string ToString()
        {
            return "RowPanel with [" + this.allControls.Count + "] controls";
        }

        /// <summary>
        /// leftDistance is the moved splitter's x position in the row's own coordinates.
        /// </summary>
        public delegate void EventSplitContainerResized(Control rightControl, int leftDistance);
    }
}
