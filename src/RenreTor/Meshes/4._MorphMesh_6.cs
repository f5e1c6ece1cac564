/*
 * Grasshopper component that binds every vertex of an input mesh to a guide curve or surface, then
 * moves the vertices as the guide changes. Binding happens when the toggle is on, when nothing is
 * cached, or when the mesh input's first source changes. It stores each vertex's origin, closest
 * guide parameter, gap and weight. Later solves keep that binding, only replace the curve or
 * surface field with the new guide, and UpdateMorph rewrites the cached mesh from it. That cached
 * mesh, coloured by weight, is also drawn as the preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Display;
using Rhino.Geometry;

using a;using 촤;namespace RenreTor.Meshes
{
    public class MorphMesh_6 : GH_Component, 촏
    {
        public ushort CategoryIndex => 6; public MorphMesh_6() : base(ar.촞춆(), ar.촞춆(), ar.촞춆(), ar.촤(), ar.촠쵷()) { }
        /// <summary>
        /// Reset at the start of every solve and given the mesh box only when the vertices are
        /// rebound.
        /// </summary>
        BoundingBox clippingBox = BoundingBox.Empty;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(ar.촠쵷(), ar.촠쵷(), ar.촠쵷(), GH_ParamAccess.item);
            pManager.AddGenericParameter(ar.촞쵡(), ar.촞쵡(), ar.촞쵈(), GH_ParamAccess.item);
            pManager.AddBooleanParameter(ar.촞쵽(), ar.촞쵽(), ar.촞쵽(), GH_ParamAccess.item, false);
            // Default 0.0; any value of zero or less falls back to defaultDistance.
            pManager.AddNumberParameter(ar.촞촚(), ar.촞촹(), ar.촞쵥(), GH_ParamAccess.item, 0.0);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        { pManager.AddMeshParameter(ar.촠쵷(), ar.촠쵷(), ar.촠쵷(), GH_ParamAccess.item); }
        /// <summary>
        /// Mesh whose vertices UpdateMorph rewrites in place; it is the input mesh object from the
        /// last binding.
        /// </summary>
        Mesh exMesh;
        Curve curve;
        /// <summary>
        /// These outlive a solve: exSourceGuid decides when to rebind, maxDistance holds the
        /// distance last applied to the weights, and defaultDistance is the FurthestDistance result
        /// from the last binding.
        /// </summary>
        Surface surface; Guid exSourceGuid; double maxDistance = 0.0; double defaultDistance;
        /// <summary>
        /// One entry per mesh vertex in vertex order; UpdateMorph indexes both by the same i.
        /// </summary>
        List<VertexMorph> vertices;
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            clippingBox = BoundingBox.Empty;
            Mesh mesh = null;
            DA.GetData(0, ref mesh);
            if (null == mesh) return;

            bool on = false;
            DA.GetData(2, ref on);
            var dist = 0.0; DA.GetData(3, ref dist);
            object obj = null; DA.GetData(1, ref obj);

            // Both are cleared first so a guide from an earlier solve does not linger; vertices
            // bound to a curve get a zero offset while only a surface is set, and the reverse.
            surface = null; curve = null;
            if (!GH_Convert.ToCurve(obj, ref curve, GH_Conversion.Both)
                && !GH_Convert.ToSurface(obj, ref surface, GH_Conversion.Both))
            {
                surface = null; curve = null;
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ar.촞쵋());
                return;
            }

            // Identity of the first wire into the mesh input, or Guid.Empty when there is none; a
            // new source forces rebinding even with the toggle off.
            var sourceGuid = Params.Input[0].SourceCount > 0 ? Params.Input[0].Sources[0].InstanceGuid : Guid.Empty;
            if (on || null == exMesh || exSourceGuid != sourceGuid)
            {
                exSourceGuid = sourceGuid;
                clippingBox = mesh.GetBoundingBox(true);
                exMesh = mesh;
                if (null != curve)
                {
                    defaultDistance = VertexMorph.FurthestDistance(curve, mesh);
                    if (dist <= 0.0) dist = defaultDistance;
                    vertices = mesh.Vertices.Select(v3 => new VertexMorph(v3, curve, dist, this)).ToList();
                }
                else
                {
                    defaultDistance = VertexMorph.FurthestDistance(surface, mesh);
                    if (dist <= 0.0) dist = defaultDistance;
                    vertices = mesh.Vertices.Select(v3 => new VertexMorph(v3, surface, dist, this)).ToList();
                }
                // With the toggle on, the solve only rebinds and sets no output, so each solve
                // while it stays on rebinds again.
                if (on) return;
            }

            if (dist <= 0.0) dist = defaultDistance;
            // Positions are recomputed from the stored origins, so repeated solves never stack
            // offsets.
            UpdateMorph(dist);
            // The output is a copy with colours removed; exMesh keeps its weight colours for the
            // preview.
            var mesh2 = exMesh.DuplicateMesh();
            mesh2.VertexColors.Clear();
            DA.SetData(0, mesh2);
        }

        private void UpdateMorph(double distance)
        {
            exMesh.VertexColors.Clear();
            if (maxDistance != distance)
            {
                maxDistance = distance;
                foreach (var item in vertices) item.UpdateDistance(distance);
            }
            for (int i = 0; i < exMesh.Vertices.Count; i++)
            {
                exMesh.Vertices.SetVertex(i, vertices[i].GetPosition());
                // Colour from weight: weight 1 gives num 180 and colour (75, 165, 235); weight 0
                // gives (255, 255, 235).
                var num = (int)(180.0 * vertices[i].Weight);
                exMesh.VertexColors.Add(255 - num, (int)(255.0 - num * 0.5), 235);
            }
        }

        public override BoundingBox ClippingBox => clippingBox;

        public override void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            if (null == exMesh) return;
            // False colours show the weight colours from UpdateMorph; a white shaded pass at
            // transparency 0.6 is layered over them.
            args.Display.DrawMeshFalseColors(exMesh);
            var displayMaterial = new DisplayMaterial();
            displayMaterial.Diffuse = displayMaterial.BackDiffuse = System.Drawing.Color.White;
            displayMaterial.Transparency = displayMaterial.BackTransparency = 0.6;
            args.Display.DrawMeshShaded(exMesh, displayMaterial);
        }

        protected override System.Drawing.Bitmap Icon => 촤.쵣.촦();
        public override Guid ComponentGuid => new Guid(ar.촞촢());

        private class VertexMorph
        {
            Point3d origin;
            public Point3d closest;
            public bool onCurve;
            double weight;
            public double Weight => weight;
            readonly MorphMesh_6 owner;
            readonly double curveParameter;
            readonly double surfaceU;
            readonly double surfaceV;
            readonly double gap;
            /// <summary>
            /// Stays false when ClosestPoint fails; such a vertex keeps weight 0 and GetPosition
            /// returns its origin.
            /// </summary>
            readonly bool found;
            public VertexMorph(Point3d point, Surface surface, double distance, MorphMesh_6 form)
            {
                owner = form;
                origin = point;
                onCurve = false;
                if (surface.ClosestPoint(point, out surfaceU, out surfaceV))
                {
                    closest = surface.PointAt(surfaceU, surfaceV);
                    gap = closest.DistanceTo(point);
                    UpdateDistance(distance);
                    found = true;
                }
            }

            public void UpdateDistance(double distance)
            {
                // The weight falls linearly with the gap and is clamped to 0..1: gap 2 with
                // distance 10 gives 0.8, and any gap at or beyond the distance gives 0.
                weight = Math.Max(1.0 - (gap / distance), 0.0);
                weight = Math.Min(1.0, weight);
            }

            public VertexMorph(Point3d point, Curve curve, double distance, MorphMesh_6 form)
            {
                owner = form;
                origin = point;
                onCurve = true;
                if (curve.ClosestPoint(point, out curveParameter))
                {
                    closest = curve.PointAt(curveParameter);
                    gap = closest.DistanceTo(point);
                    UpdateDistance(distance);
                    found = true;
                }
            }

            private Vector3d Offset
            {
                get
                {
                    if (weight == 0) return Vector3d.Zero;
                    if (onCurve)
                    {
                        if (null == owner.curve) return Vector3d.Zero;
                        // closest was sampled from the guide at binding, so this is the guide's
                        // movement at the bound parameter scaled by weight; it is zero while the
                        // guide is unchanged.
                        return weight * (owner.curve.PointAt(curveParameter) - closest);
                    }
                    else
                    {
                        if (null == owner.surface) return Vector3d.Zero;
                        return weight * (owner.surface.PointAt(surfaceU, surfaceV) - closest);
                    }

                }
            }

            public Point3d GetPosition()
            {
                if (!found) return origin;
                return origin + Offset;
            }

            /// <summary>
            /// Default reach: from the corner of the guide's box furthest from the mesh box centre
            /// to the mesh box corner furthest from that corner.
            /// </summary>
            public static double FurthestDistance(GeometryBase geom, Mesh mesh)
            {
                var bounding = mesh.GetBoundingBox(false);
                var bounding2 = geom.GetBoundingBox(true);
                var point = bounding2.FurthestPoint(bounding.Center);
                return point.DistanceTo(bounding.FurthestPoint(point));
            }
        }
    }
}
