/*
 * Callback signature taking the control, its message text and the mouse click arguments.
 */
using System.Windows.Forms;

namespace Norrizo.Tools.Gui
{
    public delegate void MessageMouseClickedEventHandler(Control control, string message, MouseEventArgs mouseEventArgs);
}
