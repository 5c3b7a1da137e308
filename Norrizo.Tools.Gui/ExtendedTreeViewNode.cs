/*
 * Tree node base that keeps its own back and fore colors apart from TreeNode's, and asks its
 * owning ExtendedTreeView to refresh them whenever setColors changes either one.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Norrizo.Tools.Gui
{
    public abstract class ExtendedTreeViewNode : TreeNode
    {
        public readonly ExtendedTreeView ExtendedTreeView;

        private Color realBackColor;
        public Color RealBackColor { get { return realBackColor; } }

        private Color realForeColor;
        public Color RealForeColor { get { return realForeColor; } }

        public ExtendedTreeViewNode(ExtendedTreeView extendedTreeView)
        {
            ExtendedTreeView = extendedTreeView;
        }

        protected void setColors(Color backColor, Color foreColor)
        {
            // Both fields start as default Color, so a refresh happens only when a value differs
            // from the stored one.
            if ((backColor != realBackColor) || (foreColor != realForeColor))
            {
                realBackColor = backColor;
                realForeColor = foreColor;
                ExtendedTreeView.RefreshNodeColors(this);
            }
        }
    }
}
