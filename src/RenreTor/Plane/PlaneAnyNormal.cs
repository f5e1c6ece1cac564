/*
 * Builds a plane from a position, a normal and a hypothetical y-axis, and outputs it without
 * touching the shared construction plane. A context menu toggle stored in showX picks between
 * CreatePlane.FromZY and CreatePlane.FromYZ. The toggle also changes the menu label and the
 * message, and it triggers a recompute. The toggle is saved with the document under "show_Invert",
 * so the chosen mode survives reopening.
 */
using Grasshopper.Kernel;
using RenreTor.Midi;
using TalvaRel.wrPlane;
using Rhino.Geometry;
using System;
using System.Windows.Forms;

namespace RenreTor.Pln
{
    public class PlaneNY_3 : GH_Component , ICategoryIndexed
    {
        public ushort CategoryIndex { get { return 3; } }
        public PlaneNY_3() : base(components.PlaneByNYName, components.PlaneByNYNick, components.PlaneByNYDesc, components.Category, components.CplaneSubCat) { }
        public override void AddedToDocument(GH_Document document)
        {
            AssemblyInfo.LicenseCheck.Run();
            if(AssemblyInfo.License.Invalid)
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, components.invalidLicence);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // All three inputs have defaults, so with nothing wired the component uses the world
            // origin, Y as the hypothetical axis and Z as the normal.
            pManager.AddPointParameter(
                "Position P",
                "Position P",
                "Position of the constructed CPlane.",
                GH_ParamAccess.item,
                Point3d.Origin);

            pManager.AddVectorParameter(
                "Hypothetical y-axis V",
                "Hypothetical y-axis V",
                "The \"Normal plane Y\" is calculated by projecting this vector onto the optained \"Normal Plane Z\" result" +
                "\nThere is also option to swap y-axis with x-axis in projection calculation",
                GH_ParamAccess.item,
                Vector3d.YAxis);

            pManager.AddVectorParameter(
                "Normal",
                "Normal",
                "The normal of the desired plane, that will act as \"Normal Plane Z\". This should describe " +
                "\nany orthogonal vector, but could be any vector in theory.",
                GH_ParamAccess.item,
                Vector3d.ZAxis);

        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter(
                components.CplaneSubCat,
                components.CplaneSubCat,
                components.CplaneSubCat,
                GH_ParamAccess.item);
        }
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // The label text follows the current value of showX.
            GH_DocumentObject.Menu_AppendItem(menu, showX ? "Invert Plane Normals (Z / Y)" : "Invert Plane Normals (X / Z)", this.ToggleInvert);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // A missing key leaves showX at its current value, which is true for a new component.
            _ = reader.TryGetBoolean("show_Invert", ref showX);
            return base.Read(reader);
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean("show_Invert", showX);
            return base.Write(writer);
        }
        private void ToggleInvert(object sender, EventArgs e)
        {
            // The recompute makes the output follow the menu choice at once, without new input.
            showX = !showX;
            this.ExpireSolution(true);
        }
        bool showX = true;
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The locals start at the same values as the input defaults. Both modes pass origin,
            // normal and hypothetical axis to CreatePlane in that order.
            Point3d origin = Point3d.Origin;
            Vector3d normal = Vector3d.ZAxis;
            Vector3d hypotheticalNormal = Vector3d.YAxis;
            _ = DA.GetData(0, ref origin);
            _ = DA.GetData(2, ref normal);
            _ = DA.GetData(1, ref hypotheticalNormal);

            // showX true, the default, uses FromZY; false uses FromYZ with the same arguments.
            if(showX)
            {
                DA.SetData(0, CreatePlane.FromZY(origin, normal, hypotheticalNormal));
                this.Message = components.PlaneByNYXSol;
            }
            else
            {
                DA.SetData(0, CreatePlane.FromYZ(origin, normal, hypotheticalNormal));
                this.Message = components.PlaneByNYYSol;
            }
        }

        protected override System.Drawing.Bitmap Icon => AtollGH.Properties.Resources.CPlane;
        public override Guid ComponentGuid { get { return new Guid("fa63e0a4-bed6-40ff-9908-f73639112eca"); } }
    }
}
