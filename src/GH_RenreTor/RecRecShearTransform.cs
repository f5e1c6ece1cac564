/*
 * Builds a transform that carries one four-cornered outline onto another. Both input curves become
 * polylines, and corner 0 with its neighbouring corners 1 and 3 gives two edge vectors on each. A
 * shear about the source corner, followed by a translation, then maps the source edges onto the
 * target ones. The third axis comes from the optional vector input, or from the target's own edges
 * when that input is missing or zero. The transform is output and also applied in place to the
 * optional geometry list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.Common;
using Grasshopper.Kernel;
using Rhino.Geometry;

// ReSharper disable once CheckNamespace
namespace RenreTor
{
    public class RecRecShearTransform : GH_Component, IComponentCategory
    {
        public RecRecShearTransform() : base(
            a.aq.퀕쿻(), a.aq.퀕퀙(), a.aq.퀕쿝(), a.aq.쾵(), a.aq.쿡쿓())
        {
        }

        public ushort CategoryIndex => (ushort) GH_Category.Util;

        public override void AddedToDocument(GH_Document document)
        {
            WriteText.POS();

            if (CaClass.Invalid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, a.aq.쿡쿢());
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(a.aq.퀕퀉(), a.aq.퀕퀉(), a.aq.퀕퀉(), GH_ParamAccess.item);
            pManager.AddCurveParameter(a.aq.퀕쾬(), a.aq.퀕쾬(), a.aq.퀕쾬(), GH_ParamAccess.item);
            pManager.AddVectorParameter(a.aq.퀕쿧(), a.aq.퀕쿧(), a.aq.퀕쿧(), GH_ParamAccess.item);
            // Inputs 2 and 3 are optional: the vector falls back to the target normal, and output
            // 1 is only set when the geometry list is non-empty.
            pManager[2].Optional = true;

            pManager.AddGeometryParameter(a.aq.퀜쾧(), a.aq.퀜쾧(), a.aq.퀜쾧(), GH_ParamAccess.list);
            pManager[3].Optional = true;
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTransformParameter(a.aq.쿡쿓(), a.aq.쿡쿓(), a.aq.쿡쿓(), GH_ParamAccess.item);
            pManager.AddGeometryParameter(a.aq.퀜쾧(), a.aq.퀜쾧(), a.aq.퀜쾧(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            Curve source = null;
            dataAccess.GetData(0, ref source);
            Polyline sPoly = source.Process();

            Curve target = null;
            dataAccess.GetData(1, ref target);
            Polyline tPoly = target.Process();

            Vector3d zBuffer = Vector3d.Unset;
            dataAccess.GetData(2, ref zBuffer);

            // Both outlines must exist, and because corners 0, 1 and 3 are indexed, each needs at
            // least four vertices.
            if (sPoly == null || tPoly == null) return;

            Vector3d sourceZVec = Vector3d.CrossProduct(sPoly[1] - sPoly[0], sPoly[3] - sPoly[0]);
            sourceZVec.Unitize();

            //Z轴为空时，假设光滑面，并且弯曲程度较低
            if (!zBuffer.IsValid || zBuffer.IsZero)
            {
                // Without a usable vector input, the target's edge cross product serves as the
                // third axis, and Message shows which of the two modes was used.
                zBuffer = Vector3d.CrossProduct(tPoly[1] - tPoly[0], tPoly[3] - tPoly[0]);
                zBuffer.Unitize();
                Message = a.aq.퀕쾾();
            }
            else
            {
                Message = a.aq.퀕쿙();
            }

            var sourcePlane = new Plane(sPoly[0], sourceZVec);
            // Rebuilding the plane from the two source edges sets its X axis along edge 0→1 and
            // its Y axis toward corner 3, rather than the axes chosen from the normal alone.
            sourcePlane = new Plane(sPoly[0],
                sourcePlane.ClosestPoint(sPoly[1]) - sPoly[0],
                sourcePlane.ClosestPoint(sPoly[3]) - sPoly[0]);

            //获取从xy轴旋转到目标平面的变换矩阵
            Vector3d xShear = getShear(sPoly[1] - sPoly[0], tPoly[1] - tPoly[0], sourcePlane.XAxis);
            // Edge 0→1 already lies in the plane, so its X axis is that unit edge and the X shear
            // is simply the scaled target edge. The Y axis is made perpendicular to X, so getShear
            // adds back the gap when the source corner is not square.
            Vector3d yShear = getShear(sPoly[3] - sPoly[0], tPoly[3] - tPoly[0], sourcePlane.YAxis);
            Vector3d zShear = zBuffer / sourceZVec.Length;
            // Multiplication order applies the shear about source corner 0 first, then the
            // translation moves that corner onto target corner 0.
            Transform t = Transform.Translation(tPoly[0] - sPoly[0]) * Transform.Shear(sourcePlane, xShear, yShear, zShear);

            dataAccess.SetData(0, t);

            var geometries = new List<GeometryBase>();
            dataAccess.GetDataList(3, geometries);
            if (geometries.Count > 0)
            {
                foreach (GeometryBase geo in geometries)
                {
                    // Each non-null geometry is transformed in place; null items stay in the
                    // output list unchanged.
                    geo?.Transform(t);
                }

                dataAccess.SetDataList(1, geometries);
            }
        }

        /// <summary>
        /// Scales the target edge by the inverse of the source edge length and corrects for the
        /// axis. For example, v1 = (2,0,0), v2 = (4,1,0) and xAxis = (1,0,0) make v2 (2,0.5,0) and
        /// v1 (1,0,0), giving (2,0.5,0).
        /// </summary>
        private Vector3d getShear(Vector3d v1, Vector3d v2, Vector3d xAxis)
        {
            v2 /= v1.Length;
            v1.Unitize();
            return v2 + xAxis - v1;
        }

        protected override Bitmap Icon => ImgData.ShearTransform();


        public override Guid ComponentGuid => new Guid(a.aq.퀕쿼());
    }
}
