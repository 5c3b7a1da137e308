/*
 * Supplies the OK and Cancel buttons of a parent form. The constructor makes them that form's
 * accept and cancel buttons. Each click records a MessageFormDialogResult and closes the form, so
 * Result holds the choice once the form has closed.
 */
using System;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
	/// <summary>
	/// Controle de boutons 'Ok' et 'Cancel'.
	/// </summary>
	public partial class ButtonsOkCancelControl : UserControl, IMessageFormButtonsControl
	{
		/// <summary>
		/// Starts as Cancel, so a form closed without either button reports Cancel.
		/// </summary>
		private MessageFormDialogResult result = MessageFormDialogResult.Cancel;
		public MessageFormDialogResult Result
		{
			get
			{
				return this.result;
			}
		}
		private Form parentForm = null;

		public ButtonsOkCancelControl(Form parentForm)
		{
			InitializeComponent();
			this.parentForm = parentForm;
			this.parentForm.CancelButton = this.cancelButton;
			this.parentForm.AcceptButton = this.okButton;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			try
			{
				this.result = MessageFormDialogResult.Ok;
				this.parentForm.Close();
			}
			catch (Exception exception)
			{
				// Reports the error against whichever form holds this control.
				SimpleMessageForm.Show(this.FindForm(), exception);
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			try
			{
				this.result=MessageFormDialogResult.Cancel;
				this.parentForm.Close();
			}
			catch (Exception exception)
			{
				SimpleMessageForm.Show(this.FindForm(), exception);
			}
		}
	}
}
