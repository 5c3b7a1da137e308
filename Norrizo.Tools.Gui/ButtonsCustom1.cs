using System;
using System.Windows.Forms;
using System.Drawing;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
	/// <summary>
	/// Boutons "Custom1" d'une boite de dialogue <see cref="MessageForm"/>
	/// </summary>
	public partial class ButtonsCustom1 : UserControl, IMessageFormButtonsControl
	{
		/// <summary>
		/// Espacement entre les boutons
		/// </summary>
		public const int BetweenButtonsSpace = 6;

		/// <summary>
		/// Résultat de la boite de dialogue
		/// </summary>
		private MessageFormDialogResult result;
		/// <summary>
		/// Résultat de la boite de dialogue
		/// </summary>
		public virtual MessageFormDialogResult Result
		{
			// No initializer, so this holds the enum's zero value until the button is clicked.
			get { return result; }
		}
		/// <summary>
		/// Formulaire parent
		/// </summary>
		private Form parentForm;

		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="parentForm">Formulaire parent de <see cref="MessageForm"/></param>
		/// <param name="customButton1Text">texte du bouton</param>
		public ButtonsCustom1(Form parentForm, string customButton1Text)
			: this(parentForm, customButton1Text, null)
		{
		}
		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="parentForm">Formulaire parent de <see cref="MessageForm"/></param>
		/// <param name="customButton1Text">texte du bouton</param>
		/// <param name="customButton1Image">image du bouton</param>
		public ButtonsCustom1(Form parentForm, string customButton1Text, Image customButton1Image)
		{
			// This call is required by the designer.
			InitializeComponent();
			// The button has no AutoSize, so it keeps its designer width whatever the text length.
			customButton1.Text = customButton1Text;
			if (customButton1Image != null)
				customButton1.Image = customButton1Image;
			// Width is the button plus BetweenButtonsSpace on each side, e.g. 90 + 12 = 102. It is
			// set before the button is placed because the button is anchored right, and a later
			// resize would shift it.
			this.Width = customButton1.Width + 12;
			customButton1.Location = new Point(ButtonsCustom1.BetweenButtonsSpace, customButton1.Location.Y);
			this.parentForm = parentForm;
			// The only button is both Accept and Cancel, so Enter and Escape both give Custom1.
			this.parentForm.AcceptButton = customButton1;
			this.parentForm.CancelButton = customButton1;
		}

		/// <summary>
		/// Clic sur le bouton #1
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void customButton1_Click(object sender, EventArgs e)
		{
			try
			{
				result = MessageFormDialogResult.Custom1;
				parentForm.Close();
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}
	}
}
