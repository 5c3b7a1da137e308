using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GarlaLin.Tests.Gui;

namespace GarlaLin.Tests.GuiDialogs
{
    /// <summary>
    /// Xvfb runs no window manager, so no form gets activated or deactivated. This does what a
    /// window manager does when a window is clicked: it names the window in the root's
    /// _NET_ACTIVE_WINDOW property, which Mono's X11 driver turns into WM_ACTIVATE messages.
    /// </summary>
    static class WindowManager
    {
        [DllImport("libX11")] static extern IntPtr XOpenDisplay(IntPtr name);
        [DllImport("libX11")] static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11")] static extern IntPtr XInternAtom(IntPtr display, string name, bool onlyIfExists);
        [DllImport("libX11")] static extern int XChangeProperty(IntPtr display, IntPtr window, IntPtr property, IntPtr type, int format, int mode, IntPtr[] data, int count);
        [DllImport("libX11")] static extern int XFlush(IntPtr display);
        [DllImport("libX11")] static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);

        static readonly IntPtr display = XOpenDisplay(IntPtr.Zero);
        const int XA_ATOM = 4, XA_WINDOW = 33;

        /// <summary>
        /// Marks the window minimized, or no longer, in its _NET_WM_STATE property, as a window
        /// manager does when the window is minimized or restored.
        /// </summary>
        public static void SetMinimized(IntPtr window, bool minimized)
        {
            // The property is on the frame around the client window that Handle names.
            IntPtr root, children;
            int count;
            XQueryTree(display, window, out root, out window, out children, out count);
            IntPtr[] states = minimized ? new[] { XInternAtom(display, "_NET_WM_STATE_HIDDEN", false) } : new IntPtr[0];
            XChangeProperty(display, window, XInternAtom(display, "_NET_WM_STATE", false), (IntPtr)XA_ATOM, 32, 0, states, states.Length);
            XFlush(display);
        }

        /// <summary>
        /// Activates the form, which must not be active yet, and waits for its Activated event.
        /// </summary>
        public static void Activate(Form form)
        {
            bool activated = false;
            EventHandler handler = delegate { activated = true; };
            form.Activated += handler;
            XChangeProperty(display, XDefaultRootWindow(display), XInternAtom(display, "_NET_ACTIVE_WINDOW", false), (IntPtr)XA_WINDOW, 32, 0, new IntPtr[] { form.Handle }, 1);
            XFlush(display);
            GuiThread.Pump(() => activated);
            form.Activated -= handler;
        }
    }
}
