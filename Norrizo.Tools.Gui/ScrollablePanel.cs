/*
 * A user control hosts one content control inside an inner container panel and scrolls it
 * vertically by setting its top to the negative of a VScrollBar value, with an optional trackbar
 * strip above the container. Init installs the content and hooks its MouseWheel and SizeChanged
 * events through an EventsManager. PerformScrollBarLayout and RefreshScrollBarProperties keep the
 * bar's visibility, range and page size in step with the content and control heights, while
 * refreshContainerBounds lays out the container around padding, the reserved bar width and the
 * trackbar strip. ScrollTo brings a band given in screen coordinates into view. A wheel over the
 * content moves focus to the bar after remembering the focused leaf control, and non-navigation
 * keys on the bar hand focus back. The trackbar value is kept between 20 and 80, and changes are
 * announced through TrackBarScrolled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    public class ScrollablePanel : System.Windows.Forms.UserControl
    {

        #region Constructors & Destructor

        #region ScrollablePanel

        public ScrollablePanel()
        {
            // Child controls must exist before refreshContainerBounds lays them out, and
            // eventsManager must exist before Init registers handlers.
            InitializeComponent();
            eventsManager = new EventsManager();
            refreshContainerBounds();
        }

        #endregion

        #region Dispose

        ~ScrollablePanel()
        {
            // The finalizer path passes false, so only the base cleanup runs and managed members
            // are left alone.
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                // Releases the registrations made in Init.
                eventsManager.Dispose();
                if (components != null) { components.Dispose(); }
            }
            base.Dispose(disposing);
        }

        #endregion

        #endregion

        #region Components management

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
			this.scrollBar = new System.Windows.Forms.VScrollBar();
			this.containerPanel = new System.Windows.Forms.Panel();
			this.trackBar = new System.Windows.Forms.TrackBar();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.trackBar)).BeginInit();
			this.SuspendLayout();
			// 
			// scrollBar
			// 
			this.scrollBar.Dock = System.Windows.Forms.DockStyle.Right;
			this.scrollBar.Location = new System.Drawing.Point(227, 0);
			this.scrollBar.Name = "scrollBar";
			this.scrollBar.Size = new System.Drawing.Size(17, 185);
			this.scrollBar.TabIndex = 0;
			this.scrollBar.Visible = false;
			this.scrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.scrollBar_Scroll);
			this.scrollBar.KeyDown += new System.Windows.Forms.KeyEventHandler(this.scrollBar_KeyDown);
			// 
			// containerPanel
			// 
			this.containerPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.containerPanel.BackColor = System.Drawing.SystemColors.ControlLight;
			this.containerPanel.Location = new System.Drawing.Point(3, 9);
			this.containerPanel.Name = "containerPanel";
			this.containerPanel.Size = new System.Drawing.Size(221, 173);
			this.containerPanel.TabIndex = 1;
			// 
			// trackBar
			// 
			this.trackBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.trackBar.BackColor = System.Drawing.SystemColors.ControlLight;
			this.trackBar.Cursor = System.Windows.Forms.Cursors.SizeWE;
			this.trackBar.LargeChange = 10;
			this.trackBar.Location = new System.Drawing.Point(3, -15);
			this.trackBar.Maximum = 100;
			this.trackBar.Name = "trackBar";
			this.trackBar.Size = new System.Drawing.Size(221, 45);
			this.trackBar.TabIndex = 2;
			this.trackBar.TabStop = false;
			this.trackBar.TickFrequency = 100;
			this.trackBar.Value = 50;
			this.trackBar.Visible = false;
			this.trackBar.Scroll += new System.EventHandler(this.trackBar_Scroll);
			this.trackBar.Resize += new System.EventHandler(this.trackBar_Resize);
			this.trackBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBar_MouseUp);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Location = new System.Drawing.Point(189, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(55, 30);
			this.panel1.TabIndex = 3;
			// 
			// panel2
			// 
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(45, 30);
			this.panel2.TabIndex = 4;
			// 
			// ScrollablePanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLight;
			this.Controls.Add(this.containerPanel);
			this.Controls.Add(this.scrollBar);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.trackBar);
			this.Name = "ScrollablePanel";
			this.Size = new System.Drawing.Size(244, 185);
			((System.ComponentModel.ISupportInitialize)(this.trackBar)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
        #region Inner components & Variables

        /// <summary>
        /// Pixels reserved for the visible trackbar strip; this value also pads the scroll maximum,
        /// divides the page into small steps and trims the bottom of the ScrollTo viewport.
        /// </summary>
        private const int cstTrackBarDisplayedHeight = 10;
        private System.Windows.Forms.VScrollBar scrollBar;
        private System.Windows.Forms.Panel containerPanel;
        private System.Windows.Forms.TrackBar trackBar;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// The leaf control that had focus before the bar took it, restored by
        /// RestoreLastActiveControl.
        /// </summary>
        private System.Windows.Forms.Control lastActiveControl = null;
        /// <summary>
        /// The single hosted control; it stays null until Init, and most methods return early or
        /// assume Init was called.
        /// </summary>
        private System.Windows.Forms.Control contentPanel = null;
        private bool useTrackBar = false;
        private bool scrollable = true;
        private EventsManager eventsManager;
        /// <summary>
        /// Follows the scrollable flag rather than scrollBar.Visible: it is true whenever scrolling
        /// is enabled and bar width is reserved, even while the bar is hidden because the content
        /// fits.
        /// </summary>
        private bool scrollBarVisible = false;

        #endregion	
        #region Events

        #region ScrollBarVisibleChanged

        /// <summary>
        /// Raised by PerformScrollBarLayout after scrollBarVisible changes and the container has
        /// been resized.
        /// </summary>
        public event System.EventHandler ScrollBarVisibleChanged;

        #endregion

        #region PanelScrolled

        /// <summary>
        /// Raised after the content has moved, with the bar's own scroll arguments.
        /// </summary>
        public event System.Windows.Forms.ScrollEventHandler PanelScrolled;

        #endregion

        #region TrackBarScrolled

        public event System.EventHandler TrackBarScrolled;

        #endregion

        #endregion

        #region Properties

        #region UseTrackBar

        public bool UseTrackBar
        {
            get { return useTrackBar; }
            set
            {
                // Only toggles visibility; the container offset and the scroll maximum pick up
                // useTrackBar the next time they are recomputed.
                if (value == useTrackBar) { return; }
                useTrackBar = value;
                trackBar.Visible = value;
            }
        }

        #endregion

        #region ScrollBarVisible

        public bool ScrollBarVisible
        {
            get { return scrollBarVisible; }
        }

        #endregion

        #endregion

        #region Methods

        #region Content management

        #region Methods

        public void Init(Control contentPanel)
        {

            // Removing the previous content does not dispose it, and its handlers are unregistered
            // so it stops driving this panel.
            containerPanel.Controls.Clear();
            if (this.contentPanel != null)
            {
                eventsManager.Unregister(this.contentPanel, "MouseWheel");
                eventsManager.Unregister(this.contentPanel, "SizeChanged");
            }

            this.contentPanel = contentPanel;
            // Anchored to top, left and right, so the content follows the container's width but
            // keeps its own height, which is what the scroll range is built from.
            this.contentPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Width = containerPanel.Width;
            // Registered by event name so a later Init can unregister them by the same names.
            eventsManager.Register(this.contentPanel, "MouseWheel", new System.Windows.Forms.MouseEventHandler(contentPanel_MouseWheel));
            eventsManager.Register(this.contentPanel, "SizeChanged", new EventHandler(contentPanel_SizeChanged));
            containerPanel.Controls.Add(this.contentPanel);
            refreshContainerBounds();
        }

        #endregion

        #region Scrollable

        public bool Scrollable
        {

            get { return scrollable; }
            set
            {
                if (value == scrollable) { return; }
                scrollable = value;
                // Re-evaluates the bar and the reserved width for the new setting.
                PerformScrollBarLayout();
            }
        }

        public void PerformScrollBarLayout()
        {

            // Nothing to lay out before Init.
            if (contentPanel == null) { return; }

            // The bar is shown only when scrolling is enabled and the content is taller than the
            // container.
            scrollBar.Visible = scrollable && contentPanel.Height > containerPanel.Height;
            // Turning scrolling off also resets the scroll, so the content top lines up with the
            // container top again.
            if (!scrollable) { scrollBar.Value = 0; contentPanel.Location = new System.Drawing.Point(contentPanel.Left, 0); }

            // For example, enabling scrolling with short content sets scrollBarVisible and narrows
            // the container by the bar width, even though the bar itself stays hidden.
            if (scrollable != scrollBarVisible)
            {
                scrollBarVisible = scrollable;
                // Container width depends on scrollBarVisible, so bounds are recomputed before
                // listeners are told.
                refreshContainerBounds();
                if (ScrollBarVisibleChanged != null) { ScrollBarVisibleChanged(this, EventArgs.Empty); }
            }

        }

        #endregion

        #region ScrollTo

        /// <summary>
        /// top and bottom are screen coordinates, compared against PointToScreen values of this
        /// control.
        /// </summary>
        public void ScrollTo(int top, int bottom)
        {

            // Focus is remembered even when the method returns early below.
            rememberCurrentActiveControl();
            if (!scrollBar.Visible || this.Height == 0 || this.IsDisposed) { return; } // scrollbar not visible or control not displayed anymore

            int intDeltaHeight = 0;
            top -= 5;
            // The viewport runs from 5 pixels below this control's screen top to the trackbar
            // strip height above its bottom; for a control at screen y 100 with height 200 that is
            // 105 to 290, so intMaxHeight is 185.
            int intContentTop = this.PointToScreen(new System.Drawing.Point(0, 0)).Y + 5;
            int intContentBottom = this.PointToScreen(new System.Drawing.Point(0, this.Height)).Y - cstTrackBarDisplayedHeight;
            int intSelectionHeight = bottom - top;
            int intMaxHeight = intContentBottom - intContentTop;
            if (top < intContentTop)
            {
                // A band that spans past both edges already fills the view, so nothing scrolls.
                if (bottom > intContentBottom) { return; }
                if (intSelectionHeight <= intMaxHeight)
                {
                    // Aligns the band's top with the viewport top; with the numbers above, a band
                    // from 80 to 120 becomes 75 after the 5-pixel margin, giving a delta of 75 -
                    // 105 = -30, so the value drops by 30 and the content moves down 30.
                    intDeltaHeight = top - intContentTop;
                }
                else
                {
                    // A band taller than the viewport that starts above it is aligned on its
                    // bottom edge instead.
                    intDeltaHeight = bottom - intContentBottom;
                }
            }
            else /*top >= intContentTop*/
            {
                if (bottom <= intContentBottom) { return; }
                if (intSelectionHeight <= intMaxHeight)
                {
                    // A band below the view that fits is scrolled until its bottom meets the
                    // viewport bottom.
                    intDeltaHeight = bottom - intContentBottom;
                }
                else
                {
                    // A band that is too tall is scrolled so its top lands 20 pixels below the
                    // viewport top.
                    intDeltaHeight = top - intContentTop - 20;
                }
            }

            // A positive delta raises the value, which moves the content up.
            int intValue = scrollBar.Value + intDeltaHeight;
            // Clamped to [Minimum, Maximum - LargeChange], the largest value a scroll bar can
            // reach by user action; a page longer than the content leaves Minimum.
            if (intValue > scrollBar.Maximum - scrollBar.LargeChange)
            {
                scrollBar.Value = Math.Max(scrollBar.Minimum, scrollBar.Maximum - scrollBar.LargeChange);
            }
            else
            {
                if (intValue < scrollBar.Minimum)
                {
                    scrollBar.Value = scrollBar.Minimum;
                }
                else
                {
                    scrollBar.Value = intValue;
                }
            }

            // Applies the new value to the content position.
            refreshContentLocationFromScrollBar();
        }

        #endregion

        #endregion

        #region ScrollBar

        private int computeScrollBarMaximum()
        {
            // For example, content 500 high with 3-pixel top and bottom margins, no padding and
            // the trackbar shown gives 500 + 6 + 0 + 10 = 516.
            int result = contentPanel.Height + contentPanel.Margin.Vertical + Padding.Vertical;
            if (useTrackBar) { result += cstTrackBarDisplayedHeight; }
            return result;
        }

        public void RefreshScrollBarProperties()
        {
            // Nothing changes while scrolling is disabled.
            if (scrollBarVisible)
            {
                scrollBar.Minimum = 0;
                scrollBar.Maximum = computeScrollBarMaximum();
                // The page size is this control's height.
                scrollBar.LargeChange = Height;
                // An arrow step is about a tenth of a page; for example, a height of 185 gives 1 +
                // 18 = 19.
                scrollBar.SmallChange = 1 + scrollBar.LargeChange / cstTrackBarDisplayedHeight;
                int intMaxValue = Math.Max(0, scrollBar.Maximum - scrollBar.LargeChange);
                // After a resize or content change the value is pulled back into the reachable
                // range; for example, a Maximum of 516 with a LargeChange of 185 caps it at 331.
                if (scrollBar.Value > intMaxValue) { scrollBar.Value = intMaxValue; }
                refreshContentLocationFromScrollBar();
            }
        }

        private void refreshScrollBarValue()
        {
            int intMax = computeScrollBarMaximum();
            bool bolMustScrollBackToDisplayButtons = contentPanel.Bottom < Height;
            if (bolMustScrollBackToDisplayButtons)
            {
                contentPanel.Location = new System.Drawing.Point(contentPanel.Left, Height - intMax);
            }
            scrollBar.Show();
            RefreshScrollBarProperties();
            int intValue;
            if (bolMustScrollBackToDisplayButtons)
            {
                intValue = scrollBar.Maximum - scrollBar.LargeChange;
            }
            else
            {
                intValue = -contentPanel.Bottom;
            }

            scrollBar.Value = Math.Max(scrollBar.Minimum, intValue);
        }

        private void refreshContainerBounds()
        {
            // The bar's left margin takes the right padding, and that margin is counted when the
            // container width is reduced for the bar.
            scrollBar.Margin = new Padding(Padding.Right, 0, 0, 0);
            int intTop = Padding.Top;
            // The container starts below the trackbar strip when the trackbar is used.
            if (useTrackBar) { intTop += cstTrackBarDisplayedHeight; }
            containerPanel.Location = new System.Drawing.Point(Padding.Left, intTop);
            int intWidth = Width - Padding.Horizontal;
            // For example, a width of 244 with no padding and a 17-pixel bar leaves 227.
            if (scrollBarVisible) { intWidth -= scrollBar.Width + scrollBar.Margin.Horizontal; }
            containerPanel.Width = intWidth;
            trackBar.Width = intWidth - trackBar.Margin.Horizontal;
            containerPanel.Height = Height - Padding.Vertical;
        }

        /// <summary>
        ///  Synchronize the selection point with the scrollbar position
        /// </summary>
        private void refreshContentLocationFromScrollBar()
        {
            // A value of 40 puts the content top 40 pixels above the container top, hiding its
            // first 40 pixels.
            contentPanel.Location = new System.Drawing.Point(contentPanel.Left, -scrollBar.Value);
        }

        

        public int GetContentHeight()
        {
            // This is the full height of the hosted control, including the part scrolled out of
            // view.
            return contentPanel.Height;
        }

        #endregion

        #region LastActiveControl

        public void RestoreLastActiveControl()
        {
            // Falls back to focusing the panel itself when nothing was remembered or the
            // remembered control is gone.
            if (lastActiveControl == null || lastActiveControl.IsDisposed)
            {
                Focus();
            }
            else
            {
                lastActiveControl.Focus();
            }
        }

        private void rememberCurrentActiveControl()
        {
            lastActiveControl = null;
            Control ctrl = this;
            // Follows ActiveControl through nested container controls down to one with no
            // children; if the chain ends in null, or in a non-container control that has children
            // such as a Panel, nothing is remembered.
            while (ctrl is ContainerControl)
            {
                ctrl = ((ContainerControl)ctrl).ActiveControl;
                if (ctrl == null) { return; }
                if (ctrl.Controls.Count == 0)
                {
                    lastActiveControl = ctrl;
                    return;
                }
            }
        }

        #endregion

        #region TrackBar

        public int MedianLinePosition
        {
            // A pixel position derived from the trackbar's width and value; for example, a width
            // of 221 and a value of 50 give 195 * 50 / 100 - 19 = 78.
            get { return (trackBar.Width - 26) * trackBar.Value / 100 - 19; }
        }

        public int TrackBarValue
        {
            get { return trackBar.Value; }
            // Values set from code are clamped the same way as drags but raise no
            // TrackBarScrolled.
            set { trackBar.Value = normalizeTrackBarValue(value); }
        }

        #region Event call

        private void onTrackBarScrolled()
        {
            if (TrackBarScrolled != null) { TrackBarScrolled(this, EventArgs.Empty); }
        }
        #endregion

        #region trackBar_Scroll

        private void trackBar_Scroll(object sender, System.EventArgs e)
        {
            try
            {
                int intValue = normalizeTrackBarValue(trackBar.Value);
                // A drag past the limits snaps back; for example, dragging to 95 leaves 80.
                if (trackBar.Value != intValue) { trackBar.Value = intValue; }
                // While a mouse button is held no event is raised, so a drag reports once, through
                // trackBar_MouseUp; keyboard changes report immediately.
                if (Control.MouseButtons == MouseButtons.None) { onTrackBarScrolled(); }
            }
            catch (System.Exception ex)
            {
                SimpleMessageForm.Show(FindForm(), ex);
            }
        }

        private int normalizeTrackBarValue(int value)
        {
            // Any value outside the range is clamped to the nearest bound: 5 becomes 20 and 95
            // becomes 80.
            if (value < 20) { return 20; }
            if (value > 80) { return 80; }
            return value;
        }

        #endregion

        #region trackBar_Resize

        private void trackBar_Resize(object sender, System.EventArgs e)
        {
            try
            {
                // MedianLinePosition depends on the trackbar width, so a resize is reported like a
                // scroll.
                onTrackBarScrolled();
            }
            catch (System.Exception ex)
            {
                SimpleMessageForm.Show(FindForm(), ex);
            }
        }
        #endregion

        #region trackBar_MouseUp

        private void trackBar_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            try
            {
                onTrackBarScrolled();
            }
            catch (System.Exception ex)
            {
                SimpleMessageForm.Show(FindForm(), ex);
            }
        }

        #endregion

        #endregion

        #region Events of UserControl

        #region OnBackColorChanged & OnPaddingChanged

        protected override void OnBackColorChanged(System.EventArgs e)
        {
            base.OnBackColorChanged(e);
            // The container and trackbar follow the control's background; the hosted content keeps
            // its own.
            containerPanel.BackColor = BackColor;
            trackBar.BackColor = BackColor;
        }

        protected override void OnPaddingChanged(System.EventArgs e)
        {
            base.OnPaddingChanged(e);
            // Padding feeds the container position and size.
            refreshContainerBounds();
        }
        #endregion

        #region scrollBar_Scroll

        private void scrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            try
            {
                // The content is moved before PanelScrolled is raised, so listeners see the new
                // position.
                refreshContentLocationFromScrollBar();
                if (PanelScrolled != null) { PanelScrolled(this, e); }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this.FindForm(), "An error occured on scroll event", ex.ToString());
            }
        }
        #endregion

        #region contentPanel_MouseWheel

        private void contentPanel_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            /* 
             * here we use the panel wheel event to bubble it to the scroll bar which will handle it.
             * without that, the panel will scroll accordingly to its inner content. 
             */
            try
            {
                // Only acts when scroll width is reserved and the bar is not already focused; the
                // focused control is remembered first so a key press can hand focus back.
                if (scrollBarVisible && !scrollBar.Focused)
                {
                    rememberCurrentActiveControl();
                    scrollBar.Focus();
                }
            }
            catch (System.Exception ex)
            {
                SimpleMessageForm.Show(FindForm(), "An error occured on mouse wheel event", ex);
            }
        }

        private void contentPanel_SizeChanged(object sender, EventArgs e)
        {
            if (trackBar.Width != contentPanel.Width)
            {
                // The trackbar width follows the content width, and listeners are told because
                // MedianLinePosition depends on it.
                trackBar.Width = contentPanel.Width;
                onTrackBarScrolled();
            }
        }

        #endregion

        #region scrollBar_Key*

        private void scrollBar_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Arrow keys, Tab, Page Down (Next) and Page Up (Prior) keep focus on the bar for
                // scrolling; any other key returns focus to the remembered control.
                if (e.KeyCode != Keys.Down && e.KeyCode != Keys.Up && e.KeyCode != Keys.Tab && e.KeyCode != Keys.Next && e.KeyCode != Keys.Prior)
                {
                    RestoreLastActiveControl();
                }
            }
            catch (System.Exception ex)
            {
                SimpleMessageForm.Show(FindForm(), "An error occured on key down event", ex);
            }
        }
        #endregion

        #endregion

        #region ToString

        public override string ToString()
        {
            // Before Init there is no content to name.
            if (contentPanel == null) { return "Empty ScrollablePanel"; }
            return "ScrollablePanel for " + contentPanel.ToString();
        }

        #endregion

        #endregion
    }
}
