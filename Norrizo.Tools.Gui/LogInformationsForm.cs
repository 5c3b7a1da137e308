/*
 * Shows how logging is set up in a Windows Forms dialog and lets the user change some of it. The
 * constructor builds the controls. It then reads static state from Log4NetAdapter, Log and
 * LogTreeView to fill in the config path, the two output lists, the full trace checkbox and four
 * threshold spinners. The open buttons pass a path to Process.Start and show any exception in an
 * error box. The checkbox and spinner handlers write their new values straight back to those
 * static properties whenever the control changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using Norrizo.Tools.Common;
using Norrizo.Tools.Common.LogTools;


namespace Norrizo.Tools.Gui
{
    public class LogInformationsForm : System.Windows.Forms.Form
    {
        #region Windows Form Designer generated code

        private System.Windows.Forms.GroupBox groupBoxConfig;
        private System.Windows.Forms.Button buttonOpenConfigFileFolder;
        private System.Windows.Forms.TextBox textBoxConfigFile;
        private System.Windows.Forms.Button buttonOpenConfigFile;
        private System.Windows.Forms.GroupBox groupBoxFileAppenders;
        private System.Windows.Forms.Button buttonOpenOutputFileFolder;
        private System.Windows.Forms.Button buttonOpenOutputFile;
        private System.Windows.Forms.ListBox listBoxFileOutputs;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ListBox listBoxOtherOutputs;
        private System.Windows.Forms.Button buttonExit;
        private System.Windows.Forms.CheckBox checkBoxFullTraceMode;
        private System.Windows.Forms.GroupBox groupBoxOptions;
        private System.Windows.Forms.NumericUpDown numericUpDownImportantHighThreshold;
        private System.Windows.Forms.Label labelImportantHighThreshold;
        private System.Windows.Forms.NumericUpDown numericUpDownImportantLowThreshold;
        private System.Windows.Forms.Label labelImportantLowThreshold;
        private System.Windows.Forms.NumericUpDown numericUpDownDebugHighThreshold;
        private System.Windows.Forms.Label labelDebugHighThreshold;
        private System.Windows.Forms.NumericUpDown numericUpDownDebugLowThreshold;
        private System.Windows.Forms.Label labelDebugLowThreshold;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components field is only declared as null here, so this check keeps Dispose from
            // calling into a missing container before the base class disposes the form and its
            // controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the controls are built and resumed at the end. Each spinner is
        /// wrapped in BeginInit/EndInit so its Minimum, Maximum and Value are applied as one set.
        /// Event handlers are attached only after the starting values are set, so those starting
        /// values raise no events.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogInformationsForm));
            this.groupBoxConfig = new System.Windows.Forms.GroupBox();
            this.buttonOpenConfigFileFolder = new System.Windows.Forms.Button();
            this.textBoxConfigFile = new System.Windows.Forms.TextBox();
            this.buttonOpenConfigFile = new System.Windows.Forms.Button();
            this.groupBoxFileAppenders = new System.Windows.Forms.GroupBox();
            this.buttonOpenOutputFileFolder = new System.Windows.Forms.Button();
            this.buttonOpenOutputFile = new System.Windows.Forms.Button();
            this.listBoxFileOutputs = new System.Windows.Forms.ListBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listBoxOtherOutputs = new System.Windows.Forms.ListBox();
            this.buttonExit = new System.Windows.Forms.Button();
            this.checkBoxFullTraceMode = new System.Windows.Forms.CheckBox();
            this.groupBoxOptions = new System.Windows.Forms.GroupBox();
            this.labelDebugLowThreshold = new System.Windows.Forms.Label();
            this.numericUpDownDebugLowThreshold = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownDebugHighThreshold = new System.Windows.Forms.NumericUpDown();
            this.labelDebugHighThreshold = new System.Windows.Forms.Label();
            this.numericUpDownImportantHighThreshold = new System.Windows.Forms.NumericUpDown();
            this.labelImportantHighThreshold = new System.Windows.Forms.Label();
            this.numericUpDownImportantLowThreshold = new System.Windows.Forms.NumericUpDown();
            this.labelImportantLowThreshold = new System.Windows.Forms.Label();
            this.groupBoxConfig.SuspendLayout();
            this.groupBoxFileAppenders.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBoxOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDebugLowThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDebugHighThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownImportantHighThreshold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownImportantLowThreshold)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxConfig
            // 
            this.groupBoxConfig.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxConfig.Controls.Add(this.buttonOpenConfigFileFolder);
            this.groupBoxConfig.Controls.Add(this.textBoxConfigFile);
            this.groupBoxConfig.Controls.Add(this.buttonOpenConfigFile);
            this.groupBoxConfig.Location = new System.Drawing.Point(12, 12);
            this.groupBoxConfig.Name = "groupBoxConfig";
            this.groupBoxConfig.Size = new System.Drawing.Size(460, 79);
            this.groupBoxConfig.TabIndex = 0;
            this.groupBoxConfig.TabStop = false;
            this.groupBoxConfig.Text = "Config";
            // 
            // buttonOpenConfigFileFolder
            // 
            this.buttonOpenConfigFileFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOpenConfigFileFolder.Image = global::Norrizo.Tools.Gui.Properties.Resources.folder_16;
            this.buttonOpenConfigFileFolder.Location = new System.Drawing.Point(349, 46);
            this.buttonOpenConfigFileFolder.Name = "buttonOpenConfigFileFolder";
            this.buttonOpenConfigFileFolder.Size = new System.Drawing.Size(104, 23);
            this.buttonOpenConfigFileFolder.TabIndex = 4;
            this.buttonOpenConfigFileFolder.Text = "Open Folder";
            this.buttonOpenConfigFileFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonOpenConfigFileFolder.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonOpenConfigFileFolder.UseVisualStyleBackColor = true;
            this.buttonOpenConfigFileFolder.Click += new System.EventHandler(this.buttonOpenConfigFileFolder_Click);
            // 
            // textBoxConfigFile
            // 
            this.textBoxConfigFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxConfigFile.Location = new System.Drawing.Point(7, 20);
            this.textBoxConfigFile.Name = "textBoxConfigFile";
            this.textBoxConfigFile.ReadOnly = true;
            this.textBoxConfigFile.Size = new System.Drawing.Size(446, 20);
            this.textBoxConfigFile.TabIndex = 0;
            // 
            // buttonOpenConfigFile
            // 
            this.buttonOpenConfigFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOpenConfigFile.Image = global::Norrizo.Tools.Gui.Properties.Resources.zoom_16;
            this.buttonOpenConfigFile.Location = new System.Drawing.Point(268, 46);
            this.buttonOpenConfigFile.Name = "buttonOpenConfigFile";
            this.buttonOpenConfigFile.Size = new System.Drawing.Size(75, 23);
            this.buttonOpenConfigFile.TabIndex = 3;
            this.buttonOpenConfigFile.Text = "Open";
            this.buttonOpenConfigFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonOpenConfigFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonOpenConfigFile.UseVisualStyleBackColor = true;
            this.buttonOpenConfigFile.Click += new System.EventHandler(this.buttonOpenConfigFile_Click);
            // 
            // groupBoxFileAppenders
            // 
            this.groupBoxFileAppenders.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxFileAppenders.Controls.Add(this.buttonOpenOutputFileFolder);
            this.groupBoxFileAppenders.Controls.Add(this.buttonOpenOutputFile);
            this.groupBoxFileAppenders.Controls.Add(this.listBoxFileOutputs);
            this.groupBoxFileAppenders.Location = new System.Drawing.Point(12, 97);
            this.groupBoxFileAppenders.Name = "groupBoxFileAppenders";
            this.groupBoxFileAppenders.Size = new System.Drawing.Size(460, 156);
            this.groupBoxFileAppenders.TabIndex = 1;
            this.groupBoxFileAppenders.TabStop = false;
            this.groupBoxFileAppenders.Text = "File Outputs";
            // 
            // buttonOpenOutputFileFolder
            // 
            this.buttonOpenOutputFileFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOpenOutputFileFolder.Image = global::Norrizo.Tools.Gui.Properties.Resources.folder_16;
            this.buttonOpenOutputFileFolder.Location = new System.Drawing.Point(349, 127);
            this.buttonOpenOutputFileFolder.Name = "buttonOpenOutputFileFolder";
            this.buttonOpenOutputFileFolder.Size = new System.Drawing.Size(105, 23);
            this.buttonOpenOutputFileFolder.TabIndex = 2;
            this.buttonOpenOutputFileFolder.Text = "Open Folder";
            this.buttonOpenOutputFileFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonOpenOutputFileFolder.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonOpenOutputFileFolder.UseVisualStyleBackColor = true;
            this.buttonOpenOutputFileFolder.Click += new System.EventHandler(this.buttonOpenOutputFileFolder_Click);
            // 
            // buttonOpenOutputFile
            // 
            this.buttonOpenOutputFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOpenOutputFile.Image = global::Norrizo.Tools.Gui.Properties.Resources.zoom_16;
            this.buttonOpenOutputFile.Location = new System.Drawing.Point(268, 127);
            this.buttonOpenOutputFile.Name = "buttonOpenOutputFile";
            this.buttonOpenOutputFile.Size = new System.Drawing.Size(75, 23);
            this.buttonOpenOutputFile.TabIndex = 1;
            this.buttonOpenOutputFile.Text = "Open";
            this.buttonOpenOutputFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonOpenOutputFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonOpenOutputFile.UseVisualStyleBackColor = true;
            this.buttonOpenOutputFile.Click += new System.EventHandler(this.buttonOpenOutputFile_Click);
            // 
            // listBoxFileOutputs
            // 
            this.listBoxFileOutputs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxFileOutputs.FormattingEnabled = true;
            this.listBoxFileOutputs.Location = new System.Drawing.Point(6, 19);
            this.listBoxFileOutputs.Name = "listBoxFileOutputs";
            this.listBoxFileOutputs.Size = new System.Drawing.Size(448, 95);
            this.listBoxFileOutputs.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.listBoxOtherOutputs);
            this.groupBox1.Location = new System.Drawing.Point(12, 259);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(460, 90);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Other outputs";
            // 
            // listBoxOtherOutputs
            // 
            this.listBoxOtherOutputs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxOtherOutputs.FormattingEnabled = true;
            this.listBoxOtherOutputs.Location = new System.Drawing.Point(3, 16);
            this.listBoxOtherOutputs.Name = "listBoxOtherOutputs";
            this.listBoxOtherOutputs.Size = new System.Drawing.Size(454, 69);
            this.listBoxOtherOutputs.TabIndex = 3;
            // 
            // buttonExit
            // 
            this.buttonExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExit.Image = global::Norrizo.Tools.Gui.Properties.Resources.close_2_16;
            this.buttonExit.Location = new System.Drawing.Point(397, 457);
            this.buttonExit.Name = "buttonExit";
            this.buttonExit.Size = new System.Drawing.Size(75, 23);
            this.buttonExit.TabIndex = 3;
            this.buttonExit.Text = "Exit";
            this.buttonExit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonExit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonExit.UseVisualStyleBackColor = true;
            this.buttonExit.Click += new System.EventHandler(this.buttonExit_Click);
            // 
            // checkBoxFullTraceMode
            // 
            this.checkBoxFullTraceMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.checkBoxFullTraceMode.AutoSize = true;
            this.checkBoxFullTraceMode.Location = new System.Drawing.Point(6, 19);
            this.checkBoxFullTraceMode.Name = "checkBoxFullTraceMode";
            this.checkBoxFullTraceMode.Size = new System.Drawing.Size(103, 17);
            this.checkBoxFullTraceMode.TabIndex = 4;
            this.checkBoxFullTraceMode.Text = "Full Trace Mode";
            this.checkBoxFullTraceMode.UseVisualStyleBackColor = true;
            this.checkBoxFullTraceMode.CheckedChanged += new System.EventHandler(this.checkBoxFullTraceMode_CheckedChanged);
            // 
            // groupBoxOptions
            // 
            this.groupBoxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxOptions.Controls.Add(this.numericUpDownImportantHighThreshold);
            this.groupBoxOptions.Controls.Add(this.labelImportantHighThreshold);
            this.groupBoxOptions.Controls.Add(this.numericUpDownImportantLowThreshold);
            this.groupBoxOptions.Controls.Add(this.labelImportantLowThreshold);
            this.groupBoxOptions.Controls.Add(this.numericUpDownDebugHighThreshold);
            this.groupBoxOptions.Controls.Add(this.labelDebugHighThreshold);
            this.groupBoxOptions.Controls.Add(this.numericUpDownDebugLowThreshold);
            this.groupBoxOptions.Controls.Add(this.labelDebugLowThreshold);
            this.groupBoxOptions.Controls.Add(this.checkBoxFullTraceMode);
            this.groupBoxOptions.Location = new System.Drawing.Point(12, 355);
            this.groupBoxOptions.Name = "groupBoxOptions";
            this.groupBoxOptions.Size = new System.Drawing.Size(460, 84);
            this.groupBoxOptions.TabIndex = 5;
            this.groupBoxOptions.TabStop = false;
            this.groupBoxOptions.Text = "Options";
            // 
            // labelDebugLowThreshold
            // 
            this.labelDebugLowThreshold.AutoSize = true;
            this.labelDebugLowThreshold.Location = new System.Drawing.Point(6, 39);
            this.labelDebugLowThreshold.Name = "labelDebugLowThreshold";
            this.labelDebugLowThreshold.Size = new System.Drawing.Size(112, 13);
            this.labelDebugLowThreshold.TabIndex = 5;
            this.labelDebugLowThreshold.Text = "Debug Low Threshold";
            // 
            // numericUpDownDebugLowThreshold
            // 
            this.numericUpDownDebugLowThreshold.Location = new System.Drawing.Point(136, 37);
            this.numericUpDownDebugLowThreshold.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
            this.numericUpDownDebugLowThreshold.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownDebugLowThreshold.Name = "numericUpDownDebugLowThreshold";
            this.numericUpDownDebugLowThreshold.Size = new System.Drawing.Size(88, 20);
            this.numericUpDownDebugLowThreshold.TabIndex = 6;
            this.numericUpDownDebugLowThreshold.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownDebugLowThreshold.ValueChanged += new System.EventHandler(this.numericUpDownDebugLowThreshold_ValueChanged);
            // 
            // numericUpDownDebugHighThreshold
            // 
            this.numericUpDownDebugHighThreshold.Location = new System.Drawing.Point(364, 37);
            this.numericUpDownDebugHighThreshold.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
            this.numericUpDownDebugHighThreshold.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownDebugHighThreshold.Name = "numericUpDownDebugHighThreshold";
            this.numericUpDownDebugHighThreshold.Size = new System.Drawing.Size(88, 20);
            this.numericUpDownDebugHighThreshold.TabIndex = 8;
            this.numericUpDownDebugHighThreshold.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownDebugHighThreshold.ValueChanged += new System.EventHandler(this.numericUpDownDebugHighThreshold_ValueChanged);
            // 
            // labelDebugHighThreshold
            // 
            this.labelDebugHighThreshold.AutoSize = true;
            this.labelDebugHighThreshold.Location = new System.Drawing.Point(232, 40);
            this.labelDebugHighThreshold.Name = "labelDebugHighThreshold";
            this.labelDebugHighThreshold.Size = new System.Drawing.Size(114, 13);
            this.labelDebugHighThreshold.TabIndex = 7;
            this.labelDebugHighThreshold.Text = "Debug High Threshold";
            // 
            // numericUpDownImportantHighThreshold
            // 
            this.numericUpDownImportantHighThreshold.Location = new System.Drawing.Point(364, 58);
            this.numericUpDownImportantHighThreshold.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
            this.numericUpDownImportantHighThreshold.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownImportantHighThreshold.Name = "numericUpDownImportantHighThreshold";
            this.numericUpDownImportantHighThreshold.Size = new System.Drawing.Size(88, 20);
            this.numericUpDownImportantHighThreshold.TabIndex = 12;
            this.numericUpDownImportantHighThreshold.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownImportantHighThreshold.ValueChanged += new System.EventHandler(this.numericUpDownImportantHighThreshold_ValueChanged);
            // 
            // labelImportantHighThreshold
            // 
            this.labelImportantHighThreshold.AutoSize = true;
            this.labelImportantHighThreshold.Location = new System.Drawing.Point(232, 61);
            this.labelImportantHighThreshold.Name = "labelImportantHighThreshold";
            this.labelImportantHighThreshold.Size = new System.Drawing.Size(126, 13);
            this.labelImportantHighThreshold.TabIndex = 11;
            this.labelImportantHighThreshold.Text = "Important High Threshold";
            // 
            // numericUpDownImportantLowThreshold
            // 
            this.numericUpDownImportantLowThreshold.Location = new System.Drawing.Point(136, 58);
            this.numericUpDownImportantLowThreshold.Maximum = new decimal(new int[] { 50000, 0, 0, 0 });
            this.numericUpDownImportantLowThreshold.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownImportantLowThreshold.Name = "numericUpDownImportantLowThreshold";
            this.numericUpDownImportantLowThreshold.Size = new System.Drawing.Size(88, 20);
            this.numericUpDownImportantLowThreshold.TabIndex = 10;
            this.numericUpDownImportantLowThreshold.Value = new decimal(new int[] { 100, 0, 0, 0 });
            this.numericUpDownImportantLowThreshold.ValueChanged += new System.EventHandler(this.numericUpDownImportantLowThreshold_ValueChanged);
            // 
            // labelImportantLowThreshold
            // 
            this.labelImportantLowThreshold.AutoSize = true;
            this.labelImportantLowThreshold.Location = new System.Drawing.Point(6, 60);
            this.labelImportantLowThreshold.Name = "labelImportantLowThreshold";
            this.labelImportantLowThreshold.Size = new System.Drawing.Size(124, 13);
            this.labelImportantLowThreshold.TabIndex = 9;
            this.labelImportantLowThreshold.Text = "Important Low Threshold";
            // 
            // LogInformationsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 489);
            this.Controls.Add(this.groupBoxOptions);
            this.Controls.Add(this.buttonExit);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxFileAppenders);
            this.Controls.Add(this.groupBoxConfig);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(488, 523);
            this.Name = "LogInformationsForm";
            this.Text = "Log Informations";
            this.groupBoxConfig.ResumeLayout(false);
            this.groupBoxConfig.PerformLayout();
            this.groupBoxFileAppenders.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBoxOptions.ResumeLayout(false);
            this.groupBoxOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDebugLowThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDebugHighThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownImportantHighThreshold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownImportantLowThreshold)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.ComponentModel.IContainer components = null;


        #region Constructors

        /// <summary>
        /// All values are read once, here. The form does not refresh if the logging setup changes
        /// while it is open.
        /// </summary>
        public LogInformationsForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Disabling each top-level control also disables the controls inside the group boxes.
            // Exit is enabled again only after the loop, so the form can still be closed.
            if (!Log4NetAdapter.Initialized)
            {
                textBoxConfigFile.Text = Properties.Resources.Log4NetNotAvailable;

                foreach (Control control in this.Controls)
                {
                    control.Enabled = false;
                }

                buttonExit.Enabled = true;
            }
            else
            {
                // An empty config path is shown with a resource message instead. Both config
                // buttons are disabled, because that text is not a file that could be opened.
                if (String.IsNullOrEmpty(Log4NetAdapter.ConfigFile))
                {
                    textBoxConfigFile.Text = Properties.Resources.LogConfigFileFromCode;
                    buttonOpenConfigFile.Enabled = false;
                    buttonOpenConfigFileFolder.Enabled = false;
                }
                else
                {
                    textBoxConfigFile.Text = Log4NetAdapter.ConfigFile;
                }

                // The output-file handlers cast the selected item to String, so any entry that is
                // not a string ends in the error box.
                listBoxFileOutputs.Items.AddRange(Log4NetAdapter.FileAppenders.ToArray());
                listBoxOtherOutputs.Items.AddRange(Log4NetAdapter.OtherAppenders.ToArray());

                // If this sets the box to checked, CheckedChanged fires and writes the same value
                // back to Log.FullTraceMode.
                checkBoxFullTraceMode.Checked = Norrizo.Tools.Common.Log.FullTraceMode;
            }

            // This runs even when log4net is not initialized. Each value must lie in the spinner
            // range of 100 to 50000; outside it, NumericUpDown throws ArgumentOutOfRangeException.
            // A value other than the default 100 fires ValueChanged, which writes the same number
            // back.
            numericUpDownDebugLowThreshold.Value = LogTreeView.DebugLowThreshold;
            numericUpDownDebugHighThreshold.Value = LogTreeView.DebugHighThreshold;

            numericUpDownImportantLowThreshold.Value = LogTreeView.ImportantLowThreshold;
            numericUpDownImportantHighThreshold.Value = LogTreeView.ImportantHighThreshold;
        }

        #endregion

        #region Events : EventHandler

        private void buttonExit_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void buttonOpenConfigFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The text box can only hold a real path while this button is enabled, because the
                // constructor disables it in both message cases.
                if (!String.IsNullOrEmpty(textBoxConfigFile.Text))
                {
                    // Passing a file path starts the program the shell associates with that file
                    // type.
                    Process.Start(textBoxConfigFile.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonOpenConfigFileFolder_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (!String.IsNullOrEmpty(textBoxConfigFile.Text))
                {
                    // FileInfo is used only to take the directory part of the path, which
                    // Process.Start then opens as a folder.
                    FileInfo tempInfo = new FileInfo(textBoxConfigFile.Text);
                    Process.Start(tempInfo.DirectoryName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonOpenOutputFile_Click(object sender, System.EventArgs e)
        {
            try
            {
                // With nothing selected, the click does nothing and shows no message.
                if (listBoxFileOutputs.SelectedItem != null)
                {
                    Process.Start((String)listBoxFileOutputs.SelectedItem);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void buttonOpenOutputFileFolder_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (listBoxFileOutputs.SelectedItem != null)
                {
                    FileInfo tempInfo = new FileInfo((String)listBoxFileOutputs.SelectedItem);
                    Process.Start(tempInfo.DirectoryName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }



        private void checkBoxFullTraceMode_CheckedChanged(object sender, System.EventArgs e)
        {
            try
            {
                // If the setter throws, the error is shown but the checkbox keeps its new state.
                // The box and the setting can then differ.
                Log.FullTraceMode = checkBoxFullTraceMode.Checked;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void numericUpDownDebugHighThreshold_ValueChanged(object sender, System.EventArgs e)
        {
            // The decimal-to-int cast loses nothing, since the spinner has no decimal places and
            // stays between 100 and 50000. Each threshold is written on its own, with no check
            // against its paired low or high value.
            LogTreeView.DebugHighThreshold = (int)numericUpDownDebugHighThreshold.Value;
        }

        private void numericUpDownImportantHighThreshold_ValueChanged(object sender, System.EventArgs e)
        {
            LogTreeView.ImportantHighThreshold = (int)numericUpDownImportantHighThreshold.Value;
        }

        private void numericUpDownDebugLowThreshold_ValueChanged(object sender, System.EventArgs e)
        {
            LogTreeView.DebugLowThreshold = (int)numericUpDownDebugLowThreshold.Value;
        }

        private void numericUpDownImportantLowThreshold_ValueChanged(object sender, System.EventArgs e)
        {
            LogTreeView.ImportantLowThreshold = (int)numericUpDownImportantLowThreshold.Value;
        }

        #endregion
    }
}
