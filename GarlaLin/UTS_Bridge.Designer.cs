namespace GarlaLin
{
    partial class UTS_Bridge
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UTS_Bridge));
            this.groupBoxBridgeParameters = new System.Windows.Forms.GroupBox();
            this.textBoxRemotingURL = new System.Windows.Forms.TextBox();
            this.labelRemotingURL = new System.Windows.Forms.Label();
            this.textBoxNbClients = new System.Windows.Forms.TextBox();
            this.labelNbCLients = new System.Windows.Forms.Label();
            this.labelWCFUrl = new System.Windows.Forms.Label();
            this.textBoxWCFURL = new System.Windows.Forms.TextBox();
            this.groupBoxPricerParameters = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPricerConfig = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxPricerType = new System.Windows.Forms.TextBox();
            this.labelPricerType = new System.Windows.Forms.Label();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.grpPricerMessages = new System.Windows.Forms.GroupBox();
            this.btnNextMessage = new DevExpress.XtraEditors.SimpleButton();
            this.btnFormerMessage = new DevExpress.XtraEditors.SimpleButton();
            this.tbxPricerMessage = new System.Windows.Forms.TextBox();
            this.lblNumberOfMessages = new System.Windows.Forms.Label();
            this.lblLatestMessage = new System.Windows.Forms.Label();
            this.lblVersion = new DevExpress.XtraEditors.LabelControl();
            this.logTreeView1 = new Norrizo.Tools.Gui.LogTreeView();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.groupBoxBridgeParameters.SuspendLayout();
            this.groupBoxPricerParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.grpPricerMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxBridgeParameters
            // 
            this.groupBoxBridgeParameters.Controls.Add(this.textBoxRemotingURL);
            this.groupBoxBridgeParameters.Controls.Add(this.labelRemotingURL);
            this.groupBoxBridgeParameters.Controls.Add(this.textBoxNbClients);
            this.groupBoxBridgeParameters.Controls.Add(this.labelNbCLients);
            this.groupBoxBridgeParameters.Controls.Add(this.labelWCFUrl);
            this.groupBoxBridgeParameters.Controls.Add(this.textBoxWCFURL);
            this.groupBoxBridgeParameters.Location = new System.Drawing.Point(3, 12);
            this.groupBoxBridgeParameters.Name = "groupBoxBridgeParameters";
            this.groupBoxBridgeParameters.Size = new System.Drawing.Size(507, 102);
            this.groupBoxBridgeParameters.TabIndex = 2;
            this.groupBoxBridgeParameters.TabStop = false;
            this.groupBoxBridgeParameters.Text = "Bridge";
            // 
            // textBoxRemotingURL
            // 
            this.textBoxRemotingURL.Location = new System.Drawing.Point(175, 45);
            this.textBoxRemotingURL.Name = "textBoxRemotingURL";
            this.textBoxRemotingURL.ReadOnly = true;
            this.textBoxRemotingURL.Size = new System.Drawing.Size(322, 21);
            this.textBoxRemotingURL.TabIndex = 6;
            // 
            // labelRemotingURL
            // 
            this.labelRemotingURL.AutoSize = true;
            this.labelRemotingURL.Location = new System.Drawing.Point(6, 48);
            this.labelRemotingURL.Name = "labelRemotingURL";
            this.labelRemotingURL.Size = new System.Drawing.Size(171, 13);
            this.labelRemotingURL.TabIndex = 5;
            this.labelRemotingURL.Text = "The Remoting service address is : ";
            // 
            // textBoxNbClients
            // 
            this.textBoxNbClients.Location = new System.Drawing.Point(175, 69);
            this.textBoxNbClients.Name = "textBoxNbClients";
            this.textBoxNbClients.ReadOnly = true;
            this.textBoxNbClients.Size = new System.Drawing.Size(72, 21);
            this.textBoxNbClients.TabIndex = 3;
            // 
            // labelNbCLients
            // 
            this.labelNbCLients.AutoSize = true;
            this.labelNbCLients.Location = new System.Drawing.Point(7, 72);
            this.labelNbCLients.Name = "labelNbCLients";
            this.labelNbCLients.Size = new System.Drawing.Size(99, 13);
            this.labelNbCLients.TabIndex = 2;
            this.labelNbCLients.Text = "Clients connected :";
            // 
            // labelWCFUrl
            // 
            this.labelWCFUrl.AutoSize = true;
            this.labelWCFUrl.Location = new System.Drawing.Point(6, 24);
            this.labelWCFUrl.Name = "labelWCFUrl";
            this.labelWCFUrl.Size = new System.Drawing.Size(149, 13);
            this.labelWCFUrl.TabIndex = 1;
            this.labelWCFUrl.Text = "The WCF service address is : ";
            // 
            // textBoxWCFURL
            // 
            this.textBoxWCFURL.Location = new System.Drawing.Point(175, 21);
            this.textBoxWCFURL.Name = "textBoxWCFURL";
            this.textBoxWCFURL.ReadOnly = true;
            this.textBoxWCFURL.Size = new System.Drawing.Size(322, 21);
            this.textBoxWCFURL.TabIndex = 0;
            // 
            // groupBoxPricerParameters
            // 
            this.groupBoxPricerParameters.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.groupBoxPricerParameters.Controls.Add(this.label2);
            this.groupBoxPricerParameters.Controls.Add(this.tbPricerConfig);
            this.groupBoxPricerParameters.Controls.Add(this.label1);
            this.groupBoxPricerParameters.Controls.Add(this.textBoxPricerType);
            this.groupBoxPricerParameters.Controls.Add(this.labelPricerType);
            this.groupBoxPricerParameters.Location = new System.Drawing.Point(3, 120);
            this.groupBoxPricerParameters.Name = "groupBoxPricerParameters";
            this.groupBoxPricerParameters.Size = new System.Drawing.Size(507, 171);
            this.groupBoxPricerParameters.TabIndex = 3;
            this.groupBoxPricerParameters.TabStop = false;
            this.groupBoxPricerParameters.Text = "Pricer Parameters";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(10, 42);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(401, 26);
            this.label2.TabIndex = 4;
            this.label2.Text = "The pricer mechanism is configured by the parameter \"Mode\", set in UTS. Current supported values are 'TcpServer', 'Excel' and 'DirectCode'.";
            // 
            // tbPricerConfig
            // 
            this.tbPricerConfig.Location = new System.Drawing.Point(161, 81);
            this.tbPricerConfig.Name = "tbPricerConfig";
            this.tbPricerConfig.ReadOnly = true;
            this.tbPricerConfig.Size = new System.Drawing.Size(336, 21);
            this.tbPricerConfig.TabIndex = 3;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(7, 84);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(107, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Pricer configuration :";
            // 
            // textBoxPricerType
            // 
            this.textBoxPricerType.Location = new System.Drawing.Point(161, 17);
            this.textBoxPricerType.Name = "textBoxPricerType";
            this.textBoxPricerType.ReadOnly = true;
            this.textBoxPricerType.Size = new System.Drawing.Size(336, 21);
            this.textBoxPricerType.TabIndex = 1;
            // 
            // labelPricerType
            // 
            this.labelPricerType.AutoSize = true;
            this.labelPricerType.Location = new System.Drawing.Point(6, 20);
            this.labelPricerType.Name = "labelPricerType";
            this.labelPricerType.Size = new System.Drawing.Size(81, 13);
            this.labelPricerType.TabIndex = 0;
            this.labelPricerType.Text = "Current pricer :";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.grpPricerMessages);
            this.splitContainer1.Panel1.Controls.Add(this.groupBoxPricerParameters);
            this.splitContainer1.Panel1.Controls.Add(this.groupBoxBridgeParameters);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lblVersion);
            this.splitContainer1.Panel2.Controls.Add(this.logTreeView1);
            this.splitContainer1.Size = new System.Drawing.Size(832, 614);
            this.splitContainer1.SplitterDistance = 294;
            this.splitContainer1.TabIndex = 4;
            // 
            // grpPricerMessages
            // 
            this.grpPricerMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grpPricerMessages.Controls.Add(this.btnNextMessage);
            this.grpPricerMessages.Controls.Add(this.btnFormerMessage);
            this.grpPricerMessages.Controls.Add(this.tbxPricerMessage);
            this.grpPricerMessages.Controls.Add(this.lblNumberOfMessages);
            this.grpPricerMessages.Controls.Add(this.lblLatestMessage);
            this.grpPricerMessages.Location = new System.Drawing.Point(516, 12);
            this.grpPricerMessages.Name = "grpPricerMessages";
            this.grpPricerMessages.Size = new System.Drawing.Size(305, 279);
            this.grpPricerMessages.TabIndex = 4;
            this.grpPricerMessages.TabStop = false;
            this.grpPricerMessages.Text = "Pricer Messages";
            // 
            // btnNextMessage
            // 
            this.btnNextMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNextMessage.Enabled = false;
            this.btnNextMessage.Location = new System.Drawing.Point(38, 242);
            this.btnNextMessage.Name = "btnNextMessage";
            this.btnNextMessage.Size = new System.Drawing.Size(23, 23);
            this.btnNextMessage.TabIndex = 4;
            this.btnNextMessage.Text = ">";
            this.btnNextMessage.Click += new System.EventHandler(this.btnNextMessage_Click);
            // 
            // btnFormerMessage
            // 
            this.btnFormerMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnFormerMessage.Enabled = false;
            this.btnFormerMessage.Location = new System.Drawing.Point(9, 242);
            this.btnFormerMessage.Name = "btnFormerMessage";
            this.btnFormerMessage.Size = new System.Drawing.Size(23, 23);
            this.btnFormerMessage.TabIndex = 3;
            this.btnFormerMessage.Text = "<";
            this.btnFormerMessage.Click += new System.EventHandler(this.btnFormerMessage_Click);
            // 
            // tbxPricerMessage
            // 
            this.tbxPricerMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tbxPricerMessage.Location = new System.Drawing.Point(6, 69);
            this.tbxPricerMessage.Multiline = true;
            this.tbxPricerMessage.Name = "tbxPricerMessage";
            this.tbxPricerMessage.ReadOnly = true;
            this.tbxPricerMessage.Size = new System.Drawing.Size(293, 167);
            this.tbxPricerMessage.TabIndex = 2;
            // 
            // lblNumberOfMessages
            // 
            this.lblNumberOfMessages.AutoSize = true;
            this.lblNumberOfMessages.Location = new System.Drawing.Point(9, 23);
            this.lblNumberOfMessages.Name = "lblNumberOfMessages";
            this.lblNumberOfMessages.Size = new System.Drawing.Size(84, 13);
            this.lblNumberOfMessages.TabIndex = 1;
            this.lblNumberOfMessages.Text = "No message yet";
            // 
            // lblLatestMessage
            // 
            this.lblLatestMessage.AutoSize = true;
            this.lblLatestMessage.Location = new System.Drawing.Point(6, 50);
            this.lblLatestMessage.Name = "lblLatestMessage";
            this.lblLatestMessage.Size = new System.Drawing.Size(163, 13);
            this.lblLatestMessage.TabIndex = 0;
            this.lblLatestMessage.Text = "Latest Message from the pricer :";
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.Location = new System.Drawing.Point(577, 300);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(63, 13);
            this.lblVersion.TabIndex = 1;
            this.lblVersion.Text = "labelControl1";
            // 
            // logTreeView1
            // 
            this.logTreeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.logTreeView1.ClosingEnabled = true;
            this.logTreeView1.Location = new System.Drawing.Point(4, 4);
            this.logTreeView1.Mode = Norrizo.Tools.Gui.LogTreeView.AdvancedMode.Advanced;
            this.logTreeView1.Name = "logTreeView1";
            this.logTreeView1.Size = new System.Drawing.Size(817, 276);
            this.logTreeView1.TabIndex = 0;
            // 
            // notifyIcon
            // 
            this.notifyIcon.Text = "UTS Bridge";
            this.notifyIcon.Click += new System.EventHandler(this.notifyIcon_Click);
            // 
            // UTS_Bridge
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(832, 614);
            this.Controls.Add(this.splitContainer1);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("UTS_Bridge.IconOptions.Icon")));
            this.MinimumSize = new System.Drawing.Size(834, 646);
            this.Name = "UTS_Bridge";
            this.Text = "UTS Bridge";
            this.Resize += new System.EventHandler(this.UTS_Bridge_Resize);
            this.groupBoxBridgeParameters.ResumeLayout(false);
            this.groupBoxBridgeParameters.PerformLayout();
            this.groupBoxPricerParameters.ResumeLayout(false);
            this.groupBoxPricerParameters.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.grpPricerMessages.ResumeLayout(false);
            this.grpPricerMessages.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxBridgeParameters;
        private System.Windows.Forms.GroupBox groupBoxPricerParameters;
        private System.Windows.Forms.Label labelWCFUrl;
        private System.Windows.Forms.TextBox textBoxWCFURL;
        private System.Windows.Forms.TextBox textBoxNbClients;
        private System.Windows.Forms.Label labelNbCLients;
        private System.Windows.Forms.TextBox textBoxPricerType;
        private System.Windows.Forms.Label labelPricerType;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Norrizo.Tools.Gui.LogTreeView logTreeView1;
        private System.Windows.Forms.TextBox tbPricerConfig;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox grpPricerMessages;
        private System.Windows.Forms.Label lblLatestMessage;
        private System.Windows.Forms.Label lblNumberOfMessages;
        private System.Windows.Forms.TextBox tbxPricerMessage;
        private DevExpress.XtraEditors.SimpleButton btnFormerMessage;
        private DevExpress.XtraEditors.SimpleButton btnNextMessage;
        private DevExpress.XtraEditors.LabelControl lblVersion;
        private System.Windows.Forms.TextBox textBoxRemotingURL;
        private System.Windows.Forms.Label labelRemotingURL;
        private System.Windows.Forms.NotifyIcon notifyIcon;
    }
}
