using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// A list of GuiAction got lazily executed when the parent's form is ready.
    /// A form is ready when it has no windows modal opened.
    /// </summary>
    public class GuiActionsQueue : IDisposable
    {
        /// <summary>
        /// The parent form for this GuiActionStack
        /// </summary>
        Form parentForm;

        /// <summary>
        /// While there is some GuiAction need to be applied on the form, a thread is monitoring the stack.
        /// </summary>
        Thread monitoringThread;

        /// <summary>
        /// Pending GuiActions
        /// </summary>
        Queue<GuiAction> queue = new Queue<GuiAction>();

        bool isDisposed = false;

        public GuiActionsQueue(Form parentForm)
        {
            this.parentForm = parentForm;
        }

        /// <summary>
        /// Executes an action on a control
        /// </summary>
        /// <param name="control">The control on which to execute the action</param>
        /// <param name="action">The method to execute</param>
        /// <param name="args">Arguments of the method</param>        
        public void Execute(Control control, Delegate action, params object[] args)
        {
            GuiAction op = new GuiAction(control, action, args);


            // Immediate execute?
            if (IsParentFormReady)
            {
                // Runs on the calling thread with a 5000 ms limit. Exceptions thrown here are not
                // caught and reach the caller of Execute.
                op.Execute(5000);
            }
            else lock (queue)
            {
                // No, then push the action in the stack by default
                queue.Enqueue(op);

                // Make a thread that will monitor the stack
                if (monitoringThread == null || !monitoringThread.IsAlive)
                {
                    // A new thread is started only when none is running. Each enqueue made while
                    // it is alive is picked up by its loop.
                    monitoringThread = new Thread(monitorParentForm);
                    monitoringThread.Name = "GuiActionStack monitoring thread";
                    // A background thread so that pending actions never keep the process alive
                    // after the forms close.
                    monitoringThread.IsBackground = true;
                    monitoringThread.Start();
                }
            }
        }


        /// <summary>
        /// Executes actions pending in the stack until something modal is opened
        /// </summary>
        private void executeStack()
        {
            // Readiness is checked only before this batch starts. Every queued action then runs,
            // even if a modal window opens during the batch.
            while (queue.Count > 0 && !isDisposed)
            {
                try
                {
                    GuiAction op;
                    lock (queue) { if (queue.Count == 0) { break; } op = queue.Dequeue(); }
                    op.Execute(5000);
                }
                catch (Exception ex)
                {
                    // One failing action is logged and skipped so the remaining ones still run.
                    Log.CodeError(ex);
                }
            }
        }
        /// <summary>
        /// Monitors the stack and executes pending actions when the parent form is ready
        /// </summary>
        private void monitorParentForm()
        {
            try
            {
                while (!isDisposed)
                {
                    // The thread lets go of the field as it finds the queue empty, under the lock
                    // Execute enqueues in, so an action queued after that starts a new thread.
                    lock (queue) { if (queue.Count == 0) { monitoringThread = null; return; } }
                    if (IsParentFormReady)
                    {
                        executeStack();
                    }
                    else
                    {
                        // Polls the form every 500 ms until no owned modal window is visible.
                        Thread.Sleep(500);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.CodeError(queue.Count + " actions aborted in GuiActionsQueue", ex);
            }
            // Clearing the field lets the next Execute start a fresh monitoring thread.
            monitoringThread = null;
        }


        /// <summary>
        /// Is the parent form of the GuiActionStack ready ?
        /// </summary>
        public bool IsParentFormReady
        {
            get
            {
                // Test if there is an opened mdal window. Mono's ShowDialog(owner) sets the
                // window's Owner but leaves it out of the owner's OwnedForms.
                foreach (Form subform in Application.OpenForms)
                {                    
                    if (subform.Owner == parentForm && subform.Modal && subform.Visible && !subform.IsDisposed)
                    {
                        return false;
                    }
                }

                return true;
            }
        }




        ~GuiActionsQueue()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void Dispose(bool disposing)
        {

            // The finalizer path only sets the flag. Clearing the queue happens only on explicit
            // Dispose, and it makes both loops exit.
            if (!isDisposed)
            {
                if (disposing) // Disposing managed resources
                {

                    // Stop execution loop (in case it is in progress)
                    lock (queue) { queue.Clear(); }
                    // Empty reference to the thread
                    monitoringThread = null;
                }
                isDisposed = true; 
            }
        }

        /// <summary>
        /// An element qui ga enueued intot the GuiActionStack
        /// </summary>
        class GuiAction
        {
            /// <summary>
            /// The control on wich execute the action
            /// </summary>
            Control control;
            /// <summary>
            /// Method's reference
            /// </summary>
            Delegate action;
            /// <summary>
            /// Arguemnts of the method (method that returns a value are not supported)
            /// </summary>
            object[] args;

            public GuiAction(Control control, Delegate action, params object[] args)
            {
                this.control = control;
                this.action = action;
                this.args = args;
            }

            /// <summary>
            /// Execute the action
            /// </summary>
            /// <param name="timeOut">Delai avant de rendre la main, en milisecondes</param>
            /// <returns>Only the result of a synchronous execution, to a timeouted one</returns>
            public object Execute(int timeOut)
            {

                /// The control isn't already bound with a (and has not valid) handle
                if (!control.IsHandleCreated)
                {
                    // Deferred: the action runs from control_HandleCreated once the handle exists,
                    // so callers get null meanwhile.
                    control.HandleCreated += control_HandleCreated;
                    return null;
                }

                if (control.IsDisposed)
                {
                    Log.CodeDebug("The control " + control + " is disposed. The method '" + action.Method + "' could not apply on it.");
                    return null;
                }

                try
                {
                    /// Test if a cross thread marchalling is required because the thread that created the control is different of the thread we are.
                    if (control.InvokeRequired)
                    {
                        // On timeout the call is still queued on the control's thread and runs
                        // later. Only the wait is abandoned, and EndInvoke is then never called.
                        IAsyncResult result = control.BeginInvoke(action, args);
                        if (!result.AsyncWaitHandle.WaitOne(timeOut, false))
                        {
                            Log.CodeDebug("The method '" + action.Method + "' reached its timeout (" + timeOut + "ms) on the control " + control);
                            return null;
                        }
                        // Returns the delegate's result, or rethrows its exception on this thread.
                        return control.EndInvoke(result);
                    }
                    else
                    {
                        // DynamicInvoke wraps exceptions thrown by the action in a
                        // TargetInvocationException, which is not caught here.
                        return action.DynamicInvoke(args);
                    }
                }
                catch (ObjectDisposedException)
                {
                    Log.CodeDebug("The control " + control + " has been disposed while calling the method '" + action.Method + "'.");
                    return null;
                }
            }

            /// <summary>
            /// Apply the queued action once the handle is ready
            /// </summary>       
            private void control_HandleCreated(object sender, EventArgs e)
            {
                control.HandleCreated -= control_HandleCreated;
                Execute(5000);
            }

        }


    }
}
