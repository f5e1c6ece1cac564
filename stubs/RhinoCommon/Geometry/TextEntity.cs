// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a text object. Its letters are the
// outlines of the font's glyphs (System.Drawing's GraphicsPath, flattened to polylines) at an em size
// equal to the text height, with the baseline on the plane's X axis and the first letter at its origin.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    public partial class TextEntity : GeometryBase
    {
        private const float EmSize = 1000f;
        private double m_height;
        private bool m_bold, m_italic, m_underline;

        public TextEntity() { }

        public override ObjectType ObjectType => ObjectType.Annotation;
        public string PlainText { get; set; } = "";
        public DocObjects.Font Font { get; set; }
        public DimensionStyle ParentDimensionStyle { get; set; }
        public Plane Plane { get; set; } = Plane.WorldXY;

        /// <summary>The entity's own height when set, else its dimension style's.</summary>
        public double TextHeight
        {
            get => m_height > 0 ? m_height : ParentDimensionStyle?.TextHeight ?? 1.0;
            set { if (RhinoMath.IsValidDouble(value) && value > RhinoMath.SqrtEpsilon) m_height = value; }
        }

        public bool SetBold(bool bold) { m_bold = bold; return true; }
        public bool SetItalic(bool italic) { m_italic = italic; return true; }
        public bool SetUnderline(bool underline) { m_underline = underline; return true; }

        /// <summary>Width of the letters' outlines in model units.</summary>
        public double TextModelWidth
        {
            get
            {
                BoundingBox b = new BoundingBox(Outlines(TextHeight, Plane.WorldXY).SelectMany(p => p));
                return b.IsValid ? b.Max.X - b.Min.X : 0;
            }
        }

        /// <summary>The letters as planar breps (holes cut out), at the dimension style's height.</summary>
        public Brep[] CreateSurfaces(DimensionStyle dimStyle, double smallCapsScale, double spacing)
        {
            double height = dimStyle != null ? dimStyle.TextHeight : TextHeight;
            List<Curve> loops = Outlines(height, Plane).Select(p => (Curve)new PolylineCurve(p)).ToList();
            return Brep.CreatePlanarBreps(loops, RhinoMath.ZeroTolerance) ?? new Brep[0];
        }

        /// <summary>The closed outline of each glyph figure, in the plane.</summary>
        internal List<Polyline> Outlines(double height, Plane plane)
        {
            List<Polyline> result = new List<Polyline>();
            if (string.IsNullOrEmpty(PlainText)) return result;
            DocObjects.Font font = Font ?? new DocObjects.Font("Arial");
            FontFamily family = font.DrawingFamily();
            FontStyle style = FontStyle.Regular;
            if (font.Bold || m_bold) style |= FontStyle.Bold;
            if (font.Italic || m_italic) style |= FontStyle.Italic;
            if (!family.IsStyleAvailable(style)) style = FontStyle.Regular;
            double baseline = EmSize * family.GetCellAscent(style) / (double)family.GetEmHeight(style);
            double scale = height / EmSize;
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddString(PlainText, family, (int)style, EmSize, new PointF(0, 0), StringFormat.GenericTypographic);
                if (path.PointCount == 0) return result;
                path.Flatten(new Matrix(), 0.5f);
                PointF[] pts = path.PathPoints;
                byte[] types = path.PathTypes;
                Polyline current = null;
                for (int i = 0; i < pts.Length; i++)
                {
                    Point3d p = plane.PointAt(pts[i].X * scale, (baseline - pts[i].Y) * scale);
                    if ((types[i] & 0x7) == 0) { Close(current, result); current = new Polyline(); }
                    if (current.Count == 0 || current[current.Count - 1].DistanceTo(p) > RhinoMath.ZeroTolerance) current.Add(p);
                    if ((types[i] & 0x80) != 0) { Close(current, result); current = null; }
                }
                Close(current, result);
            }
            return result;
        }

        private static void Close(Polyline figure, List<Polyline> into)
        {
            if (figure == null || figure.Count < 3) return;
            if (figure[0].DistanceTo(figure[figure.Count - 1]) > RhinoMath.ZeroTolerance) figure.Add(figure[0]);
            else figure[figure.Count - 1] = figure[0];
            if (figure.Count >= 4) into.Add(figure);
        }

        public override bool Transform(Transform xform)
        {
            Plane p = Plane;
            if (!p.Transform(xform)) return false;
            Plane = p;
            return true;
        }

        public override GeometryBase Duplicate()
        {
            TextEntity t = new TextEntity
            {
                PlainText = PlainText, Font = Font, ParentDimensionStyle = ParentDimensionStyle, Plane = Plane,
                m_height = m_height, m_bold = m_bold, m_italic = m_italic, m_underline = m_underline,
            };
            t.CopyUserStringsFrom(this);
            return t;
        }

        protected override IEnumerable<Point3d> BoxPoints() => Outlines(TextHeight, Plane).SelectMany(p => p);
    }
}
