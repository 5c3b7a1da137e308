/*
 * Item contract ExtendedComboBox reads when drawing: icon, empty and out-of-filter flags, and
 * Reset.
 */
using System.Drawing;

namespace Norrizo.Tools.Gui
{
    public interface IComboBoxItem
    {
        Image Icon { get; }
        string DisplayedValue { get; }
        bool IsEmpty { get; }
        void Reset();
        bool IsOutOfFilter { get; }
    }
}
