using System;
using System.Text;

namespace Norrizo.Tools.Common
{
    /// <summary>
    /// Formatting of texts shown in tooltips and message boxes.
    /// </summary>
    public static class StringTools
    {
        /// <summary>
        /// Breaks every line longer than maxLineLength characters, at its last space inside the
        /// limit when there is one, else at the limit itself.
        /// </summary>
        public static string FormatStringForToolTip(string text, int maxLineLength)
        {
            StringBuilder result = new StringBuilder();
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                while (line.Length > maxLineLength)
                {
                    int cut = line.LastIndexOf(' ', maxLineLength);
                    if (cut <= 0)
                        cut = maxLineLength;
                    result.Append(line.Substring(0, cut)).Append(Environment.NewLine);
                    line = line.Substring(cut).TrimStart(' ');
                }
                result.Append(line);
                if (i < lines.Length - 1)
                    result.Append(Environment.NewLine);
            }
            return result.ToString();
        }

        /// <summary>
        /// Starts a new line after each opening tag and separator and before each closing tag,
        /// and indents every line with one indentChar per opening tag still open.
        /// </summary>
        public static string IndentString(string openingTag, string closingTag, string separator, char indentChar, string text)
        {
            StringBuilder result = new StringBuilder();
            int level = 0;
            int i = 0;
            while (i < text.Length)
            {
                if (string.CompareOrdinal(text, i, openingTag, 0, openingTag.Length) == 0)
                {
                    level++;
                    result.Append(openingTag).Append(Environment.NewLine).Append(indentChar, level);
                    i += openingTag.Length;
                }
                else if (string.CompareOrdinal(text, i, closingTag, 0, closingTag.Length) == 0)
                {
                    level = Math.Max(0, level - 1);
                    result.Append(Environment.NewLine).Append(indentChar, level).Append(closingTag);
                    i += closingTag.Length;
                }
                else if (string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
                {
                    result.Append(separator).Append(Environment.NewLine).Append(indentChar, level);
                    i += separator.Length;
                }
                else
                {
                    result.Append(text[i]);
                    if (text[i] == '\n')
                        result.Append(indentChar, level);
                    i++;
                }
            }
            return result.ToString();
        }
    }
}
