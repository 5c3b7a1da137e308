/*
 * Builds a two-button strip for a message form. Each button stores its MessageFormDialogResult in
 * Result and closes the parent form. The constructor replaces the designer's default texts and,
 * where given, images, then resizes and positions the buttons. It makes the first button the
 * form's accept button and the second its cancel button, so Enter picks Custom1 and Esc picks
 * Custom2.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Norrizo.Tools.Gui.Properties;

namespace Norrizo.Tools.Gui {
	public class ButtonsCustom2 : UserControl, IMessageFormButtonsControl {
		#region   Private fields
		/// <summary>
		/// Stays at the enum's default value until one of the buttons is clicked.
		/// </summary>
		private MessageFormDialogResult result;
		private Form parentForm;
		private Button customButton1;
		private Button customButton2;
		#endregion Private fields

		#region   Public properties
		public MessageFormDialogResult Result {
			get { return this.result; }
		}
		#endregion Public properties

		#region   Public constructors

		public ButtonsCustom2( Form parentForm, string customButton1Text, string customButton2Text ):
			this(parentForm, customButton1Text, null, customButton2Text, null)
		{
		}

		#endregion Public constructors

		#region   Public methods
		#endregion Public methods

		#region   Private methods

		/// <summary>
		/// The result is set before Close, so it is in place while the form closes. Any failure is
		/// shown in a message over the owning form.
		/// </summary>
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
		#endregion Private methods

		#region Component Designer generated code

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public ButtonsCustom2( Form parentForm, string customButton1Text, Image customButton1Image, string customButton2Text, Image customButton2Image )
		{
			this.InitializeComponent();

			this.customButton1.Text = customButton1Text;
			this.customButton2.Text = customButton2Text;

			// A null image keeps the designer default, Apply or Cancel, instead of clearing it.
			if (customButton1Image != null) {
				this.customButton1.Image = customButton1Image;
			}

			if (customButton2Image != null) {
				this.customButton2.Image = customButton2Image;
			}

			// Computed from the widths after texts and images are applied: two 90 px buttons give
			// 90 + 90 + 18 = 198. The second button starts one BetweenButtonsSpace past the first
			// one's right edge.
			this.Width = customButton1.Width + customButton2.Width + 18;
			this.customButton1.Location = new Point(ButtonsCustom1.BetweenButtonsSpace, customButton1.Location.Y);
			this.customButton2.Location = new Point(customButton1.Location.X + customButton1.Width + ButtonsCustom1.BetweenButtonsSpace, customButton2.Location.Y);

			this.parentForm = parentForm;
			// parentForm must be non-null: it is dereferenced here, and both handlers later close
			// it.
			parentForm.CancelButton = this.customButton2;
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

		private void InitializeComponent()
		{
			this.customButton1 = new System.Windows.Forms.Button();
			this.customButton2 = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// customButton1
			// 
			this.customButton1.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Right));
			this.customButton1.AutoSize = true;
			this.customButton1.Image = Resources.Apply;
			this.customButton1.ImeMode = ImeMode.NoControl;
			this.customButton1.Location = new System.Drawing.Point(4, 3);
			this.customButton1.Name = "customButton1";
			this.customButton1.Size = new System.Drawing.Size(90, 23);
			this.customButton1.TabIndex = 3;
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
			this.customButton2.Image = Resources.Cancel;
			this.customButton2.ImeMode = ImeMode.NoControl;
			this.customButton2.Location = new System.Drawing.Point(100, 3);
			this.customButton2.Name = "customButton2";
			this.customButton2.Size = new System.Drawing.Size(90, 23);
			this.customButton2.TabIndex = 4;
			this.customButton2.Text = "Custom2";
			this.customButton2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.customButton2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
			this.customButton2.UseVisualStyleBackColor = true;
			this.customButton2.Click += new System.EventHandler(this.customButton2_Click);
			// 
			// ButtonsCustom2
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.customButton1);
			this.Controls.Add(this.customButton2);
			this.Name = "ButtonsCustom2";
			this.Size = new System.Drawing.Size(193, 29);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion Component Designer generated code
	}
}
