/*
 * Declares four GUI sizes, ordered Tiny to Large with values 0 to 3.
 */
namespace Norrizo.Tools.Common {
    public enum GuiSize {
        Tiny,
        Small,
        Medium,
        Large
    }
}
