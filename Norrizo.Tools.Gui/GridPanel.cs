using System.Windows.Forms;
using System.Drawing;
using System;
using System.Collections.Generic;

namespace Norrizo.Tools.Gui
{
	/// <summary>
	/// Panel that either stacks GridPanelRow controls vertically or shows caller-supplied tab pages
	/// in one TabControl. Its height follows its content only after EndInit has been called.
	/// </summary>
	public class GridPanel : Panel
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="GridPanel"/> class.
		/// </summary>
		public GridPanel()
			: this(0)
		{
		}

		/// <summary>
		/// Initializes a new instance of the GridPanel class.
		/// </summary>
		/// <param name="bottomMargin">Bottom margin height</param>
		public GridPanel(int bottomMargin)
		{
			// Width is still the Panel default here, so the median is half of that default until
			// MedianPosition is set.
			this.medianPosition = this.Width / 2;
			this.bottomMargin = bottomMargin;
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.initTabControl();
			// isInit is still false at this point, so this call returns 0 and leaves the height
			// unchanged.
			this.RefreshHeight();
		}

		/// <summary>
		/// Initializes the tab control.
		/// </summary>
		private void initTabControl()
		{
			this.tabControl.ImageList = ImagesRessourcesManager.ImageListForExtendedGroupBox;
			this.tabControl.Hide();
			this.tabControl.ShowToolTips = true;
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.tabControl.BackColor = this.BackColor;
			this.tabControl.SelectedIndexChanged += new EventHandler(tabControl_SelectedIndexChanged);
			this.tabControl.MouseWheel += new MouseEventHandler(this.control_MouseWheel);
		}

