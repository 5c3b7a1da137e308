/*
 * Holds a list box entry's display text, an optional attached object, and an image reference given
 * either as a key or as an index into an image list. The property setters keep only one of the two
 * references in force, and ToString returns the text so a list box shows it as the item label.
 */
namespace Norrizo.Tools.Gui
{

    public class ImageSuppliedListBoxItem
    {

        #region Constructors

        /// <summary>
        /// Only the key is set here, so ImageIndex keeps the int default 0; the drawing list box
        /// checks ImageKey first, so the key decides.
        /// </summary>
        public ImageSuppliedListBoxItem(string text, string imageKey, object tag)
        {
            this.text = text;
            this.imageKey = imageKey;
            this.tag = tag;
        }

        public ImageSuppliedListBoxItem(string text, string imageKey) : this(text, imageKey, null) {}

        public ImageSuppliedListBoxItem(string text, int index, object tag)
        {
            this.text = text;
            imageIndex = index;
            this.tag = tag;
        }

        public ImageSuppliedListBoxItem(string text, int index) : this(text, index, null) { }
        /// <summary>
        /// An index of -1 means the item has no image.
        /// </summary>
        public ImageSuppliedListBoxItem(string text) : this(text, -1) { }
        public ImageSuppliedListBoxItem() : this("") { }

        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        public string ImageKey
        {
            get { return imageKey; }
            set
            {
                imageKey = value;
                imageReference = value;
                // Setting a key resets the index to -1, and ImageIndex's setter likewise clears
                // the key, so the two never both apply.
                imageIndex = -1;
            }
        }

        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                imageIndex = value;
                imageReference = value;
                imageKey = null;
            }
        }

        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }

        public override string ToString()
        {
            return text;
        }
        #endregion		
        #region Variables

        private string text;
        private object imageReference;
        private int imageIndex;
        private string imageKey;
        private object tag;

        #endregion
    }
}
