// Stand-in for Grasshopper (Rhino's node editor), not the real library: vector fields. A field is a
// list of elements, each of which gives the force it exerts at a point; the field parameter carries
// fields between components.
using System;
using System.Collections.Generic;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public partial interface IGH_FieldElement
    {
        Guid ElementGuid { get; }
        BoundingBox BoundingBox { get; }
        bool IsLimited { get; set; }
        Box Limits { get; set; }
        IGH_FieldElement Duplicate();
        Vector3d Force(Point3d location);
        bool IsCoincident(Point3d point, double tolerance);
        void DrawViewportWires(GH_PreviewWireArgs args);
    }

    public abstract partial class GH_FieldElement : IGH_FieldElement
    {
        public abstract Guid ElementGuid { get; }
        public abstract BoundingBox BoundingBox { get; }
        /// <summary>True when the element acts only inside its Limits box.</summary>
        public bool IsLimited { get; set; }
        public Box Limits { get; set; } = Box.Unset;
        public abstract IGH_FieldElement Duplicate();
        public abstract Vector3d Force(Point3d location);
        public virtual bool IsCoincident(Point3d point, double tolerance) => false;
        public virtual void DrawViewportWires(GH_PreviewWireArgs args) { }
    }

    public partial class GH_Field : GH_Goo<List<IGH_FieldElement>>
    {
        public GH_Field() : base(new List<IGH_FieldElement>()) { }
        public GH_Field(GH_Field other) : base(new List<IGH_FieldElement>())
        {
            foreach (IGH_FieldElement e in other.Elements) m_value.Add(e.Duplicate());
        }

        public List<IGH_FieldElement> Elements => m_value;
        public override bool IsValid => m_value != null && m_value.Count > 0;
        public override string TypeName => "Field";
        public override string TypeDescription => "A vector field";
        public override IGH_Goo Duplicate() => new GH_Field(this);
        public override object ScriptVariable() => this;
        public override string ToString() => $"Field ({m_value.Count} elements)";
    }
}

namespace Grasshopper.Kernel.Parameters
{
    public partial class Param_Field : GH_PersistentParam<Types.GH_Field>
    {
        public Param_Field() : base(new GH_InstanceDescription("Field", "Field", "Contains a collection of vector fields", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("027c5e0e-e8b7-4ebd-a599-3ca7dadbed1d");
    }
}

namespace Grasshopper.Kernel
{
    public abstract partial class GH_Component
    {
        public partial class GH_OutputParamManager
        {
            public int AddFieldParameter(string name, string nickname, string description, GH_ParamAccess access) =>
                AddParameter(new Parameters.Param_Field(), name, nickname, description, access);
        }
    }
}
