/*
 * Builds a straight line that starts at a point, runs horizontally toward a second point's XY
 * position, and rises by a given fraction of that horizontal length. The second point's height is
 * ignored.
 */
using Rhino.Geometry;
using System;
using Grasshopper.Kernel;
using System.Drawing;
using static RenreTor.Functions;


namespace RenreTor.Crv
{
    public class SlopeLine_16 : GH_Component, IGH_InitCodeAware
    {
        public ushort CategoryIndex => 16;
        public SlopeLine_16() : base(Texts.ComponentName_SlopeLine_16(), Texts.ComponentName_SlopeLine_16(), Texts.ComponentDescription_SlopeLine_16(),
            "BO", Texts.Name_Tab_Curve())
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(Texts.Input_Startpoint(), Texts.Input_S(), Texts.Input_StartPt(), GH_ParamAccess.item, Point3d.Origin);
            pManager.AddPointParameter(Texts.Input_Endpoint(), Texts.Input_E(), Texts.Input_ByPt(), GH_ParamAccess.item, new Point3d(1,1,0));
            // The grade is a fraction: the default 0.1 rises 1 unit over 10 units horizontally.
            pManager.AddNumberParameter(Texts.Input_Grade(), Texts.Input_Slope(), Texts.Input_SlopePercentage(), GH_ParamAccess.item, 0.1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter(Texts.Input_SlopLine(), Texts.Input_SlopLine(), Texts.Input_SlopLine(), GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Point3d startPt = Point3d.Unset;
            Point3d endPt = Point3d.Unset;
            double slopPercent = 0.1;
            DA.GetData(0, ref startPt);
            DA.GetData(1, ref endPt);
            DA.GetData(2, ref slopPercent);
            if (startPt.IsValid && endPt.IsValid)
            {

                Vector3d dir = endPt - startPt;
                // Dropping Z makes the run horizontal, so only the XY offset between the points
                // sets the length.
                dir.Z = 0;
                // Points that share the same XY give no direction, and the solve ends with no
                // output.
                if (dir.IsZero) return;


                Line slopeLine = new Line(startPt, startPt + dir);
                // Length is read before ToZ changes, so it is the horizontal run. For example,
                // start (0,0,0), end (3,4,9) and grade 0.1 give a run of 5 and an end at
                // (3,4,0.5).
                slopeLine.ToZ += slopeLine.Length * slopPercent;

                DA.SetData(0, slopeLine);
            }
        }

        protected override Bitmap Icon => PluginIcon.Slope();


        public override Guid ComponentGuid => new Guid(Texts.ComponentID_SlopeLine_16());

    }
}
