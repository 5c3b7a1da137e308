/*
 * Supplies a three-button strip for a message form. Yes, No and Cancel each store the matching
 * MessageFormDialogResult and then close the host form passed to the constructor. The constructor
 * maps Enter to Yes and Esc to Cancel on that form, and the host reads Result through
 * IMessageFormButtonsControl once the form has closed. Button text, placement and size come from
 * the class's resource file through ApplyResources, while the images come from the shared project
 * resources. Exceptions thrown while closing are shown in a message box rather than propagated.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// <see langword="class"/> presenting a control with 3 buttons : Yes, No and Cancel.
    /// </summary>
    public class ButtonsYesNoCancelControl : UserControl, IMessageFormButtonsControl
    {
        #region Fields

        #region Components

        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button buttonNo;
        private System.Windows.Forms.Button buttonYes;
        private System.Windows.Forms.Button buttonCancel;

        #endregion

        /// <summary>
        /// This starts as Cancel so that closing the form without any of the buttons, for instance
        /// from its title bar, reports the same result as the Cancel button.
        /// </summary>
        MessageFormDialogResult result = MessageFormDialogResult.Cancel;
        Form parentForm;

        #endregion


        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ButtonsYesNoCancelControl(Form parentForm)
        {
            InitializeComponent();
            // The parent form must not be null, since it is dereferenced right away. The buttons
            // exist only after InitializeComponent, so these assignments must follow it.
            this.parentForm = parentForm;
            // Pressing Esc on the host form clicks buttonCancel, which writes the same Cancel
            // value the field already starts with.
            this.parentForm.CancelButton = this.buttonCancel;
            this.parentForm.AcceptButton = this.buttonYes;
        }

        #endregion
        

        #region IMessageFormButtonsControl Implementation

        /// <summary>
        /// Result of the pressing the button.
        /// </summary>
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
                // The result is stored before Close so that FormClosing and FormClosed handlers
                // already see Yes.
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
                this.result = MessageFormDialogResult.No;
                this.parentForm.Close();
            }
            catch (Exception ex)
            {
                SimpleMessageForm.Show(FindForm(), ex);
            }
        }

        /// <summary>
        /// Method called when the button Output Tag 'Cancel' is clicked.
        /// </summary>
        /// <param name="sender">Calling object.</param>
        /// <param name="e">Associated Arguments.</param>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.result = MessageFormDialogResult.Cancel;
                this.parentForm.Close();
            }
            catch (Exception ex)
            {
                // FindForm returns the form that contains this control, and it is used as the
                // owner of the error message.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonsYesNoCancelControl));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonYes = new System.Windows.Forms.Button();
            this.buttonNo = new System.Windows.Forms.Button();
            this.SuspendLayout();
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
            // ButtonsYesNoCancelControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.Font = null;
            this.Name = "ButtonsYesNoCancelControl";
            this.ResumeLayout(false);

        }

        #endregion


    }
}
