/*
 * Builds a mesh from a curve by first converting it to a polyline. If there is no extrusion input,
 * or the input gives a zero vector, the polyline is closed and filled as a flat mesh. Otherwise
 * the polyline, the vector and the double-sided flag go to an extrusion helper that returns a
 * capped mesh. Placing the component runs plugin setup and flags non-Windows platforms.
 */
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using Grasshopper.Kernel.Types;

namespace TalvaRel
{
    public class ExtrudeMeshFromCurve : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 1;

        public ExtrudeMeshFromCurve() : base("Mesh Surface Extrude", "Mesh Extrude", 
            "Mesh Surface Extrude", "Surface", "Mesh") { }

        public override void AddedToDocument(GH_Document document)
        {
            // Shared plugin setup runs each time an instance of this component is added to a
            // document.
            PluginSetup.Initialize();
            if (PlatformInfo.IsNotWindows)
            {
                // A Blank-level message only informs the user; it does not stop later solves.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Properties.Resources.WINDOWS_ONLY_ERROR_MESSAGE);
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Curve", "Curve", "Curve (outline) of the mesh.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Extrude", "Ex", "Extrusion transform or vector.", GH_ParamAccess.item);
            // Marking Extrude optional lets SolveInstance treat a missing value as a zero vector
            // instead of the input blocking the solve.
            pManager[1].Optional = true;
            pManager.AddBooleanParameter("Double sided", "Double", "Double sided. (Illegal normal not recommended)", GH_ParamAccess.item, true);

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter("Mesh", "Mesh", "Extruded mesh.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            DA.GetData(0, ref curve);
            // A null conversion result ends the solve with no output.
            var c = brasaRo.Cast.CastCurveToPolyline(curve);
            if (c == null)
                return;

            
            bool doubleSided = true;
            DA.GetData(2, ref doubleSided);

            IGH_Goo obj = null;

            Vector3d tform;
            // No extrusion data means a zero vector. Otherwise the helper derives the vector from
            // the goo and the polyline, and on failure its reason is shown as a remark with no
            // output.
            if (!DA.GetData(1, ref obj))
                tform = Vector3d.Zero;
            else if (!brasaRo.Cast.GetCurveOffsetZVectorFromVectororLength(c, obj, out string reason, out tform))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, $"{reason}");
                return;
            }

            if (tform.IsZero)
            {
                // CreateFromClosedPolyline needs the last point to equal the first. For example,
                // an open square of 4 points gets its first point appended, giving 5 points.
                if (!c.IsClosed) c.Add(c.First);
                DA.SetData(0, Mesh.CreateFromClosedPolyline(c));
            }
            else
                DA.SetData(0, calreRa.Create.ExtrudeWithCap(c, tform, doubleSided));
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.ExtrudeMesh;

        public override Guid ComponentGuid => new Guid(Properties.Resources.EXTRUDE_MESH_GUID);
    }
}
