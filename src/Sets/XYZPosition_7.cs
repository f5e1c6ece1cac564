/*
 * Sorts geometry by the face of their shared bounding box that each item lies on, measured in a
 * reference plane. Each item's plane-aligned box is computed and unioned into one common box. Each
 * item's box center is then moved onto the common box's surface and tested against the box's X, Y
 * and Z edges from its minimum corner. An item goes to the first of six lists, checked in X, Y, Z
 * order, whose face it lands on; 2 means the maximum side and 1 the minimum side.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace RenreTor.Sets
{
    public class XYZPosition_7 : GH_Component, ICategoryIndex
    {
        public ushort CategoryIndex => 7;

        public XYZPosition_7() : base(SR.XYZPosition_7_Title, SR.XYZPosition_7_Nickname, SR.XYZPosition_7_Title, SR.Category, SR.Subcategory) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(SR.Geometry, SR.GeometryNickname, SR.GeomTipe, GH_ParamAccess.list);
            pManager.AddPlaneParameter(SR.PlaneAligned, SR.ReferencePlane, SR.ReferencePlane, GH_ParamAccess.item, Plane.WorldXY);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(SR.X2, SR.X2Nickname, SR.X2, GH_ParamAccess.list);
            pManager.AddGeometryParameter(SR.X1, SR.X1Nickname, SR.X1, GH_ParamAccess.list);
            pManager.AddGeometryParameter(SR.Y2, SR.Y2Nickname, SR.Y2, GH_ParamAccess.list);
            pManager.AddGeometryParameter(SR.Y1, SR.Y1Nickname, SR.Y1, GH_ParamAccess.list);
            pManager.AddGeometryParameter(SR.Z2, SR.Z2Nickname, SR.Z2, GH_ParamAccess.list);
            pManager.AddGeometryParameter(SR.Z1, SR.Z1Nickname, SR.Z1, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Siapkan penampung/variabel parameter input
            List<IGH_Goo> Geometry = new List<IGH_Goo>();
            DA.GetDataList(0, Geometry);
            // Assistant.GetGeometryBase turns the goo list into GeometryBase objects; an empty
            // result ends the solution with no outputs set.
            List<GeometryBase> GeometryBase = Assistant.GetGeometryBase(Geometry, true);
            Plane PlaneAligned = Plane.Unset;
            DA.GetData(1, ref PlaneAligned);
            // An unset or invalid plane falls back to world XY.
            if (!PlaneAligned.IsValid)
                PlaneAligned = Plane.WorldXY;
            if (GeometryBase.Count == 0)
                return;
            if (!PlaneAligned.IsValid)
                PlaneAligned = Plane.WorldXY;

            // Variabel Internal
            BoundingBox CommonBounding = GeometryBase[0].GetBoundingBox(PlaneAligned);
            List<BoundingBox> IndividualBounding = new List<BoundingBox>();
            foreach (GeometryBase T in GeometryBase)
            {
                BoundingBox TBound = T.GetBoundingBox(PlaneAligned);
                CommonBounding.Union(TBound);
                IndividualBounding.Add(TBound);
            }


            // Variabel keluaran
            List<GeometryBase> X2 = new List<GeometryBase>();
            List<GeometryBase> X1 = new List<GeometryBase>();
            List<GeometryBase> Y2 = new List<GeometryBase>();
            List<GeometryBase> Y1 = new List<GeometryBase>();
            List<GeometryBase> Z2 = new List<GeometryBase>();
            List<GeometryBase> Z1 = new List<GeometryBase>();

            // Mencari posisinya
            Line BBoxX = new Line(CommonBounding.PointAt(0, 0, 0), CommonBounding.PointAt(1, 0, 0));
            Line BBoxY = new Line(CommonBounding.PointAt(0, 0, 0), CommonBounding.PointAt(0, 1, 0));
            Line BBoxZ = new Line(CommonBounding.PointAt(0, 0, 0), CommonBounding.PointAt(0, 0, 1));

            for (int i = 0; i < GeometryBase.Count; i++)
            {
                // With includeInterior false, the center moves to the nearest point on the box
                // surface. Example in world XY: with a common box from (0,0,0) to (10,4,2), a
                // center at (0.5,2,1) lands on (0,2,1). Its X parameter is 0, so the item goes to
                // X1.
                Point3d temp = CommonBounding.ClosestPoint(IndividualBounding[i].Center, false);

                double X2or1 = BBoxX.ClosestParameter(temp);
                // Exact equality is used. A point on an edge or corner matches X before Y and Y
                // before Z, so each item goes to one list at most.
                if (X2or1 == 0)
                    X1.Add(GeometryBase[i]);
                else if (X2or1 == 1)
                    X2.Add(GeometryBase[i]);
                else
                {
                    double Y2or1 = BBoxY.ClosestParameter(temp);
                    if (Y2or1 == 0)
                        Y1.Add(GeometryBase[i]);
                    else if (Y2or1 == 1)
                        Y2.Add(GeometryBase[i]);
                    else
                    {
                        double Z2or1 = BBoxZ.ClosestParameter(temp);
                        if (Z2or1 == 0)
                            Z1.Add(GeometryBase[i]);
                        else if (Z2or1 == 1)
                            Z2.Add(GeometryBase[i]);
                        else
                        {
                            // Reached when no parameter is exactly 0 or 1; the warning reports the
                            // item index and all three parameters.
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, String.Format(SR.ErrorOnIndex, i, X2or1, Y2or1, Z2or1));
                        }
                    }
                }

            }

            // Kirim keluaran
            DA.SetDataList(0, X2);
            DA.SetDataList(1, X1);
            DA.SetDataList(2, Y2);
            DA.SetDataList(3, Y1);
            DA.SetDataList(4, Z2);
            DA.SetDataList(5, Z1);
        }

        protected override System.Drawing.Bitmap Icon => Resources.Resource.XYZPosition_7;

        public override Guid ComponentGuid
        {
            get { return new Guid(SR.XYZPosition_7_Component); }
        }
    }


}
