using System;
using System.Windows.Forms;

using Norrizo.Tools.Gui;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// <see langword="class"/> to display simple messages to users.
    /// </summary>
    public class MessageManager : IDisposable
    {
        #region Constants

        /// <summary>
        /// Message displayed when there is no value into a control with the mandatory tag.
        /// </summary>
        private readonly string cstMandatoryMessage = Properties.Resources.MessageProviderMandatory;
        /// <summary>
        /// Message displayed when the user can not modify a control.
        /// </summary>
        private readonly string cstReadonlyMessage = Properties.Resources.MessageProviderReadonly;

        #endregion


        #region Fields

        // MessagProvider displaying the Label icon dedicated to 'Modification' (for displaying if value has changed or not) .
        private MessageProvider modifiedTagProvider;
        // MessagProvider displaying the Label icon dedicated to 'Security Level' 'Warning' (for warning the user).
        private MessageProvider warningTagProvider;
        // MessagProvider displaying the Label icon dedicated to 'Validity' 'Mandatory' (for displaying if value is required or not).
        private MessageProvider mandatoryTagProvider;
        // MessagProvider displaying the Label icon dedicated to 'Validity' 'Error' (for displaying if a error has occurred in the user interface).
        private MessageProvider errorProvider;
        // MessagProvider displaying the Label icon dedicated to 'Readonly' (for displaying if a control value can be modified or not).
        private MessageProvider readonlyProvider;
        // MessagProvider displaying the Label icon dedicated to 'Weak' (for displaying the strength of passwords).
        private MessageProvider lowSecurityLevelTagProvider;
        // MessagProvider displaying the Label icon dedicated to 'Medium' (for displaying the strength of passwords).
        private MessageProvider mediumSecurityLevelTagProvider;
        // MessagProvider displaying the Label icon dedicated to 'Strong' (for displaying the strength of passwords).
        private MessageProvider highSecurityLevelTagProvider;

        /// <summary>
        /// Shared by all eight providers and by SetToolTip; it is supplied by the caller and is not
        /// disposed here.
        /// </summary>
        private ExtendedToolTip toolTip;       

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public MessageManager(ExtendedToolTip toolTip)
        {
            // Each provider gets its own icon but the same tooltip, so all tag messages appear
            // through one tooltip.
            this.toolTip = toolTip;
            this.modifiedTagProvider = new MessageProvider(ImagesRessourcesManager.ImageForModifiedMessageTag, toolTip);
            this.warningTagProvider = new MessageProvider(ImagesRessourcesManager.ImageForWarningMessageTag, toolTip);
            this.mandatoryTagProvider = new MessageProvider(ImagesRessourcesManager.ImageForMandatoryMessageTag, toolTip);
            this.errorProvider = new MessageProvider(ImagesRessourcesManager.ImageForErrorMessageTag, toolTip);
            this.readonlyProvider = new MessageProvider(ImagesRessourcesManager.ImageForReadonlyMessageTag, toolTip);
            this.lowSecurityLevelTagProvider = new MessageProvider(ImagesRessourcesManager.ImageForLowLevelMessageTag, toolTip);
            this.mediumSecurityLevelTagProvider = new MessageProvider(ImagesRessourcesManager.ImageForMediumLevelMessageTag, toolTip);
            this.highSecurityLevelTagProvider = new MessageProvider(ImagesRessourcesManager.ImageForHighLevelMessageTag, toolTip);
        }

        #endregion


        #region Properties
        /// <summary>
        /// Get the tooltip linked to this message manager.
        /// </summary>
        public ExtendedToolTip ToolTip
        {
            get { return toolTip; }
        }

        #endregion

        /// <summary>
        /// Method used to hide the tooltip linked to this message manager.
        /// </summary>
        /// <param name="control">Control  .</param>
        public void HideToolTip(Control control)
        {
            // After Dispose toolTip is null, so the isDisposed check under the lock keeps calls
            // made after disposal from failing.
            lock (this)
            {
                if (!isDisposed)
                    toolTip.Hide(control);
            }
        }

        /// <summary>
        /// Method used to show a tooltip when the mouse is over a control.
        /// </summary>
        /// <param name="control">Control  .</param>
        public void SetToolTip(Control control, string caption)
        {
            lock (this)
            {
                // Null, empty or space-only captions are ignored. Only spaces are trimmed, so a
                // caption of tabs or line breaks is still set.
                if (!isDisposed && control != null && caption != null && caption.TrimStart(' ') != "")
                {
                    toolTip.SetToolTip(control, StringTools.FormatStringForToolTip(caption, 300));
                    // Children get the same caption so the tooltip also shows when the mouse is
                    // over a nested control. The recursive call re-enters the lock, which Monitor
                    // allows on the same thread.
                    foreach (Control childControl in control.Controls)
                        SetToolTip(childControl, caption);
                }
            }
        }

        #region Tag Methods
       
        /// <summary>
        /// Method used to remove the Readonly tag on a control.
        /// </summary>
        /// <param name="control">Control with readonly tag.</param>
        public void RemoveReadonlyTag(Control control)
        {
            // Clearing is done by setting a null message on the readonly provider.
            setTag(readonlyProvider, control, null, false);
        }

        /// <summary>
        /// Method used to add the Readonly tag on a control.
        /// </summary>
        /// <param name="control">Control which can not be modified by the user.</param>
        public void AddReadonlyTag(Control control)
        {
            setTag(readonlyProvider, control, cstReadonlyMessage, true);
        }

        /// <summary>
        /// Method used to set/remove the Warning tag on a control.
        /// </summary>
        /// <param name="control">Control with Warning tag.</param>
        /// <param name="active">Activation of Tag.</param>
        /// <param name="message">Tag message.</param>
        public void SetWarningTag(Control control, string message, bool active)
        {
            // Only adds a warning: with active false, or a control not yet in a container, nothing
            // changes. The message goes to SetMessage with 1000, unlike the two-argument call in
            // setTag.
            if (control != null && control.Parent != null && active && warningTagProvider != null)
                warningTagProvider.SetMessage(control, message, 1000);
        }

        /// <summary>
        /// Method to know if a control has the Mandatory tag.
        /// </summary>
        /// <param name="control">Control with Mandatory tag.</param>
        /// <returns>True if the tag is activated.</returns>
        public bool GetMandatoryTag(Control control)
        {
            // A null control, or no provider, counts as not mandatory.
            if (control == null || mandatoryTagProvider == null)
                return false;
            // A tag is present exactly when its provider holds a non-null message for the control.
            return mandatoryTagProvider.GetMessage(control) != null;
        }

        /// <summary>
        /// Method used to set/remove the Mandatory tag on a control.
        /// The mandatory tag can not be added to a control which 
        /// already has a Modified or Error tag.
        /// </summary>
        /// <param name="control">Control with Mandatory tag.</param>
        /// <param name="active">Activation of Tag.</param>
        public void SetMandatoryTag(Control control, bool active)
        {
            // The mandatory tag can not be added to a control which already has a 'Modified' or 'Error' tag.
            if (control != null && areEmpty(control, modifiedTagProvider, errorProvider) && mandatoryTagProvider != null)
            {
                // Mandatory replaces Warning. The whole call, including deactivation, is skipped
                // while the control has a Modified or Error tag.
                if (active)
                    warningTagProvider.RemoveMessage(control);
                setTag(mandatoryTagProvider, control, cstMandatoryMessage, active);
            }
        }

        /// <summary>
        /// Method used to set/remove the Mandatory tag on a control, removing its Error tag.
        /// </summary>
        /// <param name="control">Control with Mandatory tag.</param>
        /// <param name="message">Message which be displayed for explaining this button</param>
        /// <param name="active">Activation of Tag.</param>
        public void SetMandatoryTag(Control control, string message, bool active)
        {
            // Unlike the overload above, this one always clears Error first, does not check for a
            // Modified tag, and uses the caller's message instead of the standard one.
            if (errorProvider != null)
            {
                errorProvider.RemoveMessage(control);
                setTag(mandatoryTagProvider, control, message, active);
            }
        }

        /// <summary>
        /// Method used to set/remove the Modified tag on a control.
        /// </summary>
        /// <param name="control">Control with Modified tag.</param>
        /// <param name="oldValue">Old value of the control before modification.</param>
        /// <param name="active">Activation of Tag.</param>
        public void SetModifiedTag(Control control, object oldValue, bool active)
        {
            // With resources Modified, From and NotDefined, oldValue 12 yields "Modified (From
            // '12')"; null yields "Modified (From NotDefined)" with no quotes.
            string message = oldValue == null
                                 ? Properties.Resources.MessageProviderModified + " (" + Properties.Resources.MessageProviderFrom + " " + Properties.Resources.MessageProviderNotDefined + ")"
                                 : Properties.Resources.MessageProviderModified + " (" + Properties.Resources.MessageProviderFrom + " '" + oldValue.ToString() + "')";
            SetModifiedTag(control, message, active);
        }


        /// <summary>
        /// Method used to set/remove the Modified tag on a control.
        /// The modified tag can not be added to a control which 
        /// already has an Error tag.
        /// </summary>
        /// <param name="control">Control with Modified tag.</param>
        /// <param name="message">Message which be displayed for explaining this control</param>
        /// <param name="active">Activation of Tag.</param>
        public void SetModifiedTag(Control control, string message, bool active)
        {
            // The modified tag can not be added to a control which already has an 'Error' tag.
            if (control != null && areEmpty(control, errorProvider) && !isDisposed)
            {
                // Modified replaces Warning and Mandatory; deactivating it does not restore them.
                // Nothing happens while the control carries an Error tag or after Dispose.
                if (active)
                {
                    // the modified tag has the priority on others tag ('Warning' and 'Mandatory').
                    warningTagProvider.RemoveMessage(control);
                    mandatoryTagProvider.RemoveMessage(control);
                }

                setTag(modifiedTagProvider, control, message, active);
            }
        }

        /// <summary>
        /// Method used to set/remove the Error tag on a control.
        /// The error tag has the larger priority. 
        /// So it will erase other tags ('Warning', 'Modified' and 'Mandatory')
        /// </summary>
        /// <param name="control">Control with Error tag.</param> 
        /// /// <param name="message">Message which be displayed for explaining this button</param>
        /// <param name="active">Activation of Tag.</param>
        public void SetErrorTag(Control control, string message, bool active)
        {
            if (control != null && errorProvider != null)
            {
                // Other tags are cleared only when an actual message is set. Active with a null
                // message reaches setTag with null, so it just removes the Error tag.
                if (message != null && active)
                {
                    warningTagProvider.RemoveMessage(control);
                    mandatoryTagProvider.RemoveMessage(control);
                    modifiedTagProvider.RemoveMessage(control);
                }

                setTag(errorProvider, control, message, active);
            }
        }

        /// <summary>
        /// Method used to set/remove the temporary Error tag on a control.
        /// The error tag has the larger priority and
        /// erase other tags ('Warning', 'Modified' and 'Mandatory')
        /// </summary>
        /// <param name="control">Control with Error tag.</param> 
        /// /// <param name="message">Message which be displayed for explaining this button</param>
        /// <param name="active">Activation of Tag.</param>
        public void SetTemporaryErrorTag(Control control, string message, bool active)
        {
            try
            {
                // Only adds, and only for a control in a container. The 500 goes to SetMessage
                // like the 1000 of SetWarningTag; failures are logged, not thrown.
                if (control != null && control.Parent != null && active && errorProvider != null)
                {
                    errorProvider.SetMessage(control, message, 500);
                }
            }
            catch (Exception e)
            {
                Log.CodeError(e);
            }
        }
         
        /// <summary>
        /// Method used to set a Security Level tag to a control (Password textbox).
        /// </summary>
        /// <param name="control">Control for Password Security Tag.</param>
        /// <param name="passwordSecurityLevel">Level of the password.</param>
        public void SetPasswordSecurityLevel(Control control, SecurityLevel passwordSecurityLevel)
        {
            // Every level other than the requested one is cleared first, so at most one strength
            // icon is shown. A value that is none of the three leaves all three cleared.
            if (passwordSecurityLevel != SecurityLevel.High)
                setTag(highSecurityLevelTagProvider, control, null, false);
            if (passwordSecurityLevel != SecurityLevel.Medium)
                setTag(mediumSecurityLevelTagProvider, control, null, false);
            if (passwordSecurityLevel != SecurityLevel.Low)
                setTag(lowSecurityLevelTagProvider, control, null, false);

            if (passwordSecurityLevel == SecurityLevel.High)
            {
                // The level name is the single format argument of MessageProviderLevelSecurityPwd.
                string text = String.Format(Properties.Resources.MessageProviderLevelSecurityPwd, Properties.Resources.MessageProviderHigh);
                setTag(highSecurityLevelTagProvider, control, text, true);
            }
            else if (passwordSecurityLevel == SecurityLevel.Medium)
            {
                string text = String.Format(Properties.Resources.MessageProviderLevelSecurityPwd, Properties.Resources.MessageProviderMedium);
                setTag(mediumSecurityLevelTagProvider, control, text, true);
            }
            else if (passwordSecurityLevel == SecurityLevel.Low)
            {
                string text = String.Format(Properties.Resources.MessageProviderLevelSecurityPwd, Properties.Resources.MessageProviderLow);
                setTag(lowSecurityLevelTagProvider, control, text, true);
            }
        }
        #endregion

        /// <summary>
        /// Set the Tag using the provider, control and active arguments.
        /// </summary>
        /// <param name="provider">Tag provider.</param>
        /// <param name="control">Control with modified tag.</param>
        /// <param name="message">Message which be displayed for explaining this button</param>
        /// <param name="active">Activation of Tag.</param>
        private void setTag(MessageProvider provider, Control control, string message, bool active)
        {
            try
            {
                lock (this)
                {
                    // Controls not yet added to a container are skipped silently, so tags must be
                    // set after the control has a Parent.
                    if (control == null || control.Parent == null || provider == null)
                        return;

                    // Deactivating stores a null message, which is what GetMessage,
                    // GetMandatoryTag and areEmpty treat as no tag.
                    if (active)
                    {
                        provider.SetMessage(control, message);
                    }
                    else
                    {
                        provider.SetMessage(control, null);
                    }
                }
            }
            catch (Exception e)
            {
                // Provider failures are logged rather than thrown to the caller.
                Log.CodeError(e);
            }
        }

        /// <summary>
        /// Check if messages of this control are empty for the providers passed in arguments.
        /// </summary>
        /// <param name="control">Control to check.</param>
        /// <param name="providers">List of providers.</param>
        /// <returns>True if the messages are null for all providers.</returns>
        private bool areEmpty(Control control, params MessageProvider[] providers)
        {
            // A null control counts as empty. The listed providers are checked only when
            // errorProvider is set; otherwise the result is true.
            if (control != null)
            {
                lock (this)
                {
                    if (errorProvider != null)
                    {
                        foreach (MessageProvider provider in providers)
                        {

                            if (provider.GetMessage(control) != null)
                                return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Method used to get the type of tag on a control.
        /// </summary>
        /// <param name="control">Control with tag.</param>
        /// <returns>Type of message.</returns>
        public MessageType GetMessageType(Control control)
        {
            // The order gives precedence when several tags coexist: Modified, Warning, Mandatory,
            // Error, ReadOnly, then Low, Medium and High strength. GetMessage uses the same order
            // so both report the same tag.
            if (modifiedTagProvider.GetMessage(control) != null)
                return MessageType.Modified;

            if (warningTagProvider.GetMessage(control) != null)
                return MessageType.Warning;

            if (mandatoryTagProvider.GetMessage(control) != null)
                return MessageType.Mandatory;

            if (errorProvider.GetMessage(control) != null)
                return MessageType.Error;

            if (readonlyProvider.GetMessage(control) != null)
                return MessageType.ReadOnly;

            if (lowSecurityLevelTagProvider.GetMessage(control) != null)
                return MessageType.LowSecurityLevel;

            if (mediumSecurityLevelTagProvider.GetMessage(control) != null)
                return MessageType.MediumSecurityLevel;

            if (highSecurityLevelTagProvider.GetMessage(control) != null)
                return MessageType.HighSecurityLevel;

            return MessageType.None;
        }

        /// <summary>
        /// Method used to get the message on a control.
        /// </summary>
        /// <param name="control">Control with message tag.</param>
        /// <returns>Message.</returns>
        public string GetMessage(Control control)
        {
            // Same order as GetMessageType, so the message returned belongs to the type that
            // method reports. Null when no tag is set.
            string message = null;

            message = modifiedTagProvider.GetMessage(control);
            if (message != null)
                return message;

            message = warningTagProvider.GetMessage(control);
            if (message != null)
                return message;

            message = mandatoryTagProvider.GetMessage(control);
            if (message != null)
                return message;

            message = errorProvider.GetMessage(control);
            if (message != null)
                return message;

            message = readonlyProvider.GetMessage(control);
            if (message != null)
                return message;

            message = lowSecurityLevelTagProvider.GetMessage(control);
            if (message != null)
                return message;

            message = mediumSecurityLevelTagProvider.GetMessage(control);
            if (message != null)
                return message;

            message = highSecurityLevelTagProvider.GetMessage(control);
            if (message != null)
                return message;

            return null;
        }

        #region Dispose

        /// <summary>
        /// Destructor
        /// </summary>
        ~MessageManager()
        {
            // The finalizer passes false, so the providers, which are managed objects, are not
            // touched from the finalizer thread.
            Dispose(false);
        }

        /// <summary>
        /// Releases the resources used by this message manager.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Resources are already released; the finalizer would only call Dispose(false), which
            // does nothing.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposing generic elements.
        /// <param name = 'disposing'> Whether to dispose contained objects.</param>
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this)
                {
                    // Makes Dispose idempotent; the flag is also checked by the tooltip and
                    // Modified tag methods.
                    if (!isDisposed)
                    {
                        modifiedTagProvider.Dispose();
                        warningTagProvider.Dispose();
                        mandatoryTagProvider.Dispose();
                        errorProvider.Dispose();
                        readonlyProvider.Dispose();
                        lowSecurityLevelTagProvider.Dispose();
                        mediumSecurityLevelTagProvider.Dispose();
                        highSecurityLevelTagProvider.Dispose();
                        // The tooltip is dropped but not disposed, since it was supplied through
                        // the constructor.
                        this.toolTip = null;
                        isDisposed = true;
                    }
                }
            }
        }

        /// <summary>
        /// Defines if this class is already disposed.
        /// </summary>
        private bool isDisposed = false;



        #endregion
    }
}
