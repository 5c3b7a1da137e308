/*
 * Callback signature taking the control and its message text, for message-left events.
 */
using System.Windows.Forms;

namespace Norrizo.Tools.Gui
{
    public delegate void MessageLeftEventHandler(Control control, string message);
}
