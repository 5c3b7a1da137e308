/*
 * An owner-drawn list box paints each row as an image from its ImageList followed by the row's
 * text, which can optionally be shortened with an ellipsis. Rows are expected to be
 * ImageSuppliedListBoxItem: a non-null ImageKey is resolved against the image list's keys and wins
 * over ImageIndex, and a row with no resolvable image is drawn as text alone. Any other item type
 * falls back to its ToString text through the inner catch. Assigning an ImageList sizes rows to
 * the image height and picks a font scaled to the row.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

namespace Norrizo.Tools.Gui
{
    public class ImagesSuppliedListBox : ListBox
    {

        [Description("ImageList to use for item-associated images"),
        Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
        Category("Configuration")]
        public ImageList ImageList
        {

            get { return imageList; }
            set
            {
                imageList = value;
                if (imageList != null)
                {
                    // Rows are two pixels taller than the images.
                    ItemHeight = imageList.ImageSize.Height + 2;
                    // The font height is scaled from the row height with integer division; for
                    // example, 16-pixel images give ItemHeight 18 and a font height of 18 * 5 / 8
                    // + 2 = 11 + 2 = 13.
                    int intFontHeight = ItemHeight * 5 / 8 + 2;
                    // The font is only replaced when its height differs, so reassigning the same
                    // list keeps the current font object.
                    if (Font.Height != intFontHeight) { Font = FontManager.GetFont(Font.FontFamily.Name, intFontHeight, Font.Style); }
                }
            }
        }

        /// <summary>
        /// Starts as an empty list so that drawing has an ImageSize to read before any list is
        /// assigned.
        /// </summary>
        private ImageList imageList = new ImageList();

        #region Constructors

        public ImagesSuppliedListBox()
        { 
            // OwnerDrawFixed makes the control call OnDrawItem for every row, all rows using the
            // same ItemHeight.
            DrawMode = DrawMode.OwnerDrawFixed; 
        }

        #endregion

        #region AutoEllipsis

        [Description("Add an ellipsis if item is too long"),
                Browsable(true),
                DesignerSerializationVisibility(DesignerSerializationVisibility.Visible),
                Category("Configuration")]
        public bool AutoEllipsis
        {
            get { return autoEllipsis; }
            set { autoEllipsis = value; }
        }

        private bool autoEllipsis;
        #endregion

        protected override void OnDrawItem(DrawItemEventArgs e)
        {

            try
            {
                // The background and focus rectangle are drawn before the index check, so even a
                // row past the last item is cleared.
                e.DrawBackground();
                e.DrawFocusRectangle();
                if (Items == null || Items.Count - 1 < e.Index) { return; }

                ImageSuppliedListBoxItem item;
                Rectangle bounds = e.Bounds;
                // A negative index has no item behind it, so the control's own Text is drawn
                // instead.
                if (e.Index < 0)
                {
                    e.Graphics.DrawString(Text, e.Font, BrushManager.GetBrush(e.ForeColor), bounds.Left, bounds.Top);
                }
                else
                {
                    try
                    {
                        // The image width is read first because it both narrows the width
                        // available to the ellipsis and offsets the text.
                        Size imageSize = imageList.ImageSize;
                        item = (ImageSuppliedListBoxItem)Items[e.Index];

                        // AutoEllipsis, if enabled
                        string text = autoEllipsis ? AutoEllipsisManager.PerformAutoEllipsis(item.Text, 
                            Font, 
                            Width - imageSize.Width) : item.Text;
                        
                        // Get imageIndex
                        int intImageIndex = item.ImageIndex;
                        // A key that is not in the image list gives -1, so the row is drawn as
                        // text at the left edge.
                        if (item.ImageKey != null) { intImageIndex = getImageIndex(item.ImageKey); }

                        if (intImageIndex != -1)
                        {
                            imageList.Draw(e.Graphics, bounds.Left, bounds.Top, intImageIndex);
                            // The text starts right after the image, at the image width.
                            e.Graphics.DrawString(text, e.Font, BrushManager.GetBrush(e.ForeColor), bounds.Left + imageSize.Width, bounds.Top);
                        }
                        else
                        {
                            e.Graphics.DrawString(text, e.Font, BrushManager.GetBrush(e.ForeColor), bounds.Left, bounds.Top);
                        }
                    }
                    catch
                    {
                        // If an exception occurs, ie. item is not "ImageSuppliedListBoxItem", then draw normally
                        e.Graphics.DrawString(Items[e.Index] != null ? Items[e.Index].ToString() : "null", e.Font, BrushManager.GetBrush(e.ForeColor), bounds.Left, bounds.Top);
                    }
                }
                // The base call comes after custom drawing, so handlers of DrawItem still receive
                // the event and can paint over it.
                base.OnDrawItem(e);
            }
            catch (Exception ex)
            {
                // Any drawing failure is shown in a message dialog instead of escaping from the
                // paint path.
                SimpleMessageForm.Show(FindForm(), ex);
            }
        }

        #region getImageIndex

        private int getImageIndex(string imageKey)
        {
            // A missing key returns -1, the same value the drawing code treats as "no image".
            if (!imageList.Images.ContainsKey(imageKey)) { return -1; }
            return imageList.Images.IndexOfKey(imageKey);
        }

        #endregion
    }
}
