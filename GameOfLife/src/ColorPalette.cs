using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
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

        /// <summary>
        /// Reads a palette file: one colour a line as "red green blue" (0..255 each); the name is the file
        /// name without extension.
        /// </summary>
        public ColorPalette(string fname)
        {
            Colors = new List<Color>();
            Name = Path.GetFileNameWithoutExtension(fname);
            foreach (string line in File.ReadAllLines(fname))
            {
                string[] rgb = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (rgb.Length == 3) Colors.Add(Color.FromArgb(int.Parse(rgb[0]), int.Parse(rgb[1]), int.Parse(rgb[2])));
            }
        }

        /// <summary>
        /// Generates 32 shades of a colour: from the colour down to a quarter of its brightness and back.
        /// </summary>
        public ColorPalette(System.Drawing.Color col)
        {
            Colors = new List<Color>();
            Name = "Default palette";
            for (int i = 0; i < 32; i++)
            {
                double f = 1 - 0.75 * (i < 16 ? i : 32 - i) / 16.0;
                Colors.Add(Color.FromArgb((int)(col.R * f), (int)(col.G * f), (int)(col.B * f)));
            }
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

        /// <summary>
        /// Loads every palette file (*.pal) found beside the program, in name order.
        /// </summary>
        public ColorPaletteList()
        {
            CPL = Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.pal").OrderBy(f => f).Select(f => new ColorPalette(f)).ToList();
        }

        public List<string> Names { get { return CPL.Select(p => p.Name).ToList(); } }

        /// <summary>Makes the generated palette from a colour.</summary>
        public void Generate(Color col)
        {
            GeneratedPalette = new ColorPalette(col);
        }

        /// <summary>The palette file at index, or the generated palette.</summary>
        public ColorPalette Get(bool usePaletteFiles, int index)
        {
            return usePaletteFiles ? CPL[index] : GeneratedPalette;
        }
    }
}
