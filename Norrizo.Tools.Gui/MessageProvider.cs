/*
 * Shows a small image beside a form control, placed in the control's parent and kept aligned with
 * it, with a tooltip that carries a message for that control. MessageProvider keeps one icon per
 * control in a dictionary. SetMessage and RemoveMessage replace or remove that icon, and each
 * tracked icon's mouse clicks, enters and leaves are raised again as the provider's own events,
 * passing the watched control and its message. Each icon is a nested PictureBox that follows its
 * control's size, location and visibility. The overloads taking a lifetime build an untracked icon
 * that removes itself when its timer fires, and the provider drops entries when their control is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    public class MessageProvider : IDisposable
    {
        private readonly Image image;
        private ExtendedToolTip toolTip;

        /// <summary>
        /// Keyed by the watched control and holding only icons without a lifetime, so a control has
        /// at most one tracked icon.
        /// </summary>
        private Dictionary<Control, MessageProviderControl> messageProviderControls =
            new Dictionary<Control, MessageProviderControl>();

        public MessageProvider(Image image, ExtendedToolTip toolTip)
        {
            this.image = image;
            this.toolTip = toolTip;
        }

        public Image Image => image;

        /// <summary>
        /// Icons copy this value when they are built, so setting it later affects only icons
        /// created afterwards; with a null tooltip the icons show no message.
        /// </summary>
        public ExtendedToolTip ToolTip
        {
            get { return toolTip; }
            set { toolTip = value; }
        }

        /// <summary>
        /// These are raised with the watched control as sender, not the icon, together with the
        /// icon's message; only tracked icons raise them.
        /// </summary>
        public event MessageMouseClickedEventHandler MessageMouseClick;
        public event MessageEnteredEventHandler MessageEnter;
        public event MessageLeftEventHandler MessageLeave;

        private void plugMessageProviderControl(MessageProviderControl messageProviderControl)
        {
            messageProviderControl.MouseClick += messageProviderControl_MouseClick;
            messageProviderControl.MouseEnter += messageProviderControl_MouseEnter;
            messageProviderControl.MouseLeave += messageProviderControl_MouseLeave;
        }

        private void unplugMessageProviderControl(MessageProviderControl messageProviderControl)
        {
            messageProviderControl.MouseClick -= messageProviderControl_MouseClick;
            messageProviderControl.MouseEnter -= messageProviderControl_MouseEnter;
            messageProviderControl.MouseLeave -= messageProviderControl_MouseLeave;
        }

        /// <summary>
        /// Exceptions thrown by subscribers are logged instead of escaping the mouse event handler;
        /// the same holds for the enter and leave handlers below.
        /// </summary>
        private void messageProviderControl_MouseClick(object sender, MouseEventArgs e)
        {
            MessageProviderControl messageProviderControl = (MessageProviderControl) sender;
            try
            {
                if (MessageMouseClick != null)
                    MessageMouseClick.Invoke(messageProviderControl.Control, messageProviderControl.Message, e);
            }
            catch (Exception exception)
            {
                Log.CodeError(exception);
            }
        }

        private void messageProviderControl_MouseEnter(object sender, EventArgs e)
        {
            MessageProviderControl messageProviderControl = (MessageProviderControl) sender;
            try
            {
                if (MessageEnter != null)
                    MessageEnter.Invoke(messageProviderControl.Control, messageProviderControl.Message);
            }
            catch (Exception exception)
            {
                Log.CodeError(exception);
            }
        }

        private void messageProviderControl_MouseLeave(object sender, EventArgs e)
        {
            MessageProviderControl messageProviderControl = (MessageProviderControl) sender;
            try
            {
                if (MessageLeave != null)
                    MessageLeave.Invoke(messageProviderControl.Control, messageProviderControl.Message);
            }
            catch (Exception exception)
            {
                Log.CodeError(exception);
            }
        }

        /// <summary>
        /// A null message removes any icon for the control. If an icon already exists, only its
        /// text changes and it keeps the side it was first given. Otherwise a new left-side icon is
        /// built, which needs control.Parent to be set because the icon adds itself to that parent.
        /// </summary>
        public void SetMessage(Control control, string message)
        {
            if (control == null)
                throw new ArgumentNullException("control", "Cannot set a message without a control's reference.");

            if (message == null)
                RemoveMessage(control);
            else
            {
                if (messageProviderControls.ContainsKey(control))
                    messageProviderControls[control].Message = message;
                else
                    addNewMessageProviderControl(new MessageProviderControl(this, control, message, false));
            }
        }

        /// <summary>
        /// Builds a timed icon that is not stored, plugged or tied to control disposal, so
        /// GetMessage, RemoveMessage, Clear and the provider's mouse events never see it; it
        /// removes itself after lifeTime milliseconds. A null message does nothing here, and an
        /// existing tracked icon is left in place, so two icons can show at once.
        /// </summary>
        public void SetMessage(Control control, string message, int lifeTime)
        {
            if (control == null)
                throw new ArgumentNullException("control", "Cannot set a message without a control's reference.");

            if (message == null)
                return;
            new MessageProviderControl(this, control, message, false, lifeTime);
        }

        /// <summary>
        /// Works like SetMessage, but a new icon sits at the control's right edge; an existing icon
        /// keeps its side and only takes the new text.
        /// </summary>
        public void SetMessageAtRightSide(Control control, string message)
        {
            if (control == null)
                throw new ArgumentNullException("control", "Cannot set a message without a control's reference.");

            if (message == null)
                RemoveMessage(control);
            else
            {
                if (messageProviderControls.ContainsKey(control))
                    messageProviderControls[control].Message = message;
                else
                    addNewMessageProviderControl(new MessageProviderControl(this, control, message, true));
            }
        }

        public void SetMessageAtRightSide(Control control, string message, int lifeTime)
        {
            if (control == null)
                throw new ArgumentNullException("control", "Cannot set a message without a control's reference.");

            if (message == null)
                return;
            new MessageProviderControl(this, control, message, true, lifeTime);
        }

        /// <summary>
        /// RemoveMessage first clears any entry for the control so Dictionary.Add cannot throw on a
        /// duplicate key. Hooking Disposed makes the icon go away when its control is disposed.
        /// </summary>
        private void addNewMessageProviderControl(MessageProviderControl messageProviderControl)
        {
            Control control = messageProviderControl.Control;
            RemoveMessage(control);
            messageProviderControls.Add(control, messageProviderControl);
            control.Disposed += control_Disposed;
            plugMessageProviderControl(messageProviderControl);
        }

        /// <summary>
        /// Returns null when the control has no tracked icon, matching the null that SetMessage
        /// takes to remove one.
        /// </summary>
        public string GetMessage(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control", "Cannot get a message from a null control.");

            if (messageProviderControls.ContainsKey(control))
                return messageProviderControls[control].Message;
            return null;
        }

        /// <summary>
        /// Does nothing for a control without a tracked icon; timed icons are never found here.
        /// </summary>
        public void RemoveMessage(Control control)
        {
            if (control == null)
                throw new ArgumentNullException("control", "Cannot remove a message without a control's reference.");

            if (messageProviderControls.ContainsKey(control))
            {
                // The icon is unplugged and disposed before the entry is dropped, so no handler
                // remains tied to a removed icon or to its control.
                control.Disposed -= control_Disposed;
                disposeProviderControl(messageProviderControls[control]);
                messageProviderControls.Remove(control);
            }
        }

        /// <summary>
        /// Unhooks Disposed from every control, then unplugs and disposes every icon. Disposing an
        /// icon does not touch the dictionary, so the loop over Values runs over an unchanged
        /// collection, and the dictionary is emptied last.
        /// </summary>
        public void Clear()
        {
            foreach (Control control in messageProviderControls.Keys)
                control.Disposed -= control_Disposed;
            foreach (MessageProviderControl messageProviderControl in messageProviderControls.Values)
                disposeProviderControl(messageProviderControl);
            messageProviderControls.Clear();
        }

        /// <summary>
        /// Handlers are removed before Dispose so that a disposed icon can no longer raise the
        /// provider's events.
        /// </summary>
        private void disposeProviderControl(MessageProviderControl messageProviderControl)
        {
            unplugMessageProviderControl(messageProviderControl);
            messageProviderControl.Dispose();
        }

        /// <summary>
        /// The handler is removed here and again inside RemoveMessage; removing a handler that is
        /// not attached to a .NET event has no effect. Exceptions are logged because this runs
        /// inside the control's own disposal.
        /// </summary>
        private void control_Disposed(object sender, EventArgs e)
        {
            Control control = (Control) sender;
            control.Disposed -= control_Disposed;
            try
            {
                RemoveMessage(control);
            }
            catch (Exception exception)
            {
                Log.CodeError(exception);
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// There is no finalizer, so only the disposing path does any work. It removes every
        /// tracked icon and drops the tooltip reference without disposing the tooltip, which came
        /// from the caller.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Clear();
                toolTip = null;
            }
        }

        /// <summary>
        /// An icon added to the watched control's parent beside the control, sized from the image's
        /// width and height, whose tooltip shows the message.
        /// </summary>
        private class MessageProviderControl : PictureBox
        {
            /// <summary>
            /// Holds the handlers registered on the watched control, on the timer and on the icon
            /// itself; it is disposed together with the icon.
            /// </summary>
            private EventsManager eventsManager = new EventsManager();
            private ExtendedToolTip toolTip;
            private Timer timer;
            private Control control;
            private string message;
            private bool rightSide;

            /// <summary>
            /// Order matters here: toolTip must be set before Message, whose setter uses it, and
            /// rightSide must be set before refreshBounds reads it. Adding to
            /// control.Parent.Controls throws when the control has no parent, and BringToFront
            /// keeps the icon above sibling controls that overlap it.
            /// </summary>
            public MessageProviderControl(MessageProvider messageProvider, Control control, string message,
                bool displayOnRightSide)
            {
                Width = messageProvider.Image.Width;
                BackgroundImageLayout = ImageLayout.Center;
                BackgroundImage = messageProvider.Image;
                toolTip = messageProvider.ToolTip;
                this.control = control;
                Message = message;
                rightSide = displayOnRightSide;
                eventsManager.Register(this.control, "SizeChanged", new EventHandler(control_SizeChanged));
                eventsManager.Register(this.control, "LocationChanged", new EventHandler(control_LocationChanged));
                eventsManager.Register(this.control, "VisibleChanged", new EventHandler(control_VisibleChanged));
                refreshBounds();
                this.control.Parent.Controls.Add(this);
                BringToFront();
            }

            /// <summary>
            /// lifeTime is the Windows Forms timer interval in milliseconds, so it must be
            /// positive. Hovering over the icon stops the countdown, and leaving it starts the full
            /// interval again.
            /// </summary>
            public MessageProviderControl(MessageProvider messageProvider, Control control, string message,
                bool displayOnRightSide,
                int lifeTime)
                : this(messageProvider, control, message, displayOnRightSide)
            {
                timer = new Timer();
                timer.Interval = lifeTime;
                eventsManager.Register(timer, "Tick", new EventHandler(timer_Tick));
                timer.Start();
                eventsManager.Register(this, "MouseEnter", new EventHandler(MessageProviderControl_MouseEnter));
                eventsManager.Register(this, "MouseLeave", new EventHandler(MessageProviderControl_MouseLeave));
            }

            private void MessageProviderControl_MouseEnter(object sender, EventArgs e)
            {
                try
                {
                    timer.Stop();
                }
                catch (Exception exception)
                {
                    Log.CodeError(exception);
                }
            }

            private void MessageProviderControl_MouseLeave(object sender, EventArgs e)
            {
                try
                {
                    timer.Start();
                }
                catch (Exception exception)
                {
                    Log.CodeError(exception);
                }
            }

            /// <summary>
            /// The timer is stopped before the icon disposes itself so that no further tick
            /// arrives. Disposing a control also removes it from its parent, which takes the icon
            /// off the form.
            /// </summary>
            private void timer_Tick(object sender, EventArgs e)
            {
                try
                {
                    timer.Stop();
                    Dispose(true);
                }
                catch (Exception exception)
                {
                    Log.CodeError(exception);
                }
            }

            private void control_VisibleChanged(object sender, EventArgs e)
            {
                try
                {
                    refreshVisible();
                }
                catch (Exception exception)
                {
                    Log.CodeError(exception);
                }
            }

            private void control_LocationChanged(object sender, EventArgs e)
            {
                try
                {
                    refreshBounds();
                }
                catch (Exception exception)
                {
                    Log.CodeError(exception);
                }
            }

            private void control_SizeChanged(object sender, EventArgs e)
            {
                try
                {
                    // Example: a control with Top 10 that grows from Height 30 to 40, with a
                    // 16-pixel image, needs the icon at Top 22 instead of 17, so the icon is
                    // moved.
                    if (Top != control.Top + (control.Height - BackgroundImage.Height) / 2)
                        refreshBounds();

                    // A size change leaves the control's left edge in place, so a left-side icon
                    // only needs moving when the height change leaves it off centre. A right-side
                    // icon also moves when the width changes, because control.Right moves with it.
                    if (rightSide)
                        if (Left != control.Right)
                            refreshBounds();
                }
                catch (Exception exception)
                {
                    Log.CodeError(exception);
                }
            }

            /// <summary>
            /// On the left side, the icon's right edge touches control.Left: Left 100 with Width 16
            /// gives 84. On the right side, the icon starts at control.Right. Top centres the image
            /// on the control; integer division rounds toward zero, so Height 31 with a 16-pixel
            /// image gives an offset of 7.
            /// </summary>
            private void refreshBounds()
            {
                int left;
                if (rightSide)
                    left = control.Right;
                else
                    left = control.Left - Width;
                int top = control.Top + (control.Height - BackgroundImage.Height)/2;
                Location = new Point(left, top);
                Height = BackgroundImage.Height;
            }

            /// <summary>
            /// Mirrors control.Visible and hides an open tooltip when the icon becomes hidden, so
            /// the message does not stay on screen without its icon. This runs only when
            /// VisibleChanged fires, not when the icon is built.
            /// </summary>
            private void refreshVisible()
            {
                bool visible = control.Visible;
                if (Visible != visible)
                {
                    Visible = control.Visible;
                    if (!Visible && toolTip != null)
                        toolTip.Hide(this);
                }
            }

            public Control Control => control;

            /// <summary>
            /// Each set pushes the text into the tooltip for this icon; with no tooltip the text is
            /// only stored.
            /// </summary>
            public string Message
            {
                get { return message; }
                set
                {
                    message = value;
                    if (toolTip != null)
                        toolTip.SetToolTip(this, message);
                }
            }

            /// <summary>
            /// The IsDisposed check makes a repeated call skip the cleanup and go straight to
            /// base.Dispose. Exceptions, including those from base.Dispose, are logged because this
            /// runs from timer ticks and from the provider's removal paths.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                try
                {
                    if (!IsDisposed)
                    {
                        if (toolTip != null)
                            toolTip.Hide(this);
                        if (timer != null)
                            timer.Dispose();
                        eventsManager.Dispose();
                        control = null;
                    }
                    base.Dispose(disposing);
                }
                catch (Exception exception)
                {
                    Log.CodeError(exception);
                }
            }
        }
    }
}
