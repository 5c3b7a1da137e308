/*
 * Shows an image in a borderless popup near the mouse pointer, shrunk to fit the screen under the
 * pointer, with one popup kept in a static field. ShowImage disposes any current popup, or only
 * closes it when asked for the same image again, then builds a new one at opacity 0 and calls
 * init. After a 500 ms delay the popup appears only if its owner form is still active, then fades
 * in on 40 ms ticks; losing focus starts a 40 ms fade-out that ends by disposing the form.
 */
namespace Norrizo.Tools.Gui
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using Norrizo.Tools.Common;

	public class SimpleImageViewer : FormWithShadow
	{
		#region Initialisation
		private System.Windows.Forms.PictureBox pictureBox;

		private Timer initTimer		= null;
		private Timer closeTimer	= null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private SimpleImageViewer(Image imageToShow)
			: base(null)
		{
			InitializeComponent();

			pictureBox.BorderStyle = BorderStyle.FixedSingle;
			this.BackColor = Color.White;

			if (imageToShow != null)
			{
				int width = imageToShow.Width;
				int height = imageToShow.Height;

				Rectangle screenArea = Screen.FromPoint(Control.MousePosition).Bounds;

				// Each axis is scaled in turn, keeping the aspect ratio: a 3000x1000 image on a
				// 1920x1080 screen becomes 1920x640, and the height check then leaves it alone.
				if (width > screenArea.Width)
				{
					height = height * screenArea.Width/width;
					width = screenArea.Width;
				}

				if (height > screenArea.Height)
				{
					width = width * screenArea.Height/height;
					height = screenArea.Height;
				}

				this.MaximumSize = new Size(width, height);
				this.Size = this.MaximumSize;

				pictureBox.BackgroundImageLayout = ImageLayout.Zoom;
				pictureBox.BackgroundImage = imageToShow;
			}
		}

		private void init(IWin32Window owner)
		{
			int x = DrawingTools.NormalizeLeftBound(Control.MousePosition.X-5, this);
			int y = DrawingTools.NormalizeTopBound(Control.MousePosition.Y-5, this);
			this.Location = new Point(x, y);

			// owner must be a Control or this cast throws; the popup is owned by its containing
			// form.
			this.Owner = ((Control)owner).FindForm();

			startInitTimer();
		}

		/// <summary>
		/// Start the initializing timer to display this tooltip smoothly.
		/// </summary>
		private void startInitTimer()
		{
			disposeInitTimer();

			initTimer = new Timer();
			initTimer.Interval = 500;
			initTimer.Tick += new EventHandler(initTimer_Tick);
			initTimer.Start();
		}

		/// <summary>
		/// Bring this form on top, and display it during a defined period.
		/// When <b>initTimer</b> is <i>null</i>, this method does nothing.
		/// </summary>
		private void initTimer_Tick(object sender, EventArgs e)
		{
			lock(this)
			{
				if (this.IsDisposed) return;

				// An interval above 40 marks the first, delayed tick: the popup is shown only if
				// its owner is still the active form, otherwise it is discarded.
				if (initTimer.Interval > 40)
				{
					if (this.Owner == Form.ActiveForm)
					{
						Show(Owner);
						initTimer.Interval = 40;
						Activate();
					}
					else
					{
						this.Dispose();
					}
				}
				else if (initTimer != null && this.Opacity < 1.0)
				{
					// Fade-in from 0 goes 0.1, 0.21, 0.331 and on until 1.0, after which the next
					// tick releases the timer.
					this.Opacity = Math.Min(1.0, this.Opacity*1.1+0.1);
				}
				else
				{
					disposeInitTimer();
				}
			}
		}

		/// <summary>
		/// Dispose the Timer I use for my tooltip.
		/// </summary>
		private void disposeInitTimer()
		{
			lock(this)
			{
				if (initTimer != null)
				{
					initTimer.Dispose();
					initTimer = null;
				}
			}
		}

		/// <summary>
		/// Start the closing timer to hide this tooltip smoothly. The closing
		/// method will undo its changes gently.
		/// </summary>
		private void startClosing()
		{
			disposeInitTimer();
			Opacity = 1.0;

			disposeCloseTimer();
			closeTimer = new Timer();
			closeTimer.Interval = 40;
			closeTimer.Tick += new EventHandler(closeTimer_Tick);
			closeTimer.Start();
		}

		private void endClosing()
		{
			disposeCloseTimer();
			startInitTimer();
		}
		private void closeTimer_Tick(object sender, EventArgs e)
		{
			lock(this)
			{
				if (closeTimer != null && Opacity > 0.0)
				{
					// From full opacity the fade-out runs 0.9, 0.7, 0.3, then clamps to 0; the
					// following tick disposes the form.
					Opacity = Math.Max(0.0, Opacity*2.0-1.1);
				}
				else
				{
					this.Dispose();
				}
			}
		}

		/// <summary>
		/// Dispose the Timer I use for my tooltip.
		/// </summary>
		private void disposeCloseTimer()
		{
			lock(this)
			{
				if (closeTimer != null)
				{
					closeTimer.Dispose();
					closeTimer = null;
				}
			}
		}
		#endregion

		#region Public interface
		private static SimpleImageViewer singleton = null;

		public static SimpleImageViewer ShowImage(Image imageToShow, IWin32Window owner)
		{
			if (singleton != null)
			{
				// toggle is true when the live popup already shows this same Image instance; it is
				// then closed and null returned with no new popup.
				Boolean toggle = (!singleton.IsDisposed && singleton.pictureBox.BackgroundImage == imageToShow);
				singleton.Dispose();
				singleton = null;

				if (toggle)
				{
					return null;
				}
			}

			if (imageToShow != null)
			{
				singleton = new SimpleImageViewer(imageToShow);
				singleton.Opacity = 0.0;
				singleton.init(owner);
			}

			return singleton;
		}
		#endregion

		~SimpleImageViewer()
		{
			Dispose(false);
		}

		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				disposeInitTimer();
				disposeCloseTimer();

				// Focus goes back to the owner only when this popup was the active form and the
				// call runs on its UI thread.
				if (this == Form.ActiveForm && !this.InvokeRequired && this.Owner != null)
				{
					// Makes this form as Z-top
					this.Owner.Activate();
				}
			}
			base.Dispose(disposing);
		}

		private void pictureBox_Click(object sender, EventArgs e)
		{
		}

		protected override void OnDeactivate(EventArgs e)
		{
			try
			{
				// Losing focus starts the fade-out; exceptions are logged, not thrown.
				startClosing();
			}
			catch (Exception exp)
			{
				Log.CodeError(exp);
			}
			
			base.OnDeactivate (e);
		}

		#region Code généré par le Concepteur Windows Form

		private void InitializeComponent()
		{
			this.pictureBox = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Size = new System.Drawing.Size(292, 266);
			this.pictureBox.TabIndex = 0;
			this.pictureBox.TabStop = false;
			this.pictureBox.Click += new System.EventHandler(this.pictureBox_Click);
			// 
			// SimpleImageViewer
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Controls.Add(this.pictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SimpleImageViewer";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "SimpleImageViewer";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
