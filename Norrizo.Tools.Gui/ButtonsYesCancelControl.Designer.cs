namespace Norrizo.Tools.Gui
{
	partial class ButtonsYesCancelControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonsYesCancelControl));
			this.buttonYes = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonYes
			// 
			this.buttonYes.AccessibleDescription = null;
			this.buttonYes.AccessibleName = null;
			resources.ApplyResources(this.buttonYes, "buttonYes");
			this.buttonYes.BackgroundImage = null;
			this.buttonYes.Font = null;
			this.buttonYes.Image = global::Norrizo.Tools.Gui.Properties.Resources.Apply;
			this.buttonYes.Name = "buttonYes";
			this.buttonYes.UseVisualStyleBackColor = true;
			this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleDescription = null;
			this.buttonCancel.AccessibleName = null;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.BackgroundImage = null;
			this.buttonCancel.Font = null;
			this.buttonCancel.Image = global::Norrizo.Tools.Gui.Properties.Resources.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// ButtonsYesCancelControl
			// 
			this.AccessibleDescription = null;
			this.AccessibleName = null;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImage = null;
			this.Controls.Add(this.buttonYes);
			this.Controls.Add(this.buttonCancel);
			this.Font = null;
			this.Name = "ButtonsYesCancelControl";
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonYes;
	}
}
