/*
 * Lets a form be thrown around inside its parent form's bounds. While the form is dragged with the
 * left button, a 150 ms timer samples its location and keeps the largest step seen. On release the
 * same timer switches to a 30 ms tick that moves the form, bounces it off the parent's edges and
 * slows it until it stops. The "BounceOnForm" app setting chooses gravity, no gravity or none;
 * with none, or with no parent, drags are not tracked. Closing or disposing the form unhooks every
 * event and stops the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui {
	public class BouncesOnFormManager : IDisposable {

		/// <summary>
		/// Shared by all instances; in NoGravity mode it applies friction only on about one tick in
		/// a hundred.
		/// </summary>
		private static Random rand = new Random();

		private enum Behavior {
			Gravity,
			NoGravity,
			None
		}

		private readonly Form form;
		private readonly Form parentForm;
		private readonly Behavior behavior;

		private EventsManager eventsManager = new EventsManager();
		private Timer timer = null;
		private Point? previousRegisteredLocation = null;
		/// <summary>
		/// During a drag this holds the largest sampled step in pixels; during the animation it
		/// holds the speed per tick.
		/// </summary>
		private double xMove = 0;
		private double yMove = 0;
		/// <summary>
		/// Kept as doubles so fractional speeds add up before being cut to the integer location.
		/// </summary>
		private double xPosition = 0;
		private double yPosition = 0;

		public BouncesOnFormManager(Form form, Form parentForm) {
			this.form = form;
			this.parentForm = parentForm;

			// An empty setting, or a name that does not match a member case-insensitively, gives
			// None.
			string behaviorString = AppSettingTools.GetAppSetting("BounceOnForm");
			try {
				if (string.IsNullOrEmpty(behaviorString)) {
					behavior = Behavior.None;
				} else {
					behavior = (Behavior)Enum.Parse(typeof(Behavior), behaviorString, true);
				}
			} catch (ArgumentException) {
				behavior = Behavior.None;
			}

			if (this.parentForm != null && behavior != Behavior.None) {
				eventsManager.Register(form, "Move", new EventHandler(form_Move));
				eventsManager.Register(form, "MouseDown", new MouseEventHandler(form_MouseDown));
			}
			// These handlers are registered whatever the behavior, so cleanup always happens.
			eventsManager.Register(form, "FormClosed", new FormClosedEventHandler(form_Disposed));
			eventsManager.Register(form, "Disposed", new EventHandler(form_Disposed));
		}

		private void timer_RegisterMove(object sender, EventArgs e) {
			try {
				// A release is seen once the left button is up, at least one sample exists and
				// some movement was recorded.
				if (Control.MouseButtons != MouseButtons.Left && previousRegisteredLocation != null && (xMove!=0 ||yMove != 0)) {
					// A 150 ms sample becomes a 30 ms step; for example, a sampled step of (50,
					// -20) becomes (10, -4) per tick.
					xMove /= 5;
					yMove /= 5;
					xPosition = form.Location.X;
					yPosition = form.Location.Y;
					// A step in any direction starts the bounce animation.
					if (xMove != 0 || yMove != 0) {
						// The same timer is reused: its sampling handler is swapped for the
						// animation handler.
						eventsManager.Unregister(timer, "Tick");
						timer.Interval = 30;
						eventsManager.Register(timer, "Tick", new EventHandler(timer_ProcessMove));
					}
					previousRegisteredLocation = null;
				} else {
					if (previousRegisteredLocation != null) {
						double xDeltaForLastLoop = form.Location.X - previousRegisteredLocation.Value.X;
						double yDeltaForLastLoop = form.Location.Y - previousRegisteredLocation.Value.Y;
						// The largest step by summed distance wins, so slowing down just before
						// letting go does not lose the throw.
						if (Math.Abs(xDeltaForLastLoop) + Math.Abs(yDeltaForLastLoop) > Math.Abs(xMove) + Math.Abs(yMove)) {
							xMove = xDeltaForLastLoop;
							yMove = yDeltaForLastLoop;
						}
					} else {
						// The first sample has nothing to compare with, so it starts from rest.
						xMove = 0;
						yMove = 0;
					}
					previousRegisteredLocation = form.Location;
				}
			} catch (Exception ex) {
				Log.CodeDebug(ex);
			}
		}

		private void timer_ProcessMove(object sender, EventArgs e) {
			try {
				// Grabbing the form again stops the animation at once.
				if (Control.MouseButtons == MouseButtons.Left) {
					timer.Dispose();
					timer = null;
					return;
				}
				// Gravity adds one pixel per tick of downward speed on every tick.
				if (behavior == Behavior.Gravity) {
					yMove ++;
				} else if (rand.Next(100) == 0) {
					xMove *= 0.99;
					yMove *= 0.99;
				}
				xPosition += xMove;
				yPosition += yMove;
				// After clamping to the parent's bounds, a side hit reverses and damps horizontal
				// speed, so 10 becomes -9 at the right edge, and takes 10% off vertical speed.
				double xDest = Math.Max(xPosition, parentForm.Bounds.Left);
				xDest = Math.Min(xDest, parentForm.Bounds.Right - form.Width);
				if (xPosition != xDest) {
					xPosition = xDest;
					xMove *= -0.9;
					yMove *= 0.9;
				}
				double yDest = Math.Max(yPosition, parentForm.Bounds.Top);
				yDest = Math.Min(yDest, parentForm.Bounds.Bottom - form.Height);
				if (yPosition != yDest) {
					yPosition = yDest;
					xMove *= 0.9;
					yMove *= -0.9;
				}
				form.SuspendLayout();
				form.Location = new Point((int)xPosition, (int)yPosition);
				form.ResumeLayout();

				// The animation ends once both speeds fall below 0.2 pixels per tick.
				if (Math.Abs(xMove) < 0.2 && Math.Abs(yMove) < 0.2) {
					timer.Dispose();
					timer = null;
				}
			} catch (Exception ex) {
				Log.CodeDebug(ex);
			}
		}

		protected void form_MouseDown(object sender, MouseEventArgs e) {
			try {
				if (timer != null) {
					timer.Dispose();
					timer = null;
				}
			} catch (Exception ex) {
				Log.CodeDebug(ex);
			}
		}

		protected void form_Move(object sender, EventArgs e) {
			try {
				// The timer check keeps the form's own animated moves, and repeated drag moves,
				// from starting a new sampling timer.
				if (Control.MouseButtons == MouseButtons.Left && timer == null) {
					previousRegisteredLocation = null;
					timer = new Timer();
					timer.Interval = 150;
					eventsManager.Register(timer, "Tick", new EventHandler(timer_RegisterMove));
					timer.Start();
				}
			} catch (Exception ex) {
				Log.CodeDebug(ex);
			}
		}

		private void form_FormClosed(object sender, FormClosedEventArgs e) {
			Dispose();
		}

		private void form_Disposed(object sender, EventArgs e) {
			Dispose();
		}

		/// <summary>
		/// Can run twice, once for FormClosed and once for Disposed, so the timer is null-checked.
		/// </summary>
		public void Dispose() {
			eventsManager.Dispose();
			if (timer != null) {
				timer.Dispose();
				timer = null;
			}
			previousRegisteredLocation = null;
		}
	}
}
