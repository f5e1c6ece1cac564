/*
 * Starts a one-page PDF of 841 by 594 dots at 300 dpi, then passes each curve to
 * brasaRo.Cast.CastCurveToPolyline. The step is a tenth of the rectangle width per page dot, so a
 * rectangle 841 units wide gives 0.1.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace TalvaRel.fenreNo
{
    internal class Make2DFromViews
    {
        public void ToPDF(Rectangle3d rec, List<Curve> curves, double[] widths, string path)
        {
            Rhino.FileIO.FilePdf pdf = Rhino.FileIO.FilePdf.Create();
            pdf.AddPage(841, 594, 300);
            double cellsize = rec.Width / 841;
            cellsize *= 0.1;
            foreach (var item in curves)
            {
               var poly = brasaRo.Cast.CastCurveToPolyline(item, cellsize);

            }
        }
    }
}
