using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace GameOfLife
{
    // --------------------- Class: Color Palette ---------------------
    // 
    // Manages a single color palette
    //

    public class ColorPalette
    {
        public string Name;

        #region Private storage

        private List<Color> Colors;

        #endregion

        #region Constructors

        public ColorPalette(string fname)
        {
            Colors = new List<Color>();
        }

        public ColorPalette(System.Drawing.Color col)
        {

        }
        #endregion

        #region Methods

        static int ActColor = 0;

        public Color NextColor()
        {
            // Advances and wraps to 0 after the last colour; the index is static, so every palette
            // shares it. An empty list throws on indexing.
            return Colors[ActColor < Colors.Count() - 1 ? ++ActColor : ActColor = 0];
        }

        #endregion
    }

    // --------------------- Class: Color Palette List Manager ---------------------
    // 
    // Managongs a list of color palettes
    //
    public class ColorPaletteList
    {
        /// <summary>
        /// Holds the palettes managed by this list.
        /// </summary>
        List<ColorPalette> CPL;
        ColorPalette GeneratedPalette;

        public ColorPaletteList()
        {

        }
    }
}
