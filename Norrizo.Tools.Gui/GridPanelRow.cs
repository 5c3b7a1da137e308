namespace Norrizo.Tools.Gui
{
	using System;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// An extended panel which rows height is configurable.
	/// </summary>
	public class GridPanelRow : Panel
	{
		private GridPanel	parentPanel			= null;
		private	int			heightWhenVisible	= 0;

		/// <summary>
		/// At least one row is always displayed, since the list control
		/// needs a container to display.
		/// </summary>
		/// <param name="parentPanel"></param>
		public GridPanelRow(GridPanel parentPanel)
		{
			this.parentPanel = parentPanel;

			// Sets to "invisible", even if this control does not support
			// the "Visible" property.
			this.Height = 0;

			// Saves the previous row of this row
			int count = this.parentPanel.Controls.Count;
			if (count > 0)
			{
				// The last control already in the parent when this row is constructed becomes its
				// predecessor, and RefreshHeight stacks this row directly under it.
				previousRow = this.parentPanel.Controls[count-1];
			}
		}

		private Control control1								= null;
		private Control control2								= null;
		private Control previousRow								= null;
		private ExtendedPanelDisplayMode displayMode			= ExtendedPanelDisplayMode.Default;

		private bool isInit										= false;

		#region Init
		/// <summary>
		/// The "Initialisation" method.
		/// </summary>
		/// <param name="control">The unique control of this row.</param>
		public void Init(Control control)
		{
			// Row height is the control's height plus its vertical margin, e.g. 21 + (3 + 3) = 27.
			this.Height = control.Height + control.Margin.Vertical;

			control1 = control;
			init();
		}

		/// <summary>
		/// The "Initialisation" method.
		/// </summary>
		/// <param name="control1">The first control (call left panel).</param>
		/// <param name="control2">The second control (call right panel).</param>
		public void Init(Control control1, Control control2)
		{
			// Only control2 sizes the row here; RefreshHeight later takes the larger of both
			// controls.
			this.Height = control2.Height + control2.Margin.Vertical;
			this.control1 = control1;
			this.control2 = control2;
			init();
		}

		private void init()
		{
			this.Margin = new Padding(0);
			this.AutoSize = false;
			computeWidth();
			this.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			// Plug the controls's click to the row's click
			unplugControlMouseClickAndWheel(this.Controls);
			this.Controls.Clear();
			this.Controls.Add(control1);
			plugControlMouseClickAndWheel(control1);

			if (control2 != null)
			{
				this.Controls.Add(control2);
				plugControlMouseClickAndWheel(control2);
			}

			updateLayout();
		}

		private void plugControlMouseClickAndWheel(Control control)
		{
			// Combo boxes and their children keep their own clicks and wheel; nothing is forwarded
			// from them.
			if (control is ComboBox) return;

			foreach(Control childControl in control.Controls)
			{
				plugControlMouseClickAndWheel(childControl);
			}

			// Only labels forward clicks, but every other control forwards its wheel.
			if (control is Label)
			{
				control.Click += new EventHandler(control_Click);
			}

			control.MouseWheel += new MouseEventHandler(control_MouseWheel);
		}

		private void unplugControlMouseClickAndWheel(Control.ControlCollection controls)
		{
			foreach (Control control in controls)
			{
				// This filter mirrors plugControlMouseClickAndWheel so that only handlers that
				// were added get removed; a new delegate with the same target and method removes
				// the earlier one.
				if (control is ComboBox) continue;

				unplugControlMouseClickAndWheel(control.Controls);

				if (control is Label)
				{
					control.Click -= new EventHandler(control_Click);
				}

				control.MouseWheel -= new MouseEventHandler(control_MouseWheel);
			}
		}

		private void control_Click(object sender, EventArgs e)
		{
			try
			{
				// Propagate from control to row
				this.OnClick(e);
			}
			catch (Exception ex)
			{
				// Exceptions from the row's click handlers are shown in a message instead of
				// escaping the event.
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}

		private void control_MouseWheel(object sender, MouseEventArgs e)
		{
			try
			{
				// Propagate from control to row
				this.OnMouseWheel(e);
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}

		/// <summary>
		/// The "Initialisation" method.
		/// </summary>
		public void EndInit()
		{
			// Row is ready
			isInit = true;
		}
		#endregion

		#region Changement de configuration d'affichage

		/// <summary>
		/// Applique la nouvelle configuration d'affichage.
		/// </summary>
		/// <param name="mode"></param>
		public void ChangeDisplayMode(ExtendedPanelDisplayMode mode)
		{
			// Asking for the current mode again skips the layout pass.
			if (displayMode == mode)	return;

			displayMode = mode;
			updateLayout();
		}
		#endregion

		/// <summary>
		/// Some controls may have changed
		/// </summary>
		public void ComputeLayout()
		{
			computeWidth();

			if (control1 != null)
			{
				updateLayout();
			}
		}

		/// <summary>
		/// Calcule la largeur de cette ligne par rapport
		/// a sa parente
		/// </summary>
		private void computeWidth()
		{
			// Row width is parent width minus parent horizontal padding, e.g. 400 - (5 + 5) = 390.
			int parentWidth = parentPanel.Width - parentPanel.Padding.Horizontal;
			if (this.Width != parentWidth)
			{
				this.Width = parentWidth;
			}
		}

		/// <summary>
		/// Replaces the Controls in the row according
		/// to the row's configuration
		/// </summary>
		private void updateLayout()
		{
			int width = 0;
			// 1 control only occupy the entire width
			if (control2 == null)
			{
				control1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				width = this.Width - this.Padding.Horizontal;
				if (control1.Width != width)
				{
					control1.Width = width;
				}
			}
			// 2 controls adjust according
			// to the display mode.
			else
			{
				if (displayMode == ExtendedPanelDisplayMode.Default)
				{
					control1.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					control1.Location = new Point(control1.Margin.Left, control1.Margin.Top);
					// The left control takes the median width and the right one fills the rest,
					// e.g. median 150 with 3 px margins puts control2 at 150 + 6 + 3 = 159, so it
					// is 390 - 159 = 231 wide.
					width = parentPanel.MedianPosition;
					if (control1.Width != width)
					{
						control1.Width = width;
					}

					// The left control is never shorter than the right one.
					if (control1.Height < control2.Height)
					{
						control1.Height = control2.Height;
					}

					control2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					int position = control1.Width + control1.Margin.Horizontal + control2.Margin.Left;
					control2.Location = new Point(position, control2.Margin.Top);

					width = this.Width - this.Padding.Horizontal - position;
					if (control2.Width != width)
					{
						control2.Width = width;
					}
				}
				else if (displayMode == ExtendedPanelDisplayMode.RightToLeft)
				{
					// Same split with the controls swapped: control2 takes the left median column.
					control2.Anchor = AnchorStyles.Top | AnchorStyles.Left;
					control2.Location = new Point(control2.Margin.Left, control2.Margin.Top);
					width = parentPanel.MedianPosition;
					if (control2.Width != width)
					{
						control2.Width = width;
					}

					control1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
					int position = control2.Width + control2.Margin.Horizontal + control1.Margin.Left;
					control1.Location = new Point(position, control1.Margin.Top);

					width = this.Width - this.Padding.Horizontal - position;
					if (control1.Width != width)
					{
						control1.Width = width;
					}
				}
			}
		}

		#region Height

		/// <summary>
		/// Updates the height of the Panel to fit with the
		/// height of the controls in it.
		/// The row is invisible if Controls is null.
		/// </summary>
		/// <returns></returns>
		public Int32 RefreshHeight()
		{
			// Refresh eventual "Top" location first
			if (parentPanel.TabControlMode)
			{
				// In tab control mode every row sits at the top and rows overlap instead of
				// stacking.
				if (this.Top != 0) this.Location = new Point(0, 0);
			}
			else
			{
				// Rows stack vertically: this row's top follows the previous row's bottom.
				if (previousRow != null && this.Top != previousRow.Bottom)
				{
					this.Location = new Point(0, previousRow.Bottom);
				}
			}

			// Don't do anything if not all rows are initialized
			if (!isInit || control1 == null)	return 0;

			int newHeight = 0;

			// Invisible row are 0 height
			if ((this.Visible == true && control1.Visible == false) || control1.Height == 0)
			{
				newHeight = 0;
			}
			else if (control2 != null)
			{
				// A zero-height second control collapses the whole row, whatever the height of the
				// first.
				if (control2.Height == 0)
				{
					newHeight = 0;
				}
				else
				{
					newHeight = Math.Max(
						control1.Height + control1.Margin.Vertical,
						control2.Height + control2.Margin.Vertical);
					heightWhenVisible = newHeight;
				}
			}
			else
			{
				newHeight = control1.Height + control1.Margin.Vertical;
				heightWhenVisible = newHeight;
			}

			if (this.Height != newHeight)
			{
				this.Height = newHeight;
			}

			return newHeight;
		}
		#endregion

		#region Initialisation
		/// <summary>
		/// Clean the component when the GC has to destroy it.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				if (control1 != null)
				{
					control1.Dispose();
					control1 = null;
				}

				if (control2 != null)
				{
					control2.Dispose();
					control2 = null;
				}

				unplugControlMouseClickAndWheel(this.Controls);

				parentPanel		= null;
				previousRow		= null;
			}

			base.Dispose(disposing);
		}
		#endregion
	}
}
