// Stand-in for DevExpress.XtraEditors (DevExpress WinForms controls, not served by NuGet): only the
// types and members GarlaLin's UTS_Bridge window uses, built on the plain Windows Forms controls.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A Form whose icon is set through IconOptions.Icon.
    /// </summary>
    public class XtraForm : Form
    {
        public XtraForm()
        {
            IconOptions = new FormIconOptions(this);
        }

        public FormIconOptions IconOptions { get; private set; }
    }

    /// <summary>
    /// The icon options of an XtraForm: Icon reads and sets the form's Icon.
    /// </summary>
    public class FormIconOptions
    {
        private readonly Form owner;

        public FormIconOptions(Form owner)
        {
            this.owner = owner;
        }

        public Icon Icon
        {
            get { return owner.Icon; }
            set { owner.Icon = value; }
        }
    }

    public class SimpleButton : Button
    {
    }

    public class LabelControl : Label
    {
    }
}
