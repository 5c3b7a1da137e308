using System;
using System.Windows.Forms;
using System.Drawing;
using Norrizo.Tools.Common;
using Norrizo.Tools.Gui.Properties;

namespace Norrizo.Tools.Gui
{
	/// <summary>
	/// Boutons Custom 1 à 5 d'une boite de dialogue <see cref="MessageForm"/>
	/// </summary>
	public partial class ButtonsCustom5 : UserControl, IMessageFormButtonsControl
	{
		/// <summary>
		/// Résultat de la boite de dialogue
		/// </summary>
		private MessageFormDialogResult result;
		/// <summary>
		/// Résultat de la boite de dialogue
		/// </summary>
		public MessageFormDialogResult Result
		{
			// No initializer, so this holds the enum's zero value until one of the buttons is
			// clicked.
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
		/// <param name="customButton1Text">texte du bouton #1</param>
		/// <param name="customButton2Text">texte du bouton #2</param>
		/// <param name="customButton3Text">texte du bouton #3</param>
		/// <param name="customButton4Text">texte du bouton #4</param>
		/// <param name="customButton5Text">texte du bouton #5</param>
		public ButtonsCustom5(Form parentForm, string customButton1Text, string customButton2Text, string customButton3Text, string customButton4Text, string customButton5Text)
			: this(parentForm, customButton1Text, null, customButton2Text, null, customButton3Text, null, customButton4Text, null, customButton5Text, null)
		{
		}
		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="parentForm">Formulaire parent de <see cref="MessageForm"/></param>
		/// <param name="customButton1Text">texte du bouton #1</param>
		/// <param name="customButton1Image">image du bouton #1</param>
		/// <param name="customButton2Text">texte du bouton #2</param>
		/// <param name="customButton2Image">image du bouton #2</param>
		/// <param name="customButton3Text">texte du bouton #3</param>
		/// <param name="customButton3Image">image du bouton #3</param>
		/// <param name="customButton4Text">texte du bouton #4</param>
		/// <param name="customButton4Image">image du bouton #4</param>
		/// <param name="customButton5Text">texte du bouton #5</param>
		/// <param name="customButton5Image">image du bouton #5</param>
		public ButtonsCustom5(Form parentForm, string customButton1Text, Image customButton1Image, string customButton2Text, Image customButton2Image, string customButton3Text, Image customButton3Image, string customButton4Text, Image customButton4Image, string customButton5Text, Image customButton5Image)
		{
			// This call is required by the designer.
			InitializeComponent();
			// The buttons are AutoSize, so text and images can change their widths. They must be
			// set before the widths are read for layout below.
			customButton1.Text = customButton1Text;
			customButton2.Text = customButton2Text;
			customButton3.Text = customButton3Text;
			customButton4.Text = customButton4Text;
			customButton5.Text = customButton5Text;
			// A null image keeps the designer's default image.
			if (customButton1Image != null)
				customButton1.Image = customButton1Image;
			if (customButton2Image != null)
				customButton2.Image = customButton2Image;
			if (customButton3Image != null)
				customButton3.Image = customButton3Image;
			if (customButton4Image != null)
				customButton4.Image = customButton4Image;
			if (customButton5Image != null)
				customButton5.Image = customButton5Image;
			// 36 is six 6-pixel gaps: before the first button, between each pair, and after the
			// last. For example, five 90-pixel buttons give 450 + 36 = 486. The width is set
			// before placing the buttons because they are anchored right, and a later resize would
			// shift them.
			this.Width = customButton1.Width + customButton2.Width + customButton3.Width + customButton4.Width + customButton5.Width + 36;
			// Buttons are placed left to right, each 6 pixels after the previous right edge. With
			// 90-pixel buttons, X is 6, 102, 198, 294, 390.
			customButton1.Location = new Point(ButtonsCustom1.BetweenButtonsSpace, customButton1.Location.Y);
			customButton2.Location = new Point(customButton1.Location.X + customButton1.Width + ButtonsCustom1.BetweenButtonsSpace, customButton2.Location.Y);
			customButton3.Location = new Point(customButton2.Location.X + customButton2.Width + ButtonsCustom1.BetweenButtonsSpace, customButton2.Location.Y);
			customButton4.Location = new Point(customButton3.Location.X + customButton3.Width + ButtonsCustom1.BetweenButtonsSpace, customButton2.Location.Y);
			customButton5.Location = new Point(customButton4.Location.X + customButton4.Width + ButtonsCustom1.BetweenButtonsSpace, customButton2.Location.Y);
			this.parentForm = parentForm;
			// Escape clicks button 5 and Enter clicks button 1, so keyboard closes give Custom5 or
			// Custom1.
			parentForm.CancelButton = this.customButton5;
			parentForm.AcceptButton = this.customButton1;
		}

		/// <summary>
		/// Clic sur le bouton #1 (<see cref="customButton1"/>)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void customButton1_Click(object sender, EventArgs e)
		{
			try
			{
				// The result is stored before Close so closing handlers on the form already see
				// it.
				result = MessageFormDialogResult.Custom1;
				parentForm.Close();
			}
			catch (Exception ex)
			{
				// Errors raised while closing are shown against the hosting form, not rethrown.
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}
		/// <summary>
		/// Clic sur le bouton #2 (<see cref="customButton2"/>)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void customButton2_Click(object sender, EventArgs e)
		{
			try
			{
				result = MessageFormDialogResult.Custom2;
				parentForm.Close();
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}
		/// <summary>
		/// Clic sur le bouton #3 (<see cref="customButton3"/>)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void customButton3_Click(object sender, EventArgs e)
		{
			try
			{
				result = MessageFormDialogResult.Custom3;
				parentForm.Close();
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}
		/// <summary>
		/// Clic sur le bouton #4 (<see cref="customButton4"/>)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void customButton4_Click(object sender, EventArgs e)
		{
			try
			{
				result = MessageFormDialogResult.Custom4;
				parentForm.Close();
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}
		/// <summary>
		/// Clic sur le bouton #5 (<see cref="customButton5"/>)
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void customButton5_Click(object sender, EventArgs e)
		{
			try
			{
				result = MessageFormDialogResult.Custom5;
				parentForm.Close();
			}
			catch (Exception ex)
			{
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}
	}
}
