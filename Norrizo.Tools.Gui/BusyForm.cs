/*
 * Shows a small "busy" notice with an image and a title, centered over a form that is frozen
 * during a task, and gives that form the wait cursor. A static field tracks the notice on screen,
 * and loading a new notice closes the previous one. The constructor shows and paints the notice
 * right away. The notice follows the frozen form when it moves and can be thrown around inside it.
 * On close it logs the title and the elapsed time at the chosen level. Disposing it closes it,
 * gives the frozen form the default cursor back and unhooks its handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Norrizo.Tools.Common;
using LogTools = Norrizo.Tools.Common.LogTools;

namespace Norrizo.Tools.Gui {
	public class BusyForm : System.Windows.Forms.Form {
		private System.Windows.Forms.Label label;
		private System.Windows.Forms.PictureBox pictureBox;

		/// <summary>
		/// Uses the Clock image and the AdminInfo log level.
		/// </summary>
		public BusyForm(Form frozenForm, string title) : this(frozenForm, title, null, LogTools.LogLevel.AdminInfo) {
		}

		public BusyForm(Form frozenForm, string title, Image image) : this(frozenForm, title, image, LogTools.LogLevel.AdminInfo) {
		}


		/// <summary>
		/// Taken before Show, which can make this notice the active form.
		/// </summary>
		private bool bringToFrontOnLoad = false;
		/// <summary>
		/// Close on a shown modeless form disposes it, which would enter Dispose again; this flag
		/// stops that loop.
		/// </summary>
		private bool isDisposed = false;

		/// <summary>
		/// Shared by every instance, so only one notice is tracked at a time.
		/// </summary>
		private static BusyForm busyFormDisplayed = null;

		private Form frozenForm;
		private DateTime startingDate;
		private string title;
		private LogTools.LogLevel logLevel;

		private System.ComponentModel.IContainer components = null;

		public BusyForm(Form frozenForm, string title, Image image, LogTools.LogLevel logLevel) {
			InitializeComponent();

			this.frozenForm = frozenForm;
			this.Owner = this.frozenForm;
			this.bringToFrontOnLoad = (frozenForm == Form.ActiveForm);
			this.logLevel = logLevel;
			if (image != null) {
				pictureBox.Image = image;
			} else {
				pictureBox.Image = Gui.Properties.Resources.Clock;
			}
			this.title = title;
			this.label.Text = title;
			// The width is the larger of the label's right edge plus margin and 8 pixels, and the
			// caption text's width plus both borders.
			this.Width = Math.Max(this.label.Right + this.label.Margin.Right + 8, TextRenderer.MeasureText(this.Text, System.Drawing.SystemFonts.CaptionFont).Width + SystemInformation.BorderSize.Width * 2);

			if (this.frozenForm != null) {
				this.frozenForm.Move += new System.EventHandler(frozenForm_Move);
			} else {
				Log.CodeError("Form given to BusyForm should not be null !");
			}

			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(BusyForm_FormClosed);

			if (this.frozenForm != null) {
				if (this.frozenForm.WindowState == FormWindowState.Minimized) {
					this.WindowState = FormWindowState.Minimized;
				} else {
					this.WindowState = FormWindowState.Normal;
				}
				this.frozenForm.Cursor = Cursors.WaitCursor;
			}
			DrawingTools.CenterForm(this, this.frozenForm);
			// The manager is not stored; its event registrations on this form keep it working
			// until the form closes or is disposed.
			new BouncesOnFormManager(this, frozenForm);
			// Invalidate followed by Update paints the notice at once, so it shows even if the
			// caller then blocks the UI thread.
			this.Show(this.frozenForm);
			this.Invalidate();
			this.Update();
		}

		private void frozenForm_Move(object sender, EventArgs e) {
			try {
				DrawingTools.CenterForm(this, frozenForm);
			} catch (Exception ex) {
				SimpleMessageForm.Show(this, ex);
			}
		}

		protected override void OnLoad(EventArgs e) {
			try {
				// Opening a second notice closes the previous one first, which gives its frozen form
				// the default cursor back, so this one's frozen form gets the wait cursor again.
				if (BusyForm.busyFormDisplayed != null) {
					BusyForm.busyFormDisplayed.Close();
					if (this.frozenForm != null) {
						this.frozenForm.Cursor = Cursors.WaitCursor;
					}
				}
				BusyForm.busyFormDisplayed = this;
				if (bringToFrontOnLoad && frozenForm != null) {
					this.frozenForm.Activate();
					this.frozenForm.BringToFront();
				}
				this.Refresh();
				// The elapsed time that gets logged is counted from this point.
				this.startingDate = DateTime.Now;
				base.OnLoad(e);
			} catch (Exception ex) {
				SimpleMessageForm.Show(this, ex);
			}
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
			try {
				// If the notice holds activation, clearing the owner and activating the frozen
				// form gives the focus back to that form.
				if (this.frozenForm != null && Form.ActiveForm == this) {
					this.Owner = null;
					this.frozenForm.Activate();
					this.frozenForm.BringToFront();
					this.frozenForm.Refresh();
				}
				base.OnClosing(e);
			} catch (Exception ex) {
				SimpleMessageForm.Show(this, ex);
			}
		}

		protected override void OnClosed(EventArgs e) {
			try {
				// When OnLoad closes an older notice, this runs for that notice before the new one
				// stores itself, so the new reference survives.
				BusyForm.busyFormDisplayed = null;
				base.OnClosed(e);
			} catch (Exception ex) {
				SimpleMessageForm.Show(this, ex);
			}
		}

		private void BusyForm_FormClosed(object sender, FormClosedEventArgs e) {
			try {
				string message = String.Format(Gui.Properties.Resources.BusyTaskDone, this.title, DateTimeTools.TimeSpanFormat(DateTime.Now - this.startingDate));
				// Any other log level writes nothing.
				switch (logLevel) {
					case LogTools.LogLevel.AdminInfo:
						Log.AdminInfo(message);
						break;

					case LogTools.LogLevel.Warning:
						Log.Warning(message);
						break;

					case LogTools.LogLevel.CodeError:
						Log.CodeError(message);
						break;

					case LogTools.LogLevel.DsetaError:
						Log.DsetaError(message);
						break;

					case LogTools.LogLevel.CodeDebug:
						Log.CodeDebug(message);
						break;

					case LogTools.LogLevel.DsetaDebug:
						Log.DsetaDebug(message);
						break;
				}
			} catch (Exception ex) {
				SimpleMessageForm.Show(this, ex);
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && !this.isDisposed) {
				this.isDisposed = true;
				this.Close();
				if (components != null) {
					components.Dispose();
				}
				if (frozenForm != null) {
					// Restores the cursor that the constructor and OnLoad set, and stops following
					// the frozen form's moves.
					frozenForm.Cursor = Cursors.Default;
					frozenForm.Move -= new System.EventHandler(frozenForm_Move);
					frozenForm = null;
				}
				this.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(this.BusyForm_FormClosed);
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BusyForm));
			this.label = new System.Windows.Forms.Label();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.AccessibleDescription = null;
			this.label.AccessibleName = null;
			resources.ApplyResources(this.label, "label");
			this.label.Font = null;
			this.label.ForeColor = System.Drawing.SystemColors.WindowText;
			this.label.Name = "label";
			// 
			// pictureBox
			// 
			this.pictureBox.AccessibleDescription = null;
			this.pictureBox.AccessibleName = null;
			resources.ApplyResources(this.pictureBox, "pictureBox");
			this.pictureBox.BackgroundImage = null;
			this.pictureBox.Font = null;
			this.pictureBox.ImageLocation = null;
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.TabStop = false;
			// 
			// $this
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImage = null;
			this.ControlBox = false;
			this.Controls.Add(this.label);
			this.Controls.Add(this.pictureBox);
			this.Font = null;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = null;
			this.MaximizeBox = false;
			this.Name = "BusyForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
