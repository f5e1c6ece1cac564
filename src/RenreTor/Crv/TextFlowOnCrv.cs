/*
 * Turns a text string into Brep surfaces in an installed font and, when a curve is given, bends
 * them along that curve. Style words in the font name are stripped and used to narrow the
 * installed faces. The chosen font drives a TextEntity on world XY, whose surfaces are the flat
 * result. With a curve, the text's bounding box becomes a source rectangle and cross lines along
 * the curve build a target strip. A surface-to-surface morph then carries the breps from rectangle
 * to strip. An optional mesh only supplies the normals that tilt those cross lines.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using Rhino.Geometry.Morphs;
using RenreTor.Midi;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreTor.Crv {
    public class TextFlowOnCrv_17 : GH_Component, ICategoryIndexed {
        #region "  properties"
        public ushort CategoryIndex => 17;
        public override Guid ComponentGuid => new Guid(RenreTor.Helper.Language.TextFlowOnCrvGuid);
        protected override Bitmap Icon => DravoLor.Properties.Resources.TextFlowOnCrv;
        #endregion
        #region "  constructors"
        public TextFlowOnCrv_17() : base(
            RenreTor.Helper.Language.TextFlowOnCrvN, RenreTor.Helper.Language.TextFlowOnCrvNN, RenreTor.Helper.Language.TextFlowOnCrvN, 
            RenreTor.Helper.Language.Subcategory9N, RenreTor.Helper.Language.TextN1
        ) { }
        #endregion

        #region "  inputs and outputs"
        /// <summary>
        /// SolveInstance fetches inputs by name, so these names must match the ones used there.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddTextParameter(
                RenreTor.Helper.Language.TextFlowOnCrvTxt, 
                RenreTor.Helper.Language.TextFlowOnCrvTxt, 
                RenreTor.Helper.Language.TextFlowOnCrvTxtTip,
                GH_ParamAccess.item
            );

            pManager.AddCurveParameter(
                RenreTor.Helper.Language.TextN1,
                RenreTor.Helper.Language.TextN1,
                RenreTor.Helper.Language.CurveN,
                GH_ParamAccess.item
            );
            pManager[1].Optional = true;

            pManager.AddMeshParameter(
                RenreTor.Helper.Language.TextFlowOnCrvMsh,
                RenreTor.Helper.Language.TextFlowOnCrvMsh,
                RenreTor.Helper.Language.MeshOpT,
                GH_ParamAccess.item
            );
            pManager[2].Optional = true;

            pManager.AddNumberParameter(
                RenreTor.Helper.Language.TextFlowOnCrvSize,
                RenreTor.Helper.Language.TextFlowOnCrvSize,
                RenreTor.Helper.Language.OpS,
                GH_ParamAccess.item, 0.0
            );
            pManager[3].Optional = true;

            pManager.AddTextParameter(
                RenreTor.Helper.Language.TextFlowOnCrvFont,
                RenreTor.Helper.Language.TextFlowOnCrvFont,
                RenreTor.Helper.Language.TextFlowOnCrvFontOpt,
                GH_ParamAccess.item, RenreTor.Helper.Language.TextFlowOnCrvFontDefault
            );
            pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddBrepParameter(
                RenreTor.Helper.Language.TextFlowOnCrvOut,
                RenreTor.Helper.Language.TextFlowOnCrvOutNN,
                RenreTor.Helper.Language.BreposT,
                GH_ParamAccess.list
            );
        }
        #endregion

        #region "  solving"
        protected override void SolveInstance(IGH_DataAccess DA) {
            string text = null;
            // Missing or whitespace-only text gives no output and no message.
            if (!DA.GetData<string>(RenreTor.Helper.Language.TextFlowOnCrvTxt, ref text) || string.IsNullOrWhiteSpace(text)) { return; }


            Rhino.Geometry.Curve guideCrv = null;
            DA.GetData<Rhino.Geometry.Curve>(RenreTor.Helper.Language.TextN1, ref guideCrv);

            if (guideCrv != null) {
                // A curve that is present but invalid or of near-zero length is an error. With no
                // curve, the solve falls through to flat text.
                if (!guideCrv.IsValid || guideCrv.GetLength() < Rhino.RhinoMath.ZeroTolerance) {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, RenreTor.Helper.Language.TextFlowOnCrvRuntimeE1);
                    return;
                }
            }

            Mesh gudieMesh = null;
            DA.GetData<Rhino.Geometry.Mesh>(RenreTor.Helper.Language.TextFlowOnCrvMsh, ref gudieMesh);

            double textSize = 0;
            DA.GetData<double>(RenreTor.Helper.Language.TextFlowOnCrvSize, ref textSize);

            string fontName = null;
            DA.GetData<string>(RenreTor.Helper.Language.TextFlowOnCrvFont, ref fontName);
            if (string.IsNullOrWhiteSpace(fontName)){
                fontName = RenreTor.Helper.Language.DefaultFontName;
            }

            FontStyle fontStyle = FontStyle.Regular;
            // The name is lowercased before the style keywords are searched, so only a keyword
            // that is all lower case can match. Each match is removed from the name and sets its
            // flag; "arial bold", for example, leaves "arial" with bold set.
            fontName = fontName.ToLower();
            bool bold = fontName.Contains(RenreTor.Helper.Language.TextFlowOnCrvFontBold);
            if (bold) {
                fontName = fontName.Replace(RenreTor.Helper.Language.TextFlowOnCrvFontBold, RenreTor.Helper.Language.NullI).Trim();
                fontStyle |= FontStyle.Bold;
            }
            bool italic = fontName.Contains(RenreTor.Helper.Language.TextFlowOnCrvFontItalic);
            if (italic) {
                fontName = fontName.Replace(RenreTor.Helper.Language.TextFlowOnCrvFontItalic, RenreTor.Helper.Language.NullI).Trim();
                fontStyle |= FontStyle.Italic;
            }
            bool underline = fontName.Contains(RenreTor.Helper.Language.TextFlowOnCrvFontUnderline);
            if (underline) {
                fontName = fontName.Replace(RenreTor.Helper.Language.TextFlowOnCrvFontUnderline, RenreTor.Helper.Language.NullI).Trim();
                fontStyle |= FontStyle.Underline;
            }

            // The family is looked up by the stripped, lowercased name; if nothing is found, the
            // default font is used.
            Rhino.DocObjects.Font[] fonts = Rhino.DocObjects.Font.InstalledFonts(fontName);
            Rhino.DocObjects.Font font;
            if (fonts == null || fonts.Length == 0) {
                font = new Rhino.DocObjects.Font(RenreTor.Helper.Language.DefaultFontName);
            }
            else {
                // Each style filter narrows the faces only when at least one face has that style.
                // A family with no bold face therefore keeps all its faces instead of ending up
                // empty, and the first remaining face is used.
                if (bold) {
                    if (fonts.Any(c => c.Bold)) {
                        fonts = fonts.Where(c => c.Bold).ToArray();
                    }
                }
                if (italic) {
                    if (fonts.Any(c => c.Italic)) {
                        fonts = fonts.Where(c => c.Italic).ToArray();
                    }
                }
                if (underline) {
                    if (fonts.Any(c => c.Underlined)) {
                        fonts = fonts.Where(c => c.Underlined).ToArray();
                    }
                }
                font = fonts.FirstOrDefault();
                if (font == null) {
                    font = new Rhino.DocObjects.Font(RenreTor.Helper.Language.DefaultFontName);
                }
            }

            
            // Reports the family and styles of the font actually chosen, which can differ from the
            // request.
            Message = RenreTor.Helper.Language.TextFlowOnCrvMsg1 + font.FamilyName + (font.Bold ? RenreTor.Helper.Language.TextFlowOnCrvMsgB : RenreTor.Helper.Language.NullI) + (font.Italic ? RenreTor.Helper.Language.TextFlowOnCrvMsgI : RenreTor.Helper.Language.NullI) + (font.Underlined ? RenreTor.Helper.Language.TextFlowOnCrvMsgU : RenreTor.Helper.Language.NullI);

            Rhino.DocObjects.DimensionStyle basicDim = new Rhino.DocObjects.DimensionStyle();
            if (guideCrv == null || textSize <= 0) {
                basicDim.TextHeight = 12;
            }
            else {
                basicDim.TextHeight = textSize;
            }
            basicDim.TextHeight = textSize;
            
            var textEntity = new Rhino.Geometry.TextEntity {
                PlainText = text, Font = font,
                ParentDimensionStyle = basicDim,
                Plane = Rhino.Geometry.Plane.WorldXY
            };
            textEntity.SetBold(bold);
            textEntity.SetItalic(italic);
            textEntity.SetUnderline(underline);
            // Auto-size applies when there is a curve and no positive size: the height is scaled
            // so the text width equals the curve length. A curve of 100 and a width of 40 at
            // height 10 give height 25. The dimension style is updated too, because CreateSurfaces
            // is passed that style.
            if (guideCrv != null && textSize <= 0) {
                var length = guideCrv.GetLength() / textEntity.TextModelWidth * textEntity.TextHeight;
                textEntity.TextHeight = length;
                basicDim.TextHeight = length;
                textEntity.ParentDimensionStyle = basicDim;
            }
            Brep[] breps = textEntity.CreateSurfaces(basicDim, 1, 0);


            

            // The union of all glyph boxes is the source region for the morph.
            var boundingBox = BoundingBox.Empty;
            foreach(var brep in breps) {
                boundingBox.Union(brep.GetBoundingBox(true));
            }
            // Without a curve, flat duplicates on world XY are returned.
            if (guideCrv == null) {
                DA.SetDataList(0, breps.Select(c => c.DuplicateBrep()));
                return;
            }


            // Half the text box's Y extent; each cross line runs this far to each side of the
            // curve.
            var halfHeight = boundingBox.Diagonal.Y / 2;

            // Uses one segment per character, including spaces, but never fewer than 4. With the
            // ends included, "Hi" gives 4 segments and 5 points.
            var divideCount = Math.Max(text.Length, 4);
            var crvDiv = guideCrv.DivideByCount(divideCount, true, out Rhino.Geometry.Point3d[] pts);
            // The default normal is the curve's own plane if it is planar, and world XY otherwise.
            if (!guideCrv.TryGetPlane(out var ownerPln)) {
                ownerPln = Plane.WorldXY;
            }
            var lines = new List<Line>();
            for (int i = 0; i < pts.Length; i++) {
                var p = pts[i];
                var tan = guideCrv.TangentAt(crvDiv[i]);
                var nor = ownerPln.ZAxis;
                if (gudieMesh != null) {
                    nor = gudieMesh.NormalAt(gudieMesh.ClosestMeshPoint(p, 0));
                }
                // The first cross product gives the sideways direction. The second rebuilds the
                // tangent square to the normal, so the plane has X along the curve and Y across
                // it. Each line spans ±halfHeight along that Y.
                var n2 = Vector3d.CrossProduct(nor, tan);
                tan = Vector3d.CrossProduct(n2, nor);
                var p1 = new Plane(p, tan, n2);
                var line1 = new Line(p1.PointAt(0, -halfHeight), p1.PointAt(0, halfHeight));
                lines.Add(line1);
            }


            // The bounding box covers only visible glyphs, so the source rectangle is stretched
            // past it by one trimmed-length fraction per leading or trailing space. For "  ab",
            // the start moves to -2/2 = -1.0; for "ab ", the end moves to 1/2 + 1 = 1.5. This
            // leaves blank room instead of spreading the glyphs over it.
            var preSpaceCount = text.Length - text.TrimStart().Length;
            var postSpaceCount = text.Length - text.TrimEnd().Length;
            var lengthText = (double)(text.Trim()).Length;
            var preSpaceMovePercent = -preSpaceCount / lengthText;
            var postSpazeMovePercent =( postSpaceCount / lengthText ) + 1;
            // The source is a ruled surface between the box's bottom edge (Y=0) and top edge (Y=1)
            // at its lowest Z, spanning the stretched X range.
            var plane1 = NurbsSurface.CreateRuledSurface(
                new LineCurve(boundingBox.PointAt(preSpaceMovePercent, 0, 0), boundingBox.PointAt(postSpazeMovePercent, 0, 0)),
                new LineCurve(boundingBox.PointAt(preSpaceMovePercent, 1, 0), boundingBox.PointAt(postSpazeMovePercent, 1, 0))
            );

            // On a closed curve the first cross line is repeated, so both rails end where they
            // started.
            if(guideCrv.IsClosed) {
                lines.Add(lines[0]);
            }
            // Degree-3 rails run through the lines' start points and end points, with the guide
            // curve's end tangents; the ruled surface between them is the target strip.
            var crv1 = Rhino.Geometry.Curve.CreateInterpolatedCurve(lines.Select(c => c.From), 3, Rhino.Geometry.CurveKnotStyle.Uniform, guideCrv.TangentAtStart, guideCrv.TangentAtEnd);
            var crv2 = Rhino.Geometry.Curve.CreateInterpolatedCurve(lines.Select(c => c.To), 3, Rhino.Geometry.CurveKnotStyle.Uniform, guideCrv.TangentAtStart, guideCrv.TangentAtEnd);
            var plane2 = Rhino.Geometry.NurbsSurface.CreateRuledSurface(crv1, crv2);

            // Morph alters each brep in place, which is why the original array is output here and
            // not duplicates.
            var morph = new Rhino.Geometry.Morphs.SporphSpaceMorph(plane1, plane2);
            foreach (var b in breps) {
                morph.Morph(b);
            }

            DA.SetDataList(0, breps);
        }

        #endregion
    }
}
