// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: fonts and dimension styles. Fonts
// are the machine's installed font families (through System.Drawing); a dimension style keeps a text
// height that only takes positive values.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;

namespace Rhino.DocObjects
{
    public partial class Font
    {
        public Font(string familyName) : this(familyName, false, false) { }

        internal Font(string familyName, bool bold, bool italic)
        {
            FamilyName = familyName;
            Bold = bold;
            Italic = italic;
        }

        public string FamilyName { get; }
        public bool Bold { get; }
        public bool Italic { get; }
        public bool Underlined { get; internal set; }

        /// <summary>The installed faces (regular, bold, italic, bold italic) of the family, matched ignoring case.</summary>
        public static Font[] InstalledFonts(string familyName)
        {
            List<Font> fonts = new List<Font>();
            if (string.IsNullOrWhiteSpace(familyName)) return fonts.ToArray();
            using (InstalledFontCollection installed = new InstalledFontCollection())
            {
                foreach (FontFamily family in installed.Families.Where(f => string.Equals(f.Name, familyName.Trim(), StringComparison.OrdinalIgnoreCase)).GroupBy(f => f.Name).Select(g => g.First()))
                {
                    if (family.IsStyleAvailable(FontStyle.Regular)) fonts.Add(new Font(family.Name, false, false));
                    if (family.IsStyleAvailable(FontStyle.Bold)) fonts.Add(new Font(family.Name, true, false));
                    if (family.IsStyleAvailable(FontStyle.Italic)) fonts.Add(new Font(family.Name, false, true));
                    if (family.IsStyleAvailable(FontStyle.Bold | FontStyle.Italic)) fonts.Add(new Font(family.Name, true, true));
                }
            }
            return fonts.ToArray();
        }

        /// <summary>The drawing family of this font, or the generic sans serif one when it is not installed.</summary>
        internal FontFamily DrawingFamily()
        {
            try { return new FontFamily(FamilyName); }
            catch (ArgumentException) { return FontFamily.GenericSansSerif; }
        }

        public override string ToString() => FamilyName;
    }

    public partial class DimensionStyle
    {
        private double m_textHeight = 1.0;

        /// <summary>Height of text in model units; values that are not positive are ignored.</summary>
        public double TextHeight
        {
            get => m_textHeight;
            set { if (RhinoMath.IsValidDouble(value) && value > RhinoMath.SqrtEpsilon) m_textHeight = value; }
        }
    }
}
