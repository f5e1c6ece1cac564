/*
 * Splits a single block reference into its parent definition, the definition's index in the
 * document table, the reference's placement transform, and the definition name. Inputs that are
 * not instance references stop with an error. A reference whose parent id is not present in the
 * active document also stops with an error. In both cases no outputs are set.
 */
using Grasshopper.Kernel;
using Rhino;
using System;
using System.Drawing;
using System.Linq;

namespace RenreTor
{
    public class DeconstructBlock : GH_Component, ICategorized
    {
        public override Guid ComponentGuid => new Guid(Strings.DeconstructBlockGuid());
        public ushort CategoryIndex => 3;

        public DeconstructBlock() : base(Strings.DeconstructBlockName(), Strings.DeconstructBlockNickname(), Strings.DeconstructBlockDescription(), Strings.Category(), Strings.SubCategory()) { }

        public override void AddedToDocument(Grasshopper.Kernel.GH_Document document)
        {
            Global_Proc.RegisterEventHandlers();
            if (Global_Proc.UI_UseAltLanguage)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Strings.AddedRemark());
            }
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.BlockParam(), Strings.BlockParam(), Strings.BlockParam(), GH_ParamAccess.item);
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.DefinitionParam(), Strings.DefinitionParam(), Strings.DefinitionParam(), GH_ParamAccess.item);
            pManager.AddGenericParameter(Strings.IndexParam(), Strings.IndexParam(), Strings.IndexParam(), GH_ParamAccess.item);
            pManager.AddTransformParameter(Strings.TransformParam(), Strings.TransformParam(), Strings.TransformParam(), GH_ParamAccess.item);
            pManager.AddTextParameter(Strings.NameParam(), Strings.NameParam(), Strings.NameParam(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.GeometryBase geo = null;

            DA.GetData(0, ref geo);

            // An empty or unconvertible input ends the solve quietly, without any message.
            if (geo == null) { return; }

            // The ObjectType check comes before the as-cast, so inref cannot be null on the lines
            // that follow.
            if ((geo.ObjectType!= Rhino.DocObjects.ObjectType.InstanceReference))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.NotABlockReference());
                return;
            }

            Rhino.Geometry.InstanceReferenceGeometry inref = geo as Rhino.Geometry.InstanceReferenceGeometry;
            Guid idefguid = inref.ParentIdefId;
            // The parent is resolved by id in the active document. A reference that came from
            // another document will not be found there.
            Rhino.DocObjects.InstanceDefinition idef  = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(idefguid);
            if (idef == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Block definition not found in the active document.");
                return;
            }


            DA.SetData(0, idef);
            DA.SetData(1, idef.Index);
            // Xform is the reference's full placement relative to the definition origin, output
            // unchanged.
            DA.SetData(2, inref.Xform );
            DA.SetData(3, idef.Name);

            return;

        }

        protected override Bitmap Icon =>  IconTool.DeconstructBlock();

    }
}
