/*
 * Turns one curve into a mesh by first converting it to a polyline. With no usable vector, the
 * polyline is filled as a flat closed patch; otherwise it is extruded along the vector through
 * Mesh_Extrude.ExtrudeLine_local, passing an extend flag. The vector input is generic and is
 * interpreted against the polyline by DA_Extension.GetVector. Face orientation is unified and
 * normals are rebuilt before output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor.Meshes
{
    /// <summary>
    /// Extrude Mesh from Curve
    /// </summary>
    public class ExtrudeMeshFromCurve_1 : GH_Component, ID.ICategoryIndex
    {
        public ushort CategoryIndex => 1;

        /// <summary>
        /// Initializes a new instance of the ExtrudeMeshFromCurve class.
        /// </summary>
        public ExtrudeMeshFromCurve_1()
          : base(T.ComponentName(), T.ComponentNickname(), T.ComponentName(), ID.SubCategory00(), ID.Verb00())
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
            pManager.AddCurveParameter(T.InputCurve(), T.InputCurve(), T.InputCurve(), GH_ParamAccess.item);
            // A generic parameter lets GetVector decide what the input means. Leaving it empty
            // selects the flat fill path.
            pManager.AddGenericParameter(T.Vector(), T.Vector(), T.Vector(), GH_ParamAccess.item);
            pManager[1].Optional = true;
            // The extend flag defaults to true and only affects the extrusion path.
            pManager.AddBooleanParameter(T.Extend(), T.Extend(), T.Extend(), GH_ParamAccess.item, true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(T.OutputMesh(), T.OutputMesh_Nickname(), T.OutputMesh_Nickname(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            DA.GetData(0, ref curve);
            Polyline polyline = DA_Extension.CurveToPolyline(curve);

            // A missing curve or a failed polyline conversion ends the solve without output.
            if (polyline == null)
                return;

            var extend = true;
            DA.GetData(2, ref extend);

            IGH_Goo vectorGoo = null;
            Vector3d vector;
            Mesh outMesh;
            if (!DA.GetData(1, ref vectorGoo))
            {
                vector = Vector3d.Zero;
            }
            else
            {
                // If the vector cannot be read, the helper's message is shown as an error and
                // nothing is output.
                if (!DA_Extension.GetVector(polyline, vectorGoo, out string exMessage, out vector))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, exMessage);
                    return;
                }
            }
            // A zero vector always takes the fill path, whether it was left unsupplied or resolved
            // to zero by GetVector.
            if (vector.IsZero)
            {
                // An open polyline is closed by appending its first point, since
                // CreateFromClosedPolyline is given a closed outline.
                if (!polyline.IsClosed)
                    polyline.Add(polyline.First);
                outMesh = Mesh.CreateFromClosedPolyline(polyline);
            }
            else
            {
                outMesh = Mesh_Extrude.ExtrudeLine_local(polyline, vector, extend);
            }
            // Either creation path can yield null, which leaves the output empty.
            if (outMesh == null)
                return;
            // Face windings are unified first, and vertex normals are then rebuilt to match the
            // new orientation.
            outMesh.UnifyNormals();
            outMesh.RebuildNormals();
            DA.SetData(0, outMesh);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
            => Utilities.ExtrudeMeshFromCurve_1;

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(T.ID_1());
    }
}
