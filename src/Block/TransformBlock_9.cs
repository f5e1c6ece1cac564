using RenreTor.Helper.GH;
using RenreTor.Midi;

using Grasshopper;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using System;
using System.Collections.Generic;
using System.Drawing;

using Grasshopper.GUI;
using Grasshopper.Kernel.Parameters;

using Rhino;
using Rhino.FileIO;
using Rhino.DocObjects;
using Rhino.Geometry;

namespace RenreTor.Block
{
    public class TransformBlock_9 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 9;
        /// <summary>
        /// Bounds of every block output in the current solution, used for the preview boxes and the
        /// count message.
        /// </summary>
        readonly List<BoundingBox> boxes = new List<BoundingBox>();

        /// <summary>
        /// Each implementation of GH_Component must provide a public
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear,
        /// Subcategory the panel. If you use non-existing tab or panel names,
        /// new tabs/panels will automatically be created.
        /// </summary>
        public TransformBlock_9()
          : base("Transform Block", "xBlock",
              "Transform Block", ARGB2.OOO, ARGB2.BlockPreview())
        { }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Texts.Input_Block, Texts.Input_Block, Texts.Input_Block, GH_ParamAccess.item);
            pManager.AddTransformParameter(Texts.Input_Transform, Texts.Input_Transform, Texts.Input_Transform, GH_ParamAccess.item);
            pManager.AddBooleanParameter(Texts.Input_Coplanar, Texts.Input_Coplanar_NN, Texts.Input_Coplanar_Description, GH_ParamAccess.item, false);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Texts.Input_Block, Texts.Input_Block, Texts.Input_Block, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo goo = null;
            Transform transform = Transform.Unset;
            if (!DA.GetData(0, ref goo)) return;
            if (!DA.GetData(1, ref transform)) return;
            bool bCoplanar = false;
            DA.GetData(2, ref bCoplanar);

            // Only block instances are accepted; anything else, including a bare definition, gives
            // a warning.
            if (!goo.CastTo(out InstanceReferenceGeometry instance))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Messages.InvalidInputMessage());
                return;
            }

            // An unset or invalid transform is replaced by identity, so the instance passes
            // through unchanged.
            if (!transform.IsValid)
                transform = Transform.Identity;

            if (bCoplanar)
                Message = Texts.Member_Coplanar;
            else
                Message = Default.Message;

            InstanceReferenceGeometry id;
            if (bCoplanar)
            {
                // WorldXY is carried through both transforms and rebuilt as a plane-to-plane map.
                // Only position and orientation survive; scaling or shear is dropped.
                Plane plane = Plane.WorldXY;
                plane.Transform(instance.Xform);
                plane.Transform(transform);
                id = new InstanceReferenceGeometry(instance.ParentIdefId, Transform.PlaneToPlane(Plane.WorldXY, plane));
            }
            else
            {
                // The instance transform is applied first, then the new transform. Swapping the
                // operands would apply the new transform in block space.
                Transform test = transform * instance.Xform;
                id = new InstanceReferenceGeometry(instance.ParentIdefId, test);
            }

            boxes.Add(id.GetBoundingBox(true));
            DA.SetData(0, id);
        }
        protected override void BeforeSolveInstance()
        {
            boxes.Clear();
        }
        protected override void AfterSolveInstance()
        {
            // This runs after all iterations and replaces the Message set in SolveInstance
            // whenever at least one block was produced.
            if (boxes.Count > 0)
                Message = Texts.Count_BlockComponent + boxes.Count.ToString() + Texts.Modify_Complete;
            else
                Message = Default.Message;
        }
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // Draws the default preview first, then a dim gray box around each output instance.
            base.DrawViewportWires(args);
            foreach (BoundingBox b in boxes)
            {
                args.Display.DrawBox(b, Color.DimGray, 1);
            }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Images.TransformBlock;
        public override Guid ComponentGuid => new Guid(GUID.TransformBlock);
    }
}
