/*
 * Selects the objects in the active Rhino document that referenced input geometry came from. It
 * has no outputs, since its only effect is the selection. The selection is made when the boolean
 * input is true or when ButtonDowning is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using RenreTor.norsaDex;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
    public class SelectRhinoObject : Component_AdditionButton, KeywordComponent
    {
        public ushort CategoryIndex => 6;

        public SelectRhinoObject()
          : base(aq.쿾쾭(), aq.쿾쾭(), aq.쿾쾭(), aq.쾵(), aq.쿡쿀())
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(aq.쿾퀗(), aq.쿾퀗(), aq.쿾퀗(), GH_ParamAccess.list);
            pManager.AddBooleanParameter(aq.쿾퀀(), aq.쿾퀀(), aq.쿾퀀(), GH_ParamAccess.item, false);
        }

        public override void ButtonDown()
        {
            // Pressing the button only forces a new solve, and SolveInstance then does the
            // selecting.
            this.ExpireSolution(true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool change = false;
            DA.GetData(1,ref change);

            List<IGH_GeometricGoo> geos = new List<IGH_GeometricGoo>() ;
            if (DA.GetDataList(0, geos))
            {
                var doc = Rhino.RhinoDoc.ActiveDoc;
                if(doc == null)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, aq.쿾퀄());
                    return;
                }

                // Items not referenced from the document have no usable ReferenceID and are
                // dropped. If none remain, the solve stops with an error.
                var sels = geos.Where(c=> c != null && c.IsReferencedGeometry).Select(s=>s.ReferenceID).ToList();
                if (sels.Count == 0)
                { 
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, aq.쿾쿋()); 
                    return; 
                }

                if (change || ButtonDowning)
                {
                    // Objects are added to the current selection, and nothing is deselected here.
                    // The views are then redrawn so the new selection shows.
                    doc.Objects.Select(sels);
                    Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
                }
            }
        }

        protected override System.Drawing.Bitmap Icon => Resource.Transform;

        public override Guid ComponentGuid => new Guid(aq.쿾쿦());
    }
}
