/*
 * Overlays a small bar of buttons on one panel of a WinForms SplitContainer: a close button, a
 * maximize/restore button and an orientation toggle. PlugToSplitContainer builds the overlay and
 * adds it to the handled panel. The constructor turns button captions into tool tips, hides the
 * buttons that are not allowed, lays the bar out, starts a one-second timer and subscribes to the
 * container's events through eventsManager. Hovering over the container shows the bar, while
 * pressing the mouse, moving the splitter or double-clicking hides it. Each timer tick re-adds the
 * bar if it was removed and decides whether it stays visible. The readyToShow flag makes
 * showControls a two-step action: a call while the flag is false only arms it.
 */
using System.Windows.Forms;
using System.Drawing;
using System;
using System.ComponentModel;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
	public class CollapsableSplitter : UserControl
	{
		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="CollapsableSplitter"/> class.
		/// </summary>
		/// <param name="splitContainer">Split container to handle.</param>
		/// <param name="handlePanel1">Set true to handle the first panel.</param>
		/// <param name="canChangeOrientation">Set true to allow orientation change.</param>
		/// <param name="canClose">Set true to allow closing.</param>
		/// <param name="extendedToolTip">Tool tip used for the buttons.</param>
		private CollapsableSplitter(SplitContainer splitContainer, bool handlePanel1, bool canChangeOrientation, bool canClose, ExtendedToolTip extendedToolTip)
		{
			// InitializeComponent must run first, because the buttons, timer and image list it
			// creates are used by every following line.
			this.InitializeComponent();

			this.splitContainer = splitContainer;
			this.handlePanel1 = handlePanel1;
			this.BackColor = Color.Transparent;
			// The bar starts hidden and appears only through hover, a maximized state or the
			// timer.
			this.Visible = false;

			// button texts become tool tips
			extendedToolTip.SetToolTip(this.buttonClose, this.buttonClose.Text);
			// Each caption is copied into the tool tip before it is cleared, so swapping these two
			// steps would give empty tool tips. The buttons then show only their images.
			this.buttonClose.Text = "";
			extendedToolTip.SetToolTip(this.buttonMaximize, this.buttonMaximize.Text);
			this.buttonMaximize.Text = "";
			extendedToolTip.SetToolTip(this.buttonOrientation, this.buttonOrientation.Text);
			this.buttonOrientation.Text = "";

			if (!canChangeOrientation)
			{
				this.buttonOrientation.Enabled = false;
				this.buttonOrientation.Hide();
				// Each hidden button takes cstButtonWidth off the bar. With both optional buttons
				// hidden, 66 becomes 26.
				this.originalWidth -= cstButtonWidth;
			}

			if (!canClose)
			{
				this.buttonClose.Enabled = false;
				this.buttonClose.Hide();
				this.originalWidth -= cstButtonWidth;
			}

			// Layout must follow the width adjustments above, because refreshOrientation sizes and
			// places the bar from originalWidth.
			this.refreshOrientation();
			// If the handled panel is already maximized, this sets readyToShow and shows the bar
			// straight away.
			this.refreshMaximize();

			this.timer.Start();

			// All container subscriptions are held by eventsManager, which is disposed in Dispose.
			// The Disposed handler disposes this bar together with its container.
			this.eventsManager.Register(this.splitContainer, "Disposed", new EventHandler(this.splitContainer_Disposed));
			this.eventsManager.Register(this.splitContainer, "MouseHover", new EventHandler(this.splitContainer_MouseHover));
			this.eventsManager.Register(this.splitContainer, "MouseDown", new MouseEventHandler(this.splitContainer_MouseDown));
			this.eventsManager.Register(this.splitContainer, "SplitterMoved", new SplitterEventHandler(this.splitContainer_SplitterMoved));
			this.eventsManager.Register(this.splitContainer, "DoubleClick", new EventHandler(this.splitContainer_DoubleClick));
		}

		/// <summary>
		/// Plugs a new collapsable splitter to a split container.
		/// </summary>
		/// <param name="splitContainer">Split container to handle.</param>
		/// <param name="handlePanel1">Set true to handle the first panel.</param>
		/// <param name="canChangeOrientation">Set true to allow orientation change.</param>
		/// <param name="canClose">Set true to allow closing.</param>
		/// <param name="extendedToolTip">Tool tip used for the buttons.</param>
		/// <returns>Instance of the new splitter.</returns>
		public static CollapsableSplitter PlugToSplitContainer(SplitContainer splitContainer, bool handlePanel1, bool canChangeOrientation, bool canClose, ExtendedToolTip extendedToolTip)
		{
			// The constructor is private, so this method is the only way to create the bar. It
			// also attaches the bar to its panel, so Location is relative to that panel.
			CollapsableSplitter splitter = new CollapsableSplitter(splitContainer, handlePanel1, canChangeOrientation, canClose, extendedToolTip);

			if (handlePanel1)
				splitContainer.Panel1.Controls.Add(splitter);
			else
				splitContainer.Panel2.Controls.Add(splitter);

			return splitter;
		}
		#endregion

		#region layout
		/// <summary>
		/// Refreshes the position of the control and its buttons according to the orientation.
		/// </summary>
		private void refreshOrientation()
		{
			AnchorStyles anchor;

			if (this.isHorizontal)
			{
				this.buttonOrientation.ImageKey = "Horizontal";

				anchor = this.horizontalAnchor;
				this.Anchor = anchor;
				this.buttonClose.Anchor = anchor;
				this.buttonMaximize.Anchor = anchor;
				this.buttonOrientation.Anchor = anchor;

				// In horizontal mode the bar is originalWidth wide and originalHeight tall. In
				// vertical mode the two values are swapped.
				this.Size = new Size(this.originalWidth, this.originalHeight);

				if (this.handlePanel1)
					this.Location = new Point(this.splitContainer.Panel1.Width - this.originalWidth, this.splitContainer.Panel1.Height - this.originalHeight);
				else
					this.Location = new Point(this.splitContainer.Panel2.Width - this.originalWidth, 0);

				// Buttons are laid out right to left starting 23 px from the overlay's right edge,
				// and disabled buttons leave no gap. With all three shown, the positions are 43, 23
				// and 3.
				int left = this.originalWidth - 23;

				if (this.buttonClose.Enabled)
				{
					this.buttonClose.Location = new Point(left, 0);
					left -= cstButtonWidth;
				}

				if (this.buttonOrientation.Enabled)
				{
					this.buttonOrientation.Location = new Point(left, 0);
					left -= cstButtonWidth;
				}

				if (this.buttonMaximize.Enabled)
					this.buttonMaximize.Location = new Point(left, 0);
			}
			else
			{
				this.buttonOrientation.ImageKey = "Vertical";

				anchor = this.verticalAnchor;
				this.Anchor = anchor;
				this.buttonClose.Anchor = anchor;
				this.buttonMaximize.Anchor = anchor;
				this.buttonOrientation.Anchor = anchor;

				this.Size = new Size(this.originalHeight, this.originalWidth);

				if (this.handlePanel1)
					this.Location = new Point(this.splitContainer.Panel1.Width - this.originalHeight, 0);
				else
					this.Location = new Point(0, 0);

				// Vertical buttons stack downward from y = 3 in steps of 20, so all three land at
				// 3, 23 and 43. Disabled buttons leave no gap.
				int top = 3;

				if (this.buttonClose.Enabled)
				{
					this.buttonClose.Location = new Point(0, top);
					top += cstButtonWidth;
				}

				if (this.buttonOrientation.Enabled)
				{
					this.buttonOrientation.Location = new Point(0, top);
					top += cstButtonWidth;
				}

				if (this.buttonMaximize.Enabled)
					this.buttonMaximize.Location = new Point(0, top);
			}
		}

		/// <summary>
		/// Refreshes the image of the maximize button.
		/// </summary>
		private void refreshMaximize()
		{
			if (this.isMaximized)
			{
				// The image shows the action the button will take next. This depends on the
				// collapse state, the orientation and which panel is handled.
				if (this.isHorizontal)
					this.buttonMaximize.ImageKey = this.handlePanel1 ? "Maximize" : "Minimize";
				else
					this.buttonMaximize.ImageKey = this.handlePanel1 ? "Left" : "Right";

				// The flag is set before calling showControls, so a maximized bar appears at once
				// instead of waiting for a second call.
				this.readyToShow = true;
				this.showControls();
			}
			else
			{
				if (this.isHorizontal)
					this.buttonMaximize.ImageKey = this.handlePanel1 ? "Minimize" : "Maximize";
				else
					this.buttonMaximize.ImageKey = this.handlePanel1 ? "Right" : "Left";
			}
		}

		/// <summary>
		/// Gets a value indicating whether the handled panel is maximized.
		/// </summary>
		private bool isMaximized
		{
			get
			{
				// Here "maximized" means the opposite panel is collapsed, leaving the handled
				// panel to fill the container.
				if (this.handlePanel1)
					return this.splitContainer.Panel2Collapsed;
				else
					return this.splitContainer.Panel1Collapsed;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the split container is horizontal.
		/// </summary>
		private bool isHorizontal
		{
			get
			{
				return this.splitContainer.Orientation == Orientation.Horizontal;
			}
		}

		/// <summary>
		/// Gets the anchor to use in horizontal orientation.
		/// </summary>
		private AnchorStyles horizontalAnchor
		{
			get
			{
				// The anchors keep the bar pinned to the corner it was placed in when the panel is
				// resized.
				if (this.handlePanel1)
					return AnchorStyles.Bottom | AnchorStyles.Right;
				else
					return AnchorStyles.Top | AnchorStyles.Right;
			}
		}

		/// <summary>
		/// Gets the anchor to use in vertical orientation.
		/// </summary>
		private AnchorStyles verticalAnchor
		{
			get
			{
				if (this.handlePanel1)
					return AnchorStyles.Top | AnchorStyles.Right;
				else
					return AnchorStyles.Top | AnchorStyles.Left;
			}
		}

		/// <summary>
		/// Gets the screen bounds of the splitter bar.
		/// </summary>
		/// <returns>Bounds in screen coordinates.</returns>
		private Rectangle getBoundsToShowBar()
		{
			Rectangle panelBounds = this.handlePanel1
				? this.splitContainer.RectangleToScreen(this.splitContainer.Panel1.Bounds)
				: this.splitContainer.RectangleToScreen(this.splitContainer.Panel2.Bounds);
			int splitterWidth = this.splitContainer.SplitterWidth;

			if (this.isHorizontal)
				return new Rectangle(panelBounds.X, panelBounds.Y - (this.handlePanel1 ? 0 : splitterWidth), panelBounds.Width, splitterWidth);
			else
				return new Rectangle(panelBounds.X - (this.handlePanel1 ? 0 : splitterWidth), panelBounds.Y, splitterWidth, panelBounds.Height);
		}

		/// <summary>
		/// Gets the screen bounds where the mouse keeps the controls visible.
		/// </summary>
		/// <returns>Bounds in screen coordinates.</returns>
		private Rectangle getBoundsToStayHover()
		{
			Rectangle bounds;
			int splitterWidth = this.splitContainer.SplitterWidth;

			// The hover area is a band around the bar, extended by SplitterWidth on every side and
			// stretched across the whole panel. For example, with SplitterWidth 4, a panel width
			// of 400, Top 280 and Height 20, the band is (-4, 276, 408, 28) in panel coordinates.
			if (this.isHorizontal)
				bounds = new Rectangle(-splitterWidth, this.Top - splitterWidth, this.Parent.Width + 2 * splitterWidth, this.Height + 2 * splitterWidth);
			else
				bounds = new Rectangle(this.Left - splitterWidth, -splitterWidth, this.Width + 2 * splitterWidth, this.Parent.Height + 2 * splitterWidth);

			// Parent must be set here. The timer re-plugs the bar before it reaches this call.
			return this.Parent.RectangleToScreen(bounds);
		}

		/// <summary>
		/// Shows the controls.
		/// </summary>
		private void showControls()
		{
			// A first call while readyToShow is false only arms the flag, and a second call
			// actually shows the bar. The hover handler and refreshMaximize set the flag
			// themselves to skip the wait.
			if (!this.readyToShow)
			{
				this.readyToShow = true;
			}
			else
			{
				this.Show();
				this.BringToFront();
				// The layout is recomputed on show because the panel may have been resized while
				// the bar was hidden.
				this.refreshOrientation();
			}
		}

		/// <summary>
		/// Hides the controls.
		/// </summary>
		private void hideControls()
		{
			// Resetting the flag means a later timer-driven show needs two ticks.
			this.readyToShow = false;
			this.Hide();
		}
		#endregion

		#region event handlers
		private void splitContainer_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				// Pressing the mouse on the container, for instance to drag the splitter, hides
				// the bar.
				this.hideControls();
			}
			catch (Exception ex)
			{
				Log.CodeError(ex);
			}
		}

		private void splitContainer_MouseHover(object sender, EventArgs e)
		{
			try
			{
				this.readyToShow = true;
				this.showControls();
			}
			catch (Exception ex)
			{
				Log.CodeError(ex);
			}
		}

		private void splitContainer_DoubleClick(object sender, EventArgs e)
		{
			try
			{
				// A double-click behaves exactly like the maximize button.
				this.hideControls();

				if (this.handlePanel1)
					this.splitContainer.Panel2Collapsed = !this.splitContainer.Panel2Collapsed;
				else
					this.splitContainer.Panel1Collapsed = !this.splitContainer.Panel1Collapsed;

				// If the panel is now maximized, this shows the bar again right after the hide
				// above.
				this.refreshMaximize();

				if (this.Maximized != null)
					this.Maximized(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				Log.CodeError(ex);
			}
		}

		private void splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
		{
			try
			{
				this.hideControls();
			}
			catch (Exception ex)
			{
				Log.CodeError(ex);
			}
		}

		private void splitContainer_Disposed(object sender, EventArgs e)
		{
			try
			{
				// This call reaches the Dispose(bool) override below, so the bar's timer and event
				// registrations are released together with the container.
				base.Dispose();
			}
			catch (Exception ex)
			{
				Log.CodeError(ex);
			}
		}

		private void buttonClose_ItemClick(object sender, EventArgs e)
		{
			try
			{
				this.hideControls();

				// Close collapses the handled panel itself, whereas maximize collapses the other
				// panel.
				if (this.handlePanel1)
					this.splitContainer.Panel1Collapsed = true;
				else
					this.splitContainer.Panel2Collapsed = true;

				if (this.Closed != null)
					this.Closed(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				Log.CodeError(ex);
			}
		}

		private void buttonMaximize_ItemClick(object sender, EventArgs e)
		{
			try
			{
				this.hideControls();

				if (this.handlePanel1)
					this.splitContainer.Panel2Collapsed = !this.splitContainer.Panel2Collapsed;
				else
					this.splitContainer.Panel1Collapsed = !this.splitContainer.Panel1Collapsed;

				this.refreshMaximize();

				if (this.Maximized != null)
					this.Maximized(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				Log.CodeError(ex);
			}
		}

		private void buttonAlignment_ItemClick(object sender, EventArgs e)
		{
			try
			{
				this.hideControls();

				if (this.splitContainer.Orientation == Orientation.Horizontal)
					this.splitContainer.Orientation = Orientation.Vertical;
				else
					this.splitContainer.Orientation = Orientation.Horizontal;

				// Both refreshes are needed: the layout depends on the orientation, and so do the
				// maximize button's image keys.
				this.refreshOrientation();
				this.refreshMaximize();

				if (this.OrientationChanged != null)
					this.OrientationChanged(this, EventArgs.Empty);
			}
			catch (Exception ex)
			{
				Log.CodeError(ex);
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			try
			{
				// we plug the control again if it has been removed
				if (this.Parent == null)
				{
					// The bar is re-added only when the container is alive and has a window
					// handle. Otherwise the tick is skipped and retried a second later.
					if (this.splitContainer.IsDisposed || !this.splitContainer.IsHandleCreated)
						return;

					if (this.handlePanel1)
						this.splitContainer.Panel1.Controls.Add(this);
					else
						this.splitContainer.Panel2.Controls.Add(this);
				}

				bool mustShow = false;

				// A maximized bar is always kept shown. Otherwise the bar stays only if it is
				// already visible, no mouse button is held and the cursor is inside the hover
				// band, so the timer itself never shows a bar that is not maximized.
				if (this.isMaximized)
				{
					mustShow = true;
				}
				else if (Control.MouseButtons == MouseButtons.None && this.Visible)
				{
					Rectangle bounds = this.getBoundsToStayHover();
					mustShow = bounds.Contains(Control.MousePosition);
				}

				if (mustShow)
				{
					// Example: a maximized bar hidden by a mouse press has readyToShow false, so
					// the first tick only arms the flag and the second tick shows the bar.
					if (!this.Visible)
						this.showControls();
				}
				else
				{
					if (this.Visible)
						this.hideControls();
				}
			}
			catch (Exception ex)
			{
				Log.CodeError(ex);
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
				// isDisposed prevents the owned components from being disposed twice. The events
				// are still cleared on each disposing call.
				if (!this.isDisposed)
				{
					if (this.components != null)
						this.components.Dispose();

					this.eventsManager.Dispose();
					this.timer.Stop();
					this.timer.Dispose();
					this.imageList.Dispose();
				}

				this.Closed = null;
				this.Maximized = null;
				this.OrientationChanged = null;
				this.isDisposed = true;
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CollapsableSplitter));
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonOrientation = new System.Windows.Forms.Button();
			this.buttonMaximize = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// timer
			// 
			this.timer.Interval = 1000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "Horizontal");
			this.imageList.Images.SetKeyName(1, "Vertical");
			this.imageList.Images.SetKeyName(2, "Maximize");
			this.imageList.Images.SetKeyName(3, "Minimize");
			this.imageList.Images.SetKeyName(4, "Right");
			this.imageList.Images.SetKeyName(5, "Left");
			// 
			// buttonClose
			// 
			resources.ApplyResources(this.buttonClose, "buttonClose");
			this.buttonClose.FlatAppearance.BorderSize = 0;
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Tag = "";
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_ItemClick);
			// 
			// buttonOrientation
			// 
			resources.ApplyResources(this.buttonOrientation, "buttonOrientation");
			this.buttonOrientation.FlatAppearance.BorderSize = 0;
			this.buttonOrientation.ImageList = this.imageList;
			this.buttonOrientation.Name = "buttonOrientation";
			this.buttonOrientation.Tag = "";
			this.buttonOrientation.UseVisualStyleBackColor = true;
			this.buttonOrientation.Click += new System.EventHandler(this.buttonAlignment_ItemClick);
			// 
			// buttonMaximize
			// 
			resources.ApplyResources(this.buttonMaximize, "buttonMaximize");
			this.buttonMaximize.FlatAppearance.BorderSize = 0;
			this.buttonMaximize.ImageList = this.imageList;
			this.buttonMaximize.Name = "buttonMaximize";
			this.buttonMaximize.Tag = "";
			this.buttonMaximize.UseVisualStyleBackColor = true;
			this.buttonMaximize.Click += new System.EventHandler(this.buttonMaximize_ItemClick);
			// 
			// CollapsableSplitter
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.buttonMaximize);
			this.Controls.Add(this.buttonOrientation);
			this.Controls.Add(this.buttonClose);
			this.DoubleBuffered = true;
			this.Name = "CollapsableSplitter";
			this.ResumeLayout(false);
		}
		#endregion

		#region private properties
		/// <summary>
		/// This is both the spacing between buttons and the width removed for each hidden button.
		/// </summary>
		private const int cstButtonWidth = 20;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonOrientation;
		private System.Windows.Forms.Button buttonMaximize;

		private EventsManager eventsManager = new EventsManager();
		private SplitContainer splitContainer;
		private bool handlePanel1;
		/// <summary>
		/// The bar's horizontal size is 66 by 20, and these values are swapped for vertical layout.
		/// </summary>
		private int originalWidth = 66;
		private int originalHeight = 20;
		/// <summary>
		/// This flag arms the two-step show in showControls and is cleared by every hide.
		/// </summary>
		private bool readyToShow = false;
		private bool isDisposed = false;
		#endregion

		#region Events
		/// <summary>
		/// Closed, Maximized and OrientationChanged are raised only after the container's state has
		/// already been changed.
		/// </summary>
		public event EventHandler Closed;

		public event EventHandler Maximized;

		public event EventHandler OrientationChanged;
		#endregion
	}
}
