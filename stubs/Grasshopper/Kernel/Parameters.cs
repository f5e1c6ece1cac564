// Stand-in for Grasshopper (Rhino's node editor), not the real library: the standard parameter types.
using System;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Parameters
{
    public partial class Param_GenericObject : GH_PersistentParam<IGH_Goo>
    {
        public Param_GenericObject() : base(new GH_InstanceDescription("Data", "D", "Contains a collection of generic data", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("8ec86459-bf01-4409-baee-174d0d2b13d0");
        public override string TypeName => "Data";
    }

    public partial class Param_ScriptVariable : GH_PersistentParam<IGH_Goo>
    {
        public Param_ScriptVariable() : base(new GH_InstanceDescription("Variable", "V", "Script variable", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("84fa917c-1ed8-4db3-8be1-7bdc4a6495a2");
        public override string TypeName => "Data";
    }

    public partial class Param_Number : GH_PersistentParam<GH_Number>
    {
        public Param_Number() : base(new GH_InstanceDescription("Number", "Num", "Contains a collection of floating point numbers", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("3e8ca6be-fda8-4aaf-b5c0-3c54c8bb7312");
    }

    public partial class Param_Integer : GH_PersistentParam<GH_Integer>
    {
        public Param_Integer() : base(new GH_InstanceDescription("Integer", "Int", "Contains a collection of integer numbers", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("2e3ab970-8545-46bb-836c-1c11e5610bce");
    }

    public partial class Param_Boolean : GH_PersistentParam<GH_Boolean>
    {
        public Param_Boolean() : base(new GH_InstanceDescription("Boolean", "Bool", "Contains a collection of boolean values", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("cb95db89-6165-43b6-9c41-5702bc5bf137");
    }

    public partial class Param_String : GH_PersistentParam<GH_String>
    {
        public Param_String() : base(new GH_InstanceDescription("Text", "Txt", "Contains a collection of text fragments", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("3ede854e-c753-40eb-84cb-b48008f14fd4");
    }

    public partial class Param_FilePath : GH_PersistentParam<GH_String>
    {
        public Param_FilePath() : base(new GH_InstanceDescription("File Path", "File", "Contains a collection of file paths", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("06953bda-1d37-4d58-9b38-4b3c74e54c8f");
    }

    public partial class Param_Guid : GH_PersistentParam<GH_Guid>
    {
        public Param_Guid() : base(new GH_InstanceDescription("Guid", "ID", "Contains a collection of Guids", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("faf6e3bb-4c84-4cbf-bd88-6d6a0db5667a");
    }

    public partial class Param_Colour : GH_PersistentParam<GH_Colour>
    {
        public Param_Colour() : base(new GH_InstanceDescription("Colour", "Col", "Contains a collection of RGB colours", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("203a91c3-287a-43b6-a9c5-ebb96240a650");
    }

    public partial class Param_Interval : GH_PersistentParam<GH_Interval>
    {
        public Param_Interval() : base(new GH_InstanceDescription("Domain", "Dom", "Contains a collection of numeric domains", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("15b7afe5-d0d0-43e1-b894-34fcfe3be384");
    }

    public partial class Param_Transform : GH_PersistentParam<GH_Transform>
    {
        public Param_Transform() : base(new GH_InstanceDescription("Transform", "X", "Contains a collection of transformations", "Params", "Primitive")) { }
        public override Guid ComponentGuid => new Guid("ca9e2d8c-5aa3-44f1-b1a4-4ec5a0d0a0ad");
    }

    public partial class Param_Vector : GH_PersistentParam<GH_Vector>
    {
        public Param_Vector() : base(new GH_InstanceDescription("Vector", "Vec", "Contains a collection of three-dimensional vectors", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("16ef3e75-e315-4899-b531-d3166b42dac9");
    }

    public partial class Param_Point : GH_PersistentGeometryParam<GH_Point>
    {
        public Param_Point() : base(new GH_InstanceDescription("Point", "Pt", "Contains a collection of three-dimensional points", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("fbac3e32-f100-4292-8692-77240a42fd1a");
    }

    public partial class Param_Plane : GH_PersistentGeometryParam<GH_Plane>
    {
        public Param_Plane() : base(new GH_InstanceDescription("Plane", "Pln", "Contains a collection of three-dimensional axis-systems", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("4f8984c4-7c7a-4d69-b0a2-183cbb330d20");
    }

    public partial class Param_Line : GH_PersistentGeometryParam<GH_Line>
    {
        public Param_Line() : base(new GH_InstanceDescription("Line", "Ln", "Contains a collection of line segments", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("8529dbdf-9b6f-42e9-8e1f-c7a2bde56a70");
    }

    public partial class Param_Circle : GH_PersistentGeometryParam<GH_Circle>
    {
        public Param_Circle() : base(new GH_InstanceDescription("Circle", "Circle", "Contains a collection of circles", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("d1028c72-ff86-4057-9eb0-36c687a4d98c");
    }

    public partial class Param_Arc : GH_PersistentGeometryParam<GH_Arc>
    {
        public Param_Arc() : base(new GH_InstanceDescription("Arc", "Arc", "Contains a collection of arcs", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("04d3eace-deaa-475e-9e69-8f804d687998");
    }

    public partial class Param_Rectangle : GH_PersistentGeometryParam<GH_Rectangle>
    {
        public Param_Rectangle() : base(new GH_InstanceDescription("Rectangle", "Rec", "Contains a collection of rectangles", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("83da014b-a550-4bf5-89ff-16e54225bd5d");
    }

    public partial class Param_Box : GH_PersistentGeometryParam<GH_Box>
    {
        public Param_Box() : base(new GH_InstanceDescription("Box", "Box", "Contains a collection of boxes", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("c9482db6-bea9-448d-98ff-fed6d69a8efc");
    }

    public partial class Param_Curve : GH_PersistentGeometryParam<GH_Curve>
    {
        public Param_Curve() : base(new GH_InstanceDescription("Curve", "Crv", "Contains a collection of generic curves", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("d5967b9f-e8ee-436b-a8ad-29fdcecf32d5");
    }

    public partial class Param_Surface : GH_PersistentGeometryParam<GH_Surface>
    {
        public Param_Surface() : base(new GH_InstanceDescription("Surface", "Srf", "Contains a collection of generic surfaces", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("deaf8653-5528-4286-807c-3de8b8dad781");
    }

    public partial class Param_Brep : GH_PersistentGeometryParam<GH_Brep>
    {
        public Param_Brep() : base(new GH_InstanceDescription("Brep", "Brep", "Contains a collection of Breps (Boundary REPresentations)", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("919e146f-30ae-4aae-be34-4d72f555e7da");
    }

    public partial class Param_Mesh : GH_PersistentGeometryParam<GH_Mesh>
    {
        public Param_Mesh() : base(new GH_InstanceDescription("Mesh", "Mesh", "Contains a collection of polygon meshes", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("1e936df3-0eea-4246-8549-514cb8862b7a");
    }

    public partial class Param_Geometry : GH_PersistentGeometryParam<IGH_GeometricGoo>
    {
        public Param_Geometry() : base(new GH_InstanceDescription("Geometry", "Geo", "Contains a collection of generic geometry", "Params", "Geometry")) { }
        public override Guid ComponentGuid => new Guid("ac2bc2cb-70fb-4dd5-9c78-7e1ea97fe278");
        public override string TypeName => "Geometry";
    }
}
