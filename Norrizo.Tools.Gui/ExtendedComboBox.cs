/*
 * Owner-drawn, list-only combo box. IComboBoxItem entries are drawn with an icon, an optional
 * out-of-filter suffix and a bold toggle for emphasized items; other items and empty entries are
 * drawn in italic. Typing builds a prefix inside a one-second window and selects the first
 * matching item, Ctrl+C copies the shown text, and hovering shows the full text as a tooltip when
 * it is too wide. On focus the drop-down is widened to fit the widest item. The emphasized list
 * and the displayed item, which OnSelectedValueChanged sets, together decide which rows get the
 * bold toggle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Norrizo.Tools.Common;

namespace Norrizo.Tools.Gui
{
    public class ExtendedComboBox : ComboBox
    {
        /// <summary>
        /// Milliseconds allowed between key presses for them to extend the same search prefix in
        /// OnKeyPress.
        /// </summary>
        private const int cstWritingSpeedForComboAutoSelectMode = 1000;

        /// <summary>
        /// Items drawn with their bold state flipped unless they are the displayed item;
        /// List.Contains compares them with Equals.
        /// </summary>
        private List<object> itemsToEmphasize = new List<object>();

        /// <summary>
        /// Prefix typed so far; lastAutoSelectedKeyPress starts at DateTime.MinValue, so the first
        /// key press always starts a new prefix.
        /// </summary>
        private string autoSelectedString;
        private DateTime lastAutoSelectedKeyPress;
        /// <summary>
        /// Item last reported by OnSelectedValueChanged; it is never emphasized, even when it is in
        /// itemsToEmphasize.
        /// </summary>
        private Object displayedItem = null;

        private ToolTip toolTip = new ToolTip();
        /// <summary>
        /// After a tooltip is shown, polls every 200 ms and hides it once the mouse has left the
        /// control.
        /// </summary>
        private Timer toolTipCleanerTimer = new Timer();
        /// <summary>
        /// Parent whose MouseHover is currently forwarded, kept so the handler can be removed from
        /// it when the parent changes.
        /// </summary>
        private Control currentParent = null;

        //-------------------------------------------------------------------
        /////////////////////////////////////////////////////////////////////
        //
        // Widget

        public ExtendedComboBox()
            : base()
        {
            // OwnerDrawFixed routes all row drawing through OnDrawItem, and DropDownList disallows
            // free text editing, so typed keys feed the prefix search below.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /////////////////////////////////////////////////////////////////////
        //
        // Methods

        public void StopEmphasizingItems()
        {
            EmphasizeItems(new List<object>());
        }

        public void EmphasizeItems(object itemToEmphasize)
        {
            List<object> itemsToEmphasize = new List<object>();
            itemsToEmphasize.Add(itemToEmphasize);

            EmphasizeItems(itemsToEmphasize);
        }
        /// <summary>
        /// Stores the caller's list itself, not a copy, so later changes to that list show on the
        /// next repaint; Invalidate forces a repaint now.
        /// </summary>
        public void EmphasizeItems(List<object> itemsToEmphasize)
        {
            this.itemsToEmphasize = itemsToEmphasize;

            this.Invalidate();
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            try
            {
                int itemIndex = e.Index;

                string toDraw;
                Color drawingColor = e.ForeColor;
                // Brushes come from BrushManager's cache, so every row drawn in the same fore
                // color reuses one brush.
                Brush brush = BrushManager.GetBrush(drawingColor);


                // With index -1 no item is being drawn; the current Text is drawn centered in
                // italic only when SelectedIndex is also -1, and otherwise nothing is drawn.
                if (itemIndex == -1)
                {
                    if (itemIndex == this.SelectedIndex)
                    {
                        e.DrawBackground();

                        toDraw = this.Text;
                        Font italicFont = FontManager.GetFont(e.Font, FontStyle.Italic);
                        // Centering example: bounds 120 wide and text measuring 50 give a
                        // textWidth of 60, so the text starts 30 pixels from the left edge.
                        int textWidth = TextRenderer.MeasureText(toDraw, e.Font).Width + 10;

                        Rectangle centeredTextRectangle = new Rectangle(
                            e.Bounds.X + (e.Bounds.Width - textWidth) / 2,
                            e.Bounds.Y,
                            textWidth,
                            e.Bounds.Height);

                        e.Graphics.DrawString(
                            toDraw,
                            italicFont,
                            brush,
                            centeredTextRectangle);

                        e.DrawFocusRectangle();
                    }

                    return;
                }

                IComboBoxItem castedItem = Items[itemIndex] as IComboBoxItem;
                // The icon is a square two pixels shorter than the row, one pixel below its top,
                // and the text starts just after it. Example: an 18-pixel row with a 13-pixel font
                // gives a 16-pixel icon and text placed 3 pixels below the row top.
                int iconSideSize = e.Bounds.Height - 2;

                Rectangle iconRectangle =
                    new Rectangle(
                        e.Bounds.X,
                        e.Bounds.Y + 1,
                        iconSideSize,
                        iconSideSize);
                Rectangle textRectangle =
                    new Rectangle(
                        e.Bounds.X + iconSideSize,
                        e.Bounds.Y + iconSideSize - this.Font.Height,
                        e.Bounds.Width - iconSideSize,
                        e.Bounds.Height);

                e.DrawBackground();

                // Plain objects and items flagged IsEmpty are drawn in italic. If there is an icon
                // the text sits beside it; otherwise the text is centered as in the no-item case.
                if ((castedItem == null) || (castedItem.IsEmpty))
                {
                    toDraw = Items[itemIndex].ToString();

                    Font italicFont = FontManager.GetFont(e.Font, FontStyle.Italic);

                    italicFont = reverseBoldOnCommittedValueItem(italicFont, Items[itemIndex]);

                    if ((castedItem != null) && (castedItem.Icon != null))
                    {
                        e.Graphics.DrawString(toDraw,
                            italicFont,
                            brush,
                            textRectangle,
                            StringFormat.GenericDefault);

                        e.Graphics.DrawImage(castedItem.Icon, iconRectangle);
                    }
                    else
                    {
                        int textWidth = TextRenderer.MeasureText(toDraw, e.Font).Width + 10;

                        Rectangle centeredTextRectangle = new Rectangle(
                            e.Bounds.X + (e.Bounds.Width - textWidth) / 2,
                            e.Bounds.Y,
                            textWidth,
                            e.Bounds.Height);

                        e.Graphics.DrawString(
                            toDraw,
                            italicFont,
                            brush,
                            centeredTextRectangle,
                            StringFormat.GenericDefault);
                    }

                    e.DrawFocusRectangle();
                }
                else
                {
                    // Reset is called on every draw, just before ToString supplies the text to
                    // show.
                    castedItem.Reset();
                    toDraw = castedItem.ToString();

                    Font boldIfNeccessaryFont = reverseBoldOnCommittedValueItem(e.Font, castedItem);

                    e.Graphics.DrawString(
                        toDraw,
                        boldIfNeccessaryFont,
                        brush,
                        textRectangle,
                        StringFormat.GenericDefault);

                    if (castedItem.IsOutOfFilter)
                    {
                        // The suffix font is the row font with its whole style replaced by italic,
                        // so a bolded row gets a non-bold italic suffix placed right after the
                        // measured item text.
                        Font italicFont = FontManager.GetFont(boldIfNeccessaryFont, FontStyle.Italic);
                        float widthOfItemText = e.Graphics.MeasureString(toDraw, boldIfNeccessaryFont, textRectangle.Size, StringFormat.GenericDefault).Width;

                        e.Graphics.DrawString(
                            "[" + Properties.Resources.OutOfFilter + "]",
                            italicFont,
                            brush,
                            textRectangle.Left + widthOfItemText,
                            textRectangle.Top,
                            StringFormat.GenericDefault);
                    }

                    if (castedItem.Icon != null)
                    {
                        e.Graphics.DrawImage(castedItem.Icon, iconRectangle);
                    }

                    e.DrawFocusRectangle();
                }
            }
            catch (Exception ex)
            {
                // Drawing errors are logged and swallowed, so one failing row does not abort
                // painting.
                Log.CodeError("While trying to draw nodeItem.", ex);
            }
        }

        private Font reverseBoldOnCommittedValueItem(Font basis, object item)
        {
            // Toggles rather than sets: an emphasized row whose font is bold comes back regular,
            // and a regular one comes back bold. The displayed item keeps the basis font.
            if ((itemsToEmphasize.Contains(item)) &&
                (!object.Equals(displayedItem, item)))
            {
                if (basis.Bold)
                    return FontManager.GetFont(basis, basis.Style & ~FontStyle.Bold);
                else
                    return FontManager.GetFont(basis, basis.Style | FontStyle.Bold);
            }
            else
                return basis;
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            // Removing a freshly built delegate works because delegates compare by target and
            // method. The equality check skips the work when the parent is unchanged, so the
            // handler is never attached twice to one parent.
            if (!object.Equals(currentParent, this.Parent))
            {
                if (currentParent != null)
                    currentParent.MouseHover -= new EventHandler(parent_MouseHover);
                currentParent = this.Parent;
                if (currentParent != null)
                    currentParent.MouseHover += new EventHandler(parent_MouseHover);
            }
        }

        private void parent_MouseHover(object sender, EventArgs e)
        {
            this.OnMouseHover(e);
        }
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);

            try
            {
                bool isAnIconItem = ((this.SelectedItem != null) && (this.SelectedItem is IComboBoxItem));

                // Example: text measuring 70 on an icon item with ItemHeight 15 gives 70 + 16 + 15
                // + 5 = 106, so a box 100 wide shows the tooltip.
                int measuredWidth = measureTextWidthInComboBox(this.Text, isAnIconItem) + 5;

                if (measuredWidth > this.Width)
                {
                    Point toolTiplocation = Point.Empty;
                    if (SelectedItem is IComboBoxItem)
                        toolTiplocation.Offset(18, 2);
                    else
                        toolTiplocation.Offset(2, 2);

                    toolTip.Show(this.Text, this, toolTiplocation);

                    toolTipCleanerTimer.Interval = 200;
                    toolTipCleanerTimer.Tick += new EventHandler(toolTipCleanerTimer_Tick);
                    toolTipCleanerTimer.Start();
                }
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
        }

        private void toolTipCleanerTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Stops polling and hides the tooltip only once the cursor is outside the
                // control's screen rectangle; while the cursor stays inside, the tooltip remains.
                if (!this.RectangleToScreen(this.ClientRectangle).Contains(MousePosition))
                {
                    toolTipCleanerTimer.Stop();
                    toolTip.RemoveAll();
                }
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            try
            {
                // Modifiers must be exactly Control, so Ctrl+Shift+C is not handled here.
                // SuppressKeyPress keeps the control character away from OnKeyPress and the prefix
                // search. An empty Text makes Clipboard.SetText throw, and the catch logs it.
                if ((e.KeyCode == System.Windows.Forms.Keys.C) &&
                    (e.Modifiers == Keys.Control))
                {
                    Clipboard.SetText(this.Text);
                    e.SuppressKeyPress = true;
                }
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);

            try
            {
                DateTime now = DateTime.Now;
                TimeSpan sinceLastKeyPress = now.Subtract(lastAutoSelectedKeyPress);
                // Example: "a" followed by "b" 300 ms later searches for "ab"; after a 1.5-second
                // pause, "c" starts over as "c".
                if (sinceLastKeyPress.TotalMilliseconds <= cstWritingSpeedForComboAutoSelectMode)
                {
                    autoSelectedString = autoSelectedString + e.KeyChar;
                }
                else
                {
                    autoSelectedString = e.KeyChar.ToString();
                }

                foreach (Object o in Items)
                {
                    // Item text is stripped of special characters and accents before a
                    // case-insensitive prefix test in the current culture; the typed prefix is
                    // used as typed.
                    string itemText = StringTools.RemoveSpecialCharsAndAccent(o.ToString());

                    if (itemText.StartsWith(autoSelectedString, true, CultureInfo.CurrentCulture))
                    {
                        // The first match in list order wins, and Handled keeps the key from the
                        // control's default handling. When nothing matches, the key is left
                        // unhandled.
                        SelectedItem = o;
                        e.Handled = true;
                        break;
                    }
                }

                // Stamped after every key press, matched or not, so each press keeps the
                // one-second window open.
                lastAutoSelectedKeyPress = DateTime.Now;
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            try
            {
                base.OnGotFocus(e);

                int maxWidth = this.GetItemMaxWidth();
                // Recomputed on every focus, so items added since then take effect on the next
                // focus, and the list is never narrower than the box.
                this.DropDownWidth = Math.Max(this.Width, maxWidth);
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
        }

        protected override void OnSelectedValueChanged(EventArgs e)
        {
            try
            {
                // Recorded before base raises SelectedValueChanged, so handlers and later redraws
                // already treat the new item as displayed and therefore not emphasized.
                displayedItem = SelectedItem;

                base.OnSelectedValueChanged(e);
            }
            catch (Exception ex)
            {
                Log.CodeError(ex);
            }
        }

        /// <summary>
        /// Returns the widest row in pixels: text + 16 + ItemHeight for each non-null item, plus
        /// the italic out-of-filter suffix when flagged. Example: 80-pixel text with ItemHeight 15
        /// and no suffix gives 111; an empty list gives 0.
        /// </summary>
        public int GetItemMaxWidth()
        {
            int maxWidth = 0;

            foreach (Object o in Items)
            {
                IComboBoxItem castedItem = o as IComboBoxItem;

                int width = measureTextWidthInComboBox(o.ToString(), (o != null));

                if ((castedItem != null) && (castedItem.IsOutOfFilter))
                {
                    width += TextRenderer.
                        MeasureText("[" + Properties.Resources.OutOfFilter + "]",
                            FontManager.GetFont(this.Font, FontStyle.Italic)).
                        Width;
                }

                if (width > maxWidth)
                    maxWidth = width;
            }

            return maxWidth;
        }

        private int measureTextWidthInComboBox(string text, bool includeIconWidth)
        {
            int withoutBorder = 16;
            int iconWidth = includeIconWidth ? this.ItemHeight : 0;
            int textWidth = TextRenderer.MeasureText(text, this.Font).Width + withoutBorder + iconWidth;

            return textWidth;
        }

        ~ExtendedComboBox()
        {
            // The finalizer passes false, so only base.Dispose runs; the managed fields are
            // released only by Dispose(true).
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            // Each field is null-checked and then nulled, so a second Dispose(true) leaves them
            // alone.
            if (disposing)
            {
                if (toolTip != null)
                {
                    toolTip.RemoveAll();
                    toolTip.Dispose();
                    toolTip = null;
                }

                if (toolTipCleanerTimer != null)
                {
                    toolTipCleanerTimer.Stop();
                    toolTipCleanerTimer.Dispose();
                    toolTipCleanerTimer = null;
                }

                displayedItem = null;

                if (itemsToEmphasize != null)
                {
                    itemsToEmphasize.Clear();
                    itemsToEmphasize = null;
                }

                currentParent = null;
            }

            base.Dispose(disposing);
        }
    }
}
