using System;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.Runtime;
using RenreTor.Midi;

namespace RenreTor.Recs
{
    /// <summary>
    /// Splits a Rectangle3d into its plane, width and height.
    /// </summary>
    public class DeconstructRectangle_0 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 0;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DeconstructRectangle_0 class.
        /// </summary>
        public DeconstructRectangle_0()
            : base("DeconstructRectangle", "[秅] DeconstructRectangle",
            "DeconstructRectangle", ConstMy.MainCategory, ConstMy.Sub0_Recs)
        {
        }

        #endregion

        #region Input and output

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddRectangleParameter("Rectangle", ConstMy.Sub0_Recs, "Rectangle", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The registration order fixes the indices 0, 1 and 2 that SolveInstance writes to.
            pManager.AddPlaneParameter("Plane", "Plane", "Plane", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "Width", "Width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "Height", "Height", GH_ParamAccess.item);
        }

        #endregion

        #region Solution

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // If no rectangle is retrieved, the plane, width and height are taken from
            // Rectangle3d.Unset.
            var rect = Rectangle3d.Unset;
            DA.GetData(0, ref rect);

            DA.SetData(0, rect.Plane);
            DA.SetData(1, rect.Width);
            DA.SetData(2, rect.Height);
        }

        protected override Bitmap Icon => Resource1.DeconstructRectangle;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("69ffb232-f91f-4a63-83c7-a89a09ddf9c2");

        #endregion
    }
}
