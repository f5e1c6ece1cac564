/*
 * Builds a cage value (P3D) from any one of three input forms and previews the cage's edges.
 * SolveInstance tries a valid Box first, then a list of exactly eight points, then a plane with a
 * corner point. Every branch that succeeds writes to output 0. The box and point branches also
 * push twelve edge lines into the shared lins list. BeforeSolveInstance clears that list before
 * each solution, and DrawViewportWires draws it.
 */
using RenreTor.Sockets;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;


namespace RenreTor.Trans
{
    public class Cage_Component_0 : GH_Component, IGH_InitCodeAware
    {
        public ushort CategoryIndex => 0;


        /// <summary>
        /// Edge lines gathered across all iterations of one solution and drawn in the viewport.
        /// Twelve are added for each box or eight-point cage.
        /// </summary>
        List<Line> lins = new List<Line>();

        public Cage_Component_0()
          : base(Common.XformCage, Common.Trans_XformCage, Common.Trans_XformCage, Common.CatName, Common.Trans)
        {
        }
        public override void AddedToDocument(Grasshopper.Kernel.GH_Document document)
        {
            // Runs the shared stamp routine. When Info2.Common.Invalid is set afterwards, an error
            // message is attached to the component.
            RenreTor.Info2.Common.RunningStamp();

            if (Info2.Common.Invalid)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error,
                            "Please Load Exactly One Stable Version of This Plugin");
            }

        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // All four inputs are optional, so a box, eight points or a plane plus point each
            // suffice alone.
            pManager.AddBoxParameter(Common.XformCageObject, Common.XformCageObject, Common.XformCageObjectDesc, GH_ParamAccess.item);
            pManager[0].Optional = true;
            pManager.AddPointParameter(Common.XformCagePoints, Common.XformCagePoints, Common.XformCagePointsDesc, GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager.AddPlaneParameter(Common.XformCagePlane, Common.XformCageoPlane, Common.XformCagePlaneDesc, GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddPointParameter(Common.XformCagePoints, Common.XformCageoPlane, Common.XformCagePlaneDeseDesc, GH_ParamAccess.item);
            pManager[3].Optional = true;

        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Common.XformCage, Common.XformCage, Common.XformCageResult, GH_ParamAccess.item);
        }


        protected override void BeforeSolveInstance()
        {
            base.BeforeSolveInstance();

            // Clearing here, not per iteration, keeps the edges of every iteration in a solution
            // while dropping those of the previous solution.
            lins.Clear();

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Message = Common.CheckConnections;
            {
                var box = Box.Empty;
                // Box.Empty is not valid, so an unconnected input skips this branch.
                if (DA.GetData(0, ref box) && box.IsValid)
                {
                    Message = Common.PluginName;
                    IGH_Goo gFrom      = new P3D(box);
                    this.AddLines(box.GetCorners());
                    
                    DA.SetData(0, gFrom);
                }
            }
            {
                var pts = new List<Point3d>();
                // Only a list of exactly eight points is used. For example, seven or nine points
                // are ignored.
                if (DA.GetDataList(1, pts) && pts.Count == 8)
                {
                    Message = Common.PluginName;
                    IGH_Goo gFrom      = new P3D(pts);
                    this.AddLines( pts);

                    DA.SetData(0, gFrom);
                }
            }
            {
                var plane = Plane.Unset;
                var pt = Point3d.Unset;
                if (DA.GetData(2, ref plane) && DA.GetData(3, ref pt))
                {
                    // The box is fitted in the plane's frame around the plane origin and pt, so
                    // those two act as opposite corners. This branch adds no preview edges.
                    var box = new Box(plane, new Point3d[] { plane.Origin, pt });
                    if (box.IsValid)
                    {
                        Message = Common.PluginName;
                        IGH_Goo gFrom = new P3D(box);

                        DA.SetData(0, gFrom);
                    }
                }
            }




        }
        /// <summary>
        /// Expects eight corners, where 0-3 form one face in order and corner i+4 lies opposite
        /// corner i. It adds four edges on the first face, four connecting edges (0-4, 3-7, 1-5,
        /// 2-6) and four on the second face. Fewer than eight points throws.
        /// </summary>
        private void AddLines(IEnumerable<Point3d>corners)
        {
                    lins.Add(new Line(corners.ElementAt(0), corners.ElementAt(1)));
                    lins.Add(new Line(corners.ElementAt(0), corners.ElementAt(3)));
                    lins.Add(new Line(corners.ElementAt(1), corners.ElementAt(2)));
                    lins.Add(new Line(corners.ElementAt(2), corners.ElementAt(3)));

                    lins.Add(new Line(corners.ElementAt(0), corners.ElementAt(4)));
                    lins.Add(new Line(corners.ElementAt(3), corners.ElementAt(7)));
                    lins.Add(new Line(corners.ElementAt(1), corners.ElementAt(5)));
                    lins.Add(new Line(corners.ElementAt(2), corners.ElementAt(6)));

                    lins.Add(new Line(corners.ElementAt(4), corners.ElementAt(5)));
                    lins.Add(new Line(corners.ElementAt(4), corners.ElementAt(7)));
                    lins.Add(new Line(corners.ElementAt(6), corners.ElementAt(5)));
                    lins.Add(new Line(corners.ElementAt(6), corners.ElementAt(7)));

        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            // The preview is hidden while the component is locked.
            if (lins.Count > 0 && !this.Locked)
            {
                // lins[0], lins[1] and lins[4] are the edges 0→1, 0→3 and 0→4, so the red, green
                // and blue arrows mark the three axes leaving corner 0.
                args.Display.DrawArrow(lins[0], Color.Red, 45.0, 0.0);
                args.Display.DrawArrow(lins[1], Color.Green, 45.0, 0.0);
                args.Display.DrawArrow(lins[4], Color.Blue, 45.0, 0.0);

                
                // All twelve edges are drawn gray, five pixels thick, including the three already
                // marked by arrows.
                args.Display.DrawLines(lins, Color.DarkGray, 5);
            }
        }


        protected override System.Drawing.Bitmap Icon => Res.RenreTor_XformCage;


        public override Guid ComponentGuid => new Guid(Common.Trans_GUID_XformCage);
    }
}
