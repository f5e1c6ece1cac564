/*
 * Splits the combined extent of the input geometry into equal bands along the Y axis of a plane,
 * and stacks one squashed copy of every input in each band. The combined bounding box is measured
 * in the plane's own coordinates. The plane origin is then moved to the box's minimum corner. Each
 * input is scaled along the plane's Y axis by 1/count about that corner. It is then copied count
 * times, each copy shifted by one band height. Copy i of every input goes to branch {i}, so each
 * branch holds one full layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using GH_IO.Serialization;

namespace TalvaRel
{
    public class DistributeArrayY : GH_Component, ICategoryIndexed
    {
        #region Setup

        public ushort CategoryIndex
        {
            get { return 1; }
        }

        /// <summary>
        /// Initializes a new instance of the DistributeArrayY class.
        /// </summary>
        public DistributeArrayY()
          : base(WR_Resource1.DistArray_Title, WR_Resource1.DistArray_NickName, WR_Resource1.DistArray_Description, WR_Resource1.WRCategory0, WR_Resource1.SubCategory3)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(WR_Resource1.Param_OutputParam, WR_Resource1.Param_OutputParam, WR_Resource1.Param_OutputParam, GH_ParamAccess.list);
            pManager.AddIntegerParameter(WR_Resource1.Int_Param_Input, WR_Resource1.DistArray_InputParam, WR_Resource1.Int_Param_Input, GH_ParamAccess.item, 1);
            pManager.AddPlaneParameter(WR_Resource1.PlaneParam, WR_Resource1.PlaneParam, WR_Resource1.PlaneParam, GH_ParamAccess.item, Plane.WorldXY);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(WR_Resource1.Param_OutputParam, WR_Resource1.Param_OutputParam, WR_Resource1.Param_OutputParam, GH_ParamAccess.tree);
        }

        #endregion

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var inGeo = new List<IGH_Goo>();
            var plane = Plane.WorldXY;
            int number = 1;

            DA.GetDataList(0, inGeo);
            DA.GetData(1, ref number);
            DA.GetData(2, ref plane);

            // cast to geometryBase
            var geo = Utils.CastGoosToGeometryBases(inGeo, true);

            // Nothing castable means no output is set at all, and geo[0] below would otherwise be
            // out of range.
            if(geo.Count == 0) return;

            // set inital boundingBox
            var box = geo[0].GetBoundingBox(plane);

            // get box of all geo
            foreach (var g in geo)
            {
                // The union includes geo[0] a second time, which does not change the box.
                box.Union(g.GetBoundingBox(plane));
            }

            // reset origin to bottom left corner
            plane.Origin = plane.PointAt(box.Min.X, box.Min.Y, box.Min.Z);

            // Clamping to at least 1 avoids a division by zero and a loop that would produce no
            // copies.
            if(number < 1) number = 1;
            var scale = 1.0 / number;
            var reScale = Transform.Scale(plane, 1, scale, 1);
            // Example: count 4 and a box 8 units tall give scale 0.25. Each copy is then 2 units
            // tall, and copy i is shifted by 2·i along the plane Y axis: 0, 2, 4 and 6. The stack
            // fills the original 8 units.
            var newY = plane.YAxis * ((box.Max.Y - box.Min.Y) * scale);

            var tree = new DataTree<GeometryBase>();
            // Paths are built once, so every input reuses the same branch objects {0}..{count-1}.
            var paths = new List<GH_Path>();

            // make paths
            for (int i = 0; i < number; i++) paths.Add(new GH_Path(i));

            // loop through geo
            foreach (var g in geo)
            {
                // The scale is applied to a duplicate so the input geometry itself is not
                // transformed.
                var d = g.Duplicate();
                d.Transform(reScale);

                // loop through number
                for (int i = 0; i < number; i++)
                {
                    // Each band needs its own object because Translate changes the geometry in
                    // place.
                    var c = d.Duplicate();
                    // translate and add
                    c.Translate(i * newY);
                    tree.Add(c, paths[i]);
                }

                // Only the per-band copies go into the tree, so the scaled intermediate is
                // released here.
                d.Dispose();
            }

            DA.SetDataTree(0, tree);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return WR_Resource1.DistribuateArrayComponentIcon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(WR_Resource1.DistArray_Guid); }
        }
    }
}
