// String table (CONST_GH, SystemText), icons, login check and mesh helper of the TalvaRel rectangle
// components (Point At Rectangle, Remove Right Side, Rectangle To Mesh, Rectangle To Vertical).
using System.Drawing;
using Rhino.Geometry;

namespace WRDevHelpers.HelpText
{
    internal static partial class CONST_GH
    {
        internal static string CLASS_GEOMETRY_GH => "RenreTor";
        internal static string A_RECATPT_GH => "Rectangle";
        internal static string B_REC => "Rectangle";
        internal static string B_MESH => "Mesh";
        internal static string B_AXIS => "Axis";
        internal static string B_BOOOLTOOR => "Align";

        internal static string B_PT2ATREC => "Point At Rectangle";
        internal static string N_PT2ATREC => "PtAtRec";
        internal static string DESCR_PT2ATREC => "The point at the width and length fractions (X, Y) of point A, and the width and length fractions of point B.";
        internal static string GUID_PT2ATREC => "7fe63de3-8632-43c0-afdf-903e93becfd2";

        internal static string B_RECOFTYPE => "Remove Right Side";
        internal static string N_RECTYPE => "RecRight";
        internal static string GUID_RECTYPE => "97f29542-38b1-4059-9935-602d62ff5d42";

        internal static string B_RECTO3DMESH => "Rectangle To Mesh";
        internal static string N_RECTO3DMESH => "RecMesh";
        internal static string DESCR_RECTO3DMESH => "A mesh of two triangles over the rectangle.";
        internal static string GUID_RECTO3DMESH => "9221f5c4-1a8d-4e9c-9508-68006a65dc2e";

        internal static string B_RECTOVER => "Rectangle To Vertical";
        internal static string N_RECROTVERTICAL => "RecVertical";
        internal static string HELPSTRING_AXISNORMALTOREC => "The rectangle's lowest side along this axis becomes its first side; Z when empty";
        internal static string ID_RECTOVERTICAL => "ea9acbb9-c5a5-4b21-81f3-b51f25d745d9";
    }

    internal static partial class SystemText
    {
        internal static string USERDATAFILEISNULL => "No user data file was found: there is no login for this plug-in.";
    }
}

namespace WRDevHelpers
{
    internal static partial class UserDataOptionParser
    {
        internal static Bitmap GetPointAtRecBitmap() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap GetRecRemoveRightBitmap() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap GetRecToMeshBitmap() => RenreTor.IconPlaceholder.Blank();
        internal static Bitmap GetRecToVerticalBitmap() => RenreTor.IconPlaceholder.Blank();
    }

    /// <summary>
    /// The login check. There is no login to be had for this plug-in, so the check never finds the user's
    /// data file.
    /// </summary>
    internal static partial class Login
    {
        internal static void RunLoginCheck() => UserData.problemWithUserDataFile = true;
    }

    internal static partial class UserData
    {
        internal static bool problemWithUserDataFile;
    }

    internal static partial class MeshToolBox
    {
        /// <summary>A mesh of the polyline's first four corners, split into two triangles along the 0-2 diagonal.</summary>
        internal static Mesh TwoTriMeshFromPolyLine(Polyline pline)
        {
            Mesh mesh = new Mesh();
            for (int i = 0; i < 4; i++)
                mesh.Vertices.Add(pline[i]);
            mesh.Faces.AddFace(0, 1, 2);
            mesh.Faces.AddFace(0, 2, 3);
            mesh.Normals.ComputeNormals();
            return mesh;
        }
    }
}
