/*
 * Keeps a WinForms control's text shortened with "..." so that it fits, while remembering the full
 * text and showing it in a tooltip on hover. The private constructor captures the control's text,
 * registers handlers through EventsManager and runs a first pass. Font, width and outside text
 * changes rerun the pass, which measures with the control's Graphics and cuts one character at a
 * time until the wrapped text fits in about two lines. The control's Disposed event disposes the
 * manager, which then disposes the EventsManager and any tooltip.
 */
using System;
using System.Windows.Forms;
using Norrizo.Tools.Common;
using System.Drawing;

namespace Norrizo.Tools.Gui
{
    public class AutoEllipsisManager : IDisposable
    {
        EventsManager eventsManager;
        Control control;
        /// <summary>
        /// Full text as last set by anyone other than this manager; control.Text may hold only a
        /// shortened copy of it.
        /// </summary>
        string entireText = null;
        /// <summary>
        /// Starts at 0, so the first SizeChanged with a non-zero width always triggers a pass.
        /// </summary>
        int previousWidth = 0;
        ExtendedToolTip toolTip;
        int initialDelay;
        /// <summary>
        /// Set by every pass; hover shows the tooltip only while this is true.
        /// </summary>
        bool hasBeenTruncated = false;
        /// <summary>
        /// True only while performOnControl writes control.Text, so the TextChanged it raises is
        /// ignored.
        /// </summary>
        bool isPerformingAutoEllipsis = false;
        bool isDisposed = false;

        public string EntireText
        {
            get { return entireText; }
        }

        /// <summary>
        /// The new instance is not returned, so the caller cannot dispose it; it is disposed when
        /// the control raises Disposed.
        /// </summary>
        public static void PlugControl(Control control, int initialDelay)
        {
            new AutoEllipsisManager(control, initialDelay);
        }

        /// <summary>
        /// Uses an initial tooltip delay of 0.
        /// </summary>
        public static AutoEllipsisManager PlugControl(Control control)
        {
            return new AutoEllipsisManager(control, 0);
        }

        private AutoEllipsisManager(Control control, int initialDelay)
        {
            eventsManager = new EventsManager();

            this.control = control;
            this.initialDelay = initialDelay;

            // Captured before the first pass, so that pass shortens the original text.
            entireText = control.Text;
            
            plugEvents(control);

            // Runs at once, before any SizeChanged, so previousWidth is still 0 here.
            performOnControl();
        }

        private void plugEvents(Control control)
        {
            eventsManager.Register(control, "FontChanged", new EventHandler(control_FontChanged));
            eventsManager.Register(control, "SizeChanged", new EventHandler(control_SizeChanged));
            eventsManager.Register(control, "TextChanged", new EventHandler(control_TextChanged));
            eventsManager.Register(control, "MouseHover", new EventHandler(control_MouseHover));
            eventsManager.Register(control, "VisibleChanged", new EventHandler(control_VisibleChanged));
            eventsManager.Register(control, "Disposed", new EventHandler(control_Disposed));
        }

        private void unplugEvents(Control control)
        {
            eventsManager.Unregister(control, "FontChanged");
            eventsManager.Unregister(control, "SizeChanged");
            eventsManager.Unregister(control, "TextChanged");
            eventsManager.Unregister(control, "MouseHover");
            eventsManager.Unregister(control, "VisibleChanged");
            eventsManager.Unregister(control, "Disposed");
        }

        private void control_FontChanged(object sender, EventArgs e)
        {
            try
            {
                performOnControl();
            }
            catch (Exception exception)
            {
                Log.CodeError(exception);
            }
        }    

