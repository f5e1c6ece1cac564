/*
 * Divides a rectangle into a tree of smaller rectangles using two lists of points. The rectangle
 * comes from the input or, if that is absent, is built from the first and last point of each list.
 * The points are turned into values along two adjacent edges of that rectangle. Each pair of
 * consecutive values along the second edge then yields one branch of rectangles across the first.
 */
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Collections;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreTor.Archi
{
    public class PanelFromPoints_5 : GH_Component, 촤.촏
    {
        public ushort CategoryIndex => 5;
        public PanelFromPoints_5()
          : base(global::a.ar.쵐촱(), global::a.ar.쵐쵸(), global::a.ar.쵐쵏(), global::a.ar.촤(), global::a.ar.촠촮())
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(global::a.ar.쵐쵁(), global::a.ar.쵐쵁(), global::a.ar.쵐쵎(), GH_ParamAccess.list);
            pManager.AddPointParameter(global::a.ar.쵐촳(), global::a.ar.쵐촳(), global::a.ar.쵐촑(), GH_ParamAccess.list);
            pManager.AddRectangleParameter(global::a.ar.쵐촿(), global::a.ar.촠촑(), global::a.ar.쵐쵷(), GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager[1].Optional = true;
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter(global::a.ar.쵐촭(), global::a.ar.쵐촭(), global::a.ar.쵐촭(), GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Point3d> points1 = new List<Point3d>();
            List<Point3d> points2 = new List<Point3d>();
            Rectangle3d baseRectangle = Rectangle3d.Unset;
            DataTree<Rectangle3d> dataTree = new DataTree<Rectangle3d>();
            if (!DA.GetData<Rectangle3d>(2, ref baseRectangle))
            {
                // Without a rectangle, both lists need at least two points because their first and
                // last points define it; any failure gives an error and no output.
                if (!DA.GetDataList<Point3d>(0, points1) || !DA.GetDataList<Point3d>(1, points2) || points1.Count <= 1 || points2.Count <= 1 || !this.TryGetBaseRectangle(points1, points2, ref baseRectangle))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, global::a.ar.쵐촟());
                    return;
                }
            }
            else
            {
                // With a rectangle given, the point lists may be empty.
                DA.GetDataList<Point3d>(0, points1);
                DA.GetDataList<Point3d>(1, points2);
            }
            // Rectangle3d.PointAt with whole numbers returns corners, so these lines run from
            // corner 0 along one edge to corner 1 and along the adjacent edge to corner 3.
            List<double> numList1 = global::촤.쵞.촤(points1, new Line(baseRectangle.PointAt(0.0), baseRectangle.PointAt(1.0)));
            List<double> numList2 = global::촤.쵞.촤(points2, new Line(baseRectangle.PointAt(0.0), baseRectangle.PointAt(3.0)));
            // Each consecutive pair of values along the second edge makes a strip on branch index1
            // - 1. Four values give branches 0, 1 and 2, and fewer than two values leave the tree
            // empty.
            for (int index1 = 1; index1 < numList2.Count; ++index1)
            {
                Grasshopper.Kernel.Data.GH_Path path = new Grasshopper.Kernel.Data.GH_Path(index1 - 1);
                List<Rectangle3d> rectangle3dList = global::촤.쵯.촤(numList1, numList2[index1 - 1], numList2[index1], baseRectangle);
                dataTree.AddRange((IEnumerable<Rectangle3d>)rectangle3dList, path);
            }
            DA.SetDataTree(0, (Grasshopper.Kernel.Data.IGH_DataTree)dataTree);
        }

        private bool TryGetBaseRectangle(List<Point3d> firstPoints, List<Point3d> secondPoints, ref Rectangle3d rectangle)
        {
            // The caller ensures at least two points per list, so the first and last points are
            // distinct entries.
            Point3d point1 = firstPoints[0];
            Point3d point2 = firstPoints[firstPoints.Count - 1];
            Point3d point3_1 = secondPoints[0];
            Point3d point3_2 = secondPoints[secondPoints.Count - 1];
            return global::촤.쵯.촤(point1, point2, point3_1, point3_2, ref rectangle);
        }

        protected override Bitmap Icon => global::촤.쵣.쵷();

        public override Guid ComponentGuid => new Guid(global::a.ar.쵐촶());
    }
}
