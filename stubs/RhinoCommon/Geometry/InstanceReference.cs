// Stand-in for RhinoCommon (Rhino 3D's SDK), not the real library: a block instance as geometry, the id
// of its definition and the transform that places it. Its box is its definition's box, transformed.
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.DocObjects;

namespace Rhino.Geometry
{
    public partial class InstanceReferenceGeometry : GeometryBase
    {
        public InstanceReferenceGeometry(Guid instanceDefinitionId, Transform transform)
        {
            ParentIdefId = instanceDefinitionId;
            Xform = transform;
        }

        public Guid ParentIdefId { get; }
        public Transform Xform { get; private set; }
        public override ObjectType ObjectType => ObjectType.InstanceReference;
        public override bool IsValid => ParentIdefId != Guid.Empty && Xform.IsValid;

        public override bool Transform(Transform xform) { Xform = xform * Xform; return true; }

        public override GeometryBase Duplicate()
        {
            InstanceReferenceGeometry g = new InstanceReferenceGeometry(ParentIdefId, Xform);
            g.CopyUserStringsFrom(this);
            return g;
        }

        /// <summary>The corners of the definition's box (in the active document) placed by the transform.</summary>
        protected override IEnumerable<Point3d> BoxPoints()
        {
            InstanceDefinition idef = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(ParentIdefId);
            if (idef == null) return Enumerable.Empty<Point3d>();
            BoundingBox box = BoundingBox.Empty;
            foreach (RhinoObject o in idef.GetObjects()) box.Union(o.Geometry.GetBoundingBox(true));
            if (!box.IsValid) return Enumerable.Empty<Point3d>();
            Transform x = Xform;
            return box.GetCorners().Select(p => { p.Transform(x); return p; }).ToList();
        }

        public override string ToString() => "Instance of " + (RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(ParentIdefId)?.Name ?? ParentIdefId.ToString());
    }
}
