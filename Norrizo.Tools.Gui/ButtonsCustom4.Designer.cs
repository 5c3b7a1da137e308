namespace Norrizo.Tools.Gui
{
	partial class ButtonsCustom4
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.customButton3 = new System.Windows.Forms.Button();
			this.customButton1 = new System.Windows.Forms.Button();
			this.customButton2 = new System.Windows.Forms.Button();
			this.customButton4 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// customButton3
			// 
			this.customButton3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.customButton3.AutoSize = true;
			this.customButton3.Image = global::Norrizo.Tools.Gui.Properties.Resources.default_16;
			this.customButton3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.customButton3.Location = new System.Drawing.Point(196, 3);
			this.customButton3.Name = "customButton3";
			this.customButton3.Size = new System.Drawing.Size(90, 23);
			this.customButton3.TabIndex = 6;
			this.customButton3.Text = "Custom3";
			this.customButton3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.customButton3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.customButton3.UseVisualStyleBackColor = true;
			this.customButton3.Click += new System.EventHandler(this.customButton3_Click);
			// 
			// customButton1
			// 
			this.customButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.customButton1.AutoSize = true;
			this.customButton1.Image = global::Norrizo.Tools.Gui.Properties.Resources.default_16;
			this.customButton1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.customButton1.Location = new System.Drawing.Point(4, 3);
			this.customButton1.Name = "customButton1";
			this.customButton1.Size = new System.Drawing.Size(90, 23);
			this.customButton1.TabIndex = 4;
			this.customButton1.Text = "Custom1";
			this.customButton1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.customButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.customButton1.UseVisualStyleBackColor = true;
			this.customButton1.Click += new System.EventHandler(this.customButton1_Click);
			// 
			// customButton2
			// 
			this.customButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.customButton2.AutoSize = true;
			this.customButton2.Image = global::Norrizo.Tools.Gui.Properties.Resources.default_16;
			this.customButton2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.customButton2.Location = new System.Drawing.Point(100, 3);
			this.customButton2.Name = "customButton2";
			this.customButton2.Size = new System.Drawing.Size(90, 23);
			this.customButton2.TabIndex = 5;
			this.customButton2.Text = "Custom2";
			this.customButton2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.customButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.customButton2.UseVisualStyleBackColor = true;
			this.customButton2.Click += new System.EventHandler(this.customButton2_Click);
			// 
			// customButton4
			// 
			this.customButton4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.customButton4.AutoSize = true;
			this.customButton4.Image = global::Norrizo.Tools.Gui.Properties.Resources.default_16;
			this.customButton4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.customButton4.Location = new System.Drawing.Point(292, 3);
			this.customButton4.Name = "customButton4";
			this.customButton4.Size = new System.Drawing.Size(90, 23);
			this.customButton4.TabIndex = 7;
			this.customButton4.Text = "Custom4";
			this.customButton4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.customButton4.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.customButton4.UseVisualStyleBackColor = true;
			this.customButton4.Click += new System.EventHandler(this.customButton4_Click);
			// 
			// ButtonsCustom4
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.customButton4);
			this.Controls.Add(this.customButton3);
			this.Controls.Add(this.customButton1);
			this.Controls.Add(this.customButton2);
			this.Name = "ButtonsCustom4";
			this.Size = new System.Drawing.Size(385, 30);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.Button customButton3;
		private System.Windows.Forms.Button customButton1;
		private System.Windows.Forms.Button customButton2;
		private System.Windows.Forms.Button customButton4;
	}
}
