/*
 * A WinForms control that stacks rows vertically by nesting one horizontal SplitContainer per row
 * inside the lower pane of the previous row's container. Each row sits in its container's top
 * pane, and the rest of the chain sits in the bottom pane. The dictionary maps rows to containers,
 * and the linked list keeps their top-to-bottom order, which must match the nesting. SetDependancy
 * ties a slave control to a master control in another row: the slave's row is moved right under
 * the master's row and aligned to it. The pair is realigned on every resize, and removing a
 * master's controls or row also removes its slave rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
	public class MultilinePanel : UserControl
	{
		public IEnumerable<MultiResizableControlRow> Rows
		{
			get { return rows.Keys; }
		}

		/// <summary>
		/// Each row mapped to the SplitContainer that wraps it; the containers nest into one
		/// another's Panel2 to form the visible chain.
		/// </summary>
		private Dictionary<MultiResizableControlRow, SplitContainer> rows = new Dictionary<MultiResizableControlRow, SplitContainer>();
		/// <summary>
		/// Row order from top to bottom, kept in step with the nesting so that neighbours can be
		/// found by node.
		/// </summary>
		private LinkedList<MultiResizableControlRow> linkedRows = new LinkedList<MultiResizableControlRow>();
		/// <summary>
		/// Container of the last row, under which AddRow nests the next one; null while the panel
		/// has no rows.
		/// </summary>
		private SplitContainer currentSplitContainer = null;

		/// <summary>
		/// Master control mapped to the controls aligned to it; one master may have several slaves.
		/// </summary>
		private Dictionary<Control, IndexedCollection<Control>> dependencies = new Dictionary<Control, IndexedCollection<Control>>();

		private IContainer components = null;

		public MultilinePanel()
		{
			InitializeComponent();
			Resize += new EventHandler(MultilinePanel_Resize);
		}

		/// <summary>
		/// Realigns every registered slave to its master, because resizing the panel can shift both
		/// rows.
		/// </summary>
		private void MultilinePanel_Resize(object sender, EventArgs e)
		{
			foreach (Control masterControl in dependencies.Keys)
			{
				MultiResizableControlRow masterRow = GetRow(masterControl);

				foreach (Control slaveControl in dependencies[masterControl])
				{
					MultiResizableControlRow slaveRow = GetRow(slaveControl);
					slaveRow.AlignControls(masterRow, masterControl, slaveControl);
				}
			}
		}
		/// <summary>
		/// Builds the row's container with the row in Panel1 and Panel2 collapsed, since nothing
		/// lies below a new last row yet. The first row goes straight into this control, and each
		/// later row goes into the old tail's Panel2, which is then opened.
		/// </summary>
		public MultiResizableControlRow AddRow()
		{
			///Create new RowPanel and his structure
			MultiResizableControlRow row = new MultiResizableControlRow();
			row.Dock = DockStyle.Fill;
			SplitContainer splitContainer = new SplitContainer();
			splitContainer.Orientation = Orientation.Horizontal;
			// Keeps each row at least 25 pixels tall when a splitter is dragged.
			splitContainer.Panel1MinSize = 25;
			splitContainer.Panel2MinSize = 0;
			splitContainer.Dock = DockStyle.Fill;
			splitContainer.Panel1.Controls.Add(row);
			splitContainer.Panel2Collapsed = true;
			splitContainer.SplitterDistance = 0;

			///make some local references to RowPanel
			rows.Add(row, splitContainer);
			linkedRows.AddLast(row);

			if (currentSplitContainer == null)
			{
				Controls.Add(splitContainer);
			}
			else
			{
				currentSplitContainer.Panel1MinSize = 25;
				currentSplitContainer.Panel2Collapsed = false;
				currentSplitContainer.Panel2.Controls.Add(splitContainer);
			}

			currentSplitContainer = splitContainer;

			return row;
		}

		/// <summary>
		/// Linear scan of all rows, returning the first whose Contains accepts the control, or null
		/// if no row holds it.
		/// </summary>
		public MultiResizableControlRow GetRow(Control control)
		{
			foreach (MultiResizableControlRow row in rows.Keys)
			{
				if (row.Contains(control))
				{
					return row;
				}
			}
			return null;
		}

		/// <summary>
		/// Does nothing if either control is in no row; throws ArgumentException from moveRowAfter
		/// if both are in the same row.
		/// </summary>
		public void SetDependancy(Control masterControl, Control slaveControl)
		{
			MultiResizableControlRow masterRow = GetRow(masterControl);
			MultiResizableControlRow slaveRow = GetRow(slaveControl);

			if (masterRow == null || slaveRow == null)
			{
			}
			else
			{
				if (!(rows.ContainsKey(masterRow) && rows.ContainsKey(slaveRow)))
				{
					return;
				}
				// The row is moved before aligning, and the pair is only registered once both
				// steps have run.
				moveRowAfter(slaveRow, masterRow);
				slaveRow.AlignControls(masterRow, masterControl, slaveControl);
				addDependency(masterControl, slaveControl);
			}
		}

		/// <summary>
		/// Only the first slave of a master subscribes to the master row's splitter event, so a
		/// master with several slaves still gets one handler.
		/// </summary>
		private void addDependency(Control masterControl, Control slaveControl)
		{
			if (dependencies.ContainsKey(masterControl))
			{
				dependencies[masterControl].Add(slaveControl);
			}
			else
			{
				IndexedCollection<Control> collection = new IndexedCollection<Control>();
				collection.Add(slaveControl);
				dependencies.Add(masterControl, collection);

				MultiResizableControlRow masterRow = GetRow(masterControl);
				masterRow.EventSplitContainerResize += new MultiResizableControlRow.EventSplitContainerResized(masterRow_EventSplitContainerResize);
			}
		}

		/// <summary>
		/// Unsubscribes only when an entry was actually removed; an equal delegate built from the
		/// same method and target detaches the handler that was added.
		/// </summary>
		private void removeDependency(Control masterControl)
		{
			if (dependencies.Remove(masterControl))
			{
				MultiResizableControlRow masterRow = GetRow(masterControl);
				if (masterRow != null)
				{
					masterRow.EventSplitContainerResize -= new MultiResizableControlRow.EventSplitContainerResized(masterRow_EventSplitContainerResize);
				}
			}
		}

		/// <summary>
		/// Gives every slave of the control named by the event the same left distance.
		/// </summary>
		void masterRow_EventSplitContainerResize(Control rightControl, int leftDistance)
		{
			if (dependencies.ContainsKey(rightControl))
			{
				foreach (Control control in dependencies[rightControl])
				{
					MultiResizableControlRow row = GetRow(control);
					row.SetControlLeftDistance(control, leftDistance);
				}
			}
		}

		/// <summary>
		/// Example: with rows A B C D, moving D after A empties the Panel2 of A (which held B), of
		/// C (which held D) and of D. It then nests D in A and B in D. C's next is null, so C is
		/// left empty and collapsed, and the order becomes A D B C.
		/// </summary>
		private void moveRowAfter(MultiResizableControlRow selectedRow, MultiResizableControlRow startRow)
		{
			if (selectedRow.Equals(startRow))
			{
				throw new ArgumentException("2 sameRow given");
			}
			if (!linkedRows.Contains(startRow) || !linkedRows.Contains(selectedRow))
			{
				throw new ArgumentException("Row not found");
			}

			LinkedListNode<MultiResizableControlRow> startNode = linkedRows.Find(startRow);

			// Already directly under the start row, so nothing changes.
			if (startNode.Next != null && startNode.Next.Value == selectedRow)
			{
				return;
			}

			LinkedListNode<MultiResizableControlRow> selectedNode = linkedRows.Find(selectedRow);


			SplitContainer startContainer = rows[startRow];
			SplitContainer nextContainerStart = null;
			if (startNode.Next != null)
			{
				nextContainerStart = rows[startNode.Next.Value];
			}
			SplitContainer previousContainerSelected = null;
			if (selectedNode.Previous != null)
			{
				previousContainerSelected = rows[selectedNode.Previous.Value];
			}

			SplitContainer selectedContainer = rows[selectedRow];
			SplitContainer nextContainerSelected = null;
			if (selectedNode.Next != null)
			{
				nextContainerSelected = rows[selectedNode.Next.Value];
			}

			startContainer.Panel2.Controls.Clear();

			// A first row's container sits directly in this control rather than in a Panel2.
			if (previousContainerSelected == null)
			{
				this.Controls.Clear();
			}
			else
			{
				previousContainerSelected.Panel2.Controls.Clear();
			}
			selectedContainer.Panel2.Controls.Clear();

			// The chosen row goes directly under the start row, and whatever the start row held
			// before goes under the chosen row. The chosen row's old neighbours are then joined.
			startContainer.Panel2.Controls.Add(selectedContainer);

			if (nextContainerStart != null)
			{
				selectedContainer.Panel2.Controls.Add(nextContainerStart);
			}
			if (nextContainerSelected != null)
			{
				if (previousContainerSelected == null)
				{
					this.Controls.Add(nextContainerSelected);
				}
				else
				{
					previousContainerSelected.Panel2.Controls.Add(nextContainerSelected);
				}
			}

			// As in AddRow, a container shows its lower pane only while a row is nested into it.
			startContainer.Panel2Collapsed = false;
			selectedContainer.Panel2Collapsed = (nextContainerStart == null);
			if (previousContainerSelected != null)
			{
				previousContainerSelected.Panel2Collapsed = (nextContainerSelected == null);
			}

			linkedRows.Remove(selectedRow);
			linkedRows.AddAfter(startNode, selectedRow);

			// The tail may have changed, so AddRow appends to the last listed row.
			currentSplitContainer = rows[linkedRows.Last.Value];
		}

		/// <summary>
		/// The row returns the controls it dropped, and any rows depending on them are then
		/// removed.
		/// </summary>
		public void ClearControlsAtRight(Control selectedControl)
		{
			MultiResizableControlRow masterRow = GetRow(selectedControl);

			List<Control> removedControls = masterRow.ClearControlsAtRight(selectedControl);

			removeSlaveRows(removedControls);
		}


		private void removeSlaveRows(IEnumerable<Control> masterControls)
		{
			foreach (Control masterControl in masterControls)
			{
				// A removed control is also dropped from the slaves of its master, so no master
				// still lists a control that no row holds.
				foreach (IndexedCollection<Control> slaveControls in dependencies.Values)
				{
					slaveControls.Remove(masterControl);
				}
				if (dependencies.ContainsKey(masterControl))
				{
					// Iterates over a copy because RemoveRow recurses into removeSlaveRows, which
					// removes controls from these same slave collections.
					foreach (Control controlToRemove in new List<Control>(dependencies[masterControl]))
					{
						MultiResizableControlRow row = GetRow(controlToRemove);
						RemoveRow(row);
					}
					removeDependency(masterControl);
				}
			}
		}

		/// <summary>
		/// The row is cut out by nesting the next row's container where this row's container was,
		/// either in the previous row's Panel2 or directly in this control.
		/// </summary>
		public void RemoveRow(MultiResizableControlRow rowToDelete)
		{
			// Rows tied to this row's controls are removed first, depth first, and the controls are
			// dropped as slaves, so no dependency is left pointing at a row that is gone.
			IEnumerable<Control> controlsToDelete = rowToDelete.GetRowControls();
			removeSlaveRows(controlsToDelete);

			MultiResizableControlRow previousRow = getPreviousRow(rowToDelete);
			MultiResizableControlRow nextRow = getNextRow(rowToDelete);

			if (previousRow == null)
			{
				this.Controls.Clear();
				if (nextRow != null)
				{
					this.Controls.Add(rows[nextRow]);
				}
			}
			else
			{
				rows[previousRow].Panel2.Controls.Clear();

				if (nextRow != null)
				{
					rows[previousRow].Panel2.Controls.Add(rows[nextRow]);
				}
			}
			linkedRows.Remove(rowToDelete);
			rows.Remove(rowToDelete);

			if (linkedRows.Last == null)
			{
				currentSplitContainer = null;
			}
			else
			{
				currentSplitContainer = rows[linkedRows.Last.Value];
			}

		}

		/// <summary>
		/// Returns null for the first row.
		/// </summary>
		private MultiResizableControlRow getPreviousRow(MultiResizableControlRow row)
		{
			LinkedListNode<MultiResizableControlRow> currentNode = linkedRows.Find(row);

			if (currentNode.Previous == null)
			{
				return null;
			}
			else
			{
				return currentNode.Previous.Value;
			}
		}

		/// <summary>
		/// Returns null for the last row.
		/// </summary>
		private MultiResizableControlRow getNextRow(MultiResizableControlRow row)
		{
			LinkedListNode<MultiResizableControlRow> currentNode = linkedRows.Find(row);

			if (currentNode.Next == null)
			{
				return null;
			}
			else
			{
				return currentNode.Next.Value;
			}
		}


		~MultilinePanel()
		{
			Dispose(false);
		}

		/// <summary>
		/// When disposing, each row and its container are disposed and all maps are emptied, so the
		/// panel holds no references to them afterwards.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				currentSplitContainer = null;
				foreach (MultiResizableControlRow row in rows.Keys)
				{
					rows[row].Dispose();
					row.Dispose();
				}
				rows.Clear();

				foreach (MultiResizableControlRow row in linkedRows)
				{
					row.Dispose();
				}
				linkedRows.Clear();

				dependencies.Clear();

				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Example: a panel with three rows gives "MultilinePanel with [3] row(s)".
		/// </summary>
		public override string ToString()
		{
			return "MultilinePanel with [" + rows.Count + "] row(s)";
		}

		/// <summary>
		/// Sets font-based scaling and a default size, suspending layout while these are applied.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "MultilinePanel";
			this.Size = new Size(246, 103);
			this.ResumeLayout(false);
		}
	}
}
