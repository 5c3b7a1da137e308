using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// Rich text box whose selected text can be made a link: shown blue and underlined, it raises
    /// LinkClicked with its text when clicked. Links are kept by the box itself, so they work the
    /// same whether or not the underlying control supports them.
    /// </summary>
    public class ExtendedRichTextBox : RichTextBox
    {
        static readonly Regex externalLinkRegex = new Regex(
            @"(\b(https?|ftp|file)://[^\s<>""]+|\bwww\.[^\s<>""]+|\\\\[^\s<>""]+|\b[A-Z]:\\[^\s<>""]+)(?<![.,;:!?)])",
            RegexOptions.IgnoreCase);

        private RtfColor textColor = RtfColor.Black;
        private RtfColor higlightColor = RtfColor.White;
        private bool opensExternalLinks;
        // Start and text of each link; a link whose text has since changed is ignored.
        private readonly List<KeyValuePair<int, string>> links = new List<KeyValuePair<int, string>>();

        public ExtendedRichTextBox() :
            base()
        {
            // The box raises LinkClicked for its own links only.
            DetectUrls = false;
        }

        public RtfColor TextColor
        {
            get { return textColor; }
            set
            {
                textColor = value;
                ForeColor = Color.FromName(value.ToString());
            }
        }

        public RtfColor HiglightColor
        {
            get { return higlightColor; }
            set
            {
                higlightColor = value;
                BackColor = Color.FromName(value.ToString());
            }
        }

        /// <summary>
        /// Appends the text in the given font; the web and file addresses it holds become links
        /// that open with their associated program when clicked.
        /// </summary>
        public static void AppendTextWithExternalLinks(ExtendedRichTextBox box, string text, Font font)
        {
            int start = box.TextLength;
            box.AppendText(text);
            box.Select(start, box.TextLength - start);
            box.SelectionFont = font;
            foreach (Match match in externalLinkRegex.Matches(box.Text.Substring(start)))
            {
                box.Select(start + match.Index, match.Length);
                box.SetSelectionLink(true);
            }
            box.Select(box.TextLength, 0);

            if (!box.opensExternalLinks)
            {
                box.opensExternalLinks = true;
                box.LinkClicked += new LinkClickedEventHandler(openExternalLink);
            }
        }

        private static void openExternalLink(object sender, LinkClickedEventArgs e)
        {
            string target = e.LinkText.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? "http://" + e.LinkText : e.LinkText;
            try
            {
                Process.Start(target);
            }
            catch (Exception exception)
            {
                Log.Warning("Unable to open link", "Unable to open '" + target + "' (" + exception.Message + ")");
            }
        }

        public void SetSelectionLink(bool link)
        {
            int start = SelectionStart;
            int end = start + SelectionLength;
            links.RemoveAll(delegate(KeyValuePair<int, string> l) { return l.Key < end && start < l.Key + l.Value.Length; });
            if (start == end)
                return;

            if (link)
                links.Add(new KeyValuePair<int, string>(start, SelectedText));
            showSelectionAsLink(link);
        }

        private void showSelectionAsLink(bool link)
        {
            Font font = SelectionFont ?? Font;
            SelectionColor = link ? Color.Blue : ForeColor;
            SelectionFont = new Font(font, link ? font.Style | FontStyle.Underline : font.Style & ~FontStyle.Underline);
        }

        /// <summary>
        /// Mono drops the formatting of the text when the box is first shown: the links get
        /// theirs back.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible || links.Count == 0)
                return;
            int start = SelectionStart;
            int length = SelectionLength;
            string text = Text;
            foreach (KeyValuePair<int, string> l in links)
            {
                if (isUnchanged(l, text))
                {
                    Select(l.Key, l.Value.Length);
                    showSelectionAsLink(true);
                }
            }
            Select(start, length);
        }

        private string linkAt(Point location)
        {
            int index = GetCharIndexFromPosition(location);
            string text = Text;
            foreach (KeyValuePair<int, string> l in links)
            {
                if (l.Key <= index && index < l.Key + l.Value.Length && isUnchanged(l, text))
                    return l.Value;
            }
            return null;
        }

        private static bool isUnchanged(KeyValuePair<int, string> link, string text)
        {
            return link.Key + link.Value.Length <= text.Length && string.CompareOrdinal(text, link.Key, link.Value, 0, link.Value.Length) == 0;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Cursor = linkAt(e.Location) == null ? Cursors.IBeam : Cursors.Hand;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left || SelectionLength > 0)
                return;
            string link = linkAt(e.Location);
            if (link != null)
                OnLinkClicked(new LinkClickedEventArgs(link));
        }
    }
}
