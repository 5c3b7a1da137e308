/*
 * Supplies a one-button strip for a message form. The constructor binds the Ok button to both the
 * Enter and Esc keys of the host form. Its click handler records Ok in the result field and then
 * closes that form. The host reads Result afterwards through IMessageFormButtonsControl, and an
 * error raised while closing is shown in a message box instead of propagating.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// <see langword="class"/> presenting a control with 1 button : Ok.
    /// </summary>
    public class ButtonsOkControl : UserControl, IMessageFormButtonsControl
    {
        #region Fields

        #region Components

        /// <summary>
        /// InitializeComponent leaves this null, so the check in Dispose skips it and only the base
        /// disposal runs.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button okButton;

        #endregion

        /// <summary>
        /// Only okButton_Click writes this, so if the form is closed some other way, Result keeps
        /// the enum's default value rather than Ok.
        /// </summary>
        MessageFormDialogResult result;
        Form parentForm;

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ButtonsOkControl(Form parentForm)
        {
            InitializeComponent();
            this.parentForm = parentForm;
            // InitializeComponent must run first, or a null button would be assigned here. Because
            // both keys map to the same button, pressing Esc also yields Ok.
            this.parentForm.AcceptButton = this.okButton;
            this.parentForm.CancelButton = this.okButton;
        }

        #endregion


        #region IMessageFormButtonsControl Implementation

        public MessageFormDialogResult Result
        {
            get { return result; }
        }

        #endregion


        #region Private Methods

        /// <summary>
        /// Method called when the button Output Tag 'Ok' is clicked.
        /// </summary>
        /// <param name="sender">Calling object.</param>
        /// <param name="e">Associated Arguments.</param>
        private void okButton_Click(object sender, EventArgs e)
        {
            try
            {
                // This is set before Close so that handlers running during the close, and callers
                // after it, already see Ok.
                this.result = MessageFormDialogResult.Ok;
                this.parentForm.Close();
            }
            catch (Exception ex)
            {
                SimpleMessageForm.Show(FindForm(), ex);
            }
        }

        #endregion
        
        #region Dispose

        /// <summary>
        /// Overridden dispose.
        /// <param name = 'disposing'> Whether to dispose contained objects.</param>
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Image = global::Norrizo.Tools.Gui.Properties.Resources.Apply;
            this.okButton.Location = new System.Drawing.Point(3, 3);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(90, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "Ok";
            this.okButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.okButton.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // ButtonsOkControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.okButton);
            this.Name = "ButtonsOkControl";
            this.Size = new System.Drawing.Size(96, 29);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
