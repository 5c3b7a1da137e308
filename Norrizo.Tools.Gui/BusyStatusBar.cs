/*
 * Shows a busy indicator on a WinForms status strip and logs how long it stayed there. The
 * constructor appends four items (separator, image label, title label, separator) to the given
 * strip on the strip's own thread and starts a PerfWatcher. Dispose logs the elapsed time at the
 * chosen level, then removes those items and disposes them. Wrapping a task in a using block
 * therefore both shows and times it, while the finalizer changes nothing.
 */
#region using

#region using System

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

#region using Norrizo.Tools

using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;

#endregion

#endregion

namespace Norrizo.Tools.Gui
{
	public class BusyStatusBar : IDisposable
	{
		#region private attributes

		private StatusStrip parentStatusStrip;
		private ToolStripSeparator separatorBegin;
		private ToolStripLabel image;
		private ToolStripLabel title;
		private ToolStripSeparator separatorEnd;
		private bool isDisposed = false;
		private LogLevel logLevel;
		private PerfWatcher performancesWatcher;
		#endregion

		#region constructor
		/// <summary>
		/// The image is shown at its own size, unscaled; Invalidate and Update repaint the strip at
		/// once so the items appear before the caller's work starts.
		/// </summary>
		public BusyStatusBar(StatusStrip parentStatusStrip, string title, Image image, LogLevel logLevel)
		{
			this.parentStatusStrip = parentStatusStrip;
			this.separatorBegin = new ToolStripSeparator();
			this.image = new ToolStripLabel(image);
			this.image.ImageScaling = ToolStripItemImageScaling.None;
			this.image.AutoSize = false;
			this.title = new ToolStripLabel( title);
			this.separatorEnd = new ToolStripSeparator();
			this.logLevel = logLevel;
			setUp();
			this.parentStatusStrip.Invalidate();
			this.parentStatusStrip.Update();
		}
		#endregion

		#region private methods
		private void setUp()
		{
			if (this.parentStatusStrip.InvokeRequired)
			{
				// Invoke blocks until the UI thread has run setUp, so the constructor returns only
				// once the items are in place.
				this.parentStatusStrip.Invoke((System.Windows.Forms.MethodInvoker)delegate { setUp(); });
			}
			else
			{
				parentStatusStrip.SuspendLayout();
				this.parentStatusStrip.Items.Add(separatorBegin);
				this.parentStatusStrip.Items.Add(image);
				this.parentStatusStrip.Items.Add(title);
				this.parentStatusStrip.Items.Add(separatorEnd);
				parentStatusStrip.ResumeLayout();
				// Timing starts here, after the items are added, so the logged time covers the
				// span until Dispose.
				performancesWatcher = new PerfWatcher();
			}
		}

		/// <summary>
		/// Removes exactly the four items setUp added, leaving any other strip items untouched.
		/// </summary>
		private void removeStripItems()
		{
			if (this.parentStatusStrip.InvokeRequired)
			{
				this.parentStatusStrip.Invoke((System.Windows.Forms.MethodInvoker)delegate { removeStripItems(); });
			}
			else
			{
				parentStatusStrip.SuspendLayout();
				this.parentStatusStrip.Items.Remove(separatorBegin);
				this.parentStatusStrip.Items.Remove(image);
				this.parentStatusStrip.Items.Remove(title);
				this.parentStatusStrip.Items.Remove(separatorEnd);
				parentStatusStrip.ResumeLayout();
			}
		}
		#endregion

		#region destructor
		~BusyStatusBar()
		{
			Dispose(false);
		}
		#endregion

		#region public methods
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Logging and removal run only with disposing true, on the strip's thread: called from
		/// another thread, Dispose is invoked there. From the finalizer nothing changes.
		/// </summary>
		private void Dispose(bool disposing)
		{
			string informText;
			// isDisposed is set only after the UI-thread path finishes, so a second Dispose call
			// does nothing.
			if( !this.isDisposed )
			{
				if( disposing && this.parentStatusStrip != null )
				{
					if ( !this.parentStatusStrip.InvokeRequired )
					{
						informText = string.Format(Properties.Resources.BusyTaskDone, this.title,
							DateTimeTools.TimeSpanFormatWithMilliseconds(this.performancesWatcher.CurrentTimeSpan));
						switch( this.logLevel )
						{
							case LogLevel.AdminInfo:
								Log.AdminInfo(informText);
								break;
							case LogLevel.Warning:
								Log.Warning(informText);
								break;
							case LogLevel.CodeError:
								Log.CodeError(informText);
								break;
							case LogLevel.DsetaError:
								Log.DsetaError(informText);
								break;
							case LogLevel.CodeDebug:
								Log.CodeDebug(informText);
								break;
							case LogLevel.DsetaDebug:
								Log.DsetaDebug(informText);
								break;
							// Any other log level writes no message, but the items are still
							// removed and disposed below.
							default:
								break;
						}
						this.removeStripItems();
						this.separatorBegin.Dispose();
						this.image.Dispose();
						this.title.Dispose();
						this.separatorEnd.Dispose();
						this.isDisposed = true;
					}
					else
					{
						// Invoke waits for the UI thread, where the disposing path runs and sets
						// isDisposed.
						this.parentStatusStrip.Invoke((System.Windows.Forms.MethodInvoker)delegate { Dispose(true); });
					}
				}
			}
		}
		#endregion
	}
}
