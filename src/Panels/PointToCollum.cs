using System;
using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Common;

namespace RenreTor
{
    /// <summary>
    /// Creates a preview mesh of a column using a plane and three sliders
    /// </summary>
    public class PointToCollum : GH_Component, Common.ICategoryIndexed
    {
        public ushort CategoryIndex => 8;
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public PointToCollum() : base(Localization.Strings.ColumnName(), Localization.Strings.ColumnNickname(), Localization.Strings.ColumnName(), Localization.Strings.Category(), Localization.Strings.SubcategoryPanels()) { }
        public override void AddedToDocument(GH_Document document)
        {
            Common.Loader.Initialize();
            if (Common.Status.ShowNotice) { AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Localization.Strings.NoticeMessage()); }
        }


        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter(Localization.Strings.PlaneParam(), Localization.Strings.PlaneParam(), Localization.Strings.PlaneParam(), GH_ParamAccess.item);
            pManager.AddNumberParameter(Localization.Strings.WidthName(), Localization.Strings.WidthNickname(), Localization.Strings.WidthName(), GH_ParamAccess.item, 10);
            // Height has no default and is not optional, so nothing is produced until it is
            // supplied.
            pManager.AddNumberParameter(Localization.Strings.HeightParam(), Localization.Strings.HeightParam(), Localization.Strings.HeightParam(), GH_ParamAccess.item);
            pManager.AddNumberParameter(Localization.Strings.DepthName(), Localization.Strings.DepthNickname(), Localization.Strings.DepthName(), GH_ParamAccess.item);
            pManager[3].Optional = true;
            pManager.AddVectorParameter(Localization.Strings.DirectionName(), Localization.Strings.DirectionNickname(), Localization.Strings.DirectionName(), GH_ParamAccess.item);
            pManager[4].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter(Localization.Strings.RectangleParam(), Localization.Strings.RectangleParam(), Localization.Strings.RectangleParam(), GH_ParamAccess.item);
            pManager.AddMeshParameter(Localization.Strings.ColumnNickname(), Localization.Strings.ColumnNickname(), Localization.Strings.ColumnNickname(), GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Retrieve Inputs -----------------------------------------------------------------------------------------
            Plane p = Plane.Unset;
            double v = 0;
            double h = 0;
            // A missing required input stops the solve with no output.
            if (!DA.GetData(0, ref p)) { return; }
            if (!DA.GetData(1, ref v)) { return; }
            if (!DA.GetData(2, ref h)) { return; }

            double vt = 0;
            // Without a depth the column is square, using the width for both sides.
            if (!DA.GetData(3, ref vt)) { vt = v; }

            // By default the column rises along the plane normal.
            Vector3d heightVector = p.Normal * h;
            Vector3d n = Vector3d.Unset;
            if (DA.GetData(4, ref n))
            {
                // Unitized so the direction sets only the orientation and h alone sets the length.
                // Example: direction (0, 0, 5) with h = 3 gives (0, 0, 3).
                n.Unitize();
                heightVector = n * h;
            }

            MeshTools.Column(p, v, vt, heightVector, out Rectangle3d rec, out Mesh mesh);

            // Set output ------------------------------------------------    
            DA.SetData(0, rec);
            DA.SetData(1, mesh);
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Common.Icons.PointToCollum();

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid(Localization.Strings.PointToCollumGuid());

    }
}
