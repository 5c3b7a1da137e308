/*
 * Shows text in a StackRichTextBox below a toolbar, whose check button switches word wrap on and
 * off. Callers fill the box through RichTextBox.
 */
using System;
using System.Windows.Forms;
using Norrizo.Tools.Gui.Properties;

namespace Norrizo.Tools.Gui
{
	public partial class StackDetailsForm : Form
	{
		public StackDetailsForm()
		{
			InitializeComponent();
		}

		public StackRichTextBox RichTextBox
		{
			get
			{
				return this.stackRichTextBox;
			}
		}

		private void toolStripButtonWordWrap_Click(object sender, EventArgs e)
		{
			this.RichTextBox.WordWrap = this.toolStripButtonWordWrap.Checked;
			this.RichTextBox.RefreshText();
		}
	}
}