		/// <summary>
		/// To call when everything is ready for displaying
		/// </summary>
		public void EndInit()
		{
			// Must be set before RefreshHeight can size the panel. Until then every RefreshHeight
			// call returns 0.
			this.isInit = true;

			if (this.tabControl.SelectedTab != null)
			{
				// Only the GridPanelRow controls on the selected page are initialized; other
				// controls, such as a ScrollablePanel, are skipped.
				foreach (Control control in this.tabControl.SelectedTab.Controls)
					if (control is GridPanelRow)
						((GridPanelRow)control).EndInit();
			}

			// we manage rows
			foreach (GridPanelRow row in this.panelRows)
				row.EndInit();
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets the median position, in pixels relatively to the panel.
		/// </summary>
		public int MedianPosition
		{
			get
			{
				return this.medianPosition;
			}

			set
			{
				// Setting the same value does nothing, so neither the layout pass nor the event
				// runs.
				if (value != this.medianPosition)
				{
					this.medianPosition = value;
					this.ComputeLayout();

					if (this.MedianPositionChangedEvent != null)
						this.MedianPositionChangedEvent(this, EventArgs.Empty);
				}
			}
		}
		#endregion

		#region public methods
		/// <summary>
		/// Computes the layout.
		/// </summary>
		public void ComputeLayout()
		{
			foreach (GridPanelRow item in this.panelRows)
				item.ComputeLayout();
		}

		/// <summary>
		/// Refreshes height of the control.
		/// </summary>
		/// <returns>Height calculated</returns>
		public int RefreshHeight()
		{
			// Before EndInit the reported height is 0 and Height is left as it is.
			if (!this.isInit)
				return 0;

			// if we are in tabbed mode
			if (this.TabControlMode)
				return this.showTabControl() + this.tabControl.Margin.Vertical;

			// if we are not in tabbed mode

			int height = 0;

			foreach (GridPanelRow item in this.panelRows)
				height += item.RefreshHeight();

			// The bottom margin is added only when at least one row has height, so an empty panel
			// collapses to 0 instead of to the margin.
			if (height > 0)
				height += this.bottomMargin;

			// we update height before returning it
			if (this.Height != height)
				this.Height = height;

			return height;
		}

		/// <summary>
		/// Removes all rows.
		/// </summary>
		public void Clear()
		{
			// Removal runs from the end so that indexes not yet visited stay valid. Height is
			// refreshed once by the caller instead of after every row.
			for (int index = this.panelRows.Count - 1; index >= 0; index--)
				this.removeRow(index, false);

			// we manage tab pages
			this.tabPages.Clear();

			// we remove the controls from the panel
			this.Controls.Clear();
		}

		/// <summary>
		/// Adds an empty row to the panel.
		/// </summary>
		/// <returns>Instance of the new row</returns>
		public GridPanelRow AddEmptyRow()
		{
			GridPanelRow item = new GridPanelRow(this);

			this.panelRows.Add(item);
			this.Controls.Add(item);

			item.MouseWheel += new MouseEventHandler(this.control_MouseWheel);
			item.Click += new EventHandler(this.control_Click);

			return item;
		}

		/// <summary>
		/// Removes the last row from the panel.
		/// </summary>
		public void RemoveLastRow()
		{
			// On an empty panel the index is -1 and the list indexer throws
			// ArgumentOutOfRangeException. RemoveFirstRow fails the same way.
			this.removeRow(this.panelRows.Count - 1, true);
		}

		/// <summary>
		/// Removes the first row from the panel.
		/// </summary>
		public void RemoveFirstRow()
		{
			this.removeRow(0, true);
		}

		/// <summary>
		/// Removes the row at index.
		/// </summary>
		/// <param name="index">Index of the row to remove.</param>
		/// <param name="refreshHeight">Set true to refresh height of panel after removing.</param>
		private void removeRow(int index, bool refreshHeight)
		{
			GridPanelRow item = this.panelRows[index];

			// The row is unlinked from the list, the child controls and both handlers before it is
			// disposed, so the panel keeps no reference to a disposed control.
			this.panelRows.Remove(item);
			this.Controls.Remove(item);

			item.MouseWheel -= new MouseEventHandler(this.control_MouseWheel);
			item.Click -= new EventHandler(this.control_Click);

			item.Dispose();

			if (refreshHeight)
				this.RefreshHeight();
		}

		/// <summary>
		/// Manages MouseWheel of children controls.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void control_MouseWheel(object sender, MouseEventArgs e)
		{
			try
			{

				// Wheel events from rows and from the tab control are rerouted to this panel, so
				// the panel handles scrolling whichever child is under the pointer.
				this.OnMouseWheel(e);
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}

		/// <summary>
		/// Forces the height of the control, by overcoming calculated height.
		/// </summary>
		/// <param name="height">Height to apply.</param>
		public void ForceHeight(int height)
		{
			// This sets the size directly, and the next RefreshHeight call can overwrite it.
			this.Height = height;
			this.tabControl.Height = height;
		}
		#endregion

		#region tab control mode
		/// <summary>
		/// Gets or sets a value indicating whether [tab control mode].
		/// </summary>
		/// <value>
		/// 	<c>true</c> if [tab control mode]; otherwise, <c>false</c>.
		/// </value>
		public bool TabControlMode
		{
			get
			{
				return this.tabControlMode;
			}
			set
			{
				this.tabControlMode = value;
			}
		}

		/// <summary>
		/// Shows the tab control.
		/// </summary>
		/// <param name="tabPages">The tab pages.</param>
		public void ShowTabControl(List<TabPage> tabPages)
		{
			// The list is stored by reference, so pages added to it later are considered on the
			// next showTabControl pass.
			this.tabPages = tabPages;

			// we remove the controls from the panel
			this.Controls.Clear();

			// Clearing Controls detaches the rows from the panel but keeps them in panelRows.
			// HideTabControl re-adds them later.
			this.Controls.Add(this.tabControl);
			this.tabControl.Dock = DockStyle.Fill;

			this.tabControlMode = true;
			this.showTabControl();
		}

		/// <summary>
		/// Changes image list for the tab control tabs.
		/// </summary>
		/// <param name="images">Images.</param>
		public void ChangeTabControlIcons(List<Image> images)
		{
			// One entry is expected per tab page, in the same order. A null entry leaves that tab
			// without an icon.
			if (images == null || this.tabPages.Count != images.Count)
				throw new ArgumentException(tabPages.Count + " images were expected here.");

			ImageList imageList = new ImageList();
			imageList.ColorDepth = ColorDepth.Depth32Bit;

			List<TabPage> tabsWithImage = new List<TabPage>();

			int imageIndex = 0;
			foreach (Image image in images)
			{
				if (image != null)
				{
					imageList.Images.Add(image);
					// Indexes in the new ImageList count only non-null images, so each tab with an
					// image gets its position among those tabs. For images {a, null, b}, tab 0
					// gets index 0 and tab 2 gets index 1.
					tabsWithImage.Add(tabPages[imageIndex]);
				}
				else
					tabPages[imageIndex].ImageKey = null;

				imageIndex++;
			}

			// The list made by an earlier call is disposed once replaced; the shared list set by
			// initTabControl is kept.
			ImageList previousImageList = this.tabControl.ImageList;
			this.tabControl.ImageList = imageList;
			if (previousImageList != null && previousImageList != ImagesRessourcesManager.ImageListForExtendedGroupBox)
				previousImageList.Dispose();

			imageIndex = 0;
			foreach (TabPage tabpage in tabsWithImage)
			{
				tabpage.ImageIndex = imageIndex;
				imageIndex++;
			}
		}

		/// <summary>
		/// Shows the tab control.
		/// </summary>
		/// <returns>Returns height of the tab control.</returns>
		private int showTabControl()
		{
			List<TabPage> tabPages = new List<TabPage>();
			bool pageInserted = false;
			int height = 0;

			// we get previous selected page
			TabPage selectedTab = this.tabControl.SelectedTab;

			// first we calculate the visible pages
			foreach (TabPage tabPage in this.tabPages)
			{
				// Each page must contain at least two controls, and the one at index 1 is treated
				// as the content whose height decides whether the page is shown.
				Control ctl = tabPage.Controls[1];

				int contentHeight;
				if (ctl is ScrollablePanel)
					contentHeight = ((ScrollablePanel)ctl).GetContentHeight();
				else
					contentHeight = ctl.Height;

				// A page whose content has height 0 is hidden. The height used is that of the
				// previously selected page if it is still visible, otherwise that of the first
				// visible page.
				if (contentHeight > 0)
				{
					// we focus the tabpage where we come
					if (tabPage == selectedTab || height == 0)
					{
						height = contentHeight;
					}

					tabPages.Add(tabPage);

					// we insert the page to the control
					if (tabPage.Parent == null)
						pageInserted = true;
				}
				else
				{
					if (tabPage.Parent != null)
						pageInserted = true;
				}
			}

			// The pages are rebuilt only when the set of visible pages has changed: a visible page
			// with no parent, or a hidden page still attached. Otherwise the existing tabs are
			// kept.
			if (pageInserted)
			{
				this.tabControl.Controls.Clear();

				this.tabControl.Show();
				this.SuspendLayout();

				// we change pages
				foreach (TabPage page in tabPages)
					this.tabControl.TabPages.Add(page);

				// we activate previous page if it is visible, else we activate the first one
				if (selectedTab != null && tabPages.Contains(selectedTab))
				{
					this.tabControl.SelectedTab = selectedTab;
				}
				else if (tabPages.Count > 0)
				{
					this.tabControl.SelectedTab = tabPages[0];
				}

				// we update width
				if (this.tabControl.SelectedTab != null)
					this.tabControl.SelectedTab.Width = this.Width;

				this.ResumeLayout();
			}

			// Fixed allowance for the tab strip. For example, content 200 px high gives a control
			// 227 px high. The cstTabControlVerticalPadding constant is not used here.
			height += 27;

			// mise à jour du contrôle
			this.tabControl.Height = height;

			return height;
		}

		public void HideTabControl()
		{
			this.SuspendLayout();
			this.tabControlMode = false;
			this.tabControl.Hide();

			// The tab control is detached but not disposed, so ShowTabControl can reuse it.
			this.tabControl.Parent = null;

			// we demount rows
			foreach (GridPanelRow row in this.panelRows)
			{
				// The rows are added again in list order and each is brought to the front, so with
				// Top docking the first row ends up at the top.
				this.Controls.Add(row);
				row.Dock = DockStyle.Top;
				row.BringToFront();
			}

			// we destroy tab control panels to avoid to have to many events in memory
			foreach (TabPage tabPage in this.tabPages)
			{
				// The caller's pages are disposed here, so the same list cannot be shown again.
				// The disposed pages stay in tabPages until Clear is called.
				tabPage.Dispose();
			}

			this.ResumeLayout();
			this.RefreshHeight();
		}
		#endregion

		#region gestion d'événements
		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// The event is raised only for pages that already have content.
				if (this.tabControl.SelectedTab != null && this.tabControl.SelectedTab.Controls.Count > 0)
				{
					// we raise the event if the tabpage has been inialised
					// means it is probably not the first change
					if (this.SelectedTabPageChanged != null)
						this.SelectedTabPageChanged(sender, e);
				}
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}

		/// <summary>
		/// Manages OnClick event of the GridPanel.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnClick(EventArgs e)
		{
			try
			{
				base.OnClick(e);
				// A click is turned into a wheel notification with null arguments, so OnMouseWheel
				// overrides and MouseWheel subscribers must accept e == null.
				this.OnMouseWheel(null);
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}

		/// <summary>
		/// Manages OnClick events of children controls.
		/// </summary>
		/// <param name="sender">Event sender.</param>
		/// <param name="e">Event arguments.</param>
		private void control_Click(object sender, EventArgs e)
		{
			try
			{
				this.OnClick(e);
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The rows are removed and disposed first, so their handlers are detached before
				// the tab control is disposed.
				this.Clear();

				if (this.tabControl != null)
				{
					// removes events
					this.tabControl.SelectedIndexChanged -= new EventHandler(this.tabControl_SelectedIndexChanged);
					this.tabControl.MouseWheel -= new MouseEventHandler(this.control_MouseWheel);
					this.tabControl.Dispose();
					this.tabControl = null;
				}
			}

			base.Dispose(disposing);
		}
		#endregion

		#region private properties
		private const int cstTabControlVerticalPadding = 25;

		private int bottomMargin;
		private int medianPosition;
		private List<GridPanelRow> panelRows = new List<GridPanelRow>();
		private List<TabPage> tabPages = new List<TabPage>();
		private TabControl tabControl = new TabControl();
		private bool tabControlMode = false;
		private bool isInit = false;
		#endregion

		#region Events
		public event EventHandler SelectedTabPageChanged;

		public event EventHandler MedianPositionChangedEvent;
		#endregion
	}
}
