/*
 * Bends a cached mesh toward a curve or surface. When the mesh source changes, on the first solve,
 * or when Refresh is true, it stores the mesh and builds one Weight per vertex. Each Weight
 * records the vertex's closest parameter, closest point and distance on the target, and a Refresh
 * solve stops there without output. Later solves take the target again, recompute weights only if
 * the magnitude changed, and move each vertex by its weight times how far its stored parameter's
 * point now lies from the recorded closest point. The output is a copy without colors, while the
 * preview draws the colored cache.
 */
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;

namespace TalvaRel
{
    public class MorphMesh : GH_Component, ICategoryIndexed
    {
        /// <summary>
        /// Cached mesh whose vertices Morph overwrites on each solve; the preview draws it.
        /// </summary>
        private Mesh msh;
        private BoundingBox box = BoundingBox.Empty;
        private Curve crv;
        private Surface surf;
        /// <summary>
        /// Instance id of the first source wired to the mesh input at the last rebuild; a different
        /// id triggers a rebuild.
        /// </summary>
        private Guid guid;
        /// <summary>
        /// Magnitude last applied to the weights, compared in Morph to skip recalculation when it
        /// is unchanged.
        /// </summary>
        private double magnitude = 0;
        /// <summary>
        /// Fallback magnitude, kept from the last rebuild, used whenever the Magnitude input is
        /// zero or negative.
        /// </summary>
        private double longestDistance = 0;
        /// <summary>
        /// One weight per mesh vertex in vertex order, because Morph pairs them by index.
        /// </summary>
        private List<Weight> _weights;

        public ushort CategoryIndex => 6;

        public MorphMesh() : base("Morph Mesh", "Morph Mesh", "Morph Mesh", "Surface", "Mesh") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "Mesh", "Mesh", GH_ParamAccess.item);
            pManager.AddGenericParameter("Curve or Surface", "Curve or Surface", "Curve or Surface to morph the mesh to.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Refresh Mesh", "Refresh Mesh", "Refresh Mesh", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Magnitude", "Extent", "Overrides the magnitude of the morph.", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "Mesh", "Mesh", GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            box = BoundingBox.Empty;
            Mesh m = null;
            DA.GetData(0, ref m);
            if (m == null) return;

            bool refresh = false;
            DA.GetData(2, ref refresh);

            double magnitude = 0;
            DA.GetData(3, ref magnitude);

            object input = null;
            DA.GetData(1, ref input);

            this.surf = null;
            this.crv = null;
            // A curve is tried first and a surface only if that fails, so normally just one of crv
            // and surf is set afterwards.
            if (!GH_Convert.ToCurve(input, ref crv, GH_Conversion.Primary))
            {
                if (!GH_Convert.ToSurface(input, ref surf, GH_Conversion.Primary))
                {
                    this.surf = null;
                    this.crv = null;
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "The second input must be a curve or surface.");
                    return;
                }
            }

            // Guid.Empty when nothing is wired, so unwiring the mesh also counts as a new source.
            var sourceGuid = Params.Input[0].Sources.Count > 0 ? Params.Input[0].Sources[0].InstanceGuid : Guid.Empty;
            // Changing only the target curve or surface does not rebuild, so the stored parameters
            // stay fixed and the edited target drags the mesh.
            if (refresh || msh == null || this.guid != sourceGuid)
            {
                this.guid = sourceGuid;
                box = m.GetBoundingBox(true);
                msh = m;

                if (crv != null)
                {
                    longestDistance = Weight.LongestDistance(crv, m);
                    // For example, with a longest distance of 25 and a Magnitude of 0, the weights
                    // are built with 25.
                    if (magnitude <= 0) magnitude = longestDistance;
                    _weights = m.Vertices.Select(p => new Weight(p, crv, magnitude, this)).ToList();
                }
                else
                {
                    longestDistance = Weight.LongestDistance(surf, m);
                    if (magnitude <= 0) magnitude = longestDistance;
                    _weights = m.Vertices.Select(p => new Weight(p, surf, magnitude, this)).ToList();
                }
                // A Refresh solve only rebuilds the weights and outputs nothing.
                if (refresh) return;

            }

            // On solves without a rebuild, the fallback comes from the stored longestDistance.
            if (magnitude <= 0) magnitude = longestDistance;
            Morph(magnitude);

            // A duplicate is output so that clearing its colors leaves the colored cache intact
            // for the preview.
            var res = msh.DuplicateMesh();
            res.VertexColors.Clear();

