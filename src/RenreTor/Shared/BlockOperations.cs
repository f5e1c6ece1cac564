/*
 * Reads block definitions from the active Rhino document. It can list the named, non-reference
 * definitions, gather the selected block instances, and measure a definition's bounding box. It
 * can also flatten a definition into transformed copies of its objects, either recursing into
 * nested blocks or keeping them as separate references.
 */
using Rhino;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreTor.Shared
{
    static class BlockOperations
    {
        /// <summary>
        /// The names list runs parallel to the returned definitions, index for index.
        /// </summary>
        public static List<Rhino.DocObjects.InstanceDefinition> GetBlockDefinitions
            (out List<string> names)
        {
            var list = RhinoDoc.ActiveDoc.InstanceDefinitions.
                Where(q => q.HasName && !q.IsReference).ToList();
            names = list.Select(q => q.Name).ToList();
            return list;
        }

        /// <summary>
        /// The geometries list is cleared and then filled in the same order as the returned ids,
        /// one entry per selected instance reference.
        /// </summary>
        public static List<Guid> GetSelectedBlockReferences(ref List<GeometryBase> geometries,
            List<Guid> ids)
        {
            geometries.Clear();
            var list = new List<Guid>();
            foreach (var f in RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false))
            {
                if (f.ObjectType == Rhino.DocObjects.ObjectType.InstanceReference)
                {
                    list.Add(f.Id);
                    geometries.Add(f.Geometry);
                }
            }
            return list;
        }

        /// <summary>
        /// Text objects are skipped. With nested set, inner blocks are expanded recursively and
        /// their own transform is applied before the outer one. Otherwise they are copied into
        /// references as single transformed objects. All copies go into the caller's lists, and the
        /// definition's objects are left unchanged.
        /// </summary>
        public static void ExplodeBlock(Rhino.DocObjects.InstanceDefinition definition,
            Transform xform, ref List<GeometryBase> geometries, ref List<GeometryBase> references, bool nested)
        {
            var objs = definition.GetObjects();
            foreach (var f in objs)
            {
                if (f is Rhino.DocObjects.TextObject) continue;

                if (f.ObjectType == Rhino.DocObjects.ObjectType.InstanceReference)
                {
                    if (nested)
                    {
                        var n_ref = f.Geometry as InstanceReferenceGeometry;
                        ExplodeBlock(RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(n_ref.ParentIdefId),
                            xform * n_ref.Xform, ref geometries, ref references, true);
                    }
                    else
                    {
                        var g = f.DuplicateGeometry();
                        // A transform that is not a similarity, such as non-uniform scaling, needs
                        // deformable geometry, so the copy is converted before it is transformed.
                        if (xform.SimilarityType == TransformSimilarityType.NotSimilarity)
                            if (!g.IsDeformable)
                                g.MakeDeformable();
                        g.Transform(xform);
                        references.Add(g);
                    }
                }
                else
                {
                    var g = f.DuplicateGeometry();
                    if (xform.SimilarityType == TransformSimilarityType.NotSimilarity)
                        if (!g.IsDeformable)
                            g.MakeDeformable();
                    g.Transform(xform);
                    geometries.Add(g);
                }
            }
        }

        /// <summary>
        /// Measures the definition's objects in their own untransformed coordinates. A definition
        /// with no objects returns BoundingBox.Empty.
        /// </summary>
        public static BoundingBox GetBoundingBox
            (Rhino.DocObjects.InstanceDefinition definition)
        {
            var bbox = BoundingBox.Empty;
            foreach (var rh_obj in definition.GetObjects())
            {
                bbox.Union(rh_obj.Geometry.GetBoundingBox(true));
            }
            return bbox;
        }
    }
}
