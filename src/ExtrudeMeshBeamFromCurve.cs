/*
 * Grasshopper component that reads a curve, a direction vector and a number, hands them to 쾵.쿤.쾵,
 * and outputs the mesh it builds, or shows that helper's returned text as an error. The
 * constructor subscribes 쾵.쾣.쾵 to canvas creation once per process through a static flag. Placing
 * the component in a document runs 쾵.쾳.쾽 and may post a blank-level message.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace RenreTor
{
    public class ExtrudeMeshBeamFromCurve : GH_Component, 쾵.쾴
    {
        public ushort CategoryIndex => 0;

        public ExtrudeMeshBeamFromCurve() : base(global::쾵.쾵.ff(a.aq.쿡쿜()), global::쾵.쾵.ff(a.aq.쿡쿜()), global::쾵.쾵.ff(a.aq.쿡퀁()), a.aq.쾵(), global::쾵.쾵.ff(a.aq.쿡쾸()))
        {
            // The flag is static, so only the first instance attaches the CanvasCreated handler;
            // later instances skip it, and the handler is not attached again for each new
            // component.
            if (!canvasHandlerAdded)
            {
                canvasHandlerAdded = true;
                Grasshopper.Instances.CanvasCreated += global::쾵.쾣.쾵;
            }
        }

        private static bool canvasHandlerAdded;

        public override void AddedToDocument(GH_Document document)
        {
            global::쾵.쾳.쾽();
            if (global::쾵.쿉.yb)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, a.aq.쿡쿢());
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(global::쾵.쾵.ff(a.aq.쿡퀋()), global::쾵.쾵.ff(a.aq.쿡퀋()), global::쾵.쾵.ff(a.aq.쿡퀋()), GH_ParamAccess.item);
            // With nothing connected, the direction falls back to world Z, (0,0,1), and the number
            // falls back to 0.0. In practice, then, only a missing curve stops the solve below.
            pManager.AddVectorParameter(global::쾵.쾵.ff(a.aq.쿡쾢()), global::쾵.쾵.ff(a.aq.쿡쾢()), global::쾵.쾵.ff(a.aq.쿡쾢()), GH_ParamAccess.item, Vector3d.ZAxis);
            pManager.AddNumberParameter(global::쾵.쾵.ff(a.aq.쿡퀘()), global::쾵.쾵.ff(a.aq.쿡퀘()), global::쾵.쾵.ff(a.aq.쿡퀘()), GH_ParamAccess.item, 0.0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(global::쾵.쾵.ff(a.aq.쿡쿜()), global::쾵.쾵.ff(a.aq.쿡쿜()), global::쾵.쾵.ff(a.aq.쿡쿜()), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            if (!DA.GetData(0, ref curve))
            {
                return;
            }

            Vector3d direction = Vector3d.Unset;
            if (!DA.GetData(1, ref direction))
            {
                return;
            }

            double height = 0;
            if (!DA.GetData(2, ref height))
            {
                return;
            }
            // The helper reports its outcome through the returned string. Only a result equal to
            // a.aq.쾨() counts as success and sets the mesh output; any other string is shown as
            // the error text, and the output stays empty.
            string result = global::쾵.쿤.쾵(curve, direction, height, out Mesh mesh);

            if (result == a.aq.쾨())
            {
                DA.SetData(0, mesh);
            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, result);
            }
        }

        protected override System.Drawing.Bitmap Icon => global::쾵.퀓.퀐();


        public override Guid ComponentGuid => new Guid(a.aq.쿡쾶());
    }
}
