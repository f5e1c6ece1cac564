/*
 * Grasshopper component that sorts a list of geometries into six outputs according to which face
 * of their shared bounding box each one lies against. Every box is measured against the input
 * plane, which is world XY when the input is missing or invalid. The boxes are unioned into one
 * overall box. The centre of each geometry's own box is moved to the nearest point on the overall
 * box's surface. That point's parameter along the box's X, Y and Z edges, tested in that order,
 * chooses the output. A geometry that matches no face only produces a warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Collections;
using Rhino.Geometry;
using RenreTor.Midi;

namespace TalvaRel
{
    public class XYZPosition : GH_Component, ICategoryIndexed
    {

        public ushort CategoryIndex => 7;
        /// <summary>
        /// Initializes a new instance of the XYZPosition class.
        /// </summary>
        public XYZPosition()
          : base(Tags.XYZPosition, Tags.XYZPosition_NN,
              Tags.XYZPosition,
              SubCategories.CurveTools, SubCategories.BoundaryBox)
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(Tags.Geometries, Tags.Geometries_NN, Tags.Geometries_Description, GH_ParamAccess.list);
            // The plane defaults to world XY.
            pManager.AddPlaneParameter(Tags.Plane, Tags.Plane_NN, Tags.Plane_NN, GH_ParamAccess.item, Plane.WorldXY);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Tags.X_, Tags.X_NN, Tags.X_, GH_ParamAccess.list);
            pManager.AddGeometryParameter(Tags.NX_, Tags.NX_NN, Tags.NX_, GH_ParamAccess.list);
            pManager.AddGeometryParameter(Tags.Y_, Tags.Y_NN, Tags.Y_, GH_ParamAccess.list);
            pManager.AddGeometryParameter(Tags.NY_, Tags.NY_NN, Tags.NY_, GH_ParamAccess.list);
            pManager.AddGeometryParameter(Tags.Z_, Tags.Z_NN, Tags.Z_, GH_ParamAccess.list);
            pManager.AddGeometryParameter(Tags.NZ_, Tags.NZ_NN, Tags.NZ_, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_Goo> inputs = new List<IGH_Goo>();
            DA.GetDataList(0, inputs);
            List<GeometryBase> geometries = brasaRo.Cast.CastToGeometryBase(inputs, false);
            Plane plane = Plane.Unset;
            DA.GetData(1, ref plane);
            if (!plane.IsValid) plane = Plane.WorldXY;
            // With no geometry, nothing is output.
            if (geometries.Count == 0) return;
            if (!plane.IsValid) plane = Plane.WorldXY;
            // The overall box is seeded with the first geometry's box; the loop below unions that
            // box in again, which leaves it unchanged.
            BoundingBox bbox = geometries[0].GetBoundingBox(plane);

            List<BoundingBox> tempBoundingBoxes = new List<BoundingBox>();
            foreach (GeometryBase go in geometries)
            {
                BoundingBox tempBBox = go.GetBoundingBox(plane);
                bbox.Union(tempBBox);
                // Each box is stored at the same index as its geometry, so index i below refers to
                // both.
                tempBoundingBoxes.Add(tempBBox);
            }
            List<GeometryBase> posZ = new List<GeometryBase>();
            List<GeometryBase> negZ = new List<GeometryBase>();
            List<GeometryBase> posX = new List<GeometryBase>();
            List<GeometryBase> negX = new List<GeometryBase>();
            List<GeometryBase> posY = new List<GeometryBase>();
            List<GeometryBase> negY = new List<GeometryBase>();
            // Edge lines from the box's minimum corner: parameter 0 lies on that axis's minimum
            // face and parameter 1 on its maximum face.
            Line xLine = new Line(bbox.PointAt(0, 0, 0), bbox.PointAt(1, 0, 0));
            Line yLine = new Line(bbox.PointAt(0, 0, 0), bbox.PointAt(0, 1, 0));
            Line zLine = new Line(bbox.PointAt(0, 0, 0), bbox.PointAt(0, 0, 1));
            for (int i = 0; i < geometries.Count; i++)
            {
                // Passing false returns a point on the box surface rather than the centre itself.
                // Example: for a box spanning 0 to 10 on every axis and a centre at (9, 5, 5), the
                // result is (10, 5, 5), so tX is 1 and the geometry goes to +X.
                Point3d xyz = bbox.ClosestPoint(tempBoundingBoxes[i].Center, false);
                double tX = xLine.ClosestParameter(xyz);
                // Only exact parameters of 0 or 1 count as a match. X is tested before Y and Y
                // before Z, so a point on an edge or corner goes to the first axis that matches.
                if(tX == 0) negX.Add(geometries[i]);
                else if(tX == 1)posX.Add(geometries[i]);
                else
                {
                    double tY = yLine.ClosestParameter(xyz);
                    if (tY == 0) negY.Add(geometries[i]);
                    else if (tY == 1) posY.Add(geometries[i]);
                    else
                    {
                        double tZ = zLine.ClosestParameter(xyz);
                        if (tZ == 0) negZ.Add(geometries[i]);
                        else if (tZ == 1) posZ.Add(geometries[i]);
                        else AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"XYZ{i} {tX} {tY} {tZ} Unsolvable Relationship");
                    }
                }
            }

            // Outputs are written in the order +X, -X, +Y, -Y, +Z, -Z, matching the registered
            // output parameters.
            DA.SetDataList(0, posX);
            DA.SetDataList(1, negX);
            DA.SetDataList(2, posY);
            DA.SetDataList(3, negY);
            DA.SetDataList(4, posZ);
            DA.SetDataList(5, negZ);
        }

        void GroupInPosition(BoundingBox box, Point3d pt, out double x, out double y, out double z)
        {
            Line xLine = new Line(box.PointAt(0, 0, 0), box.PointAt(1, 0, 0));
            Line yLine = new Line(box.PointAt(0, 0, 0), box.PointAt(0, 1, 0));
            Line zLine = new Line(box.PointAt(0, 0, 0), box.PointAt(0, 0, 1));

            x = xLine.ClosestParameter(pt);
            y = yLine.ClosestParameter(pt);
            z = zLine.ClosestParameter(pt);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Pictures.XYZPosition();
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Tags.XYZPosition_ID); }
        }
    }
}
