/*
 * Supplies a two-button strip for a message form. Yes and No store the matching
 * MessageFormDialogResult and close the host form passed to the constructor, which binds that
 * form's Enter key to Yes and its Esc key to No. The host reads Result through
 * IMessageFormButtonsControl after the form has closed. The text and placement of the buttons come
 * from the class's resource file, and any exception raised while closing is shown in a message
 * box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// <see langword="class"/> presenting a control with 2 buttons : Yes and No.
    /// </summary>
    public class ButtonsYesNoControl : UserControl, IMessageFormButtonsControl
    {
        #region Fields

        #region Components

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button buttonNo;
        private System.Windows.Forms.Button buttonYes;

        #endregion

        /// <summary>
        /// This stays at the enum's default value unless a button is clicked, so closing the form
        /// another way does not report No, even though Esc does.
        /// </summary>
        MessageFormDialogResult result;
        Form parentForm;

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ButtonsYesNoControl(Form parentForm)
        {
            InitializeComponent();
            this.parentForm = parentForm;
            // Mapping Esc to buttonNo makes a keyboard dismissal answer No. This relies on the
            // buttons created by InitializeComponent above.
            this.parentForm.CancelButton = this.buttonNo;
            this.parentForm.AcceptButton = this.buttonYes;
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
        /// Method called when the button Output Tag 'Yes' is clicked.
        /// </summary>
        /// <param name="sender">Calling object.</param>
        /// <param name="e">Associated Arguments.</param>
        private void buttonYes_Click(object sender, EventArgs e)
        {
            try
            {
                this.result = MessageFormDialogResult.Yes;
                this.parentForm.Close();
            }
            catch (Exception ex)
            {
                SimpleMessageForm.Show(FindForm(), ex);
            }

        }

        /// <summary>
        /// Method called when the button Output Tag 'No' is clicked.
        /// </summary>
        /// <param name="sender">Calling object.</param>
        /// <param name="e">Associated Arguments.</param>
        private void buttonNo_Click(object sender, EventArgs e)
        {
            try
            {
                // The result is stored before Close so that code reacting to the form closing
                // already reads No.
                this.result = MessageFormDialogResult.No;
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
            // The base disposal also releases the buttons, which are children in Controls.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonsYesNoControl));
            this.buttonYes = new System.Windows.Forms.Button();
            this.buttonNo = new System.Windows.Forms.Button();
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
            // buttonNo
            // 
            this.buttonNo.AccessibleDescription = null;
            this.buttonNo.AccessibleName = null;
            resources.ApplyResources(this.buttonNo, "buttonNo");
            this.buttonNo.BackgroundImage = null;
            this.buttonNo.Font = null;
            this.buttonNo.Image = global::Norrizo.Tools.Gui.Properties.Resources.No;
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.UseVisualStyleBackColor = true;
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // ButtonsYesNoControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.Font = null;
            this.Name = "ButtonsYesNoControl";
            this.ResumeLayout(false);

        }

        #endregion
    }
}
