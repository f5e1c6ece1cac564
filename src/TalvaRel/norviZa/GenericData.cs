/*
 * Carries one block definition's data: its name and description, its insertion position, and its
 * definition geometry with per-object attributes. It also holds the reference's attributes and a
 * base transform.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace TalvaRel
{
    internal class DefinitionData
    {
        public string name;
        public string description;
        public Point3d position;
        /// <summary>
        /// defGeos and defAttrs are parallel lists: entry i in each describes the same object.
        /// </summary>
        public List<GeometryBase> defGeos;
        public List<ObjectAttributes> defAttrs;
        public ObjectAttributes refAttrs;
        /// <summary>
        /// Neither constructor sets index or transforms, so they start as 0 and null.
        /// </summary>
        public int index;
        public List<Transform> transforms;
        public Transform basicTrans;

        public DefinitionData(string name, string desc, ObjectAttributes refAttrs, Point3d position, Transform trans, List<GeometryBase> defGeos, List<ObjectAttributes> defAtts)
        {
            this.name = name;
            this.description = desc;
            this.position = position;
            this.defGeos = defGeos;
            this.defAttrs = defAtts;
            this.refAttrs = refAttrs;

            this.basicTrans = trans;
        }

        public DefinitionData(string name, string desc, ObjectAttributes refAttrs, Point3d position, GeometryBase defGeo, ObjectAttributes defAttr)
        {
            this.name = name;
            this.description = desc;
            this.position = position;
            this.defGeos = new List<GeometryBase>() { defGeo };
            this.defAttrs = new List<ObjectAttributes>() { defAttr };
            this.refAttrs = refAttrs;

            // The single-geometry form places the definition with no extra transform.
            this.basicTrans = Transform.Identity;
        }
    }
}
