/*
 * Caches Font objects keyed by family name, size and style, so every request for the same
 * combination gets one shared instance. FontIndexer is the dictionary key. Each GetFont overload
 * funnels into the string-based one, which looks up or creates the font under a lock on the single
 * manager. Fonts are never removed, so callers share them rather than own them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Norrizo.Tools.Gui
{
    /// <summary>
    /// Value-style key: two indexers are equal only when family name, size and style all match. The
    /// hash uses the family name alone, which stays consistent with Equals because equal keys
    /// always share a name.
    /// </summary>
    internal class FontIndexer
    {
        private string fontFamilyName;
        private float fontSize;
        private FontStyle fontStyle;

        //-------------------------------------------------------------------

        public FontIndexer(string fontFamilyName, float fontSize, FontStyle fontStyle)
        {
            this.fontFamilyName = fontFamilyName;
            this.fontSize = fontSize;
            this.fontStyle = fontStyle;
        }

        //-------------------------------------------------------------------

        public override int GetHashCode()
        {
            return fontFamilyName.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is FontIndexer))
                return false;

            FontIndexer other = (FontIndexer)obj;

            return ((fontFamilyName == other.fontFamilyName) &&
                (fontSize == other.fontSize) &&
                (object.Equals(fontStyle, other.fontStyle)));
        }

        //-------------------------------------------------------------------

        public override string ToString()
        {
            return "FontIndexer "
                + fontFamilyName
                + "(" + fontSize + ")";
        }
    }

    public class FontManager
    {
        private Dictionary<FontIndexer, Font> fontList = new Dictionary<FontIndexer, Font>();

        //-------------------------------------------------------------------
        /////////////////////////////////////////////////////////////////////
        //
        // singleton

        // Created with the class, so threads calling GetFont on first use all lock the same one.
        private static FontManager singleton = new FontManager();

        private static FontManager Singleton
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new FontManager();
                }
                
                return singleton;
            }
        }

        //-------------------------------------------------------------------
        /////////////////////////////////////////////////////////////////////
        //
        // Font retrieving

        public static Font GetFont(string fontFamily, float fontSize, FontStyle fontStyle)
        {
            // The key is built outside the lock, since only the lookup and the insertion need it.
            FontIndexer indexer = new FontIndexer(fontFamily, fontSize, fontStyle);

            //----------------
            // Allows multiple threads since we use singleton manager

            lock (Singleton)
            {
                //----------------
                // Check if font has already been created

                if (Singleton.fontList.ContainsKey(indexer))
                {
                    return Singleton.fontList[indexer];
                }

                // Checking and adding inside one lock keeps two threads from both creating the
                // same key, which would make Add throw on the duplicate.
                Font desiredFont = new Font(fontFamily, fontSize, fontStyle);

                Singleton.fontList.Add(indexer, desiredFont);

                return desiredFont;
            }
        }

        /// <summary>
        /// Keeps the family and point size but replaces the whole style rather than adding to it: a
        /// bold prototype asked for FontStyle.Italic comes back italic only.
        /// </summary>
        public static Font GetFont(Font prototype, FontStyle fontStyle)
        {
            return GetFont(prototype.FontFamily.Name, prototype.SizeInPoints, fontStyle);
        }

        /// <summary>
        /// fontSize is taken as points, and only the prototype's family is kept, not its style.
        /// </summary>
        public static Font GetFont(Font prototype, float fontSize, FontStyle fontStyle)
        {
            return GetFont(prototype.FontFamily.Name, fontSize, fontStyle);
        }

        /// <summary>
        /// Changes only the size, keeping the prototype's family and style.
        /// </summary>
        public static Font GetFont(Font prototype, float fontSize)
        {
            return GetFont(prototype.FontFamily.Name, fontSize, prototype.Style);
        }

        public static Font GetFont(Font prototype)
        {
            // Size in points, as in the overloads that copy the prototype's size, since the font is
            // made in points.
            return GetFont(prototype.FontFamily.Name, prototype.SizeInPoints, prototype.Style);
        }

        /// <summary>
        /// Swaps the family while keeping the prototype's point size and style.
        /// </summary>
        public static Font GetFont(Font prototype, FontFamily fontFamily)
        {
            return GetFont(fontFamily.Name, prototype.SizeInPoints, prototype.Style);
        }
    }
}
