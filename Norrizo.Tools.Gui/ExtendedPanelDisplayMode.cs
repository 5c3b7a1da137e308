/*
 * Three layout modes for a panel: Default, RightToLeft and UpToDown.
 */
namespace Norrizo.Tools.Gui
{
    public enum ExtendedPanelDisplayMode
    {
        Default,
        RightToLeft,
        UpToDown
    }
}
