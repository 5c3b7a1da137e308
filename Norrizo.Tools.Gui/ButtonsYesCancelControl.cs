using System;
using System.Windows.Forms;
using Norrizo.Tools.Common;
using Norrizo.Tools.Gui.Properties;

namespace Norrizo.Tools.Gui
{
	/// <summary>
	/// Boutons Oui / Annuler d'une boite de dialogue <see cref="MessageForm"/>
	/// </summary>
	public partial class ButtonsYesCancelControl : UserControl, IMessageFormButtonsControl
	{
		/// <summary>
		/// Résultat de la boite de dialogue
		/// </summary>
		private MessageFormDialogResult result = MessageFormDialogResult.Cancel;
		/// <summary>
		/// Résultat de la boite de dialogue
		/// </summary>
		public MessageFormDialogResult Result
		{
			// Stays Cancel unless Yes is clicked, so closing the form any other way reads as
			// Cancel.
			get { return result; }
		}
		/// <summary>
		/// Formulaire parent
		/// </summary>
		private Form parentForm;

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="parentForm">formulaire parent</param>
		public ButtonsYesCancelControl(Form parentForm)
		{
			// This call is required by the designer.
			InitializeComponent();
			// Add any initialization after the InitializeComponent() call.
			this.parentForm = parentForm;
			// Escape and Enter on the parent form click these buttons, so keyboard closes go
			// through the same handlers and set the result.
			parentForm.CancelButton = this.buttonCancel;
			parentForm.AcceptButton = this.buttonYes;
		}

		/// <summary>
		/// Clic sur <see cref="buttonYes"/>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonYes_Click(object sender, EventArgs e)
		{
			try
			{
				// The result is stored before Close so closing handlers on the form already see
				// it.
				result = MessageFormDialogResult.Yes;
				parentForm.Close();
			}
			catch (Exception ex)
			{
				// Errors raised while closing are shown in a message box, not rethrown.
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}

		/// <summary>
		/// Clic sur <see cref="buttonCancel"/>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			try
			{
				result = MessageFormDialogResult.Cancel;
				parentForm.Close();
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}

	}
}
