namespace Norrizo.Tools.Gui
{
	partial class ButtonsCustom1
	{
		/// <summary>
		/// Conteneur des composants
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Libère les ressources utilisées
		/// </summary>
		/// <param name="disposing">true pour libérer les ressources managées</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Initialisation des composants
		/// </summary>
		private void InitializeComponent()
		{
			this.customButton1 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// customButton1
			// 
			this.customButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.customButton1.Image = global::Norrizo.Tools.Gui.Properties.Resources.Apply;
			this.customButton1.Location = new System.Drawing.Point(3, 3);
			this.customButton1.Name = "customButton1";
			this.customButton1.Size = new System.Drawing.Size(90, 23);
			this.customButton1.TabIndex = 2;
			this.customButton1.Text = "CustomText";
			this.customButton1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.customButton1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.customButton1.UseVisualStyleBackColor = true;
			this.customButton1.Click += new System.EventHandler(this.customButton1_Click);
			// 
			// ButtonsCustom1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.customButton1);
			this.Name = "ButtonsCustom1";
			this.Size = new System.Drawing.Size(96, 29);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button customButton1;
	}
}
