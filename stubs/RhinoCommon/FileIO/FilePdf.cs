// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a PDF being written, kept as its pages
// (width and height in dots, and resolution) until it is written.
using System.Collections.Generic;
using System.Drawing;

namespace Rhino.FileIO
{
    public partial class FilePdf
    {
        private readonly List<(Size Size, int Dpi)> m_pages = new List<(Size, int)>();

        private FilePdf() { }

        public static FilePdf Create() => new FilePdf();

        /// <summary>Adds a page; returns its index.</summary>
        public int AddPage(int widthInDots, int heightInDots, int dotsPerInch)
        {
            m_pages.Add((new Size(widthInDots, heightInDots), dotsPerInch));
            return m_pages.Count - 1;
        }
    }
}
