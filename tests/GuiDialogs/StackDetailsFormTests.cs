/*
 * Checks how the stack details form renders an exception stack once shown. Source folders are
 * underlined in blue. Method names such as Compute and Main are bold, while type names such as
 * Program are not. A click on a source link tries to open the file at its line number and logs a
 * warning when it cannot. Toggling word wrap must keep the text unchanged and the styling in
 * place.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using GarlaLin.Tests.Common;
using GarlaLin.Tests.Gui;
using Norrizo.Tools.Common.LogTools;
using Norrizo.Tools.Gui;
using Xunit;

namespace GarlaLin.Tests.GuiDialogs
{
    [Collection("Log")]
    public class StackDetailsFormTests
    {
        const string Stack = "System.InvalidOperationException: boom\n"
            + "   at Sample.Pricer.Compute(Int32 leg) in C:\\src\\Sample\\Pricer.cs:line 42\n"
            + "   at Sample.Program.Main()\n";

        /// <summary>
        /// Selects the first occurrence of the text and tests its font style bits. The selection
        /// stays in place, so SelectionColor read right after refers to that same text.
        /// </summary>
        static bool hasStyle(RichTextBox box, string text, FontStyle style)
        {
            box.Select(box.Text.IndexOf(text), text.Length);
            return (box.SelectionFont.Style & style) == style;
        }

        [Fact]
        public void ShowsTheStackWithSourceLinksAndTogglesWordWrap()
        {
            GuiThread.Run(() =>
            {
                using (StackDetailsForm form = new StackDetailsForm())
                using (LogCapture capture = new LogCapture(false))
                {
                    StackRichTextBox box = form.RichTextBox;
                    box.Text = Stack;
                    form.Show();
                    GuiThread.Wait(50);
                    Assert.True(hasStyle(box, "C:\\src\\Sample\\", FontStyle.Underline));
                    Assert.Equal(Color.Blue, box.SelectionColor);
                    Assert.True(hasStyle(box, "Compute", FontStyle.Bold));
                    Assert.True(hasStyle(box, "Main", FontStyle.Bold));
                    Assert.False(hasStyle(box, "Program", FontStyle.Bold));

                    // A click on the link: no Visual Studio and no such file here, so it is logged.
                    box.Select(0, 0);
                    // Two pixels are added to the position of the link's first character so that
                    // the click falls inside that character.
                    Point link = box.GetPositionFromCharIndex(box.Text.IndexOf("Sample\\Pricer"));
                    // OnMouseUp is protected, so it is invoked by reflection to deliver a left
                    // click without real mouse input.
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 1, link.X + 2, link.Y + 2, 0) });
                    LogMessage warning = Assert.Single(capture.Messages);
                    Assert.Equal(LogLevel.Warning, warning.Level);
                    Assert.StartsWith("Unable to open 'C:\\src\\Sample\\Pricer.cs:42'", warning.Message);

                    ToolStripItem wordWrap = GuiThread.Find<ToolStrip>(form, "toolStrip1").Items["toolStripButtonWordWrap"];
                    Assert.False(box.WordWrap);
                    wordWrap.PerformClick();
                    Assert.True(box.WordWrap);
                    Assert.Equal(Stack, box.Text);
                    // After the wrap toggle the file name is bold and the folder is still
                    // underlined, so the styling is reapplied rather than lost.
                    Assert.True(hasStyle(box, "Pricer.cs", FontStyle.Bold));
                    Assert.True(hasStyle(box, "C:\\src\\Sample\\", FontStyle.Underline));
                    wordWrap.PerformClick();
                    Assert.False(box.WordWrap);
                }
            });
        }
    }
}
