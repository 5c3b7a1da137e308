using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
	public class ImagesSuppliedCheckedListBox : CheckedListBox
	{
		private ImageList imageList = new ImageList();
		[Browsable(true)]
		[Description("ImageList to use for item-associated images")]
		[Category("Configuration")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public ImageList ImageList
		{
			get
			{
				return imageList;
			}
			set
			{
				imageList = value;
				if (imageList != null)
				{
					// Rows are sized to the image height plus a two-pixel margin. A null list
					// keeps the current height.
					ItemHeight = imageList.ImageSize.Height + 2;
				}
			}
		}

		/// <summary>
		/// Items in this collection are drawn with their bold state flipped.
		/// </summary>
		public IndexedCollection<ImageSuppliedListBoxItem> HighlightedItems = new IndexedCollection<ImageSuppliedListBoxItem>();

		public ImagesSuppliedCheckedListBox()
		{
			// Owner drawing routes all painting through OnDrawItem.
			DrawMode = DrawMode.OwnerDrawFixed;
		}

		/// <summary>
		/// Handles default drawing
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			try
			{
				if (Items == null || Items.Count == 0)
				{
					return;
				}

				e.DrawBackground();
				e.DrawFocusRectangle();
				Rectangle rb = e.Bounds;
				// The first 16 pixels are left to the check box drawn by the base class.
				rb.X = 16; //indent content outsize checkbox
				rb.Width -= 16; //move content width correspondingly

				// The base class draws the check box and text first. The fill below then paints
				// over everything right of the check box.
				base.OnDrawItem(e); // draw all parent content first

				//erase remaining background using parent color
				e.Graphics.FillRectangle(BrushManager.GetBrush(e.BackColor), rb);

				//handle out-of-range item: this is most probable due to
				//child thread changing datasource while UI thread synchronizes
				//display control / this is realy bad practicew, you better
				//not do that unless possibly extremely thoughtfully,
				//but surprisingly i've encountered this exact problem a few times.
				if (e.Index >= Items.Count)
				{
					// Draws a placeholder when the index is past the item count.
					e.Graphics.DrawImage(Properties.Resources.Null, rb.Left, rb.Top, 16, 16);
					e.Graphics.DrawString("[out of range]", FontManager.GetFont(Font, FontStyle.Italic), BrushManager.GetBrush(Color.DarkGray), rb.Left + Properties.Resources.Null.Width, rb.Top);
					return;
				}

				//handle background item: this occurs when you click the items' surrounding
				//field, but not the content of the items: ie. the free space in
				//the listbox
				if (e.Index < 0)
				{
					e.Graphics.DrawString(Text, e.Font, BrushManager.GetBrush(e.ForeColor), rb.Left, rb.Top);
					return;
				}

				//handle other items
				Size imageSize = (imageList != null) ? imageList.ImageSize : Size.Empty;
				// Items that are not ImageSuppliedListBoxItem fall through to plain ToString text.
				try
				{
					ImageSuppliedListBoxItem item = ((ImageSuppliedListBoxItem)Items[e.Index]);
					Font font = getHighlightedFont(e.Font, item);
					// An ImageIndex of -1, or no ImageList, means no image, so text starts at the
					// content edge.
					if (imageList != null && item.ImageIndex != -1)
					{
						imageList.Draw(e.Graphics, rb.Left, rb.Top, item.ImageIndex);
						e.Graphics.DrawString(item.Text, font, BrushManager.GetBrush(e.ForeColor), rb.Left + imageSize.Width, rb.Top);
					}else
					{
						e.Graphics.DrawString(item.Text, font, BrushManager.GetBrush(e.ForeColor), rb.Left, rb.Top);
					}
				}catch
				{
					//draw text anyway
					e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, BrushManager.GetBrush(e.ForeColor), rb.Left, rb.Top);
				}
			}
			catch(Exception ex)
			{
				SimpleMessageForm.Show(FindForm(), ex);
			}
		}

		private Font getHighlightedFont(Font basis, ImageSuppliedListBoxItem item)
		{
			// Bold base fonts lose bold and others gain it, so highlighted items always contrast
			// with the rest.
			if (HighlightedItems.Contains(item))
			{
				if (basis.Bold)
				{
					return FontManager.GetFont(basis, basis.Style & ~FontStyle.Bold);
				}
				return FontManager.GetFont(basis, basis.Style | FontStyle.Bold);
			}
			return basis;
		}
	}
}
