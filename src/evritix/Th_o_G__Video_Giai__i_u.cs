/*
 * Takes one Rhino block instance and outputs its definition, the definition's index, the instance
 * transform and the definition name. The definition is looked up by id in the active Rhino
 * document. An input that is not an instance reference stops the solve with an error.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using TalvaRel.norsaDex;

namespace TalvaRel
{
    public class DeconstructBlock : GH_Component, ThuyetMinh
    {
        public ushort CategoryIndex => 3;
        public DeconstructBlock() : base(TenThongDiep.Error, TenThongDiep.ErrorNick, TenThongDiep.OptionC, ChuyenDoiTo.MuAim, ChuyenDoiTo.PhanMucBienDoi) { }
        public override void AddedToDocument(GH_Document document)
        {
            NhatKy.NhatKyGhi();

            // A remark is added only when the TrangThai.HienGhiChu flag is set.
            if (TrangThai.HienGhiChu)
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, TenThongDiep.OptionCBemerkung);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(TenThongDiep.Block, TenThongDiep.Block, TenThongDiep.Block, GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(TenThongDiep.Referenz, TenThongDiep.Referenz, TenThongDiep.Referenz, GH_ParamAccess.item);
            pManager.AddGenericParameter(TenThongDiep.Index1, TenThongDiep.Index1, TenThongDiep.Index1, GH_ParamAccess.item);
            pManager.AddTransformParameter(TenThongDiep.Transformation, TenThongDiep.Transformation, TenThongDiep.Transformation, GH_ParamAccess.item);

            pManager.AddTextParameter(TenThongDiep.Name, TenThongDiep.Name, TenThongDiep.Name, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GeometryBase block = null;
            DA.GetData(0, ref block);

            // A missing input ends the solve quietly, with no outputs set.
            if (block == null)
                return;

            // Any geometry other than a block instance is rejected before the cast below, so that
            // cast cannot yield null.
            if (block.ObjectType != ObjectType.InstanceReference)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, TenThongDiep.OptionC2);
                return;
            }

            InstanceReferenceGeometry instanceReference = block as InstanceReferenceGeometry;
            Guid InstanceReferenceGuid = instanceReference.ParentIdefId;
            // The definition is resolved through the instance's parent definition id, looked up in
            // the active Rhino document rather than in any document the geometry came from.
            var model = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(InstanceReferenceGuid);
            if (model == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Block definition not found in the active document.");
                return;
            }

            DA.SetData(0, model);
            DA.SetData(1, model.Index);
            // The instance's transform places the definition's geometry at this instance.
            DA.SetData(2, instanceReference.Xform);
            DA.SetData(3, model.Name);
        }
        protected override Bitmap Icon => ICVecow.IconDeconstructBlock();
        public override Guid ComponentGuid => new Guid(TenThongDiep.Optionb1);
    }
}
