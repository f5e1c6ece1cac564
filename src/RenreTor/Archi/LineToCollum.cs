/*
 * Turns a line into a column outline and mesh. The line gives the position and direction, a width
 * and an optional depth give the size, and an optional plane gives the orientation. All of these
 * go to a helper that fills the rectangle and mesh outputs.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Archi
{
    public class LineToCollum_3 : GH_Component, 촤.촏
    {
        public ushort CategoryIndex => 3;
        public LineToCollum_3()
          : base(global::a.ar.쵐춃(), global::a.ar.쵐쵬(), global::a.ar.쵐춃(), global::a.ar.촤(), global::a.ar.촠촮())
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            촤.춄.쵫();
            if (촤.촩.nv)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, global::a.ar.쵱춅());
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddLineParameter(global::a.ar.쵓쵵(), global::a.ar.쵓쵵(), global::a.ar.쵓쵵(), GH_ParamAccess.item);
            // Width defaults to 10.
            pManager.AddNumberParameter(global::a.ar.쵪촷(), global::a.ar.쵐촽(), global::a.ar.쵪촷(), GH_ParamAccess.item, 10.0);
            pManager.AddNumberParameter(global::a.ar.쵐촦(), global::a.ar.쵐촦(), global::a.ar.쵐촬(), GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddPlaneParameter(global::a.ar.촠춊(), global::a.ar.촠춊(), global::a.ar.촠춊(), GH_ParamAccess.item);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter(global::a.ar.촠촑(), global::a.ar.촠촑(), global::a.ar.촠촑(), GH_ParamAccess.item);
            pManager.AddMeshParameter(global::a.ar.쵐쵬(), global::a.ar.쵐쵬(), global::a.ar.쵐쵬(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane worldXy = Plane.WorldXY;
            double num1 = 0.0;
            Line line = Line.Unset;
            // Without a line or a width nothing is output.
            if (!DA.GetData<Line>(0, ref line))
                return;
            if (!DA.GetData<double>(1, ref num1))
                return;
            double depth = 0.0;
            // A missing depth takes the width, giving a square section.
            if (!DA.GetData<double>(2, ref depth))
                depth = num1;
            // When the plane input is empty WorldXY stays in use. Either way the origin is then
            // moved to the line start, so only the plane's orientation is kept.
            DA.GetData<Plane>(3, ref worldXy);
            worldXy.Origin = line.From;
            // The line direction is passed on together with the plane and both sizes.
            Vector3d direction = line.Direction;
            Rectangle3d rectangle;
            Mesh mesh;
            global::촤.춅.촤(worldXy, num1, depth, direction, out rectangle, out mesh);
            DA.SetData(0, (object)rectangle);
            DA.SetData(1, (object)mesh);
        }

        protected override Bitmap Icon => global::촤.쵣.춉();

        public override Guid ComponentGuid => new Guid(global::a.ar.쵐쵶());
    }
}
