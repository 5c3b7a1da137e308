using Norrizo.Tools.Gui.Properties;
namespace Norrizo.Tools.Gui
{
	partial class BackgroundBusyForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackgroundBusyForm));
            this.label = new System.Windows.Forms.Label();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemKill = new System.Windows.Forms.ToolStripMenuItem();
            this.abortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.treeViewInformations = new System.Windows.Forms.TreeView();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonAbort = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.ForeColor = System.Drawing.SystemColors.WindowText;
            this.label.Name = "label";
            // 
            // pictureBox
            // 
            resources.ApplyResources(this.pictureBox, "pictureBox");
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.TabStop = false;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemKill,
            this.abortToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            // 
            // toolStripMenuItemKill
            // 
            this.toolStripMenuItemKill.Image = global::Norrizo.Tools.Gui.Properties.Resources.Cancel;
            this.toolStripMenuItemKill.Name = "toolStripMenuItemKill";
            resources.ApplyResources(this.toolStripMenuItemKill, "toolStripMenuItemKill");
            this.toolStripMenuItemKill.Click += new System.EventHandler(this.toolStripMenuItemKill_Click);
            // 
            // abortToolStripMenuItem
            // 
            this.abortToolStripMenuItem.Image = global::Norrizo.Tools.Gui.Properties.Resources.Cancel;
            this.abortToolStripMenuItem.Name = "abortToolStripMenuItem";
            resources.ApplyResources(this.abortToolStripMenuItem, "abortToolStripMenuItem");
            this.abortToolStripMenuItem.Click += new System.EventHandler(this.abortToolStripMenuItem_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Image = global::Norrizo.Tools.Gui.Properties.Resources.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // treeViewInformations
            // 
            resources.ApplyResources(this.treeViewInformations, "treeViewInformations");
            this.treeViewInformations.BackColor = System.Drawing.SystemColors.Window;
            this.treeViewInformations.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeViewInformations.ImageList = this.imageList;
            this.treeViewInformations.Name = "treeViewInformations";
            this.treeViewInformations.ShowLines = false;
            this.treeViewInformations.ShowRootLines = false;
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Info");
            this.imageList.Images.SetKeyName(1, "Warning");
            this.imageList.Images.SetKeyName(2, "CodeError");
            this.imageList.Images.SetKeyName(3, "DsetaError");
            this.imageList.Images.SetKeyName(4, "Step");
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.BackColor = System.Drawing.SystemColors.Window;
            this.progressBar.Name = "progressBar";
            // 
            // buttonOk
            // 
            resources.ApplyResources(this.buttonOk, "buttonOk");
            this.buttonOk.Image = global::Norrizo.Tools.Gui.Properties.Resources.Apply;
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonAbort
            // 
            resources.ApplyResources(this.buttonAbort, "buttonAbort");
            this.buttonAbort.Image = global::Norrizo.Tools.Gui.Properties.Resources.Cancel;
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.UseVisualStyleBackColor = true;
            this.buttonAbort.Click += new System.EventHandler(this.buttonAbort_Click);
            // 
            // BackgroundBusyForm
            // 
            this.AcceptButton = this.buttonOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.CancelButton = this.buttonCancel;
            this.ContextMenuStrip = this.contextMenuStrip;
            this.ControlBox = false;
            this.Controls.Add(this.label);
            this.Controls.Add(this.pictureBox);
            this.Controls.Add(this.buttonAbort);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.treeViewInformations);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.progressBar);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.Name = "BackgroundBusyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
