/*
 * Highlights .NET stack-trace frames in a rich text box. Each frame's method name and file name
 * are set in bold, and its path-and-line span is passed to SetSelectionLink. This formatting runs
 * again on every text change and on handle creation. Clicking link text of the form
 * drive:\...\file.cs:line N opens that file at that line in a running or newly started Visual
 * Studio through its automation objects. If that fails it opens the file through the shell, and if
 * both fail it logs a warning.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    public class StackRichTextBox : ExtendedRichTextBox
    {
        static readonly Font normalFont = new Font(FontFamily.GenericSansSerif, 8.25f);
        static readonly Font boldFont = new Font(normalFont, FontStyle.Bold);

        public StackRichTextBox() :
            base()
        {
            TextChanged += new EventHandler(StackRichTextBox_TextChanged);
            LinkClicked += new LinkClickedEventHandler(StackRichTextBox_LinkClicked);
        }

        void StackRichTextBox_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Match match = Regex.Match(e.LinkText,
                    @"(?<PATH>[A-Z]:\\.+\.cs):line (?<LINE>\d+)",
                RegexOptions.IgnoreCase);
            if (match.Success)
            {
                visualStudioOpenFile(match.Groups["PATH"].Value,
                    int.Parse(match.Groups["LINE"].Value));
            }
        }

        private void visualStudioOpenFile(string filename, int lineNumber)
        {
            // get a late-binding handle to a Visual Studio Automation instance

            try
            {
                EnvDTE.DTE vsIde;
                Type founded;

                // Attaches to a running instance of either ProgID before creating a new one; if
                // the last creation throws, control passes to the outer catch.
                try
                {
                    vsIde = (EnvDTE.DTE)Marshal.GetActiveObject("VisualStudio.DTE.9.0");
                }
                catch
                {
                    try
                    {
                        vsIde = (EnvDTE.DTE)Marshal.GetActiveObject("VisualStudio.DTE.8.0");
                    }
                    catch
                    {
                        try
                        {
                            founded = Type.GetTypeFromProgID("VisualStudio.DTE.9.0");
                            vsIde = (EnvDTE.DTE)Activator.CreateInstance(founded);
                        }
                        catch
                        {
                            founded = Type.GetTypeFromProgID("VisualStudio.DTE.8.0");
                            vsIde = (EnvDTE.DTE)Activator.CreateInstance(founded);
                        }
                    }
                }

                vsIde.MainWindow.Visible = true;
                vsIde.UserControl = true;

                // open document, show it, go to line

                vsIde.ItemOperations.OpenFile(filename,
                    EnvDTE.Constants.vsViewKindTextView);

                EnvDTE.TextSelection selection = vsIde.ActiveDocument.Selection as EnvDTE.TextSelection;
                // The second argument selects the whole target line.
                selection.GotoLine(lineNumber, true);
            }
            catch (Exception)
            {
                try
                {
                    // Fallback: hands the .cs path to the shell, which opens it with the program
                    // associated with that extension.
                    Process.Start(new ProcessStartInfo(filename));
                }
                catch (Exception e)
                {
                    Log.Warning("Unable to display code", "Unable to open '" +
                        filename + ":" + lineNumber.ToString() +
                        "' (" + e.ToString() + ")");
                }
            }
        }

        void StackRichTextBox_TextChanged(object sender, EventArgs e)
        {
            addStackHyperlinks();
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Mono drops the formatting made before the handle exists, so it is made again.
            addStackHyperlinks();
        }

        public void RefreshText()
        {
            // Clearing and reassigning the text raises TextChanged, which drops the old formatting
            // and reruns addStackHyperlinks on the same text.
            this.SuspendLayout();
            string saveText = this.Text;
            this.Clear();
            this.Text = saveText;
            this.ResumeLayout();
        }

        private void addStackHyperlinks()
        {
            // regex: see https://regex101.com/

            foreach (Match m in Regex.Matches(this.Text, @" +at (.+\.)?(?<METHODNAME>[^.]+)\(.*\)( in (?<FILE>[A-Z]:\\(.+\\)?(?<FILENAME>[^\\]+\.cs):line \d+))?",
                RegexOptions.IgnoreCase))
            {
                var gFile = m.Groups["FILE"];
                if (gFile.Success)
                {
                    Select(gFile.Index, gFile.Length);
                    this.SetSelectionLink(true);
                }

                var gFileName = m.Groups["FILENAME"];
                if (gFileName.Success)
                {
                    Select(gFileName.Index, gFileName.Length);
                    this.SelectionFont = boldFont;
                }

                var gMethodName = m.Groups["METHODNAME"];
                if (gMethodName.Success)
                {
                    Select(gMethodName.Index, gMethodName.Length);
                    this.SelectionFont = boldFont;
                }
            }
            // Leaves the caret at the start with nothing selected, so the last formatted span is
            // not shown selected.
            this.Select(0, 0);
        }
    }
}
