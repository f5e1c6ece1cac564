// String table, icons and cage data of the RenreTor.Trans cage components, and their start-up check.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using TalvaRel.fenreNo;

namespace RenreTor.Sockets
{
    internal static partial class Common
    {
        internal static string CatName => "RenreTor";
        internal static string Trans => "Transform";
        internal static string PluginName => "RenreTor";
        internal static string CheckConnections => "Waiting for a cage";
        internal static string Geo => "Geometry";
        internal static string Geo_Desc => "Geometry to deform";

        internal static string XformCage => "Cage";
        internal static string Trans_XformCage => "XCage";
        internal static string XformCageObject => "Box";
        internal static string XformCageObjectDesc => "A box as the cage";
        internal static string XformCagePoints => "Points";
        internal static string XformCagePointsDesc => "Eight corner points as the cage: bottom four, then top four";
        internal static string XformCagePlane => "Plane";
        internal static string XformCageoPlane => "P";
        internal static string XformCagePlaneDesc => "A plane whose origin is one corner of the cage";
        internal static string XformCagePlaneDeseDesc => "The corner opposite the plane's origin";
        internal static string XformCageResult => "The cage";
        internal static string Trans_GUID_XformCage => "18f346d2-18c9-4b37-9b86-cf66d1e1c3e4";

        internal static string Trans_XformCageEdit => "Cage Edit";
        internal static string Trans_XformCageEditDesc => "Deforms geometry from one cage into another.";
        internal static string Trans_XformCageEdit_inCageFrom => "From";
        internal static string Trans_XformCageEdit_inCageFromDesc => "The cage the geometry sits in";
        internal static string Trans_XformCageEdit_inCageTo => "To";
        internal static string Trans_XformCageEdit_inCageToDesc => "The cage to deform the geometry into";
        internal static string Trans_GUID_XformCageEdit => "591c39b3-38b5-480b-9ff1-0ac6e665c210";
    }

    internal static partial class Res
    {
        internal static Bitmap RenreTor_XformCage => IconPlaceholder.Blank();
        internal static Bitmap RenreTor_XformCageEdit => IconPlaceholder.Blank();
    }

    /// <summary>A cage (a box or eight corner points) carried between components.</summary>
    internal class P3D : GH_Goo<Cage>
    {
        public P3D() { }
        public P3D(Box box) : base(new Cage(box)) { }
        public P3D(IEnumerable<Point3d> corners) : base(new Cage(corners)) { }

        public override bool IsValid => m_value != null && (m_value.BoxOrCorners ? m_value.box.IsValid : m_value.corners != null && m_value.corners.Count == 8);
        public override string TypeName => "Cage";
        public override string TypeDescription => "A box or eight corner points that a geometry is deformed from or into";
        public override IGH_Goo Duplicate() => new P3D { m_value = m_value };
        public override string ToString() => m_value == null ? "<null>" : m_value.BoxOrCorners ? "Cage (box)" : "Cage (8 points)";
    }
}

namespace RenreTor.Info2
{
    internal static partial class Common
    {
        /// <summary>True when more than one copy of the plug-in is loaded into Grasshopper.</summary>
        internal static bool Invalid { get; private set; }

        /// <summary>Notes the running copy: counts the loaded libraries that carry this plug-in's id.</summary>
        internal static void RunningStamp() =>
            Invalid = Instances.ComponentServer.Libraries.Count(l => l.Id == new RenreTorInfo().Id) > 1;
    }
}
