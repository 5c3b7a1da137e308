/*
 * Hands out one shared SolidBrush per Color. Each brush is created on first request and kept in a
 * lazily created single instance, so later calls with an equal Color return the same Brush and
 * callers should not dispose it.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Norrizo.Tools.Gui
{
    public class BrushManager
    {
        /// <summary>
        /// Keys use Color equality, which also compares names, so Color.Red and Color.FromArgb(255,
        /// 0, 0) get separate brushes.
        /// </summary>
        private Dictionary<Color, Brush> brushList = new Dictionary<Color, Brush>();

        //-------------------------------------------------------------------
        /////////////////////////////////////////////////////////////////////
        //
        // singleton

        private static BrushManager singleton;

        private static BrushManager Singleton
        {
            get
            {
                if (singleton == null)
                {
                    singleton = new BrushManager();
                }
                
                return singleton;
            }
        }

        //-------------------------------------------------------------------
        /////////////////////////////////////////////////////////////////////
        //
        // Brush retrieving

        public static Brush GetBrush(Color color)
        {
            //----------------
            // Check if brush has already been created

            if (Singleton.brushList.ContainsKey(color))
            {
                return Singleton.brushList[color];
            }

            Brush desiredBrush = new SolidBrush(color);
            Singleton.brushList.Add(color, desiredBrush);
            return desiredBrush;
        }
    }
}
