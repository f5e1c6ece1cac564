/*
 * Selects, in the active Rhino document, the objects that the incoming geometry references.
 * Selection happens on every solve when SelectOnly is true, or when the component button is
 * pressed. ButtonDown forces a solve so the press is seen through ButtonDowning. The component has
 * no outputs, and reports an error when there is no document or no input references a document
 * object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using TalvaRel.norsaDex;

namespace TalvaRel {
    public class SelectRhinoObject : Component_AdditionButton, ComponentCategory {
        public ushort CategoryIndex => 6;
        public SelectRhinoObject() : base(Language.SelectRhinoObject, Language.SelectRhinoObject, Language.SelectRhinoObject, Language.Category_General, Language.Subcategory_Select) {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager) {
            pManager.AddGeometryParameter(Language.Input, Language.Input, Language.Input, GH_ParamAccess.list);
            pManager.AddBooleanParameter(Language.SelectOnly, Language.SelectOnly, Language.SelectOnly, GH_ParamAccess.item, false);
        }

        public override void ButtonDown() {
            ExpireSolution(true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager) {
        }

        protected override void SolveInstance(IGH_DataAccess DA) {
            bool selectOnly = false;
            DA.GetData(1, ref selectOnly);
            var GeometrysList = new List<IGH_GeometricGoo>();
            if (!DA.GetDataList(0, GeometrysList)) return;
            RhinoDoc rd = RhinoDoc.ActiveDoc;
            if (rd == null) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Language.InvalidRhinoContext);
                return;
            }
            // Only referenced items carry a document id, so nulls and items without a reference
            // are skipped.
            var ids = GeometrysList.Where(c => c != null && c.IsReferencedGeometry).Select(c => c.ReferenceID).ToList();
            if (ids.Count == 0) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Language.UnableToConvertToTableObject);
                return;
            }
            if (selectOnly || ButtonDowning) {
                rd.Objects.Select(ids);
                // Redrawing the views shows the new selection at once.
                RhinoDoc.ActiveDoc.Views.Redraw();
            }
        }

        protected override Bitmap Icon => Resources_Developer.T27_SelectRhinoObject;
        public override Guid ComponentGuid => new Guid(Language.SelectRhinoObjectGUID);
    }
}
