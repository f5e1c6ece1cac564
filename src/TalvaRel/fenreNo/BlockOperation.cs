/*
 * Works with block definitions and references in the active Rhino document. It lists named
 * definitions, collects the selected block references, copies a definition's geometry under a
 * transform, and measures a definition's extent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.FileIO;

namespace TalvaRel.fenreNo
{
    static class BlockOperation
    {
        public static List<InstanceDefinition> GetInstanceDefinition(out List<string> blockNames)
        {
            // Keeps only definitions that have a name and whose IsReference is false, and returns
            // their names in the same order through blockNames.
            List<InstanceDefinition> blockInstances = RhinoDoc.ActiveDoc.InstanceDefinitions.Where(x => x.HasName == true && x.IsReference == false).ToList();
            blockNames = blockInstances.Select(x => x.Name).ToList();
            return blockInstances;
        }

        public static List<Guid> GetSelectedInstanceReference(ref List<GeometryBase> geoBases, List<Guid> ids)
        {
            // geoBases is emptied first and then filled in step with the returned ids, so index i
            // in both refers to the same selected block.
            geoBases.Clear();
            var iNames = new List<Guid>();
            var iRefs = RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false);
            foreach(var item in iRefs)
            {
                if(item.ObjectType == ObjectType.InstanceReference)
                {
                    iNames.Add(item.Id);
                    geoBases.Add(item.Geometry);
                }
            }

            return iNames;
        }

        /// <summary>
        /// Copies each object's geometry into geos, moved by transform. A nested block reference is
        /// handled in one of two ways: when recursive, its definition is walked with transform *
        /// iRef.Xform, so the nested placement applies before the outer transform; otherwise it is
        /// added to instanceGeos as a transformed copy.
        /// </summary>
        public static void GetGeosFromInstance(InstanceDefinition instance, Transform transform, ref List<GeometryBase> geos, ref List<GeometryBase> instanceGeos, bool recursive)
        {
            var objects = instance.GetObjects();
            foreach(RhinoObject obj in objects)
            {
                if(obj.ObjectType == ObjectType.InstanceReference)
                {
                    if (recursive)
                    {
                        var iRef = obj.Geometry as InstanceReferenceGeometry;
                        var nestedInstance = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(iRef.ParentIdefId);
                        GetGeosFromInstance(nestedInstance, transform * iRef.Xform, ref geos, ref instanceGeos, true);
                    }
                    else
                    {
                        GeometryBase dup = obj.DuplicateGeometry();
                        // Geometry that can't take a non-similarity transform in its current form
                        // is made deformable first, so stretches and shears still apply to it.
                        if (transform.SimilarityType == TransformSimilarityType.NotSimilarity && !dup.IsDeformable)
                            dup.MakeDeformable();
                        dup.Transform(transform);
                        instanceGeos.Add(dup);
                    }
                    
                }
                else
                {
                    GeometryBase dup = obj.DuplicateGeometry();
                    if (transform.SimilarityType == TransformSimilarityType.NotSimilarity && !dup.IsDeformable)
                        dup.MakeDeformable();
                    dup.Transform(transform);
                    geos.Add(dup);
                }
            }
        }

        public static BoundingBox GetDefinitionBoundingBox(InstanceDefinition instance)
        {
            // Starts empty, so a definition with no objects returns BoundingBox.Empty; the
            // accurate box of each object is unioned in.
            BoundingBox box = BoundingBox.Empty;
            var objects = instance.GetObjects();
            foreach (RhinoObject obj in objects)
            {
                box.Union(obj.Geometry.GetBoundingBox(true));
            }
            return box;
        }
    }
}
