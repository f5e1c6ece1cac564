/*
 * Grasshopper component that splits one circle into its plane and its radius. SolveInstance reads
 * the circle from input 0 and writes Plane to output 0 and Radius to output 1, so these indices
 * must match the order in which the outputs are registered.
 */
using System;
using a;
using 쾵;
using System.Windows.Forms;
using System.Drawing;

using Rhino;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using Rhino.DocObjects;
using GH_IO.Serialization;


namespace RenreTor
{
    public class DeconstructCircle : GH_Component, 쾴
    {
        public ushort CategoryIndex => (ushort)1;

        public DeconstructCircle()
          : base(aq.퀜쾞(), aq.퀜쿠(), aq.퀜쾞(), aq.쾵(), aq.쿒())
        {
        }

        /// <summary>
        /// Calls 쾳.쾽() when the component is placed and, when 쿉.yb is true, adds a blank-level
        /// runtime message.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            쾳.쾽();


            if (쿉.yb)
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, aq.쿡쿢());
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {       
            // Name, nickname and description all use the same string.
            pManager.AddCircleParameter(aq.퀜쿲(), aq.퀜쿲(), aq.퀜쿲(), GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {          
            pManager.AddPlaneParameter(aq.쿡퀇(), aq.쿡퀇(), aq.쿡퀇(), GH_ParamAccess.item);
            pManager.AddNumberParameter(aq.퀜쿅(), aq.퀜쿅(), aq.퀜쿅(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Starts as Circle.Unset and is replaced by GetData when input 0 has a value.
            Circle sources = Circle.Unset;

            DA.GetData(0, ref sources);
            DA.SetData(0, sources.Plane);
            DA.SetData(1, sources.Radius);
        }

        protected override Bitmap Icon => 퀓.쾰();


        public override Guid ComponentGuid => new Guid(aq.퀜쿟());
    }
}
