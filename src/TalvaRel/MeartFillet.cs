/*
 * Builds a transform that carries one rectangle, read as a polyline, onto another by combining a
 * shear with a translation, and can apply it to a list of geometry. Corners 0, 1 and 3 of each
 * polyline give two edge directions. MapVector turns these into the shear's X and Y images. The
 * shear vector defaults to the unit normal of the target rectangle.
 */
using System;
using System.Collections.Generic;
using Grasshopper;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry.Collections;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters.Hints;


namespace TalvaRel
{
    public class RecRecShearTransform : GH_Component, ICategoryComponent
    {
        public ushort CategoryIndex => 3;

        public RecRecShearTransform()
          : base(ComponentStrings.NICK_SHEADR_TRANS,
                 ComponentStrings.NAME_SHEADR_TRANS,
                 ComponentStrings.INFO_SHEADR_TRANS,
                 ComponentStrings.SUBCATEGORY_GEOMETRY_2,
                 ComponentStrings.SUBCATEGORY_TRANSFORM)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            ComputeInterface.SetRhinoVersion();
            if (InterStr.NEWER_RELEASE)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ComponentStrings.MSG_OLD_VERSION);
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(ComponentStrings.NICK_FROM_RECT, ComponentStrings.NAME_FROM_RECT,
                ComponentStrings.INFO_FROM_RECT, GH_ParamAccess.item);
            pManager.AddCurveParameter(ComponentStrings.NICK_TO_RECT, ComponentStrings.NAME_TO_RECT,
                ComponentStrings.INFO_TO_RECT, GH_ParamAccess.item);
            pManager.AddVectorParameter(ComponentStrings.NICK_SHEAR_VEC, ComponentStrings.NAME_SHEAR_VEC,
                ComponentStrings.INFO_SHEAR_VEC, GH_ParamAccess.item);
            pManager[2].Optional = true;
            pManager.AddGeometryParameter(ComponentStrings.NICK_GEOMETRY, ComponentStrings.NAME_GEOMETRY,
                ComponentStrings.INFO_GEOMETRY, GH_ParamAccess.list);
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTransformParameter(ComponentStrings.SUBCATEGORY_TRANSFORM, ComponentStrings.SUBCATEGORY_TRANSFORM,
                ComponentStrings.SUBCATEGORY_TRANSFORM, GH_ParamAccess.item);
            pManager.AddGeometryParameter(ComponentStrings.NAME_GEOMETRY, ComponentStrings.NAME_GEOMETRY,
                ComponentStrings.NAME_GEOMETRY, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The GetData results are ignored; a polyline conversion that yields null stops the
            // method before any output is set.
            Curve crvFrom = null; DA.GetData(0, ref crvFrom); Polyline plFrom = Geo.GetPolyFromCrv(crvFrom);
            Curve crvTo = null; DA.GetData(1, ref crvTo); Polyline plTo = Geo.GetPolyFromCrv(crvTo);
            Vector3d shearVector = Vector3d.Unset;       DA.GetData(2, ref shearVector);
            if (plFrom == null || plTo == null)          { return; }

            // The unit normal of the source rectangle comes from its edges 0→1 and 0→3.
            Vector3d tsVec = Vector3d.CrossProduct(plFrom[1] - plFrom[0], plFrom[3] - plFrom[0]); tsVec.Unitize();

            // An unset or zero shear vector is replaced by the target's unit normal, and the
            // message records whether the default or the supplied vector was used.
            if (!shearVector.IsValid || shearVector.IsZero)
            {
                shearVector = Vector3d.CrossProduct(plTo[1] - plTo[0], plTo[3] - plTo[0]);
                shearVector.Unitize();
                Message = ComponentStrings.MSG_DEF_VECTOR_T;
            }
            else { Message = ComponentStrings.MSG_DEF_VECTOR_S; }

            Plane pFrom = new Plane(plFrom[0], tsVec);
            // The plane is rebuilt so that its X axis follows the projected edge 0→1 and its Y
            // axis lies in the plane of both projected edges.
            pFrom = new Plane(plFrom[0], pFrom.ClosestPoint(plFrom[1]) - plFrom[0], pFrom.ClosestPoint(plFrom[3]) - plFrom[0]);

            Vector3d sX = MapVector(plFrom[1] - plFrom[0], plTo[1] - plTo[0], pFrom.XAxis);
            Vector3d sY = MapVector(plFrom[3] - plFrom[0], plTo[3] - plTo[0], pFrom.YAxis);
            // tsVec was unitized above, so dividing by its length leaves shearVector unchanged in
            // that case.
            Vector3d sV = shearVector / tsVec.Length;
            // The shear about pFrom is applied first, then the translation moves source corner 0
            // onto target corner 0.
            Transform xFrom = Transform.Translation(plTo[0] - plFrom[0]) * Transform.Shear(pFrom, sX, sY, sV);

            DA.SetData(0, xFrom);

            List<GeometryBase> data = new List<GeometryBase>();
            DA.GetDataList(3, data);
            if (data.Count > 0)
            {
                // The items are transformed in place, nulls are skipped, and the geometry output
                // is set only when the list is non-empty.
                foreach (var item in data) { if (item != null) { item.Transform(xFrom); } }
                DA.SetDataList(1, data);
            }
        }
        /// <summary>
        /// MapVector scales the target edge by the source edge's length, unitizes the source edge
        /// and returns vT + vD − vF. For vF (2,0,0), vT (4,0,0) and vD (1,0,0), vT becomes (2,0,0)
        /// and vF becomes (1,0,0), giving (2,0,0): the axis is doubled, as the width is.
        /// </summary>
        private Vector3d MapVector(Vector3d vF, Vector3d vT, Vector3d vD)
        {
            vT /= vF.Length;
            vF.Unitize();
            return vT + vD - vF;
        }

        protected override System.Drawing.Bitmap Icon => Icons.icon_ShearTransform;

        public override Guid ComponentGuid => new Guid(ComponentStrings.GUID_SHEAR_TRANSFORM);
    }
}
