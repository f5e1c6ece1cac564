/*
 * Lofts a mesh through two or more polylines cast from the curve input, using
 * TalvaRel.calreRa.Create.LoftFromPolylines with the closed flag from the second input. The closed
 * flag defaults to false.
 */
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Meshes
{
    /// <summary>
    /// Loft Mesh
    /// </summary>
    public class LoftMesh_2 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 2;

        /// <summary>
        /// Initializes a new instance of the LoftMesh class.
        /// </summary>
        public LoftMesh_2()
          : base(T.ComponentName(), T.ComponentName(), T.ComponentName(), ID.SubCategory00(), ID.Verb00())
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            LicenseCheck.LicenceCheck.Notify();
            if (LicenseCheck.License.invalid)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, LicenseCheck.License.WM);
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(T.CurveInput(), T.CurveInput(), T.CurveInput(), GH_ParamAccess.list);
            pManager.AddBooleanParameter(T.LoftClosed(), T.LoftClosed(), T.LoftClosed(), GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(T.OutputMesh(), T.OutputMesh(), T.OutputMesh(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var loftClosed = false;
            // The cast helper reads input 0 directly from the data access object and returns a
            // list of polylines, in place of a GetDataList call.
            var polylines = TalvaRel.brasaRo.Cast.CastDataAccessToPolylineList(DA, 0);
            // A loft needs at least two sections. With fewer, the solve ends before the closed
            // flag is read and nothing is output.
            if (polylines.Count < 2)
                return;
            DA.GetData(1, ref loftClosed);

            var outMesh = TalvaRel.calreRa.Create.LoftFromPolylines(polylines, loftClosed);
            // The loft result is set on the output without a null check.
            DA.SetData(0, outMesh);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
            => Utilities.LoftMesh_2;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(T.ID_2());
    }
}
