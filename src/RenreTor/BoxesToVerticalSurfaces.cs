/*
 * Splits a brep, expected to be a six-sided box, into non-horizontal and horizontal surfaces by
 * testing the normal at the parametric middle of each underlying surface. Non-horizontal surfaces
 * are output with a closed corner polyline, oriented by PolylineTools.Orient, and a frame built on
 * that polyline's first edge. Horizontal surfaces only yield corner polylines, which are ordered
 * by height so the lower one comes first.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Rhino.Geometry;

using Grasshopper.Kernel;

using RenreTor.Core;

namespace RenreTor
{
    /// <summary>
    /// Component to divide a box in vertical surfaces
    /// </summary>
    public class BoxesToVerticalSurfaces : GH_Component, ICategorized
    {
        public ushort CategoryIndex { get { return 0; } }
        
        public BoxesToVerticalSurfaces() : base(Strings.BoxesToVerticalSurfacesName(), Strings.BoxesToVerticalSurfacesNickname(), Strings.BoxesToVerticalSurfacesDescription(), Strings.Category(), Strings.SurfaceLabel()) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter(Strings.BoxParam(), Strings.BrepParam(), Strings.BoxParam(), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddSurfaceParameter(Strings.SurfacesParam(), Strings.SurfacesParam(), Strings.SurfacesParam(), GH_ParamAccess.list);
            pManager.AddRectangleParameter(Strings.ContoursParam(), Strings.ContoursParam(), Strings.ContoursParam(), GH_ParamAccess.list);
            pManager.AddPlaneParameter(Strings.FramesParam(), Strings.FramesNickname(), Strings.FramesParam(), GH_ParamAccess.list);
            pManager[2].Locked = true;
            pManager.AddRectangleParameter(Strings.BottomTopParam(), Strings.BottomTopParam(), Strings.BottomTopParam(), GH_ParamAccess.list);
            pManager[3].Locked = true;
            pManager.AddRectangleParameter(Strings.BottomParam(), Strings.BottomParam(), Strings.BottomParam(), GH_ParamAccess.item);
            pManager[4].Locked = true;
        }
        
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep Box = null;
            DA.GetData(0, ref Box);

            if (Box == null) return;
            List<Surface>   VSrfs  = new List<Surface>();
            List<Polyline>  Cntrs = new List<Polyline>();
            List<Polyline>  BottomTop = new List<Polyline>();
            List<Plane>     Frames = new List<Plane>();

            // A brep without exactly six surfaces only raises a warning, and every surface is
            // still classified below.
            if (Box.Surfaces.Count != 6)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Strings.NotSixSurfacesWarning());
            
            foreach (Surface surf in Box.Surfaces)
            {
                Plane fr;
                Interval U = surf.Domain(0); Interval V = surf.Domain(1);
                // Taking 0.5 of each domain interval gives the parametric midpoint whatever the
                // surface's actual domain.
                surf.FrameAt(U.ParameterAt(.5), V.ParameterAt(.5), out fr);
                // ZAxis is the unit normal, so a face is kept when it is tilted more than about
                // 2.6° (acos 0.999) from horizontal. A wall with normal (1,0,0) gives 0 and is
                // kept. A floor with normal (0,0,-1) gives 1 and goes to BottomTop. A 45° face
                // gives about 0.707 and counts as vertical.
                if (Math.Abs(fr.ZAxis.Z) < .999)
                {
                    VSrfs.Add(surf);
                    // Corners come from the domain ends in the order (T0,T0), (T1,T0), (T1,T1),
                    // (T0,T1), closed by repeating the first, so trims on the brep face are not
                    // reflected.
                    Polyline temp = new Polyline(5) {
                        surf.PointAt(U.T0,V.T0), surf.PointAt(U.T1,V.T0), surf.PointAt(U.T1,V.T1),
                        surf.PointAt(U.T0,V.T1), surf.PointAt(U.T0,V.T0) };
                    PolylineTools.Orient(ref temp);
                    // This is built after Orient, so the frame follows the reordered points:
                    // origin at the midpoint of the first edge, X along that edge and Y from the
                    // second edge.
                    Frames.Add(new Plane(0.5 * (temp[0] + temp[1]), temp[1] - temp[0], temp[2] - temp[1]));
                    Cntrs.Add(temp);
                } else {
                    Polyline tempp = new Polyline(5) {
                        surf.PointAt(U.T0,V.T0), surf.PointAt(U.T1,V.T0), surf.PointAt(U.T1,V.T1),
                        surf.PointAt(U.T0,V.T1), surf.PointAt(U.T0,V.T0) };
                    BottomTop.Add(tempp);
                }
            }
            DA.SetDataList(0, VSrfs);
            DA.SetDataList(1, Cntrs);
            DA.SetDataList(2, Frames);
            // Only the first two horizontal polylines are compared, by the Z of their first point.
            // For example, a first at Z 3 and a second at Z 0 are swapped, so output 4 gets the
            // one at Z 0.
            if(BottomTop.Count>1)
            {
                if (BottomTop[0].First.Z > BottomTop[1].First.Z) BottomTop.Reverse();
                DA.SetDataList(3, new List<Polyline>(){BottomTop[0], BottomTop[1]});
                DA.SetData(4, BottomTop[0]);
            } else {
                // With fewer than two horizontal polylines, the list is passed through as is and
                // output 4 is left unset.
                DA.SetDataList(3, BottomTop);
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get { return Icons.BoxesToVerticalSurfaces(); }
        }
        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.BoxesToVerticalSurfacesId()); }
        }
    }
}
