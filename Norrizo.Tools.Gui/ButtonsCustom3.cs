/*
 * Builds a three-button strip for a message form. Each button stores Custom1, Custom2 or Custom3
 * in Result and closes the parent form. The constructor always replaces the designer texts,
 * replaces the images only when non-null, and sets the control width from the button widths. It
 * lines the buttons up left to right in the order 1, 2, 3, makes the first the form's accept
 * button and the third its cancel button.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Norrizo.Tools.Gui.Properties;

namespace Norrizo.Tools.Gui {
	public class ButtonsCustom3 : UserControl, IMessageFormButtonsControl {
		#region   Private fields
		/// <summary>
		/// Stays at the enum's default value until one of the buttons is clicked.
		/// </summary>
		private MessageFormDialogResult result;
		private Form parentForm;
		private System.Windows.Forms.Button customButton3;
		private System.Windows.Forms.Button customButton1;
		private System.Windows.Forms.Button customButton2;
		#endregion Private fields

		#region   Public properties
		public MessageFormDialogResult Result {
			get { return this.result; }
		}
		#endregion Public properties

		#region   Public constructors

		public ButtonsCustom3(Form parentForm, string customButton1Text, string customButton2Text, string customButton3Text)
			: this(parentForm, customButton1Text, null, customButton2Text, null, customButton3Text, null)
		{
		}

		#endregion Public constructors

		#region   Public methods
		#endregion Public methods

		#region   Private methods

		private void customButton1_Click( object sender, EventArgs e )
		{
			try {
				this.result = MessageFormDialogResult.Custom1;
				this.parentForm.Close();
			}
			catch (Exception ex) { SimpleMessageForm.Show(this.FindForm(), ex); }
		}

		private void customButton2_Click( object sender, EventArgs e )
		{
			try {
				this.result = MessageFormDialogResult.Custom2;
				this.parentForm.Close();
			}
			catch (Exception ex) { SimpleMessageForm.Show(this.FindForm(), ex); }
		}

		/// <summary>
		/// Esc also lands here, because this button becomes the parent form's CancelButton, so Esc
		/// yields Custom3.
		/// </summary>
		private void customButton3_Click( object sender, EventArgs e )
		{
			try {
				this.result = MessageFormDialogResult.Custom3;
				this.parentForm.Close();
			}
			catch (Exception ex) { SimpleMessageForm.Show(this.FindForm(), ex); }
		}
		#endregion Private methods
		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>

		private System.ComponentModel.IContainer components = null;

		public ButtonsCustom3(Form parentForm, string customButton1Text, Image customButton1Image, string customButton2Text, Image customButton2Image, string customButton3Text, Image customButton3Image)
		{
			this.InitializeComponent();

			this.customButton1.Text = customButton1Text;
			this.customButton2.Text = customButton2Text;
			this.customButton3.Text = customButton3Text;

			// Each null image keeps its designer default: Apply, No and Cancel for buttons 1 to 3.
			if (customButton1Image != null) {
				this.customButton1.Image = customButton1Image;
			}

			if (customButton2Image != null) {
				this.customButton2.Image = customButton2Image;
			}

			if (customButton3Image != null) {
				this.customButton3.Image = customButton3Image;
			}

			// Three 90 px buttons give 90 + 90 + 90 + 24 = 294. Each later button starts one
			// BetweenButtonsSpace past the previous button's right edge.
			this.Width = customButton1.Width + customButton2.Width + customButton3.Width + 24;
			this.customButton1.Location = new Point(ButtonsCustom1.BetweenButtonsSpace, customButton1.Location.Y);
			this.customButton2.Location = new Point(customButton1.Location.X + customButton1.Width + ButtonsCustom1.BetweenButtonsSpace, customButton2.Location.Y);
			this.customButton3.Location = new Point(customButton2.Location.X + customButton2.Width + ButtonsCustom1.BetweenButtonsSpace, customButton2.Location.Y);

			this.parentForm = parentForm;
			// parentForm must be non-null: it is dereferenced here, and all three handlers close
			// it.
			parentForm.CancelButton = this.customButton3;
			parentForm.AcceptButton = this.customButton1;
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets only the defaults; the constructor overwrites every text afterward and each image
		/// whose argument is non-null.
		/// </summary>
		private void InitializeComponent()
		{
			this.customButton3 = new System.Windows.Forms.Button();
			this.customButton1 = new System.Windows.Forms.Button();
			this.customButton2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// customButton3
			// 
			this.customButton3.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
			this.customButton3.AutoSize = true;
			this.customButton3.Image = Resources.Cancel;
			this.customButton3.ImeMode = ImeMode.NoControl;
			this.customButton3.Location = new System.Drawing.Point(193, 3);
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
			this.customButton1.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
			this.customButton1.AutoSize = true;
			this.customButton1.Image = Resources.Apply;
			this.customButton1.ImeMode = ImeMode.NoControl;
			this.customButton1.Location = new System.Drawing.Point(3, 3);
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
			this.customButton2.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
			this.customButton2.AutoSize = true;
			this.customButton2.Image = Resources.No;
			this.customButton2.ImeMode = ImeMode.NoControl;
			this.customButton2.Location = new System.Drawing.Point(99, 3);
			this.customButton2.Name = "customButton2";
			this.customButton2.Size = new System.Drawing.Size(90, 23);
			this.customButton2.TabIndex = 5;
			this.customButton2.Text = "Custom2";
			this.customButton2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.customButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.customButton2.UseVisualStyleBackColor = true;
			this.customButton2.Click += new System.EventHandler(this.customButton2_Click);
			// 
			// ButtonsCustom3
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.customButton3);
			this.Controls.Add(this.customButton1);
			this.Controls.Add(this.customButton2);
			this.Name = "ButtonsCustom3";
			this.Size = new System.Drawing.Size(286, 30);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Component Designer generated code
	}
}