        private void control_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Without this guard, the shortened text written by performOnControl would replace
                // entireText and the full text would be lost.
                if (isPerformingAutoEllipsis == false)
                {
                    entireText = control.Text;
                    performOnControl();
                }
            }
            catch (Exception exception)
            {
                Log.CodeError(exception);
            }
        }

        private void control_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // Do perform if width is changed -- this will help get rid of unnecessary processing when the form is being
                // minimized and restored.
                if (control.Width != previousWidth)
                {
                    previousWidth = control.Width;

                    performOnControl();
                }
            }
            catch (Exception exception)
            {
                Log.CodeError(exception);
            }
        }

        private void control_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (hasBeenTruncated)
                {
                    showToolTip();
                }
            }
            catch (Exception exception)
            {
                Log.CodeError(exception);
            }
        }

        private void control_VisibleChanged(object sender, EventArgs e)
        {
            try
            {
                // A hidden control drops its tooltip; the next hover builds a new one.
                if (control.Visible == false)
                {
                    disposeToolTipIfNecessary();
                }
            }
            catch (Exception exception)
            {
                Log.CodeError(exception);
            }
        }

        private void control_Disposed(object sender, EventArgs e)
        {
            try
            {
                Dispose();
            }
            catch (Exception exception)
            {
                Log.CodeError(exception);
            }
        }

        private void showToolTip()
        {       
            // Created lazily on the first hover that finds truncated text.
            if (toolTip == null)
            {
                toolTip = new ExtendedToolTip(initialDelay, -1, control.Font);
            }

            // Reapplied on each show because the control's font may have changed since the tooltip
            // was built.
            toolTip.ChangeFontSize(control.Font.SizeInPoints);

            toolTip.Show(entireText, control, 1, 1);
        }

        private void disposeToolTipIfNecessary()
        {
            if (toolTip != null)
            {
                toolTip.Dispose();
                toolTip = null;
            }
        }

        private void performOnControl()
        {
            try
            {
                // Cleared in finally, so an exception while measuring cannot leave later
                // TextChanged events ignored.
                isPerformingAutoEllipsis = true;

                string newText;

                using (Graphics graphics = control.CreateGraphics())
                {
                    newText = performAutoEllipsis(entireText, control.Font, graphics);
                }

                // Value comparison of strings; unchanged text means no tooltip on hover.
                hasBeenTruncated = (newText != entireText);
                control.Text = newText;
            }
            finally
            {
                isPerformingAutoEllipsis = false;
            }
        }

        /// <summary>
        /// Fits text on a single line of the given width without an instance. Unchanged text is
        /// returned if it fits. Otherwise characters are cut from the end until the text plus "..."
        /// fits or the text is empty, giving "..." at minimum. An empty input returns "" and a null
        /// input returns null.
        /// </summary>
        public static string PerformAutoEllipsis(string entireText, Font font, int displayAreaWidth)
        {
            if (entireText == null)
            {
                return null;
            }

            string newText;

            string formattableText = entireText;

            int desiredWidth = displayAreaWidth;

            // Note that the last "word" is not displayed, hence the need to add a tab and space.

            int actualMeasure = TextRenderer.MeasureText(formattableText + "\t ", font).Width;
            
            // Stops at the empty string even if "..." alone is still wider than the area, so the
            // result can overflow.
            while (actualMeasure > desiredWidth && formattableText != "")
            {
                formattableText = formattableText.Substring(0, formattableText.Length - 1);

                actualMeasure = TextRenderer.MeasureText(formattableText + "...\t ", font).Width;
            }

            if (formattableText == entireText)
            {
                newText = formattableText;
            }
            else
            {
                newText = formattableText + "...";
            }

            return newText;
        }

        private static string performAutoEllipsis(string entireText, Font font, Graphics graphics)
        {
            if (entireText == null)
            {
                return null;
            }

            string newText;

            string formattableText = entireText;

            // Starts as the full text, so text that already fits is returned unchanged.
            newText = entireText;

            // Keeps an 8-pixel margin: a 200-pixel-wide clip area wraps text at 192.
            int areaWidth = (int)graphics.VisibleClipBounds.Width - 8;

            // Cuts one character at a time until the wrapped text is no taller than two lines. The
            // limit lies half a line above two lines, so two full lines, measured a little under
            // or over twice font.Height, still pass: with font.Height 15 the limit is 37. If every
            // character is removed, the result is "...".
            while (graphics.MeasureString(newText, font, areaWidth).Height > (font.Height * 5) / 2
                && formattableText.Length > 0)
            {
                formattableText = formattableText.Substring(0, formattableText.Length - 1);

                newText = formattableText + "...";
            }

            return newText;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// isDisposed makes repeat calls do nothing. A call with disposing false, as from the
        /// finalizer, releases nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (isDisposed == false)
                {
                    eventsManager.Dispose();

                    if (toolTip != null)
                    {
                        toolTip.Dispose();
                        toolTip = null;
                    }
                }

                isDisposed = true;
            }
        }

        /// <summary>
        /// Passes false only, so the finalizer leaves the EventsManager and tooltip alone.
        /// </summary>
        ~AutoEllipsisManager()
        {
            Dispose(false);
        }

        #endregion
    }
}
