/*
 * Provides a row of four custom buttons for a message form. The constructor sets their captions
 * and optional images, lays them out left to right, and makes the first and fourth the host form's
 * Accept and Cancel buttons. Each click records which button was pressed and closes the host form,
 * and Result exposes that choice afterwards.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Norrizo.Tools.Gui
{
	public partial class ButtonsCustom4 : UserControl, IMessageFormButtonsControl
	{
		/// <summary>
		/// Keeps its default value until a button is clicked, so Result read before any click
		/// returns that default.
		/// </summary>
		private MessageFormDialogResult result;
		private Form parentForm;

		/// <summary>
		/// Passes null for every image, so all four buttons keep the image assigned in
		/// InitializeComponent.
		/// </summary>
		public ButtonsCustom4 (Form parentForm, string customButton1Text, string customButton2Text, string customButton3Text, string customButton4Text):this (parentForm, customButton1Text, null,customButton2Text,null ,customButton3Text,null, customButton4Text,null)
		{
		}


		public ButtonsCustom4 (Form parentForm, string customButton1Text, Image customButton1Image, string customButton2Text, Image customButton2Image, string customButton3Text, Image customButton3Image, string customButton4Text, Image customButton4Image)
		{

			InitializeComponent();

			customButton1.Text = customButton1Text;
			customButton2.Text = customButton2Text;
			customButton3.Text = customButton3Text;
			customButton4.Text = customButton4Text;

			if (customButton1Image != null)
				customButton1.Image = customButton1Image;

			if (customButton2Image != null)
				customButton2.Image = customButton2Image;

			if (customButton3Image != null)
				customButton3.Image = customButton3Image;

			if (customButton4Image != null)
				customButton4.Image = customButton4Image;


			// Adds 30 to the four button widths; for example, four 90-pixel buttons make the
			// control 90*4+30 = 390 pixels wide.
			this.Width = customButton1.Width + customButton2.Width + customButton3.Width + customButton4.Width + 30;
			// Each button is placed BetweenButtonsSpace to the right of the previous one's right
			// edge; the third and fourth reuse the second button's Y.
			customButton1.Location = new Point(ButtonsCustom1.BetweenButtonsSpace ,customButton1.Location.Y);
			customButton2.Location = new Point( customButton1.Location.X + customButton1.Width + ButtonsCustom1.BetweenButtonsSpace ,customButton2.Location.Y);
			customButton3.Location = new Point( customButton2.Location.X + customButton2.Width + ButtonsCustom1.BetweenButtonsSpace ,customButton2.Location.Y);
			customButton4.Location = new Point( customButton3.Location.X + customButton3.Width + ButtonsCustom1.BetweenButtonsSpace ,customButton2.Location.Y);

			this.parentForm = parentForm;
			// With these set, Escape clicks customButton4 and Enter clicks customButton1, so
			// keyboard dismissal goes through the same handlers and reports Custom4 or Custom1.
			parentForm.CancelButton = customButton4;
			parentForm.AcceptButton = customButton1;

		}


		#region Events handlers

		/// <summary>
		/// Handle the Click event of the first custom button.
		/// </summary>
		void customButton1_Click(object sender, EventArgs e)
		{
			try
			{
				// Set before Close so the choice is already stored while the form is closing.
				result = MessageFormDialogResult.Custom1;
				parentForm.Close();
			}
			catch (Exception ex)
			{
				// Shows the error to the user instead of rethrowing it; result keeps the value
				// just assigned.
				SimpleMessageForm.Show(this.FindForm(), ex);
			}
		}

		/// <summary>
		/// Handle the Click event of the second custom button.
		/// </summary>
		void customButton2_Click(object sender, EventArgs e)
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
		/// Handle the Click event of the third custom button.
		/// </summary>
		void customButton3_Click(object sender, EventArgs e)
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
		/// Handle the Click event of the fourth custom button.
		/// </summary>
		void customButton4_Click(object sender, EventArgs e)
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

		#endregion



		public MessageFormDialogResult Result {
			get {
				return result;
			}
		}
	}
}
