namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// Named colours of an ExtendedRichTextBox's text and background; each value is the name of
    /// the System.Drawing colour it stands for.
    /// </summary>
    public enum RtfColor
    {
        Black,
        White
    }
}
