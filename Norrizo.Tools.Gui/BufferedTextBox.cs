/*
 * A Windows Forms text box that reports edits in batches and shows a grey hint while empty. Each
 * user edit restarts a timer, and BufferedTextChanged is raised once the timer ticks or Flush is
 * called. The hint state (isEmtpy, showMessageIfEmpty, messageIfEmpty) decides whether Text holds
 * user input or the hint, and it is toggled on enter, on leave and on clear. While the hint state
 * is updated, the timer is kept from starting and the hint is kept out of BufferedText. BindTo
 * pairs the box with another control so a shortcut key moves focus between them, and MatchesFilter
 * tests strings against the typed text.
 */
using System;
using System.Windows.Forms;
using Norrizo.Tools.Common;
using Norrizo.Tools.Gui.Properties;
using System.Drawing;

namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// A TextBox which can raise an event only after a determinate amount of time has elapsed since the last changed in the text itself.
    /// </summary>
    public class BufferedTextBox : TextBox
    {
        /// <summary>
        /// RaisedAfterDelayElapses
        /// </summary>
        public event EventHandler BufferedTextChanged;

        /// <summary>
        /// PasteDone
        /// </summary>
        public event EventHandler PasteDone;

        /// <summary>
        /// Win32 message the control receives when a paste is requested; WndProc watches for it.
        /// </summary>
        const int WM_PASTE = 0x0302;
        /// <summary>
        /// Holds this box's own timer subscription and is disposed with the control.
        /// </summary>
        private EventsManager eventsManager;
        /// <summary>
        /// Holds the key and disposal subscriptions made by BindTo; it is recreated on each valid
        /// BindTo call and dropped when the bound control is disposed.
        /// </summary>
        private EventsManager eventsManagerForBindedControl;
        private Keys shortcutToBindedControl = Keys.None;
        private Control bindedControl = null;
        private bool showMessageIfEmpty;
        /// <summary>
        /// True while Text holds the hint rather than user input; always set before Text changes so
        /// OnTextChanged can tell the two apart.
        /// </summary>
        private bool isEmtpy;
        private string messageIfEmpty;
        /// <summary>
        /// Colour restored when user text is shown; ForeColor itself switches to GrayText while the
        /// hint is visible.
        /// </summary>
        private Color foreColorIfNotEmpty;
        private Timer timerBuffer;
        /// <summary>
        /// Guard against re-entry: applyFilterColors sets ForeColor, which calls
        /// OnForeColorChanged, and without the guard GrayText would overwrite foreColorIfNotEmpty.
        /// </summary>
        private bool isApplyingFilterColors = false;
        /// <summary>
        /// Set by each counted text change and cleared by Flush, so a burst of edits raises one
        /// event.
        /// </summary>
        private bool invalidatedContent = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public BufferedTextBox()
        {
            eventsManager = new EventsManager();

            timerBuffer = new Timer();
            eventsManager.Register(timerBuffer, "Tick", new EventHandler(timerBuffer_Tick));

            foreColorIfNotEmpty = ForeColor;
            // Edits closer together than this keep restarting the timer: keys typed at 0, 100 and
            // 200 ms give one event at about 350 ms.
            BufferDelay = 150; // [ms]

            // BufferedText is null here because Text is still empty, so the hint is shown at once.
            DisplayMessageIfEmpty(Resources.TypeFilteringText, true);
        }

        /// <summary>
        /// BindTo
        /// </summary>
        /// <param name="control">control</param>
        /// <param name="shortcut">shortcut</param>
        public void BindTo(Control control, Keys shortcut)
        {
            // The previous binding is disposed before the arguments are checked, so an invalid
            // call still drops the earlier manager.
            if (eventsManagerForBindedControl != null)
            {
                eventsManagerForBindedControl.Dispose();
                eventsManagerForBindedControl = null;
            }

            if ((control == null) || control.IsDisposed || (shortcut == Keys.None))
            {
                return;
            }

            eventsManagerForBindedControl = new EventsManager();

            shortcutToBindedControl = shortcut;
            bindedControl = control;

            // The shortcut name is appended once: binding F3 appends nine spaces, then "(F3)", and
            // a later BindTo with F3 finds the suffix and adds nothing.
            if (!messageIfEmpty.EndsWith("(" + shortcut.ToString() + ")"))
            {
                messageIfEmpty = messageIfEmpty + "(".PadLeft(10) + shortcut.ToString() + ")";
                // A hint already on screen is refreshed so the suffix is visible at once.
                if (isEmtpy)
                {
                    Text = messageIfEmpty;
                }
            }

            eventsManagerForBindedControl.Register(this, "KeyDown", new KeyEventHandler(this_KeyDown));
            eventsManagerForBindedControl.Register(control, "KeyDown", new KeyEventHandler(bindedControl_KeyDown));
            eventsManagerForBindedControl.Register(control, "Disposed", new EventHandler(bindedControl_Disposed));
        }

        private void this_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Pressing the shortcut here moves focus to the bound control;
                // bindedControl_KeyDown does the reverse, so the same key toggles focus.
                if (e.KeyCode == shortcutToBindedControl)
                {
                    bindedControl.Focus();
                }
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
        }

        private void bindedControl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == shortcutToBindedControl)
                {
                    Focus();
                }
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
        }

        private void bindedControl_Disposed(object sender, EventArgs e)
        {
            try
            {
                if (eventsManagerForBindedControl != null)
                {
                    eventsManagerForBindedControl.Dispose();
                    eventsManagerForBindedControl = null;
                }
                bindedControl = null;
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
        }

        /// <summary>
        /// Raises the event BufferedTextChanged and prevents it to be raised in a normal fashion
        /// </summary>
        public void Flush()
        {
            // Does nothing when no counted edit has happened since the last event, so calling
            // Flush after a tick or twice in a row raises nothing more.
            if (invalidatedContent)
            {
                invalidatedContent = false;
                // Stopping the timer keeps a pending tick from reaching Flush again.
                timerBuffer.Stop();

                if (BufferedTextChanged != null)
                {
                    BufferedTextChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// OnTextChanged
        /// </summary>
        /// <param name="e">e</param>
        protected override void OnTextChanged(EventArgs e)
        {
            try
            {
                // Text changes made while the hint is displayed are the hint itself and must not
                // start the timer.
                if (!(isEmtpy && showMessageIfEmpty))
                {
                    invalidatedContent = true;
                    // Stop then Start restarts the countdown from zero on every edit.
                    timerBuffer.Stop();
                    timerBuffer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
            base.OnTextChanged(e);
        }

        /// <summary>
        /// OnForeColorChanged
        /// </summary>
        /// <param name="e">e</param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            try
            {
                if (!isApplyingFilterColors)
                {
                    // A ForeColor set from outside becomes the colour for user text, and then the
                    // hint colour is re-applied if the hint is showing.
                    foreColorIfNotEmpty = ForeColor;
                    applyFilterColors();
                }
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
            base.OnForeColorChanged(e);
        }

        private void timerBuffer_Tick(object sender, EventArgs e)
        {
            try
            {
                Flush();
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
        }

        /// <summary>
        /// DisplayMessageIfEmpty
        /// </summary>
        public void DisplayMessageIfEmpty(string message, bool active)
        {
            if (active && (BufferedText == null))
            {
                isEmtpy = true;
                // Set before Text, so the hint does not start the buffer timer.
                showMessageIfEmpty = true;
                Text = message;
            }
            else
            {
                // A hint still shown is removed, so it is not reported as user input.
                if (isEmtpy)
                {
                    // Runs while isEmtpy is still true, so OnTextChanged does not start the timer
                    // for this clear.
                    Text = "";
                }
                isEmtpy = false;
            }
            // Overrides the value set above; in the inactive branch it turns the hint off.
            showMessageIfEmpty = active;
            messageIfEmpty = message;

            applyFilterColors();
        }

        /// <summary>
        /// ClearBufferedMessage
        /// </summary>
        public void ClearBufferedMessage()
        {
            if (showMessageIfEmpty)
            {
                // isEmtpy is set before Text so the hint does not start the timer; in the else
                // branch the empty text counts as an edit and later raises BufferedTextChanged.
                isEmtpy = true;
                Text = messageIfEmpty;
                applyFilterColors();
            }
            else
            {
                isEmtpy = false;
                Text = "";
            }
        }

        /// <summary>
        /// OnEnter
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnter(EventArgs e)
        {
            try
            {
                if (showMessageIfEmpty && isEmtpy)
                {
                    // Text is cleared while isEmtpy is still true, so removing the hint is not
                    // reported as an edit.
                    Text = "";
                    isEmtpy = false;

                    applyFilterColors();
                }

                // Selecting everything on entry lets typing replace the current filter.
                SelectionStart = 0;
                SelectionLength = Text.Length;
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
            base.OnEnter(e);
        }

        /// <summary>
        /// OnLeave
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLeave(EventArgs e)
        {
            try
            {
                // The hint comes back only when the box holds no user text, since BufferedText is
                // null for both the hint and an empty string.
                if (showMessageIfEmpty && (BufferedText == null))
                {
                    isEmtpy = true;
                    Text = messageIfEmpty;
                    applyFilterColors();
                }
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
            base.OnLeave(e);
        }

        /// <summary>
        /// BufferedText
        /// </summary>
        public string BufferedText
        {
            get
            {
                // Returns null both for the hint and for empty text, so callers never see the hint
                // as input; whitespace-only text is returned as is.
                if (showMessageIfEmpty && isEmtpy)
                {
                    return null;
                }
                else if (Text == "")
                {
                    return null;
                }
                return Text;
            }
        }

        /// <summary>
        /// MessageIfEmpty
        /// </summary>
        public string MessageIfEmpty
        {
            get { return messageIfEmpty; }
        }

        /// <summary>
        /// Test whether a string matches the Text of the TextBox based on certain semantic rules.
        /// </summary>
        /// <param name="entry">entry</param>
        /// <returns>true is the match is successfully found</returns>
        public bool MatchesFilter(string entry)
        {
            string buffText = BufferedText;

            // A null, empty or spaces-only filter matches every entry.
            if ((buffText != null) && ((buffText.TrimStart(' ') != "")))
            {
                // Groups are separated by " OR " or "|" and the entry matches if any group
                // matches. For "foo bar | baz" the groups are "FOO BAR " and " BAZ". Only the
                // filter is upper-cased; the entry is passed to ContainsSmart unchanged.
                foreach (string s in buffText.ToUpper().Split(new string[] { " OR ", "|" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Skips groups made only of spaces, such as the middle one in "a |  | b".
                    if (s.Trim() == "")
                    {
                        continue;
                    }

                    bool contains = true;
                    // Within a group every term must be found; " AND " is listed before " " so it
                    // is consumed whole instead of leaving "AND" as a term.
                    foreach (string andS in s.Split(new string[] { " AND ", " ", "+", "&" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (!(entry.ContainsSmart(andS) == true))
                        {
                            contains = false;
                            break;
                        }
                    }

                    if (contains)
                    {
                        return true;
                    }
                }

                return false;
            }

            return true;
        }

        private void applyFilterColors()
        {
            isApplyingFilterColors = true;
            try
            {
                if (isEmtpy && showMessageIfEmpty)
                {
                    // GrayText marks the hint; applyFilterColors is called after every change of
                    // isEmtpy or showMessageIfEmpty.
                    ForeColor = SystemColors.GrayText;
                }
                else
                {
                    ForeColor = foreColorIfNotEmpty;
                }
            }
            finally
            {
                isApplyingFilterColors = false;
            }
        }

        /// <summary>
        /// WndProc
        /// </summary>
        /// <param name="m">m</param>
        protected override void WndProc(ref Message m)
        {
            // PasteDone is raised before base.WndProc handles the message, so handlers run while
            // Text still has its value from before the paste.
            if (m.Msg == WM_PASTE)
            {
                if (PasteDone != null)
                {
                    PasteDone(this, EventArgs.Empty);
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// BufferDelay
        /// </summary>
        public int BufferDelay
        {
            get { return timerBuffer.Interval; }
            // Value is in milliseconds and goes straight to the timer Interval.
            set { timerBuffer.Interval = value; }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">disposing</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Subscribers are dropped first so no BufferedTextChanged can reach them during
                // teardown.
                BufferedTextChanged = null;
                eventsManager.Dispose();
                // Stopping the timer before disposing it keeps a pending tick from calling Flush
                // on a disposed control.
                timerBuffer.Stop();
                timerBuffer.Dispose();

                if (eventsManagerForBindedControl != null)
                {
                    eventsManagerForBindedControl.Dispose();
                    eventsManagerForBindedControl = null;
                }

                bindedControl = null;
            }

            base.Dispose(disposing);
        }
    }
}
