namespace Norrizo.Tools.Gui
{
    partial class ProxySettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProxySettingsForm));
            this.groupBoxProxySettings = new System.Windows.Forms.GroupBox();
            this.numericUpDownPort = new System.Windows.Forms.NumericUpDown();
            this.labelDomain = new System.Windows.Forms.Label();
            this.textBoxDomain = new System.Windows.Forms.TextBox();
            this.textBoxMode = new System.Windows.Forms.TextBox();
            this.labelMode = new System.Windows.Forms.Label();
            this.textBoxPassword = new System.Windows.Forms.TextBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.textBoxLogin = new System.Windows.Forms.TextBox();
            this.labelLogin = new System.Windows.Forms.Label();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.labelAddress = new System.Windows.Forms.Label();
            this.radioButtonCustomSettings = new System.Windows.Forms.RadioButton();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.radioButtonInternetExplorerSettings = new System.Windows.Forms.RadioButton();
            this.radioButtonNoProxy = new System.Windows.Forms.RadioButton();
            this.groupBoxCheck = new System.Windows.Forms.GroupBox();
            this.buttonOpenInBrowser = new System.Windows.Forms.Button();
            this.comboBoxUrl = new System.Windows.Forms.ComboBox();
            this.buttonCheck = new System.Windows.Forms.Button();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxProxySettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).BeginInit();
            this.groupBoxCheck.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxProxySettings
            // 
            resources.ApplyResources(this.groupBoxProxySettings, "groupBoxProxySettings");
            this.groupBoxProxySettings.Controls.Add(this.numericUpDownPort);
            this.groupBoxProxySettings.Controls.Add(this.labelDomain);
            this.groupBoxProxySettings.Controls.Add(this.textBoxDomain);
            this.groupBoxProxySettings.Controls.Add(this.textBoxMode);
            this.groupBoxProxySettings.Controls.Add(this.labelMode);
            this.groupBoxProxySettings.Controls.Add(this.textBoxPassword);
            this.groupBoxProxySettings.Controls.Add(this.labelPassword);
            this.groupBoxProxySettings.Controls.Add(this.textBoxLogin);
            this.groupBoxProxySettings.Controls.Add(this.labelLogin);
            this.groupBoxProxySettings.Controls.Add(this.labelPort);
            this.groupBoxProxySettings.Controls.Add(this.textBoxAddress);
            this.groupBoxProxySettings.Controls.Add(this.labelAddress);
            this.errorProvider.SetError(this.groupBoxProxySettings, resources.GetString("groupBoxProxySettings.Error"));
            this.errorProvider.SetIconAlignment(this.groupBoxProxySettings, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxProxySettings.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.groupBoxProxySettings, ((int)(resources.GetObject("groupBoxProxySettings.IconPadding"))));
            this.groupBoxProxySettings.Name = "groupBoxProxySettings";
            this.groupBoxProxySettings.TabStop = false;
            this.toolTip.SetToolTip(this.groupBoxProxySettings, resources.GetString("groupBoxProxySettings.ToolTip"));
            // 
            // numericUpDownPort
            // 
            resources.ApplyResources(this.numericUpDownPort, "numericUpDownPort");
            this.errorProvider.SetError(this.numericUpDownPort, resources.GetString("numericUpDownPort.Error"));
            this.errorProvider.SetIconAlignment(this.numericUpDownPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("numericUpDownPort.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.numericUpDownPort, ((int)(resources.GetObject("numericUpDownPort.IconPadding"))));
            this.numericUpDownPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownPort.Name = "numericUpDownPort";
            this.toolTip.SetToolTip(this.numericUpDownPort, resources.GetString("numericUpDownPort.ToolTip"));
            this.numericUpDownPort.Value = new decimal(new int[] {
            4000,
            0,
            0,
            0});
            // 
            // labelDomain
            // 
            resources.ApplyResources(this.labelDomain, "labelDomain");
            this.errorProvider.SetError(this.labelDomain, resources.GetString("labelDomain.Error"));
            this.errorProvider.SetIconAlignment(this.labelDomain, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelDomain.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelDomain, ((int)(resources.GetObject("labelDomain.IconPadding"))));
            this.labelDomain.Name = "labelDomain";
            this.toolTip.SetToolTip(this.labelDomain, resources.GetString("labelDomain.ToolTip"));
            // 
            // textBoxDomain
            // 
            resources.ApplyResources(this.textBoxDomain, "textBoxDomain");
            this.errorProvider.SetError(this.textBoxDomain, resources.GetString("textBoxDomain.Error"));
            this.errorProvider.SetIconAlignment(this.textBoxDomain, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxDomain.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxDomain, ((int)(resources.GetObject("textBoxDomain.IconPadding"))));
            this.textBoxDomain.Name = "textBoxDomain";
            this.toolTip.SetToolTip(this.textBoxDomain, resources.GetString("textBoxDomain.ToolTip"));
            // 
            // textBoxMode
            // 
            resources.ApplyResources(this.textBoxMode, "textBoxMode");
            this.errorProvider.SetError(this.textBoxMode, resources.GetString("textBoxMode.Error"));
            this.errorProvider.SetIconAlignment(this.textBoxMode, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxMode.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxMode, ((int)(resources.GetObject("textBoxMode.IconPadding"))));
            this.textBoxMode.Name = "textBoxMode";
            this.toolTip.SetToolTip(this.textBoxMode, resources.GetString("textBoxMode.ToolTip"));
            // 
            // labelMode
            // 
            resources.ApplyResources(this.labelMode, "labelMode");
            this.errorProvider.SetError(this.labelMode, resources.GetString("labelMode.Error"));
            this.errorProvider.SetIconAlignment(this.labelMode, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelMode.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelMode, ((int)(resources.GetObject("labelMode.IconPadding"))));
            this.labelMode.Name = "labelMode";
            this.toolTip.SetToolTip(this.labelMode, resources.GetString("labelMode.ToolTip"));
            // 
            // textBoxPassword
            // 
            resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
            this.errorProvider.SetError(this.textBoxPassword, resources.GetString("textBoxPassword.Error"));
            this.errorProvider.SetIconAlignment(this.textBoxPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxPassword.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxPassword, ((int)(resources.GetObject("textBoxPassword.IconPadding"))));
            this.textBoxPassword.Name = "textBoxPassword";
            this.toolTip.SetToolTip(this.textBoxPassword, resources.GetString("textBoxPassword.ToolTip"));
            // 
            // labelPassword
            // 
            resources.ApplyResources(this.labelPassword, "labelPassword");
            this.errorProvider.SetError(this.labelPassword, resources.GetString("labelPassword.Error"));
            this.errorProvider.SetIconAlignment(this.labelPassword, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelPassword.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelPassword, ((int)(resources.GetObject("labelPassword.IconPadding"))));
            this.labelPassword.Name = "labelPassword";
            this.toolTip.SetToolTip(this.labelPassword, resources.GetString("labelPassword.ToolTip"));
            // 
            // textBoxLogin
            // 
            resources.ApplyResources(this.textBoxLogin, "textBoxLogin");
            this.errorProvider.SetError(this.textBoxLogin, resources.GetString("textBoxLogin.Error"));
            this.errorProvider.SetIconAlignment(this.textBoxLogin, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxLogin.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxLogin, ((int)(resources.GetObject("textBoxLogin.IconPadding"))));
            this.textBoxLogin.Name = "textBoxLogin";
            this.toolTip.SetToolTip(this.textBoxLogin, resources.GetString("textBoxLogin.ToolTip"));
            // 
            // labelLogin
            // 
            resources.ApplyResources(this.labelLogin, "labelLogin");
            this.errorProvider.SetError(this.labelLogin, resources.GetString("labelLogin.Error"));
            this.errorProvider.SetIconAlignment(this.labelLogin, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelLogin.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelLogin, ((int)(resources.GetObject("labelLogin.IconPadding"))));
            this.labelLogin.Name = "labelLogin";
            this.toolTip.SetToolTip(this.labelLogin, resources.GetString("labelLogin.ToolTip"));
            // 
            // labelPort
            // 
            resources.ApplyResources(this.labelPort, "labelPort");
            this.errorProvider.SetError(this.labelPort, resources.GetString("labelPort.Error"));
            this.errorProvider.SetIconAlignment(this.labelPort, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelPort.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelPort, ((int)(resources.GetObject("labelPort.IconPadding"))));
            this.labelPort.Name = "labelPort";
            this.toolTip.SetToolTip(this.labelPort, resources.GetString("labelPort.ToolTip"));
            // 
            // textBoxAddress
            // 
            resources.ApplyResources(this.textBoxAddress, "textBoxAddress");
            this.errorProvider.SetError(this.textBoxAddress, resources.GetString("textBoxAddress.Error"));
            this.errorProvider.SetIconAlignment(this.textBoxAddress, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("textBoxAddress.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.textBoxAddress, ((int)(resources.GetObject("textBoxAddress.IconPadding"))));
            this.textBoxAddress.Name = "textBoxAddress";
            this.toolTip.SetToolTip(this.textBoxAddress, resources.GetString("textBoxAddress.ToolTip"));
            this.textBoxAddress.TextChanged += new System.EventHandler(this.textBoxAddress_TextChanged);
            // 
            // labelAddress
            // 
            resources.ApplyResources(this.labelAddress, "labelAddress");
            this.errorProvider.SetError(this.labelAddress, resources.GetString("labelAddress.Error"));
            this.errorProvider.SetIconAlignment(this.labelAddress, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("labelAddress.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.labelAddress, ((int)(resources.GetObject("labelAddress.IconPadding"))));
            this.labelAddress.Name = "labelAddress";
            this.toolTip.SetToolTip(this.labelAddress, resources.GetString("labelAddress.ToolTip"));
            // 
            // radioButtonCustomSettings
            // 
            resources.ApplyResources(this.radioButtonCustomSettings, "radioButtonCustomSettings");
            this.errorProvider.SetError(this.radioButtonCustomSettings, resources.GetString("radioButtonCustomSettings.Error"));
            this.errorProvider.SetIconAlignment(this.radioButtonCustomSettings, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonCustomSettings.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.radioButtonCustomSettings, ((int)(resources.GetObject("radioButtonCustomSettings.IconPadding"))));
            this.radioButtonCustomSettings.Name = "radioButtonCustomSettings";
            this.radioButtonCustomSettings.TabStop = true;
            this.toolTip.SetToolTip(this.radioButtonCustomSettings, resources.GetString("radioButtonCustomSettings.ToolTip"));
            this.radioButtonCustomSettings.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.errorProvider.SetError(this.buttonCancel, resources.GetString("buttonCancel.Error"));
            this.errorProvider.SetIconAlignment(this.buttonCancel, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCancel.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonCancel, ((int)(resources.GetObject("buttonCancel.IconPadding"))));
            this.buttonCancel.Image = global::Norrizo.Tools.Gui.Properties.Resources.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.toolTip.SetToolTip(this.buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.errorProvider.SetError(this.buttonOK, resources.GetString("buttonOK.Error"));
            this.errorProvider.SetIconAlignment(this.buttonOK, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonOK.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonOK, ((int)(resources.GetObject("buttonOK.IconPadding"))));
            this.buttonOK.Image = global::Norrizo.Tools.Gui.Properties.Resources.Apply;
            this.buttonOK.Name = "buttonOK";
            this.toolTip.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // radioButtonInternetExplorerSettings
            // 
            resources.ApplyResources(this.radioButtonInternetExplorerSettings, "radioButtonInternetExplorerSettings");
            this.errorProvider.SetError(this.radioButtonInternetExplorerSettings, resources.GetString("radioButtonInternetExplorerSettings.Error"));
            this.errorProvider.SetIconAlignment(this.radioButtonInternetExplorerSettings, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonInternetExplorerSettings.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.radioButtonInternetExplorerSettings, ((int)(resources.GetObject("radioButtonInternetExplorerSettings.IconPadding"))));
            this.radioButtonInternetExplorerSettings.Name = "radioButtonInternetExplorerSettings";
            this.radioButtonInternetExplorerSettings.TabStop = true;
            this.toolTip.SetToolTip(this.radioButtonInternetExplorerSettings, resources.GetString("radioButtonInternetExplorerSettings.ToolTip"));
            this.radioButtonInternetExplorerSettings.UseVisualStyleBackColor = true;
            // 
            // radioButtonNoProxy
            // 
            resources.ApplyResources(this.radioButtonNoProxy, "radioButtonNoProxy");
            this.errorProvider.SetError(this.radioButtonNoProxy, resources.GetString("radioButtonNoProxy.Error"));
            this.errorProvider.SetIconAlignment(this.radioButtonNoProxy, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("radioButtonNoProxy.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.radioButtonNoProxy, ((int)(resources.GetObject("radioButtonNoProxy.IconPadding"))));
            this.radioButtonNoProxy.Name = "radioButtonNoProxy";
            this.radioButtonNoProxy.TabStop = true;
            this.toolTip.SetToolTip(this.radioButtonNoProxy, resources.GetString("radioButtonNoProxy.ToolTip"));
            this.radioButtonNoProxy.UseVisualStyleBackColor = true;
            // 
            // groupBoxCheck
            // 
            resources.ApplyResources(this.groupBoxCheck, "groupBoxCheck");
            this.groupBoxCheck.Controls.Add(this.buttonOpenInBrowser);
            this.groupBoxCheck.Controls.Add(this.comboBoxUrl);
            this.groupBoxCheck.Controls.Add(this.buttonCheck);
            this.errorProvider.SetError(this.groupBoxCheck, resources.GetString("groupBoxCheck.Error"));
            this.errorProvider.SetIconAlignment(this.groupBoxCheck, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("groupBoxCheck.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.groupBoxCheck, ((int)(resources.GetObject("groupBoxCheck.IconPadding"))));
            this.groupBoxCheck.Name = "groupBoxCheck";
            this.groupBoxCheck.TabStop = false;
            this.toolTip.SetToolTip(this.groupBoxCheck, resources.GetString("groupBoxCheck.ToolTip"));
            // 
            // buttonOpenInBrowser
            // 
            resources.ApplyResources(this.buttonOpenInBrowser, "buttonOpenInBrowser");
            this.errorProvider.SetError(this.buttonOpenInBrowser, resources.GetString("buttonOpenInBrowser.Error"));
            this.errorProvider.SetIconAlignment(this.buttonOpenInBrowser, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonOpenInBrowser.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonOpenInBrowser, ((int)(resources.GetObject("buttonOpenInBrowser.IconPadding"))));
            this.buttonOpenInBrowser.Image = global::Norrizo.Tools.Gui.Properties.Resources.world_16;
            this.buttonOpenInBrowser.Name = "buttonOpenInBrowser";
            this.toolTip.SetToolTip(this.buttonOpenInBrowser, resources.GetString("buttonOpenInBrowser.ToolTip"));
            this.buttonOpenInBrowser.UseVisualStyleBackColor = true;
            this.buttonOpenInBrowser.Click += new System.EventHandler(this.buttonOpenInBrowser_Click);
            // 
            // comboBoxUrl
            // 
            resources.ApplyResources(this.comboBoxUrl, "comboBoxUrl");
            this.errorProvider.SetError(this.comboBoxUrl, resources.GetString("comboBoxUrl.Error"));
            this.comboBoxUrl.FormattingEnabled = true;
            this.errorProvider.SetIconAlignment(this.comboBoxUrl, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("comboBoxUrl.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.comboBoxUrl, ((int)(resources.GetObject("comboBoxUrl.IconPadding"))));
            this.comboBoxUrl.Items.AddRange(new object[] {
            resources.GetString("comboBoxUrl.Items"),
            resources.GetString("comboBoxUrl.Items1"),
            resources.GetString("comboBoxUrl.Items2"),
            resources.GetString("comboBoxUrl.Items3")});
            this.comboBoxUrl.Name = "comboBoxUrl";
            this.toolTip.SetToolTip(this.comboBoxUrl, resources.GetString("comboBoxUrl.ToolTip"));
            // 
            // buttonCheck
            // 
            resources.ApplyResources(this.buttonCheck, "buttonCheck");
            this.errorProvider.SetError(this.buttonCheck, resources.GetString("buttonCheck.Error"));
            this.errorProvider.SetIconAlignment(this.buttonCheck, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("buttonCheck.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.buttonCheck, ((int)(resources.GetObject("buttonCheck.IconPadding"))));
            this.buttonCheck.Image = global::Norrizo.Tools.Gui.Properties.Resources.Network;
            this.buttonCheck.Name = "buttonCheck";
            this.toolTip.SetToolTip(this.buttonCheck, resources.GetString("buttonCheck.ToolTip"));
            this.buttonCheck.UseVisualStyleBackColor = true;
            this.buttonCheck.Click += new System.EventHandler(this.buttonCheck_Click);
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            resources.ApplyResources(this.errorProvider, "errorProvider");
            // 
            // ProxySettingsForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBoxCheck);
            this.Controls.Add(this.radioButtonNoProxy);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.radioButtonCustomSettings);
            this.Controls.Add(this.radioButtonInternetExplorerSettings);
            this.Controls.Add(this.groupBoxProxySettings);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProxySettingsForm";
            this.toolTip.SetToolTip(this, resources.GetString("$this.ToolTip"));
            this.Load += new System.EventHandler(this.FormProxySettings_Load);
            this.groupBoxProxySettings.ResumeLayout(false);
            this.groupBoxProxySettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPort)).EndInit();
            this.groupBoxCheck.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxProxySettings;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.TextBox textBoxAddress;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Label labelLogin;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox textBoxPassword;
        private System.Windows.Forms.Label labelMode;
        private System.Windows.Forms.TextBox textBoxMode;
        private System.Windows.Forms.TextBox textBoxDomain;
        private System.Windows.Forms.Label labelDomain;
        private System.Windows.Forms.TextBox textBoxLogin;
        private System.Windows.Forms.RadioButton radioButtonInternetExplorerSettings;
        private System.Windows.Forms.RadioButton radioButtonCustomSettings;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.RadioButton radioButtonNoProxy;
        private System.Windows.Forms.GroupBox groupBoxCheck;
        private System.Windows.Forms.Button buttonCheck;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.ComboBox comboBoxUrl;
        private System.Windows.Forms.Button buttonOpenInBrowser;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.NumericUpDown numericUpDownPort;
    }
}
