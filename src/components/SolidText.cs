/*
 * Builds Brep surfaces for a text string through a RhinoCommon TextEntity, either left flat on
 * world XY or bent along a curve. SolveInstance first checks the text and the optional curve. It
 * then picks an installed font from a family string whose style keywords request bold, italic or
 * underline, and sets the text height. With a curve, it builds cross lines along the curve and
 * interpolates two rails through their ends to make a ruled target surface. A SporphSpaceMorph
 * from a flat surface over the text's bounding box to that target then bends each Brep. An
 * optional mesh supplies the up direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.DocObjects;
using Rhino.Geometry;
using Common;
using TextResources;

namespace RenreTor
{
    public class TextFlowOnCrv : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex
        {
            get { return 17; }
        }

        public TextFlowOnCrv()
          : base(Strings.TextFlowName(), Strings.TextFlowNickname(), Strings.TextFlowName(), Strings.Category(), Strings.TextFlowGroup())
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter(Strings.TextInputName(), Strings.TextInputName(), Strings.TextInputDescription(), GH_ParamAccess.item);
            pManager.AddCurveParameter(Strings.TextFlowGroup(), Strings.TextFlowGroup(), Strings.CurveInputDescription(), GH_ParamAccess.item);
            pManager[1].Optional = true;
            pManager.AddMeshParameter(Strings.MeshInputName(), Strings.MeshInputNickname(), Strings.MeshInputDescription(), GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddNumberParameter(Strings.HeightInputName(), Strings.HeightInputName(), Strings.HeightInputDescription(), GH_ParamAccess.item, 0);
            pManager[3].Optional = true;
            pManager.AddTextParameter(Strings.FontInputName(), Strings.FontInputNickname(), Strings.FontInputDescription(), GH_ParamAccess.item, Strings.FontInputDefault());
            pManager[4].Optional = true;
        }
        //常规字体 粗 斜 下划线
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter(Strings.BrepOutputName(), Strings.BrepOutputNickname(), Strings.BrepOutputDescription(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string _content = null;
            if (!DA.GetData<string>(0, ref _content)) { return; }
            if (string.IsNullOrWhiteSpace(_content)) { return; }

            Curve curve = null;
            DA.GetData<Curve>(1, ref curve);
            if (curve != null)
            {
                // A curve that is given must be valid and at least 0.0001 long. Otherwise the
                // component reports an error and outputs nothing.
                if (!curve.IsValid || curve.GetLength(1e-5) < 0.0001)
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.InvalidCurveMessage());
                    return;
                }
            }

            Mesh mesh = null;
            DA.GetData<Mesh>(2, ref mesh);

            double height = 0;
            DA.GetData<double>(3, ref height);

            string family = null;
            DA.GetData<string>(4, ref family);

            if (string.IsNullOrWhiteSpace(family))
            {
                family = Strings.DefaultFontFamily();
            }

            System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;

            // The family is lowercased. Each style keyword found in it is removed and added to
            // fontStyle, so what remains is the name used for the font lookup.
            family = family.ToLower();
            bool bold = family.Contains(Strings.BoldKeyword());
            if (bold)
            {
                family = family.Replace(Strings.BoldKeyword(), Strings.Blank()).Trim();
                fontStyle = fontStyle | System.Drawing.FontStyle.Bold;
            }
            bool italic = family.Contains(Strings.ItalicKeyword());
            if (italic)
            {
                family = family.Replace(Strings.ItalicKeyword(), Strings.Blank()).Trim();
                fontStyle = fontStyle | System.Drawing.FontStyle.Italic;
            }
            bool underline = family.Contains(Strings.UnderlineKeyword());
            if (underline)
            {
                family = family.Replace(Strings.UnderlineKeyword(), Strings.Blank()).Trim();
                fontStyle = fontStyle | System.Drawing.FontStyle.Underline;
            }

            Font font;
            // When no installed font matches, the default family is used. Otherwise each requested
            // style narrows the matches only if at least one match has that style, so a missing
            // style falls back to the unstyled faces.
            Font[] fontList = Font.InstalledFonts(family);
            if (fontList is null || fontList.Length == 0)
            {
                font = new Font(Strings.DefaultFontFamily());
            }
            else
            {
                if (bold)
                {
                    if (fontList.Any(c => c.Bold))
                    {
                        fontList = fontList.Where(c => c.Bold).ToArray();
                    }
                }
                if (italic)
                {
                    if (fontList.Any(c => c.Italic))
                    {
                        fontList = fontList.Where(c => c.Italic).ToArray();
                    }
                }
                if (underline)
                {
                    if (fontList.Any(c => c.Underlined))
                    {
                        fontList = fontList.Where(c => c.Underlined).ToArray();
                    }
                }
                font = fontList.FirstOrDefault();
                if (font is null) { font = new Font(Strings.DefaultFontFamily()); }
            }
            this.Message = Strings.FontMessagePrefix() + font.FamilyName + (font.Bold ? Strings.BoldSuffix() : Strings.Blank()) + (font.Italic ? Strings.ItalicSuffix() : Strings.Blank()) + (font.Underlined ? Strings.UnderlineSuffix() : Strings.Blank());

            DimensionStyle dimStyle = new DimensionStyle();
            if (curve is null || height <= 0)
            {
                dimStyle.TextHeight = 12;
            }
            else
            {
                dimStyle.TextHeight = height;
            }
            dimStyle.TextHeight = height;

            TextEntity text = new TextEntity()
            {
                PlainText = _content,
                Font = font,
                ParentDimensionStyle = dimStyle,
                Plane = Plane.WorldXY
            };
            text.SetBold(bold);
            text.SetItalic(italic);
            text.SetUnderline(underline);

            // Without a given height, the height is scaled so that the text's model width matches
            // the curve length. For example, a curve 100 long with text 50 wide at height 2 gives
            // 100 / 50 * 2 = 4.
            if (curve != null && height<=0)
            {
                height = curve.GetLength(0.0001) / text.TextModelWidth * text.TextHeight;
                text.TextHeight = height;
                dimStyle.TextHeight = height;
                text.ParentDimensionStyle = dimStyle;
            }

            Brep[] breps = text.CreateSurfaces(dimStyle, 1, 0);

            BoundingBox bbox = BoundingBox.Empty;
            foreach (Brep brep in breps)
            {
                bbox.Union(brep.GetBoundingBox(true));
            }

            if (curve is null)
            {
                DA.SetDataList(0, breps.Select(c => c.DuplicateBrep()));
                return;
            }

            // half_h is half the text's Y extent. Each cross line below reaches that far to both
            // sides of the curve, so the target surface is as tall as the text.
            double half_h = bbox.Diagonal.Y / 2;
            // The curve gets at least four spans. With ends included, DivideByCount gives len + 1
            // points on an open curve and len points on a closed one.
            int len = Math.Max(_content.Length, 4);

            double[] pm = curve.DivideByCount(len, true, out Point3d[] divedCrvPts);
            // A non-planar curve falls back to world Z as its up direction.
            if (!curve.TryGetPlane(out var baseplane))
            {
                baseplane = Plane.WorldXY;
            }
            List<Line> CrvTanLines = new List<Line>();
            for (int i = 0; i < divedCrvPts.Length; i++)
            {
                Point3d tanPt = divedCrvPts[i];
                Vector3d tangent = curve.TangentAt(pm[i]);
                Vector3d normal = baseplane.ZAxis;
                if (mesh != null)
                {
                    // With a mesh, the normal at the closest mesh point replaces the plane normal.
                    // A maximum distance of 0 places no limit on the search.
                    normal = mesh.NormalAt(mesh.ClosestMeshPoint(tanPt, 0));
                }

                // norm is the sideways direction across the curve. Recomputing tangent from norm
                // and normal makes it perpendicular to the up direction, giving an orthogonal
                // frame for tanPlane.
                Vector3d norm = Vector3d.CrossProduct(normal, tangent);
                tangent = Vector3d.CrossProduct(norm, normal);

                Plane tanPlane = new Plane(tanPt, tangent, norm);

                Line line = new Line(tanPlane.PointAt(0, -half_h), tanPlane.PointAt(0, half_h));
                CrvTanLines.Add(line);
            }

            //修正左右文字边距
            double sp_p = _content.Length - _content.TrimStart().Length, ep_p = _content.Length - _content.TrimEnd().Length;
            double content_l = _content.Trim().Length;
            // Leading and trailing spaces, measured against the trimmed length, stretch the source
            // surface past the bounding box in X. For "  ab " the counts are 2 and 1 over a length
            // of 2, so X runs from -1 to 1.5 of the box width. content_l is at least 1 because
            // whitespace-only text returned earlier.
            double sample_t1 = -sp_p / content_l, sample_t2 = ep_p / content_l + 1;
            // The source surface is ruled between the bottom and top edges of the bounding box, so
            // X maps along the curve and Y maps across it.
            NurbsSurface regularSrf = NurbsSurface.CreateRuledSurface(
                new LineCurve(bbox.PointAt(sample_t1, 0, 0), bbox.PointAt(sample_t2, 0, 0)),
                new LineCurve(bbox.PointAt(sample_t1, 1, 0), bbox.PointAt(sample_t2, 1, 0)));

            if (curve.IsClosed)
            {
                // For a closed curve the first cross line is appended again, so the rails end
                // where they start.
                CrvTanLines.Add(CrvTanLines[0]);
            }
            // The rails are degree-3 curves through the start and end points of all cross lines,
            // with end tangents taken from the input curve.
            Curve outer = Curve.CreateInterpolatedCurve(CrvTanLines.Select(c => c.From), 3, CurveKnotStyle.Uniform, curve.TangentAtStart, curve.TangentAtEnd);
            Curve inner = Curve.CreateInterpolatedCurve(CrvTanLines.Select(c => c.To), 3, CurveKnotStyle.Uniform, curve.TangentAtStart, curve.TangentAtEnd);

            NurbsSurface irregularSrf = NurbsSurface.CreateRuledSurface(outer, inner);

            // The morph maps the flat surface onto the bent one. Morph changes each Brep in place,
            // so breps already holds the results when it is output.
            Rhino.Geometry.Morphs.SporphSpaceMorph extrudemorph = new Rhino.Geometry.Morphs.SporphSpaceMorph(regularSrf, irregularSrf);

            foreach (Brep brep in breps)
            {
                extrudemorph.Morph(brep);
            }
            DA.SetDataList(0, breps);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Icons.TextFlowOnCrv(); }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.TextFlowGuid()); }
        }
    }
}
