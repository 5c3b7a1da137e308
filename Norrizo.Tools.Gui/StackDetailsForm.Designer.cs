namespace Norrizo.Tools.Gui
{
	partial class StackDetailsForm
	{
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StackDetailsForm));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonWordWrap = new System.Windows.Forms.ToolStripButton();
			this.stackRichTextBox = new StackRichTextBox();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonWordWrap});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(709, 25);
			this.toolStrip1.TabIndex = 1;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// toolStripButtonWordWrap
			// 
			this.toolStripButtonWordWrap.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolStripButtonWordWrap.CheckOnClick = true;
			this.toolStripButtonWordWrap.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonWordWrap.Image = global::Norrizo.Tools.Gui.Properties.Resources.reload_16;
			this.toolStripButtonWordWrap.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonWordWrap.Name = "toolStripButtonWordWrap";
			this.toolStripButtonWordWrap.Size = new System.Drawing.Size(23, 22);
			this.toolStripButtonWordWrap.ToolTipText = "Wrap Text";
			this.toolStripButtonWordWrap.Click += new System.EventHandler(this.toolStripButtonWordWrap_Click);
			// 
			// stackRichTextBox
			// 
			this.stackRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.stackRichTextBox.HiglightColor = RtfColor.White;
			this.stackRichTextBox.Location = new System.Drawing.Point(0, 28);
			this.stackRichTextBox.Name = "stackRichTextBox";
			this.stackRichTextBox.Size = new System.Drawing.Size(709, 381);
			this.stackRichTextBox.TabIndex = 0;
			this.stackRichTextBox.Text = "";
			this.stackRichTextBox.TextColor = RtfColor.Black;
			this.stackRichTextBox.WordWrap = false;
			// 
			// StackDetailsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(709, 408);
			this.Controls.Add(this.toolStrip1);
			this.Controls.Add(this.stackRichTextBox);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "StackDetailsForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Stack Details";
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private StackRichTextBox stackRichTextBox;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripButton toolStripButtonWordWrap;
	}
}
