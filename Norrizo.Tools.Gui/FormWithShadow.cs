namespace Norrizo.Tools.Gui
{
	using System.Windows.Forms;

	/// <summary>
	/// A Form with a drop shadow, drawn by the system from the CS_DROPSHADOW class style.
	/// </summary>
	public class FormWithShadow : Form
	{
		private const int CS_DROPSHADOW = 0x00020000;

		/// <summary>
		/// The owner, when given, is set at once; null leaves the form without one.
		/// </summary>
		public FormWithShadow(Form owner)
		{
			if (owner != null)
			{
				this.Owner = owner;
			}
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams createParams = base.CreateParams;
				createParams.ClassStyle |= CS_DROPSHADOW;
				return createParams;
			}
		}
	}
}
