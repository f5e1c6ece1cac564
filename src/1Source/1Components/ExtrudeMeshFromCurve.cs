using System;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using RenreTor.Transformations;

namespace RenreTor
{
    public class ExtrudeMeshFromCurve : GH_Component, ICategoryIndex
    {
        public ushort CategoryIndex { get => 1; }


        /// <summary>
        /// Initializes a new instance of the ExtrudeMeshFromCurve class.
        /// </summary>
        public ExtrudeMeshFromCurve()
          : base("ExtrudeMeshFromCurve", "ExtrudeMesh",
              "ExtrudeMeshFromCurve",
              RenreTorInfo.Category, RenreTorInfo.CategoryMesh)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            RenreTor.UpdateNotice.LoadUpdateSerivce();
            if (UpdateSettings.newVersion)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, RenreTorLangauge.ThereIsAnUpdate());

        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(RenreTorLangauge.CurveInput(), RenreTorLangauge.CurveInput(), RenreTorLangauge.ExtrudeMeshCurveNike(), GH_ParamAccess.item);
            pManager.AddGenericParameter(RenreTorLangauge.DirectionAxisorPlane(), RenreTorLangauge.DirectionAxisorPlane(), RenreTorLangauge.ExtrudeMeshGoo(), GH_ParamAccess.item);
            // Even though parameter is optional in the mananger, the input data may sitll be Empty/Null, and will have to adapt.
            pManager[1].Optional = true;
            pManager.AddBooleanParameter(RenreTorLangauge.Extrude2Sides(), RenreTorLangauge.Extrude2Sides(), RenreTorLangauge.ExtrudeMeshBisideDescription(), GH_ParamAccess.item, true);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(RenreTorLangauge.Extrusion(), RenreTorLangauge.ExtrudeMeshRemeshRigidity(), RenreTorLangauge.ExtrudeMeshRemeshRigidity(), GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            DA.GetData(0, ref curve);

            var poly = GeometryInput.PolylineFromCurve(curve);
            // A curve that cannot become a polyline gives no output.
            if (poly == null)
                return;

            // This keeps the default of true if the input yields no value, matching the registered
            // default.
            var isExtrude2Sides = true;
            DA.GetData(2, ref isExtrude2Sides);
            Vector3d direction;
            IGH_Goo obj = null;
            if (DA.GetData(1, ref obj))
            {
                // If the input cannot be turned into a direction, only the warning is shown and no
                // mesh is output.
                if (!GeometryInput.CalculateVectorFromIGH_Goo(poly, obj, out var message, out direction))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, message);
                    return;
                }
            }
            else
            {
                // With no direction input, a zero vector selects the flat fill below.
                direction = Vector3d.Zero;
            }
            Mesh mesh;
            // A zero direction means there is nothing to extrude along, so the outline is filled
            // as a flat mesh instead.
            if (direction.IsZero)
            {
                if (!poly.IsClosed)
                {
                    // The fill needs a closed outline; appending the first point closes it, so an
                    // open polyline of 4 points becomes 5, ending where it starts.
                    poly.Add(poly.First);
                }

                mesh = Mesh.CreateFromClosedPolyline(poly);
            }
            else
            {
                mesh = Extrusions.ExtrudeTo(poly, direction, isExtrude2Sides);
            }
            // Normals are rebuilt after unifying, so vertex normals follow the unified face
            // orientation.
            mesh.UnifyNormals();
            mesh.RebuildNormals();
            DA.SetData(0, mesh);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.Extrude2;
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(RenreTorInfo.ExtrudeMeshGuid); }
        }
    }
}
