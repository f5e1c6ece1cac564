/*
 * Splits a box-like Brep into its side faces and its horizontal faces. Each face's frame is taken
 * at the centre of its parameter domain, and the frame's normal decides which group the face
 * joins. Side faces are output as surfaces, as closed corner polylines after
 * `brileLor.Rec.MakeVertical`, and as planes built from those polylines. The horizontal faces'
 * corner polylines are ordered so that the lower one comes first, then output as a pair and as a
 * single bottom rectangle.
 */
using RenreTor.Midi;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Grasshopper.Kernel;
using Grasshopper;
using Grasshopper.GUI;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

using System.Windows.Forms;

namespace TalvaRel
{
    public class BoxesToVerticalSurfaces : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 0;
        public BoxesToVerticalSurfaces() : base(Tag.NickName_BoxesToSurfaces, Tag.BoxesToSurfaces_Nick, Tag.BoxesToSurfaces_Des, Tag.Cate_RenreTor, Tag.Rhino_Extrusion) { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter(Tag.Brep, Tag.Brep2MessyBrep, Tag.Brep, GH_ParamAccess.item);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter(Tag.Surface, Tag.Surface, Tag.Surface, GH_ParamAccess.list);
            pManager.AddRectangleParameter(Tag.Rec, Tag.Rec, Tag.Rec, GH_ParamAccess.list);
            pManager.AddPlaneParameter(Tag.Plane, Tag.Plane, Tag.Plane, GH_ParamAccess.list);
            // Outputs 2 to 4 are locked, so Grasshopper does not preview them.
            pManager[2].Locked = true;

            pManager.AddRectangleParameter(Tag.RecCurved, Tag.Rec, Tag.Rec, GH_ParamAccess.list);
            pManager[3].Locked = true;

            pManager.AddRectangleParameter(Tag.RecCapBottom, Tag.Rec, Tag.Rec, GH_ParamAccess.item);
            pManager[4].Locked = true;
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep box = null;
            DA.GetData(0, ref box);
            // A missing Brep ends the solve with every output left empty.
            if (box == null) return;

            //生成輸出結果
            List<Surface> outputSrfs = new List<Surface>();//surface
            List<Polyline> outputRecs = new List<Polyline>();//rec
            List<Polyline> outputCurvedRecs = new List<Polyline>();//rec
            List<Plane> outputPlns = new List<Plane>();//plane


            //列出渲染訊息
            if (box.Surfaces.Count != 6) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Tag.MsgError_Brep_Box); }
            foreach (Surface srf in box.Surfaces)
            {
                Plane pln;
                Interval U_domain = srf.Domain(0);
                Interval V_domain = srf.Domain(1);
                // The frame is taken at the midpoint of both domains, so its Z axis is the face
                // normal near the centre of the face.
                srf.FrameAt(U_domain.ParameterAt(0.5), V_domain.ParameterAt(0.5), out pln);

                // A face counts as a side face unless its normal is within about 2.6 degrees of
                // world Z, e.g. a normal with Z component 0.5 qualifies, one with 0.9995 does not.
                if (Math.Abs(pln.ZAxis.Z) < 0.999)
                {
                    outputSrfs.Add(srf);
                    Polyline polyline = new Polyline(5);
                    // The corners follow the domain order (U0,V0), (U1,V0), (U1,V1), (U0,V1), and
                    // the first corner is repeated to close the loop, giving five points.
                    polyline.Add(srf.PointAt(U_domain.T0, V_domain.T0));
                    polyline.Add(srf.PointAt(U_domain.T1, V_domain.T0));
                    polyline.Add(srf.PointAt(U_domain.T1, V_domain.T1));
                    polyline.Add(srf.PointAt(U_domain.T0, V_domain.T1));
                    polyline.Add(srf.PointAt(U_domain.T0, V_domain.T0));


                    // This runs before the plane is built, so the plane uses whatever points this
                    // call leaves in the polyline.
                    brileLor.Rec.MakeVertical(ref polyline);

                    // The origin is the midpoint of the first edge, X runs along the first edge
                    // and Y along the second; e.g. corners (0,0,0), (4,0,0), (4,0,3) give origin
                    // (2,0,0), X along +X and Y along +Z.
                    outputPlns.Add(
                        new Plane(
                            0.5 * (polyline[0] + polyline[1]),
                            polyline[1] - polyline[0],
                            polyline[2] - polyline[1]));

                    outputRecs.Add(polyline);
                }
                else
                {
                    // Horizontal faces, such as a box's top and bottom caps, get the same closed
                    // five-point loop but are not transformed.
                    Polyline polyline = new Polyline(5);
                    polyline.Add(srf.PointAt(U_domain.T0, V_domain.T0));
                    polyline.Add(srf.PointAt(U_domain.T1, V_domain.T0));
                    polyline.Add(srf.PointAt(U_domain.T1, V_domain.T1));
                    polyline.Add(srf.PointAt(U_domain.T0, V_domain.T1));
                    polyline.Add(srf.PointAt(U_domain.T0, V_domain.T0));
                    outputCurvedRecs.Add(polyline);
                }
            }

            //輸出結果
            DA.SetDataList(0, outputSrfs);
            DA.SetDataList(1, outputRecs);
            DA.SetDataList(2, outputPlns);

            // With fewer than two horizontal loops, output 3 passes them through unchanged and
            // output 4 stays empty.
            if (outputCurvedRecs.Count > 1)
            {
                // Only the first two loops are compared, by the Z of their first point; e.g. loops
                // at Z 3 and Z 0 are reversed so the Z 0 loop comes first.
                if (outputCurvedRecs[0].First.Z > outputCurvedRecs[1].First.Z)
                {
                    outputCurvedRecs.Reverse();
                }

                DA.SetDataList(3, new List<Polyline>() { outputCurvedRecs[0], outputCurvedRecs[1] });
                DA.SetData(4, outputCurvedRecs[0]);
            }
            else
            {
                DA.SetDataList(3, outputCurvedRecs);
            }


        }
        protected override Bitmap Icon { get { return SVNmango_Image.Component_BoxToSurfaces(); } }
        public override Guid ComponentGuid { get { return new Guid(Tag.GUID_BoxesToSurfaces); } }
    }
}
