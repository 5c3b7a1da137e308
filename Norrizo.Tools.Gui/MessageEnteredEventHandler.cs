/*
 * Callback signature taking the control and its message text, for message-entered events.
 */
using System.Windows.Forms;

namespace Norrizo.Tools.Gui
{
    public delegate void MessageEnteredEventHandler(Control control, string message);
}
