/*
 * Squashes a set of geometry along a plane's Z axis by the factor 1/num and stacks num copies so
 * that the stack fills the original height. Geo.CageMesh converts the input goo into geometry. A
 * bounding box taken in plane coordinates gives the base corner and the height. Copy j of every
 * object goes to branch {j} of the output tree.
 */
using System;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace TalvaRel
{
    public class DistributeArrayZ : GH_Component, ICategoryComponent
    {
        public ushort CategoryIndex => 2;

        public DistributeArrayZ()
            : base(ComponentStrings.NICK_DIST_ARRAY,
                ComponentStrings.NAME_DIST_ARRAY,
                ComponentStrings.INFO_DIST_ARRAY,
                ComponentStrings.SUBCATEGORY_GEOMETRY_2,
                ComponentStrings.SUBCATEGORY_OBJECT)
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(ComponentStrings.NAME_OBJECTS, ComponentStrings.NAME_OBJECTS,
                ComponentStrings.NAME_OBJECTS, GH_ParamAccess.list);
            pManager.AddIntegerParameter(ComponentStrings.NICK_NUM, ComponentStrings.NAME_NUM,
                ComponentStrings.NICK_NUM, GH_ParamAccess.item, 1);
            pManager.AddPlaneParameter(ComponentStrings.NAME_PLANE, ComponentStrings.NAME_PLANE,
                ComponentStrings.NAME_PLANE, GH_ParamAccess.item, Plane.WorldXY);

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(ComponentStrings.NAME_OBJECTS, ComponentStrings.NAME_OBJECTS,
                ComponentStrings.NAME_OBJECTS, GH_ParamAccess.tree);

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_Goo> objects = new List<IGH_Goo>();
            Plane pln = Plane.WorldXY;
            int num = 1;

            DA.GetDataList(0, objects);
            DA.GetData(1, ref num);
            DA.GetData(2, ref pln);

            List<GeometryBase> geometry = Geo.CageMesh(objects, true);
            if (geometry.Count == 0) { return; }
            // The box is measured in plane coordinates; it starts from the first item and the loop
            // unions every item, including the first one again, which does not change the box.
            BoundingBox box = geometry[0].GetBoundingBox(pln);

            foreach (GeometryBase item in geometry) { box.Union(item.GetBoundingBox(pln)); }
            Point3d corner = box.PointAt(0, 0, 0);
            // corner is in plane coordinates, so PointAt maps it back to world space; the scale
            // origin then sits at the box's low corner and the bottom stays fixed.
            pln.Origin = pln.PointAt(corner.X, corner.Y, corner.Z);

            // Clamping to 1 keeps the division below from being by zero; with num 1, a single copy
            // scaled by 1 is output.
            if (num < 1) num = 1;
            double step = 1.0 / num;
            Transform xforma = Transform.Scale(pln, 1.0, 1.0, step);
            // With a box 10 units tall and num 4, step is 0.25 and vector is ZAxis × 2.5, so
            // copies sit at offsets 0, 2.5, 5 and 7.5, each 2.5 tall, filling the 10.
            Vector3d vector = pln.ZAxis * (box.PointAt(0, 0, step).Z - box.PointAt(0, 0, 0).Z);
            DataTree<GeometryBase> outGrid = new DataTree<GeometryBase>();

            List<GH_Path> paths = new List<GH_Path>();
            for (int j = 0; j < num; j++)
                paths.Add(new GH_Path(j));

            foreach (GeometryBase item in geometry)
            {
                GeometryBase obj = item.Duplicate();
                obj.Transform(xforma);
                for (int j = 0; j < num; j++)
                {
                    GeometryBase myDup = obj.Duplicate();
                    myDup.Translate((double)j * vector);
                    outGrid.Add(myDup, paths[j]);
                }
                // The scaled object is disposed once all its copies are made; only the duplicates
                // reach the output.
                obj.Dispose();
            }
            DA.SetDataTree(0, outGrid);
        }


        protected override System.Drawing.Bitmap Icon => Icons.icon_distarray;

        public override Guid ComponentGuid => new Guid(ComponentStrings.GUID_DIST_ARRAY);
    }
}
