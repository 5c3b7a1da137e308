/*
 * Shows a dialog where the user picks no proxy, the Internet Explorer settings, or a custom proxy
 * with address, port, domain, login and password, and applies that choice through
 * NetTools.SetWebProxy. The constructor checks the radio button for the given default type and
 * fills the fields. The Load handler then enables the custom group box only when the custom choice
 * is checked, and recomputes whether OK may be pressed. OK and Check both go through applyProxy:
 * OK then closes with DialogResult.OK, while Check also requests the URL in the combo box and
 * reports the outcome. Each handler catches its own exceptions and shows them in a
 * SimpleMessageForm.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using Norrizo.Tools.Common;
using WebProxyType = Norrizo.Tools.Common.NetTools.WebProxyType;

namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// Allow to setup a web proxy
    /// </summary>
    public partial class ProxySettingsForm : Form
    {
        #region Properties

        /// <summary>
        /// Gets the type of web proxy selected by the user.<para/>
        /// Falls back to <b>CustomSettings</b> when neither <b>NoProxy</b> nor <b>InternetExplorerSettings</b> is checked.
        /// </summary>
        public WebProxyType SelectedWebProxyType
        {
            // Checks NoProxy first, then InternetExplorerSettings, so when no radio button is
            // checked the result is CustomSettings. applyProxy and the failure messages use this
            // property.
            get
            {
                if (radioButtonNoProxy.Checked)
                    return WebProxyType.NoProxy;
                else
                    if (radioButtonInternetExplorerSettings.Checked)
                        return WebProxyType.InternetExplorerSettings;
                    else
                        return WebProxyType.CustomSettings;
            }
        }

        /// <summary>
        /// Gets the type of web proxy selected by the user.
        /// </summary>
        public WebProxyType WebProxyType
        {
            // Differs from SelectedWebProxyType only when no radio button is checked. The order
            // here is InternetExplorerSettings, then CustomSettings, so that case yields NoProxy
            // instead of CustomSettings.
            get 
            {
                if (radioButtonInternetExplorerSettings.Checked)
                    return WebProxyType.InternetExplorerSettings;
                else
                {
                    if (radioButtonCustomSettings.Checked)
                        return WebProxyType.CustomSettings;
                    else
                        return WebProxyType.NoProxy;
                }
            }
        }

        /// <summary>
        /// Gets the address setting
        /// </summary>
        public string Address
        {
            get { return textBoxAddress.Text; }
        }

        /// <summary>
        /// Gets the port setting
        /// </summary>
        public int Port
        {
            // The designer sets Maximum to 65535, so the value fits in an int.
            get { return (int)numericUpDownPort.Value; }
        }

        /// <summary>
        /// Gets the domain setting
        /// </summary>
        public string Domain
        {
            get { return textBoxDomain.Text; }
        }

        /// <summary>
        /// Gets the login setting
        /// </summary>
        public string Login
        {
            get { return textBoxLogin.Text; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Constructor.<para/>
        /// Use the specified default values.
        /// </summary>
        public ProxySettingsForm(WebProxyType defaultWebProxyType, string url, int port, string domain, string login)
        {
            InitializeComponent();

            try
            {
                // The three radio buttons share the form as their container, so checking one
                // unchecks the other two.
                switch (defaultWebProxyType)
                {
                    case WebProxyType.NoProxy:
                        radioButtonNoProxy.Checked = true;
                        break;

                    case WebProxyType.InternetExplorerSettings:
                        radioButtonInternetExplorerSettings.Checked = true;
                        break;

                    case WebProxyType.CustomSettings:
                        radioButtonCustomSettings.Checked = true;
                        break;
                }
            }
            catch (ArgumentException)
            {
                // Falls back to NoProxy if selecting the default raises an ArgumentException.
                radioButtonNoProxy.Checked = true;
            }

            textBoxAddress.Text = url;
            textBoxDomain.Text = domain;
            textBoxLogin.Text = login;
            // NumericUpDown throws ArgumentOutOfRangeException for a value outside its range,
            // whose maximum is 65535 in the designer. This line is outside the try, so such a port
            // makes the constructor throw.
            numericUpDownPort.Value = port;

            // Subscribed only after the defaults are set, so checking the default radio button
            // above does not run the handler. FormProxySettings_Load runs it once instead, to
            // bring the group box and OK button in line with that selection.
            radioButtonCustomSettings.CheckedChanged += new EventHandler(radioButtonCustomSettings_CheckedChanged);
        }

        #endregion Constructors

        #region Events

        /// <summary>FormProxySettings_Load event (see Microsoft doc for more information).</summary>
        private void FormProxySettings_Load(object sender, EventArgs e)
        {
            try
            {
                // Until this call the group box keeps its default enabled state, so any OK-button
                // state computed by textBoxAddress_TextChanged during construction is recomputed
                // here against the real selection.
                radioButtonCustomSettings_CheckedChanged(sender, e);
            }
            catch (Exception exception)
            {
                SimpleMessageForm.Show(this, exception);
            }
        }

        private void radioButtonCustomSettings_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Only CustomSettings uses the address, port, domain, login and password, so the
                // group box is disabled for the other two choices. CheckedChanged fires both when
                // the custom button becomes checked and when it becomes unchecked, which covers
                // every switch to or from it.
                groupBoxProxySettings.Enabled = radioButtonCustomSettings.Checked;

                updateOKButtonEnability();
            }
            catch (Exception exception)
            {
                SimpleMessageForm.Show(this, exception);
            }
        }

        /// <summary>buttonOK_Click event (see Microsoft doc for more information).</summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Settings are applied before DialogResult becomes OK. A failure goes to the
                // catch, which reports it with the selected proxy type.
                applyProxy();

                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            catch (Exception exception)
            {
                SimpleMessageForm.Show(
                    this,
                    string.Format(Properties.Resources.ClientProxySettingApplyingFailed, SelectedWebProxyType),
                    exception);
            }
        }

        /// <summary>buttonCancel_Click event (see Microsoft doc for more information).</summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Cancel does not call applyProxy, and nothing here reverts settings already
                // applied by Check.
                DialogResult = System.Windows.Forms.DialogResult.Cancel;
                Close();
            }
            catch (Exception exception)
            {
                SimpleMessageForm.Show(this, exception);
            }
        }

        /// <summary>buttonCheck_Click event (see Microsoft doc for more information).</summary>
        private void buttonCheck_Click(object sender, EventArgs e)
        {
            try
            {
                // The settings are applied first. If that fails, a warning is shown and the return
                // skips the request.
                applyProxy();
            }
            catch (Exception exception)
            {
                SimpleMessageForm.Show(
                    this,
                    string.Format(Properties.Resources.ClientProxySettingApplyingFailed, SelectedWebProxyType),
                    exception.Message,
                    MessageFormLevel.Warning);

                return;
            }

            try
            {
                // Success is reported only when HttpGet returns without throwing; its return value
                // is not inspected.
                NetTools.HttpGet(comboBoxUrl.Text);

                SimpleMessageForm.Show(
                    this,
                    Properties.Resources.ClientProxySettingCheckSucceedTitle,
                    string.Format(Properties.Resources.ClientProxySettingCheckSucceedMessage, comboBoxUrl.Text),
                    MessageFormLevel.Info);
            }
            catch (Exception exception)
            {
                SimpleMessageForm.Show(
                    this,
                    Properties.Resources.ClientProxySettingCheckFailedTitle,
                    string.Format(Properties.Resources.ClientProxySettingCheckFailedMessage, comboBoxUrl.Text, exception.Message),
                    MessageFormLevel.Warning);
            }
        }

        /// <summary>buttonOpenInBrowser_Click event (see Microsoft doc for more information).</summary>
        private void buttonOpenInBrowser_Click(object sender, EventArgs e)
        {
            try
            {
                // The combo box text is passed as the file name to start. Failures are shown as a
                // warning whose title is built from that text.
                Process.Start(comboBoxUrl.Text);
            }
            catch (Exception exception)
            {
                SimpleMessageForm.Show(
                    this,
                    string.Format(Properties.Resources.ClientProxySettingApplyingFailed, comboBoxUrl.Text),
                    exception.Message,
                    MessageFormLevel.Warning);
            }
        }

        /// <summary>event (see Microsoft doc for more information).</summary>
        private void textBoxAddress_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Re-evaluates OK on each edit, so clearing the address while custom settings are
                // on disables OK at once.
                updateOKButtonEnability();
            }
            catch (Exception exception)
            {
                SimpleMessageForm.Show(this, exception);
            }
        }

        #endregion Events

        #region Private methods

        /// <summary>
        /// OK stays enabled unless the custom group box is enabled and the address is null or
        /// empty. In that case the error icon is set beside the address box; otherwise the icon is
        /// cleared. Example: with custom selected and an empty address, the box shows "The URI is
        /// mandatory" and OK is disabled. Switching to NoProxy disables the group, clears the error
        /// and enables OK.
        /// </summary>
        private void updateOKButtonEnability()
        {
            bool currentStateOk;

            if (groupBoxProxySettings.Enabled)
            {
                if (string.IsNullOrEmpty(textBoxAddress.Text))
                {
                    errorProvider.SetError(textBoxAddress, "The URI is mandatory");
                    currentStateOk = false;
                }
                else
                {
                    errorProvider.SetError(textBoxAddress, null);
                    currentStateOk = true;
                }
            }
            else
            {
                errorProvider.SetError(textBoxAddress, null);
                currentStateOk = true;
            }

            if (buttonOK.Enabled != currentStateOk)
                buttonOK.Enabled = currentStateOk;
        }

        private void applyProxy()
        {
            // The password is read straight from its text box and, unlike the other fields, has no
            // public property. The port is the NumericUpDown value cast to int.
            NetTools.SetWebProxy(
                SelectedWebProxyType,
                textBoxAddress.Text,
                (int)numericUpDownPort.Value,
                textBoxDomain.Text,
                textBoxLogin.Text,
                textBoxPassword.Text);
        }

        #endregion Private methods
    }
}
