/*
 * Tests SimpleMessageForm, the link handling of ExtendedRichTextBox and two StringTools
 * formatters. Show blocks in a modal loop, so each call is preceded by GuiThread.WhenShown; its
 * timer finds the visible form from inside that loop, reads it and clicks a named button. Show's
 * return value is then compared with the button clicked. LogCapture collects what the form logs,
 * and a throwing NewMessage handler on Log.Singleton makes logging fail.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GarlaLin.Tests.Common;
using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;
using Norrizo.Tools.Gui;
using Xunit;

namespace GarlaLin.Tests.Gui
{
    /// <summary>
    /// Log.Singleton is shared by the process, so these tests run one at a time with the other
    /// tests of the "Log" collection.
    /// </summary>
    [Collection("Log")]
    public class SimpleMessageFormTests
    {
        [Fact]
        public void ShowReturnsTheButtonClickedAndLogsTheMessage()
        {
            GuiThread.Run(() =>
            {
                using (Form parent = GuiThread.ShownForm())
                using (LogCapture log = new LogCapture(false))
                {
                    // Each case gives the buttons, the level, the name of the button to click and
                    // the result Show should return.
                    var cases = new[]
                    {
                        (MessageFormButtons.Ok, MessageFormLevel.Info, "okButton", MessageFormDialogResult.Ok),
                        (MessageFormButtons.OkCancel, MessageFormLevel.Warning, "cancelButton", MessageFormDialogResult.Cancel),
                        (MessageFormButtons.YesNo, MessageFormLevel.Question, "buttonNo", MessageFormDialogResult.No),
                        (MessageFormButtons.YesCancel, MessageFormLevel.DsetaError, "buttonYes", MessageFormDialogResult.Yes),
                        (MessageFormButtons.YesNoCancel, MessageFormLevel.CodeError, "buttonNo", MessageFormDialogResult.No),
                    };
                    foreach (var c in cases)
                    {
                        string caption = null;
                        // Armed before Show, because Show does not return until the timer's click
                        // closes the form.
                        GuiThread.WhenShown<SimpleMessageForm>(form => { caption = form.Text; GuiThread.Click(form, c.Item3); });
                        // The message names the buttons value, for example "Message YesCancel".
                        Assert.Equal(c.Item4, SimpleMessageForm.Show(parent, "Title", "Message " + c.Item1, c.Item2, c.Item1));
                        // The window's caption is the level's label.
                        Assert.Equal(SimpleMessageForm.GetLevelLabel(c.Item2), caption);
                    }
                    // Custom buttons are named customButton1 to customButton3 in the order given,
                    // so "C" gives Custom3.
                    GuiThread.WhenShown<SimpleMessageForm>(form => GuiThread.Click(form, "customButton3"));
                    Assert.Equal(MessageFormDialogResult.Custom3,
                        SimpleMessageForm.Show(parent, "Title", "Pick one", MessageFormLevel.Question, new CustomButtons("A", "B", "C")));

                    // The question is not logged.
                    Assert.Equal("AdminInfo Warning DsetaError CodeError", string.Join(" ", log.Messages.Select(m => m.Level)));
                    // Index 2 follows from the order of the cases: Info logs as AdminInfo (0),
                    // Warning (1), and the question is skipped, so DsetaError is next with
                    // "Message YesCancel".
                    Assert.Equal("Message YesCancel", log.Messages[2].Message);

                    // A failure to show the question is shown once, and the question gets no answer.
                    int failures = 1, thread = Thread.CurrentThread.ManagedThreadId;
                    // Throws only for messages logged by this thread, and only while the counter,
                    // read before it is decremented, is positive. A counter of 1 throws once.
                    WriterHandler failing = (s, m) => { if (m.ThreadId == thread && failures-- > 0) throw new InvalidOperationException("Log is down"); };
                    Log.Singleton.NewMessage += failing;
                    try
                    {
                        string shown = null;
                        // The box shows the logging error's text instead of "Sure?".
                        GuiThread.WhenShown<SimpleMessageForm>(form => { shown = GuiThread.Find<ExtendedRichTextBox>(form, "richTextBoxMessage").Text; GuiThread.Click(form, "okButton"); });
                        // The OK click still yields Cancel.
                        Assert.Equal(MessageFormDialogResult.Cancel, SimpleMessageForm.Show(parent, "Title", "Sure?", MessageFormLevel.Warning, MessageFormButtons.OkCancel));
                        Assert.Equal("Log is down", shown);
                        // Every later message from this thread now throws.
                        failures = int.MaxValue;
                        // No WhenShown is armed, so a window left open would block until the 60 s
                        // limit of the thread; returning Cancel shows that a second failure opens
                        // no window.
                        Assert.Equal(MessageFormDialogResult.Cancel, SimpleMessageForm.Show(parent, "Title", "Sure?", MessageFormLevel.Warning, MessageFormButtons.OkCancel));
                    }
                    finally
                    {
                        // Removed in a finally block because the singleton outlives this test.
                        Log.Singleton.NewMessage -= failing;
                    }
                }
            });
        }

        [Fact]
        public void AnExceptionShowsItsDetailsAndTheLinksOfItsMessage()
        {
            GuiThread.Run(() =>
            {
                using (Form parent = GuiThread.ShownForm())
                using (LogCapture log = new LogCapture(false))
                {
                    // Each flag starts with the opposite of its expected value, so the checks fail
                    // if the callback never runs.
                    bool detailsShown = false, linkUnderlined = false, plainTextUnderlined = true, punctuationUnderlined = true;
                    Color linkColor = Color.Empty;
                    GuiThread.WhenShown<SimpleMessageForm>(form =>
                    {
                        detailsShown = GuiThread.Find<LinkLabel>(form, "linkLabelDetails").Visible;
                        ExtendedRichTextBox box = GuiThread.Find<ExtendedRichTextBox>(form, "richTextBoxMessage");
                        // Selects the UNC path in order to read its formatting.
                        box.Select(box.Text.IndexOf(@"\\server\share"), @"\\server\share".Length);
                        linkUnderlined = box.SelectionFont.Underline;
                        linkColor = box.SelectionColor;
                        // "See" is plain text.
                        box.Select(0, 3);
                        plainTextUnderlined = box.SelectionFont.Underline;
                        // A link ends before the punctuation that ends a sentence.
                        box.Select(box.Text.IndexOf(","), 1);
                        punctuationUnderlined = box.SelectionFont.Underline;
                        GuiThread.Click(form, "okButton");
                    });
                    // The UNC path is directly followed by a comma, which must stay outside the
                    // link.
                    Exception exception = new ApplicationException(@"See \\server\share, or http://example.com/help");
                    // Show with an exception and no buttons returns Ok once OK is clicked.
                    Assert.Equal(MessageFormDialogResult.Ok, SimpleMessageForm.Show(parent, exception));

                    Assert.True(detailsShown);
                    Assert.True(linkUnderlined);
                    Assert.Equal(Color.Blue, linkColor);
                    Assert.False(plainTextUnderlined);
                    Assert.False(punctuationUnderlined);
                    LogMessage logged = log.Messages.Single();
                    Assert.Equal(LogLevel.DsetaError, logged.Level);
                    // The logged text is the exception message followed directly by its type name.
                    Assert.StartsWith(exception.Message + "System.ApplicationException", logged.Message);
                }
            });
        }

        /// <summary>
        /// Gives access to the protected OnMouseUp, so a click can be simulated at a given
        /// character.
        /// </summary>
        class ClickableBox : ExtendedRichTextBox
        {
            public void ClickAt(int charIndex)
            {
                Select(charIndex, 0);
                // GetPositionFromCharIndex gives the character's top-left corner; the 1 px and 2
                // px offsets put the click inside the glyph.
                Point p = GetPositionFromCharIndex(charIndex);
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X + 1, p.Y + 2, 0));
            }
        }

        [Fact]
        public void AClickOnALinkRaisesLinkClickedWithItsText()
        {
            GuiThread.Run(() =>
            {
                using (Form form = GuiThread.ShownForm())
                {
                    ClickableBox box = new ClickableBox();
                    box.Size = new Size(400, 100);
                    form.Controls.Add(box);
                    box.Text = @"at Main() in C:\src\Program.cs:line 12";
                    box.Select(box.Text.IndexOf("C:"), @"C:\src\Program.cs:line 12".Length);
                    box.SetSelectionLink(true);
                    string clicked = null;
                    box.LinkClicked += (s, e) => clicked = e.LinkText;

                    // Index 2 is the space after "at", outside the link, so no event is raised.
                    box.ClickAt(2);
                    Assert.Null(clicked);
                    box.ClickAt(box.Text.IndexOf("Program"));
                    Assert.Equal(@"C:\src\Program.cs:line 12", clicked);

                    // Once its text is changed, it is no more a link.
                    clicked = null;
                    // Setting Text again removes the link formatting of the old text.
                    box.Text = box.Text.Replace("src", "bin");
                    box.ClickAt(box.Text.IndexOf("Program"));
                    Assert.Null(clicked);
                }
            });
        }

        [Fact]
        public void StringToolsWrapLongLinesAndIndentBlocks()
        {
            string nl = Environment.NewLine;
            // At a width of 8, "aaa bbb ccc" breaks at the space into "aaa bbb" (7 chars) and
            // "ccc". The 10-char word, which has no space, is cut into 8 + 2. The CRLF becomes
            // Environment.NewLine.
            Assert.Equal("aaa bbb" + nl + "ccc" + nl + "dddddddd" + nl + "dd", StringTools.FormatStringForToolTip("aaa bbb ccc\r\ndddddddddd", 8));

            // Each "{" and ";" ends a line and each "{" adds one tab of indent. A "}" goes on its
            // own line at the outer depth, and "e" stays after the last "}".
            Assert.Equal("a{" + nl + "\tb;" + nl + "\tc{" + nl + "\t\td" + nl + "\t}" + nl + "}e",
                StringTools.IndentString("{", "}", ";", '\t', "a{b;c{d}}e"));
        }
    }
}