            DA.SetData(0, res);
        }

        private void Morph(double magnitude)
        {
            // Colors are cleared first so that the loop below adds exactly one color per vertex.
            msh.VertexColors.Clear();
            //Update weights only if something has changed.
            if (this.magnitude != magnitude)
            {
                this.magnitude = magnitude;
                foreach (var w in _weights) w.RecalculateWeight(magnitude);
            }

            //Update mesh vertices and vertex color
            for (var i = 0; i < msh.Vertices.Count; i++)
            {
                // MovedPoint starts from the original vertex position, so repeated solves do not
                // add up their displacements.
                msh.Vertices.SetVertex(i, _weights[i].MovedPoint);
                // For example, weight 1 gives colVal 180 and color (75, 165, 235), while weight 0
                // gives (255, 255, 235).
                var colVal = (int)(180 * _weights[i].CurrentWeight);
                msh.VertexColors.Add(255 - colVal, (int)(255 - colVal * 0.5), 235);
            }
        }

        public override BoundingBox ClippingBox => box;

        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            if (msh == null) return;
            // The vertex colors are drawn first, then a white shaded pass at 0.6 transparency on
            // both sides is laid over them.
            args.Display.DrawMeshFalseColors(msh);
            var mat = new DisplayMaterial
            {
                Diffuse = Color.White, Transparency = 0.6,
                BackDiffuse = Color.White, BackTransparency = 0.6,
            };
            args.Display.DrawMeshShaded(msh, mat);
        }


        protected override System.Drawing.Bitmap Icon => Properties.Resources.MorphMesh;

        public override Guid ComponentGuid => new Guid(Properties.Resources.MORPH_MESH_GUID);

        /// <summary>
        /// Holds, for one original vertex, its closest parameter and point on the target, its
        /// distance and its weight. The displacement is read back against the owning component's
        /// current target each time.
        /// </summary>
        private class Weight
        {
            private Point3d controlPoint;
            public Point3d closestPoint;
            public bool isCurve;
            private MorphMesh morph;
            private double curveParameter = 0;
            private double surfaceParameterU = 0;
            private double surfaceParameterV = 0;
            private double weight = 0;
            private double distance = 0;

            public double CurrentWeight => weight;

            private bool movePoint = false;

            public Weight(Point3d controlPoint, Surface surface, double magnitude, MorphMesh morph)
            {
                this.morph = morph;
                this.controlPoint = controlPoint;
                isCurve = false;

                // If no closest point is found, the constructor returns early, movePoint stays
                // false and the vertex never moves.
                if (!surface.ClosestPoint(controlPoint, out surfaceParameterU, out surfaceParameterV)) return;
                closestPoint = surface.PointAt(surfaceParameterU, surfaceParameterV);
                this.distance = closestPoint.DistanceTo(controlPoint);
                RecalculateWeight(magnitude);
                movePoint = true;
            }

            public void RecalculateWeight(double magnitude)
            {
                // The weight is 1 - distance / magnitude, clamped to [0, 1]. For example, a
                // distance of 5 with a magnitude of 20 gives 0.75, and any distance of 20 or more
                // gives 0.
                this.weight = Math.Max((1 - this.distance / magnitude), 0.0);
                this.weight = Math.Min(1, this.weight);
            }

            public Weight(Point3d controlPoint, Curve curve, double magnitude, MorphMesh morph)
            {
                this.morph = morph;
                this.controlPoint = controlPoint;
                isCurve = true;
                if (!curve.ClosestPoint(controlPoint, out curveParameter)) return;
                closestPoint = curve.PointAt(curveParameter);
                distance = closestPoint.DistanceTo(controlPoint);
                RecalculateWeight(magnitude);
                movePoint = true;
            }

            private Vector3d MovedVector
            {
                get
                {
                    if (weight == 0) return Vector3d.Zero;
                    if (isCurve)
                    {
                        if (morph.crv == null) return Vector3d.Zero;
                        // Compares the current curve at the stored parameter with the closest
                        // point recorded at build time; an unchanged curve gives a zero vector.
                        return weight * (morph.crv.PointAt(curveParameter) - closestPoint);
                    }
                    if (morph.surf == null) return Vector3d.Zero;
                    return weight * (morph.surf.PointAt(surfaceParameterU, surfaceParameterV) - closestPoint);
                }
            }

            public Point3d MovedPoint
            {
                get
                {
                    if (!movePoint) return controlPoint;
                    return controlPoint + MovedVector;
                }
            }

            /// <summary>
            /// Takes the corner of the target's box furthest from the mesh box center, then
            /// measures from it to the mesh box corner furthest from that corner, giving a distance
            /// that spans both boxes.
            /// </summary>
            public static double LongestDistance(GeometryBase g, Mesh m)
            {
                var bounds = m.GetBoundingBox(false);
                var start = g.GetBoundingBox(true).FurthestPoint(bounds.Center);

                return start.DistanceTo(bounds.FurthestPoint(start));
            }

        }
    }
}
