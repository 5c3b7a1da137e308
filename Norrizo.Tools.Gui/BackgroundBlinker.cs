/*
 * Animates a control's background between its original colour and a blinking colour, stepping
 * through blended colours on a WinForms timer. StartBlinking creates or reuses the timer and sets
 * its interval from getTimerInterval. Each tick moves the primary and secondary colours one blend
 * step toward whichever end the direction flag names, flips the flag on reaching an end, and
 * counts arrivals at the stopping end. StopBlinking disposes the timer and snaps the colours to
 * either end. The colour, count, delay and smoothness setters call it first, so changing them
 * resets to the original colours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui {
	public class BackgroundBlinker : IDisposable {
		/// <summary>
		/// Counts arrivals at the stopping end since the last start or stop; validateIteration
		/// compares it with iterationsTotalCount.
		/// </summary>
		private int currentIterationIndex = 0;
		private int iterationsTotalCount = 5;
		/// <summary>
		/// Direction flag: true steps toward the blinking colour, false back toward the originals;
		/// only timer_Tick flips it.
		/// </summary>
		private bool fromButtonToBlinkingColor = true;
		private bool stopOnBlinkingColor = true;
		private int blinkingDelay = 1000;
		private int smoothLevel = 5;
		private System.Windows.Forms.Timer timer = null;
		private Color targetControlColor = Color.Orange;
		private readonly Control control;
		private bool isDisposed = false;
		protected readonly Color originColor;
		protected readonly Color originSecondaryColor;




		public Color BlinkingColor {
			set {
				this.StopBlinking(false);
				this.targetControlColor = value;
			}
			get { return this.targetControlColor; }
		}

		public bool StopOnBlinkingColor {
			set { this.stopOnBlinkingColor = value; }
			get { return this.stopOnBlinkingColor; }
		}

		public int IterationsCount {
			set {
				this.StopBlinking(false);
				// -1 means blink until stopped, since timer_Tick skips counting for it. 0 stops at
				// the first counted arrival, the same as 1, because the index is incremented
				// before the comparison.
				if (value < -1) throw new ArgumentException("The provided value must be higher than -1.", "IterationsCount");
				this.iterationsTotalCount = value;
			}
			get { return this.iterationsTotalCount; }
		}

		public int IterationDelay {
			set {
				this.StopBlinking(false);
				this.blinkingDelay = value;
			}
			get { return this.blinkingDelay; }
		}

		public int SmoothnessLevel {
			set {
				this.StopBlinking(false);
				// Out-of-range values are clamped to 1..10 rather than rejected; 1 makes each step
				// jump straight to the end colour.
				if (value < 1) this.smoothLevel = 1;
				else if (value > 10) this.smoothLevel = 10;
				else this.smoothLevel = value;
			}
			get { return this.smoothLevel; }
		}

		public bool IsBlinking {
			get { return this.timer != null && this.timer.Enabled; }
		}



		/// <summary>
		/// Leaves control null, so a subclass built this way has to override setBackColor,
		/// getBackColor and getSecondaryBackColor, because the base versions read control.
		/// </summary>
		protected BackgroundBlinker(Color originColor, Color originSecondaryColor)
		{
			this.originColor = originColor;
			this.originSecondaryColor = originSecondaryColor;
		}

		/// <summary>
		/// Takes the control's current BackColor as both origin colours, which StopBlinking(false)
		/// later restores.
		/// </summary>
		public BackgroundBlinker(Control control): this(control.BackColor, control.BackColor)
		{
			this.control = control;
		}



		public void StopBlinking( bool stopOnBlinkingColor )
		{
			if (this.timer != null) {
				this.timer.Stop();
				this.currentIterationIndex = 0;
				this.timer.Tick -= this.timer_Tick;
				this.timer.Dispose();
				this.timer = null;
			}

			// This runs even when no timer exists, so StopBlinking also works as a reset to either
			// end.
			if (stopOnBlinkingColor) {
				this.setBackColor(this.targetControlColor);
				this.setSecondaryBackColor(this.targetControlColor);
			} else {
				this.setBackColor(this.originColor);
				this.setSecondaryBackColor(this.originSecondaryColor);
			}
		}


		public void StartBlinking()
		{
			try {
				if (this.timer == null) {
					this.timer = new Timer();
					this.timer.Tick += this.timer_Tick;
				}
				// The interval is recomputed on every start, so new delay, smoothness or colour
				// values take effect.
				this.timer.Interval = this.getTimerInterval();
				this.timer.Start();
				this.currentIterationIndex = 0;
			}
			catch (Exception ex) { Log.CodeError(ex); }
		}

		private void timer_Tick( object sender, EventArgs e )
		{
			try {
				this.setBackColor(this.getBlinkingColor());
				this.setSecondaryBackColor(this.getSecondaryBlinkingColor());
				// Only the primary colour decides when an end is reached; the secondary colour
				// follows the same flag. Arrivals are counted only at the end where blinking
				// should stop, and never when IterationsCount is -1.
				if (this.getBackColor().Equals(this.originColor)) {
					this.fromButtonToBlinkingColor = true;
					if (!this.stopOnBlinkingColor && this.iterationsTotalCount != -1) {
						this.validateIteration();
					}
				} else if (this.getBackColor().Equals(this.targetControlColor)) {
					this.fromButtonToBlinkingColor = false;
					if (this.stopOnBlinkingColor && this.iterationsTotalCount != -1) {
						this.validateIteration();
					}
				}
			}
			catch (Exception ex) { Log.CodeError(ex); }
		}

		private void validateIteration()
		{
			this.currentIterationIndex++;
			if (this.iterationsTotalCount <= this.currentIterationIndex) {
				this.StopBlinking(this.stopOnBlinkingColor);
			}
		}

		private int getTimerInterval()
		{
			// Counts the fade steps from origin to target and doubles them for the return trip, so
			// one full cycle lasts about IterationDelay milliseconds. Equal colours count as one
			// step, and the interval is at least the 1 ms the timer accepts.
			int steps = 0;
			// The loop ends because computeMiddleColor returns the target itself once a blend step
			// would leave every channel unchanged.
			for (Color baseColor = this.originColor;
				!baseColor.Equals(this.targetControlColor);
				baseColor = this.computeMiddleColor(baseColor, this.targetControlColor)) { steps++; }
			steps = Math.Max(1, steps) * 2;
			return Math.Max(1, this.blinkingDelay / steps);
		}

		private Color getBlinkingColor()
		{
			if (this.fromButtonToBlinkingColor) {
				return computeMiddleColor(this.getBackColor(), this.targetControlColor);
			} else {
				return computeMiddleColor(this.getBackColor(), this.originColor);
			}
		}

		private Color getSecondaryBlinkingColor()
		{
			if (this.fromButtonToBlinkingColor) {
				return computeMiddleColor(this.getSecondaryBackColor(), this.targetControlColor);
			} else {
				// Shares the primary's direction flag but heads back toward the secondary origin
				// colour.
				return computeMiddleColor(this.getSecondaryBackColor(), this.originSecondaryColor);
			}
		}

		/// <summary>
		/// Moves each channel 1/smoothLevel of the way, using integer division. At level 5, red 0
		/// toward 255 gives 255/5 = 51, then (51*4+255)/5 = 91. Truncation can stall progress: 254
		/// toward 255 gives 1271/5 = 254. When every channel stalls, targetColor itself is
		/// returned, so the animation lands exactly on the end colour the tick compares with.
		/// </summary>
		private Color computeMiddleColor( Color originColor, Color targetColor )
		{
			int steps = this.smoothLevel - 1;
			int resultRed = (Convert.ToInt32(originColor.R) * steps + Convert.ToInt32(targetColor.R)) / this.smoothLevel;
			int resultGreen = (Convert.ToInt32(originColor.G) * steps + Convert.ToInt32(targetColor.G)) / this.smoothLevel;
			int resultBlue = (Convert.ToInt32(originColor.B) * steps + Convert.ToInt32(targetColor.B)) / this.smoothLevel;

			return resultRed == Convert.ToInt32(originColor.R) && resultGreen == Convert.ToInt32(originColor.G) && resultBlue == Convert.ToInt32(originColor.B)
				? targetColor 
				: Color.FromArgb(resultRed, resultGreen, resultBlue);
		}

		protected virtual void setBackColor( Color backColor )
		{
			this.control.BackColor = backColor;
		}

		/// <summary>
		/// Does nothing in the base; for a plain control getSecondaryBackColor just mirrors
		/// BackColor.
		/// </summary>
		protected virtual void setSecondaryBackColor( Color backColor )
		{
		}

		protected virtual Color getBackColor()
		{
			return this.control.BackColor;
		}

		protected virtual Color getSecondaryBackColor()
		{
			return this.control.BackColor;
		}



		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Only an explicit Dispose releases the timer; the finalizer passes false, so it releases
		/// nothing.
		/// </summary>
		protected virtual void Dispose( bool disposing )
		{
			if (disposing && !this.isDisposed) {
				this.isDisposed = true;
				if (this.timer != null) {
					this.timer.Dispose();
					this.timer = null;
				}
			}
		}
		~BackgroundBlinker() {

			Dispose(false);
		}
	}
}
