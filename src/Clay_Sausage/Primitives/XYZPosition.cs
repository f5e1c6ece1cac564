/*
 * Sorts geometry into six lists according to which face of their combined bounding box, measured
 * in a chosen plane, each item's box centre is projected onto. Every item's box is computed in
 * that plane's frame and unioned. Each centre is then projected onto the union's surface and
 * tested against the three box edges that leave the minimum corner. Items that match no face
 * exactly only raise a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;
using 쾵;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
  public class XYZPosition : GH_Component, 쾴
  {
    public ushort CategoryIndex
    {
      get { return 7; }
    }
    public XYZPosition()
      : base(a.aq.쿿퀕(), a.aq.쿿쾼(), a.aq.쿿퀕(), a.aq.쾵(), a.aq.쿡쾡())
    {
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddGeometryParameter(a.aq.쿿퀔(), a.aq.쿪쿨(), a.aq.쿿쿰(), GH_ParamAccess.list);
      pManager.AddPlaneParameter(a.aq.쿿쿴(), a.aq.쿡퀇(), a.aq.쿡퀇(), GH_ParamAccess.item, Plane.WorldXY);
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddGeometryParameter(a.aq.쿿쾦(), a.aq.쿿쿛(), a.aq.쿿쾦(), GH_ParamAccess.list);
      pManager.AddGeometryParameter(a.aq.쿿퀚(), a.aq.쿿쿷(), a.aq.쿿퀚(), GH_ParamAccess.list);
      pManager.AddGeometryParameter(a.aq.쿿쾮(), a.aq.쿿쾨(), a.aq.쿿쾮(), GH_ParamAccess.list);
      pManager.AddGeometryParameter(a.aq.쿿퀃(), a.aq.쿿쿍(), a.aq.쿿퀃(), GH_ParamAccess.list);
      pManager.AddGeometryParameter(a.aq.쿿쾠(), a.aq.쿿쾯(), a.aq.쿿쾠(), GH_ParamAccess.list);
      pManager.AddGeometryParameter(a.aq.쿿퀈(), a.aq.쿿쾩(), a.aq.쿿퀈(), GH_ParamAccess.list);
    }
    protected override void SolveInstance(IGH_DataAccess DA)
    {
      List<IGH_Goo> inList = new List<IGH_Goo>();
      DA.GetDataList(0, inList);
      List<GeometryBase> inGeoms = global::쾵.퀑.쾵(inList, true);

      // An unset or invalid plane falls back to world XY, which is also the input default.
      Plane plane = Plane.Unset;
      DA.GetData(1, ref plane);
      if (!plane.IsValid)
        plane = Rhino.Geometry.Plane.WorldXY;

      // Without geometry, all six outputs are left unset.
      if (inGeoms.Count == 0)
        return;

      if (!plane.IsValid)
        plane = Rhino.Geometry.Plane.WorldXY;

      // Boxes are taken in the plane's frame, so the faces and edges below are plane-aligned.
      // Starting from the first box and unioning every box, including that one again, gives the
      // overall extent.
      BoundingBox boundingBox = inGeoms[0].GetBoundingBox(plane);
      List<BoundingBox> metatronBoundingBoxs = new List<BoundingBox>();
      foreach (GeometryBase inGeo in inGeoms)
      {
        BoundingBox moleculeBoundingBox = inGeo.GetBoundingBox(plane);
        boundingBox.Union(moleculeBoundingBox);
        metatronBoundingBoxs.Add(moleculeBoundingBox);
      }

      List<GeometryBase> bottomList = new List<GeometryBase>();
      List<GeometryBase> topList = new List<GeometryBase>();
      List<GeometryBase> leftList = new List<GeometryBase>();
      List<GeometryBase> rightList = new List<GeometryBase>();
      List<GeometryBase> backwardList = new List<GeometryBase>();
      List<GeometryBase> forwardList = new List<GeometryBase>();

      Line xLine = new Line(boundingBox.PointAt(0, 0, 0), boundingBox.PointAt(1, 0, 0));
      Line yLine = new Line(boundingBox.PointAt(0, 0, 0), boundingBox.PointAt(0, 1, 0));
      Line zLine = new Line(boundingBox.PointAt(0, 0, 0), boundingBox.PointAt(0, 0, 1));

      for (int i = 0; i < inGeoms.Count; i++)
      {
        // With false, the closest point is forced onto the box surface, so even a centre deep
        // inside lands on some face.
        Point3d closestPoint = boundingBox.ClosestPoint(metatronBoundingBoxs[i].Center, false);

        // An edge parameter is exactly 0 or 1 only on the minimum or maximum face of that axis: in
        // a box from 0 to 10, a centre projected to x = 10 gives 1 and goes to topList. X faces
        // are tested first, then Y, then Z, so an item on an edge or corner goes to the first axis
        // that matches.
        double xParameter = xLine.ClosestParameter(closestPoint);
        if (xParameter == 0)
        {
          bottomList.Add(inGeoms[i]);
          continue;
        }
        if (xParameter == 1)
        {
          topList.Add(inGeoms[i]);
          continue;
        }
        double yParameter = yLine.ClosestParameter(closestPoint);
        if (yParameter == 0)
        {
          leftList.Add(inGeoms[i]);
          continue;
        }
        if (yParameter == 1)
        {
          rightList.Add(inGeoms[i]);
          continue;
        }
        double zParameter = zLine.ClosestParameter(closestPoint);
        if (zParameter == 0)
        {
          forwardList.Add(inGeoms[i]);
          continue;
        }
        if (zParameter == 1)
        {
          backwardList.Add(inGeoms[i]);
          continue;
        }
        // A point whose parameters are not exactly 0 or 1 on any axis lands in no list and only
        // yields this warning, with its index and three parameters.
        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, string.Format(a.aq.쿿쿩(), i, xParameter, yParameter, zParameter));
      }

      // Outputs are ordered top, bottom, right, left, backward, forward, which is not the order in
      // which the lists are filled.
      DA.SetDataList(0, topList);
      DA.SetDataList(1, bottomList);
      DA.SetDataList(2, rightList);
      DA.SetDataList(3, leftList);
      DA.SetDataList(4, backwardList);
      DA.SetDataList(5, forwardList);
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::쾵.퀓.쿮(); }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid(a.aq.쿿쾿()); }
    }
  }
}
