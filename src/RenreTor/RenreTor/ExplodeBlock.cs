/*
 * Explodes either a block definition or a block reference into geometry by handing it to
 * Global_Proc.TraverseDefinition. A definition is traversed with the Identity transform, so its
 * content comes out in definition space. A reference is traversed with its own Xform, so its
 * content comes out where the reference is placed. The traversal fills two lists, which go to the
 * geometry and references outputs. The reference toggle is passed through to the traversal
 * unchanged. Any other input type leaves the outputs empty, and its type name is shown in the
 * message.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects;

namespace RenreTor
{
    public class ExplodeBlock : GH_Component, ICategorized
    {
        public override Guid ComponentGuid => new Guid(Strings.ExplodeBlockGuid());
        public  ushort CategoryIndex => 6;

        public ExplodeBlock() : base(Strings.ExplodeBlockName(), Strings.ExplodeBlockName(), Strings.ExplodeBlockName(), Strings.Category(), Strings.SubCategory()) { }
    

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.ExplodeInputName(), Strings.SubCategory(), Strings.ExplodeInputDescription(), GH_ParamAccess.item);
            pManager.AddBooleanParameter(Strings.ReferenceToggleParam(), Strings.ReferenceToggleParam(), Strings.ReferenceToggleDescription(), GH_ParamAccess.item ,false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGeometryParameter(Strings.GeometryParam(), Strings.ExplodeGeometryNickname(), Strings.ExplodeGeometryDescription(), GH_ParamAccess.list);
            pManager.AddGenericParameter(Strings.ExplodeReferencesParam(), Strings.ExplodeReferencesNickname(), Strings.ExplodeReferencesParam(), GH_ParamAccess.list);
        }
      

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The message is reset first so that the label from the previous input does not
            // linger.
            Message = Strings.DefaultText();

            Grasshopper.Kernel.Types.IGH_Goo goo = null;
            DA.GetData(0, ref goo);
            if (goo == null) { return; }

            bool refOn = false;
            DA.GetData(1, ref refOn);

            // The definition cast is tried before the reference cast, so input that converts to
            // both is treated as a definition.
            if (goo.CastTo<Rhino.DocObjects.InstanceDefinition>(out Rhino.DocObjects.InstanceDefinition idef))
            {
                Message = Strings.ExplodeFromDefinition();
                List<GeometryBase> lg2 = new List<GeometryBase>();
                List<GeometryBase> lg1 = new List<GeometryBase>();
                // lg2 feeds output 0 (geometry) and lg1 feeds output 1 (references), matching the
                // order the traversal fills them.
                Global_Proc.TraverseDefinition(idef, Transform.Identity, ref lg2, ref lg1 , refOn);
                DA.SetDataList(0, lg2);
                DA.SetDataList(1, lg1);

                return;
            }

            if (goo.CastTo<Rhino.Geometry.InstanceReferenceGeometry>(out Rhino.Geometry.InstanceReferenceGeometry iref))
            {
                Message = Strings.ExplodeFromReference();
                // The parent definition is looked up by id in the active document before
                // traversal.
                Rhino.DocObjects.InstanceDefinition subidef = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(iref.ParentIdefId);
                List<GeometryBase> lg2 = new List<GeometryBase>();
                List<GeometryBase> lg1 = new List<GeometryBase>();
                Global_Proc.TraverseDefinition(subidef, iref.Xform, ref lg2, ref lg1,refOn);
                DA.SetDataList(0, lg2);
                DA.SetDataList(1, lg1);
                return;
            } 
           
            Message = Strings.ExplodeUnsupported();
            // The .NET type name of the unsupported goo is appended so the user can see what
            // arrived.
            if (goo != null) { Message = Message + Strings.ExplodeTypeSeparator() + goo.GetType().ToString(); }

        }

        protected override Bitmap Icon => IconTool.ExplodeBlock();
    }
}
