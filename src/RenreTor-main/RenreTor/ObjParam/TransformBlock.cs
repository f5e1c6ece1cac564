/*
 * Grasshopper component that applies a transform to a block instance and outputs a new
 * InstanceReferenceGeometry referring to the same definition. With the boolean input set, the new
 * placement is rebuilt from World XY carried through the instance transform and then the given
 * transform; otherwise the two transforms are multiplied. Each solved item adds its result box to
 * boundingBoxes. BeforeSolveInstance clears that list, AfterSolveInstance puts its count into
 * Message, and DrawViewportWires outlines each box in dim gray.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;


using Rhino.Geometry;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using Rhino.DocObjects;
using GH_IO.Serialization;
using Rhino;
using a;
using 쾵;

namespace RenreTor
{
    public class TransformBlock : GH_Component, 쾴
    {
        public ushort CategoryIndex => (ushort)9;
        /// <summary>
        /// Gains one box per SolveInstance call within a solution; read afterwards by
        /// AfterSolveInstance and DrawViewportWires.
        /// </summary>
        private readonly List<BoundingBox> boundingBoxes     = new();

        public TransformBlock()
          : base(aq.퀜쾢(), aq.퀜퀘(), aq.퀜쾢(), aq.쾵(), aq.쿡퀒())
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(aq.쿪퀆(), aq.쿪퀆(), aq.쿪퀆(), GH_ParamAccess.item);
            pManager.AddTransformParameter(aq.쿡쿓(), aq.쿡쿓(), aq.쿡쿓(), GH_ParamAccess.item);
            pManager.AddBooleanParameter(aq.퀜쾶(), aq.퀜퀎(), aq.퀜퀏(), GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(aq.쿪퀆(), aq.쿪퀆(), aq.쿪퀆(), GH_ParamAccess.item);
        }


        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo source = null;
            Transform xform = Transform.Unset;


            if (!DA.GetData(0, ref source))
                return;
            if (!DA.GetData(1, ref xform))
                return;


            bool aligned = false;
            DA.GetData(2, ref aligned);


            // Input that cannot cast to InstanceReferenceGeometry stops with an error message and
            // sets no output.
            if (!source.CastTo(out InstanceReferenceGeometry inref))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, aq.쿪쾺());
                return;
            }


            // An invalid transform falls back to identity, so the instance is passed through at
            // its current placement.
            if (!xform.IsValid)
                xform = Transform.Identity;


            if (aligned)
            {
                Message = aq.퀜쿫();
            }
            else
                Message = aq.쾨();


            if (aligned)
            {
                // World XY moved by the instance transform and then by xform gives the new frame.
                // PlaneToPlane from World XY rebuilds a transform from only that frame's origin
                // and unit axes, so position and orientation carry over but scaling does not.
                Plane orgPlane = Plane.WorldXY;
                orgPlane.Transform(inref.Xform);
                orgPlane.Transform(xform);


                InstanceReferenceGeometry irgRes = new InstanceReferenceGeometry(
                    inref.ParentIdefId,
                    Transform.PlaneToPlane(Plane.WorldXY, orgPlane));


                // GetBoundingBox(true) gives an accurate world-aligned box of the result for the
                // viewport outline.
                boundingBoxes.Add(irgRes.GetBoundingBox(true));


                DA.SetData(0, irgRes);
            }
            else
            {
                // inref.Xform의 translation에 대해 xform을 apply


                Transform resultXform = xform * inref.Xform;
                // The product xform * inref.Xform applies the instance's own transform first and
                // xform after it.
                InstanceReferenceGeometry irgRes = new InstanceReferenceGeometry(
                    inref.ParentIdefId, resultXform);


                boundingBoxes.Add(irgRes.GetBoundingBox(true));


                DA.SetData(0, irgRes);
            }
        }
        /// <summary>
        /// Clearing here starts each solution with an empty list, so boxes from the previous run
        /// are not drawn again.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            boundingBoxes.Clear();
        }
        protected override void AfterSolveInstance()
        {
            // Puts the count between two strings; e.g. three solved instances show 3. With no
            // results it falls back to the default message.
            if (0 < boundingBoxes.Count)
                Message = aq.퀜쿔() + boundingBoxes.Count.ToString() + aq.퀜퀐();
            else
                Message = aq.쾨();
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            foreach (BoundingBox bbox in boundingBoxes)
            {
                // Each collected box is drawn as a dim gray wireframe with a line thickness of 1.
                args.Display.DrawBox(bbox, Color.DimGray, 1);
            }
        }

        protected override Bitmap Icon => 퀓.퀘();


        public override Guid ComponentGuid => new Guid(aq.퀜쿭());
    }
}
