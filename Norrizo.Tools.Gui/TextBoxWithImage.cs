/*
 * Text box that shows an image in a child PictureBox at its top-left corner. It sends the Win32
 * EM_SETMARGINS message to reserve a text margin about as wide as the box is high, so text starts
 * clear of the image. The image and the margin are resized whenever the height changes.
 */
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Norrizo.Tools.Gui
{
    public class TextBoxWithImage : TextBox
    {
        private const int EC_LEFTMARGIN = 0x0001;
        private const int EC_RIGHTMARGIN = 0x0002;
        private const int EM_SETMARGINS = 0xD3;

        [DllImport("user32", CharSet = CharSet.Auto)]
        private static extern int SendMessage([In]System.IntPtr hwnd, int wMsg, int wParam, int lParam);

        private PictureBox imageControl = new PictureBox();
        private int previousHeight = 0;

        public TextBoxWithImage()
            : base()
        {
            initImageControl();
            // Reading Handle inside setTextMargin creates the window handle here, during
            // construction.
            setTextMargin(this.Height);
        }

        private void initImageControl()
        {
            imageControl.Location = new Point(0,0);
            imageControl.BackgroundImageLayout = ImageLayout.Zoom;
            // The image size follows the box height: with margins of 3 on each side, a
            // 20-pixel-high box gives a 14 by 14 image.
            imageControl.Width = this.Height - imageControl.Margin.Horizontal;
            imageControl.Height = this.Height - imageControl.Margin.Vertical;
            this.Controls.Add(imageControl);
        }

        public Image Image
        {
            get
            {
                return imageControl.BackgroundImage;
            }
            set
            {
                imageControl.BackgroundImage = value;
            }
        }

        private void setTextMargin(int margin)
        {
            int EC_TO_SET = (RightToLeft == RightToLeft.Yes) ? EC_RIGHTMARGIN : EC_LEFTMARGIN;

            // lParam carries the left margin in its low word and the right margin in its high
            // word, so a 20-pixel margin is sent as 20 for the left, or as 20 * 0x10000 = 0x140000
            // for the right.
            if (EC_TO_SET == EC_LEFTMARGIN)
            {
                margin &= 0xFFFF;
            }
            else
            {
                margin *= 0x10000;
            }

            SendMessage(Handle, EM_SETMARGINS, EC_TO_SET, margin);
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);

            // previousHeight starts at 0, so the first size change always applies, while changes
            // of width alone are skipped.
            if (previousHeight != this.Height)
            {
                setTextMargin(this.Height + this.DefaultPadding.Horizontal);
                imageControl.Width = this.Height - imageControl.Margin.Horizontal;
                imageControl.Height = this.Height - imageControl.Margin.Vertical;

                previousHeight = this.Height;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if ((!IsDisposed) &&
                (disposing))
            {
                imageControl.Dispose();
            }
        }
    }
}
