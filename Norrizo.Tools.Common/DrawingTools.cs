/*
 * Converts icons and images between Icon, Image, byte arrays, Base64 strings and files, maps pixel
 * sizes to the GuiSize scale, and computes positions for WinForms controls and forms. Icon
 * decoding goes through MultiIcon. When one icon is requested, its iconsInfo entries are matched
 * by width to a GuiSize through GetGuiSizeFromIconSize. When a whole set is loaded, the entries
 * are filtered to the exact widths 16, 24, 32 and 48. GetIconSize and GetFontSize map a GuiSize
 * back to pixel and font sizes. The layout helpers only compute coordinates from screen and parent
 * bounds, except CenterForm, which sets the child form's start position and location. Colors are
 * blended by weighted integer averaging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Norrizo.Tools.Common
{
    public static class DrawingTools
    {
        #region Imagens

        /// <summary>
        /// Produces the Base64 text of the bytes that Icon.Save writes, which Base64ToIcon can read
        /// back.
        /// </summary>
        public static string IconToBase64(Icon icon)
        {
            return Convert.ToBase64String(IconToByteArray(icon));
        }

        /// <summary>
        /// Malformed Base64 throws FormatException from Convert.FromBase64String before any icon is
        /// decoded. The GuiSize picks which of the icon's images comes back.
        /// </summary>
        public static Icon Base64ToIcon(string base64string, GuiSize guiSize)
        {
            return ByteArrayToIcon(Convert.FromBase64String(base64string), guiSize);
        }

        public static byte[] IconToByteArray(Icon icon)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                icon.Save(ms);

                return ms.ToArray();
            }
        }

        /// <summary>
        /// Copying into a new Bitmap before saving re-encodes any source format as PNG. A null
        /// image, or any exception while copying or saving, gives null instead of an exception.
        /// </summary>
        public static byte[] ImageToByteArray(Image image)
        {
            if (image == null)
                return null;

            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    using (Bitmap bmp = new Bitmap(image))
                        bmp.Save(ms, ImageFormat.Png);
                }
                catch
                {
                    return null;
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// A null array gives null. Otherwise the first entry whose width falls in the requested
        /// GuiSize band wins, for example a 22-pixel entry for Small. If no entry matches, entry 0
        /// is built, and data with no entries gives the IconBroken resource.
        /// </summary>
        public static Icon ByteArrayToIcon(byte[] array, GuiSize guiSize)
        {
            try
            {
                if (array == null)
                    return null;

                using (MemoryStream ms = new MemoryStream(array))
                {
                    MultiIcon multiIcon = new MultiIcon(ms);

                    if (multiIcon.iconsInfo.Count > 0)
                    {
                        foreach (MultiIcon.iconEntry iconInfo in multiIcon.iconsInfo)
                        {
                            if (GetGuiSizeFromIconSize(iconInfo.Width) == guiSize)
                                return multiIcon.buildIcon(iconInfo);
                        }

                        // return first available
                        return multiIcon.buildIcon(0);
                    }
                    else
                        return Norrizo.Tools.Common.Properties.Resources.IconBroken;
                }
            }
            catch (EndOfStreamException)
            {
                // Log.Error on the next mda init will not be shown because of this, it is
                // better to use an absolute message in this case
                MessageBox.Show("Your nodeSet still contains .png files used as icons, please remove them by using the DsetaConverterPng2Ico available at : R:\\DEV\\Framework3\\Icons\\Tools");
                // The exception is rethrown after the message box, so callers still see the
                // failure.
                throw;
            }
        }

        /// <summary>
        /// A null array gives null. Otherwise the image is decoded with Image.FromStream; the stream
        /// is left open, as the image reads it for as long as it lives.
        /// </summary>
        public static Image ByteArrayToImage(byte[] array)
        {
            if (array == null)
                return null;

            MemoryStream ms = new MemoryStream(array);
            return Image.FromStream(ms);
        }

        /// <summary>
        /// Keeps at most one icon per GuiSize. Non-square entries are logged and skipped, and
        /// widths other than 16, 24, 32 and 48 are ignored. When two entries share a width, the
        /// first one in iconsInfo order is kept. A file with no usable entry gives an empty
        /// dictionary.
        /// </summary>
        public static Dictionary<GuiSize, Icon> FileToIcons(string fileName)
        {
            Dictionary<GuiSize, Icon> htImages = new Dictionary<GuiSize, Icon>();

            MultiIcon multiIcon = new MultiIcon(fileName);

            foreach (MultiIcon.iconEntry iconInfo in multiIcon.iconsInfo)
            {
                if (iconInfo.Width != iconInfo.Height)
                {
                    Log.DsetaError("The icon of width '" + iconInfo.Width.ToString() + "px' and length '" + iconInfo.Height.ToString() + "px' was skipped because it is not a square");
                    continue;
                }

                if (iconInfo.Width == 16)
                {
                    Icon icon = multiIcon.buildIcon(iconInfo);
                    if (!htImages.ContainsKey(GuiSize.Tiny))
                        htImages.Add(GuiSize.Tiny, icon);
                }
                else if (iconInfo.Width == 24)
                {
                    Icon icon = multiIcon.buildIcon(iconInfo);
                    if (!htImages.ContainsKey(GuiSize.Small))
                        htImages.Add(GuiSize.Small, icon);
                }
                else if (iconInfo.Width == 32)
                {
                    Icon icon = multiIcon.buildIcon(iconInfo);
                    if (!htImages.ContainsKey(GuiSize.Medium))
                        htImages.Add(GuiSize.Medium, icon);
                }
                else if (iconInfo.Width == 48)
                {
                    Icon icon = multiIcon.buildIcon(iconInfo);
                    if (!htImages.ContainsKey(GuiSize.Large))
                        htImages.Add(GuiSize.Large, icon);
                }
            }

            return htImages;
        }

        /// <summary>
        /// Reads stream.Length bytes from the current position, so the stream must support Length.
        /// If the position is not at the start, ReadBytes stops at the end of the stream and
        /// returns fewer bytes. The reader is not disposed, so the stream stays open for the
        /// caller.
        /// </summary>
        public static byte[] StreamToByteArray(Stream stream)
        {
            return new BinaryReader(stream).ReadBytes((int)stream.Length);
        }

        /// <summary>
        /// Uses the same selection rules as FileToIcons, but reads the icon data from an open
        /// stream.
        /// </summary>
        public static Dictionary<GuiSize, Icon> StreamToIcons(Stream stream)
        {
            Dictionary<GuiSize, Icon> htImages = new Dictionary<GuiSize, Icon>();

            MultiIcon multiIcon = new MultiIcon(stream);

            foreach (MultiIcon.iconEntry iconInfo in multiIcon.iconsInfo)
            {
                if (iconInfo.Width != iconInfo.Height)
                {
                    Log.DsetaError("The icon of width '" + iconInfo.Width.ToString() + "px' and length '" + iconInfo.Height.ToString() + "px' was skipped because it is not a square");
                    continue;
                }

                if (iconInfo.Width == 16)
                {
                    Icon icon = multiIcon.buildIcon(iconInfo);
                    if (!htImages.ContainsKey(GuiSize.Tiny))
                        htImages.Add(GuiSize.Tiny, icon);
                }
                else if (iconInfo.Width == 24)
                {
                    Icon icon = multiIcon.buildIcon(iconInfo);
                    if (!htImages.ContainsKey(GuiSize.Small))
                        htImages.Add(GuiSize.Small, icon);
                }
                else if (iconInfo.Width == 32)
                {
                    Icon icon = multiIcon.buildIcon(iconInfo);
                    if (!htImages.ContainsKey(GuiSize.Medium))
                        htImages.Add(GuiSize.Medium, icon);
                }
                else if (iconInfo.Width == 48)
                {
                    Icon icon = multiIcon.buildIcon(iconInfo);
                    if (!htImages.ContainsKey(GuiSize.Large))
                        htImages.Add(GuiSize.Large, icon);
                }
            }

            return htImages;
        }

        /// <summary>
        /// The band limits sit halfway between the standard sizes. Below 20 is Tiny, 20 to 27 is
        /// Small, 28 to 39 is Medium, and 40 and up is Large. So 22 gives Small and 36 gives
        /// Medium, while zero and negative widths fall into Tiny.
        /// </summary>
        public static GuiSize GetGuiSizeFromIconSize(int value)
        {
            GuiSize guiSize;
            if (value < 20)
                guiSize = GuiSize.Tiny;
            else if (value >= 20 && value < 28)
                guiSize = GuiSize.Small;
            else if (value >= 28 && value < 40)
                guiSize = GuiSize.Medium;
            else if (value >= 40)
                guiSize = GuiSize.Large;
            else
                throw new NotImplementedException();

            return guiSize;
        }

        /// <summary>
        /// Reverses GetGuiSizeFromIconSize for the standard sizes. A GuiSize value outside the four
        /// cases throws NotImplementedException.
        /// </summary>
        public static int GetIconSize(GuiSize guiSize)
        {
            int size;
            switch (guiSize)
            {
                case GuiSize.Tiny:
                    size = 16;
                    break;
                case GuiSize.Small:
                    size = 24;
                    break;
                case GuiSize.Medium:
                    size = 32;
                    break;
                case GuiSize.Large:
                    size = 48;
                    break;
                default:
                    throw new NotImplementedException("Given GuiSize '" + guiSize + "' is not handled");
            }
            return size;
        }

        /// <summary>
        /// Font sizes run 10, 12, 16 and 24 from Tiny to Large. Other values throw in the same way
        /// as in GetIconSize.
        /// </summary>
        public static int GetFontSize(GuiSize guiSize)
        {
            int size;
            switch (guiSize)
            {
                case GuiSize.Tiny:
                    size = 10;
                    break;
                case GuiSize.Small:
                    size = 12;
                    break;
                case GuiSize.Medium:
                    size = 16;
                    break;
                case GuiSize.Large:
                    size = 24;
                    break;
                default:
                    throw new NotImplementedException("Given GuiSize '" + guiSize + "' is not handled");
            }
            return size;
        }

        /// <summary>
        /// The result is stretched to exactly width by height, without keeping the aspect ratio.
        /// The callback never aborts, and the data pointer is IntPtr.Zero as GetThumbnailImage
        /// requires.
        /// </summary>
        public static Image ResizeImage(Image image, int width, int height)
        {
            return image.GetThumbnailImage(width, height, new Image.GetThumbnailImageAbort(thumbnailAbortCallback), IntPtr.Zero);
        }

        static bool thumbnailAbortCallback()
        {
            // no cancellation for now, keep images resizing if process is too long
            return false;
        }

        /// <summary>
        /// Two nulls count as unchanged and a single null counts as changed. Otherwise the arrays
        /// are compared byte by byte, so equal content held in different array instances counts as
        /// unchanged.
        /// </summary>
        public static bool ImageHasChanged(byte[] oldImage, byte[] newImage)
        {
            if (oldImage == null)
                return (newImage != null);
            else if (newImage == null)
                return true;
            else
                return !oldImage.SequenceEqual(newImage);
        }

        #endregion

        #region Gui

        /// <summary>
        /// Normalize the bounds of a control to keep it visible in the current Screen
        /// </summary>
        /// <param name="left">proposed value for left bound</param>
        /// <param name="controlToDisplay">the control to show</param>
        /// <returns>Modified left bound</returns>
        public static int NormalizeLeftBound(int left, Control controlToDisplay)
        {
            // ensure left is positive
            int myLeft = Math.Max(left, 0);

            // Right edge of the screens seen so far: widths are added in Screen.AllScreens order,
            // as if the screens were laid side by side from x = 0.
            int screenLeftBound = 0;
            
            // Example with two 1920-pixel screens and a 300-pixel control: left 1800 fails 1800 <
            // 1620 but passes 1800 < 1920, so it becomes 1620 and the control ends within the
            // first screen. Left 2000 passes the first screen and stops at the second, where 2000
            // < 3540 keeps it as it is. A left beyond the sum of all widths is returned unchanged.
            foreach (Screen screen in Screen.AllScreens)
            {
                screenLeftBound += screen.Bounds.Width;
                if (myLeft < screenLeftBound - controlToDisplay.Width)
                    break;

                if (myLeft < screenLeftBound)
                {
                    myLeft = screenLeftBound - controlToDisplay.Width;
                    break;
                }
            }

            return myLeft;
        }

        /// <summary>
        /// Normalize the bounds of a control to keep it visible in the current Screen
        /// </summary>
        /// <param name="top">proposed value for top bound</param>
        /// <param name="controlToDisplay">the control to show</param>
        /// <returns>Modified top bound</returns>
        public static int NormalizeTopBound(int top, Control controlToDisplay)
        {
            // ensure top is positive
            int myTop = Math.Max(top, 0);
            // Caps top at the height of the screen holding the control minus the control's height,
            // measured from 0 rather than from that screen's own top. The cap is applied after the
            // zero floor, so a control taller than the screen gets a negative top.
            myTop = Math.Min(myTop, Screen.FromControl(controlToDisplay).Bounds.Height - controlToDisplay.Height);

            return myTop;
        }

        public static Rectangle GetScreenBounds(Control control)
        {
            // Bounds are in the parent's client coordinates, so the parent does the conversion.
            // Without a parent they are already screen coordinates.
            if (control.Parent != null)
            {
                return control.Parent.RectangleToScreen(control.Bounds);
            }
            else
            {
                return control.Bounds;
            }
        }

        /// <summary>
        /// Item bounds are relative to the owning ToolStrip, so the owner converts them. Without an
        /// owner they are returned as they are.
        /// </summary>
        public static Rectangle GetScreenBounds(ToolStripItem toolStripItem)
        {
            if (toolStripItem.Owner != null)
            {
                return toolStripItem.Owner.RectangleToScreen(toolStripItem.Bounds);
            }
            else
            {
                return toolStripItem.Bounds;
            }
        }

        /// <summary>
        /// Center a child form on a parent form.
        /// This procedure does not block the thread of the parent form.
        /// </summary>
        /// <param name="childForm">the form to display</param>
        /// <param name="parentForm">the form behind the form to display</param>
        public static void CenterForm(Form childForm, Form parentForm)
        {
            // A Manual start position makes the form use the Location set here when it is shown. A
            // null, disposed or minimized parent falls back to centering on the screen.
            if (parentForm != null && !parentForm.IsDisposed && parentForm.WindowState != FormWindowState.Minimized)
            {
                childForm.StartPosition = FormStartPosition.Manual;

                // Example: a parent at (100, 100) sized 800 by 600 has its center at (500, 400),
                // so a 200 by 100 child is placed at (400, 350).
                Point parentCenter = new Point(parentForm.Location.X + (parentForm.Width / 2), parentForm.Location.Y + (parentForm.Height / 2));
                childForm.Location = new Point(parentCenter.X - (childForm.Width / 2), parentCenter.Y - (childForm.Height / 2));
            }
            else
            {
                childForm.StartPosition = FormStartPosition.CenterScreen;
            }
        }

        /// <summary>
        /// Calculates the height of a Textbox
        /// </summary>
        /// <param name="g">The current graphical device</param>
        /// <param name="width">The width of the textbox</param>
        public static int TextBoxHeight(Graphics g, int width, string text, Font font)
        {
            // Text wraps at width minus 16, so a 200-pixel textbox is measured at 184 pixels. The
            // float height is truncated, not rounded.
            return (int)g.MeasureString(text, font, (width - 16)).Height;
        }

        #endregion
        /// <summary>
        /// Equal weights make each channel the plain average, truncated by integer division. Opaque
        /// pure red and opaque pure blue give A 255, R 127, G 0 and B 127.
        /// </summary>
        public static Color MergeColors(Color color1, Color color2)
        {
            return DrawingTools.MergeColors(color1, 1, color2, 1);
        }

        public static Color MergeColors(Color color1, int coeff1, Color color2, int coeff2)
        {
            // A zero total, such as weights 1 and -1, throws DivideByZeroException. With
            // non-negative weights every channel stays within 0 to 255. Negative weights can push
            // a channel out of that range, and Color.FromArgb then throws ArgumentException.
            int coeffTotal = coeff1 + coeff2;
            int a = (color1.A * coeff1 + color2.A * coeff2) / coeffTotal;
            int r = (color1.R * coeff1 + color2.R * coeff2) / coeffTotal;
            int g = (color1.G * coeff1 + color2.G * coeff2) / coeffTotal;
            int b = (color1.B * coeff1 + color2.B * coeff2) / coeffTotal;

            return Color.FromArgb(a, r, g, b);
               
        }
    }
}
