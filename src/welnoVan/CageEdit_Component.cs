/*
 * Deforms a list of geometry from a source cage to a target cage. SolveInstance casts the first
 * two inputs to Cage, converts the geometry to GeometryBase and hands both cages and the geometry
 * to Core.CageEdit. Its custom attributes turn a double-click on the component into ExtractCage,
 * which places objects for the two cage inputs to its left and then recomputes.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenreTor.Core;
using RenreTor.Localization;

namespace RenreTor
{
    /*CAGE COMPONENT ADJUST COMPONENT*/
    public class CageEdit_Component : GH_Component, ICategoryIndexed    {

        public ushort CategoryIndex { get { return 1; } }

        public CageEdit_Component() : base(Strings.CageEdit_Name(), Strings.CageEdit_Nickname(), Strings.CageEdit_Description(), Strings.Category(), Strings.TransformLabel()) {}
        public override void CreateAttributes() {
            base.CreateAttributes();
            // The base attributes are replaced so that double-clicks reach
            // Cage_ComponentAttributes and trigger ExtractCage.
            m_attributes = new Cage_ComponentAttributes(this);
        }

        /// <summary>
        /// Both offsets go left by the component width; the source cage goes one component height
        /// up and the target a quarter height down. ExpireSolution(true) then recomputes with the
        /// new inputs.
        /// </summary>
        public void ExtractCage(object obj, EventArgs args) {
            float val1 = this.Attributes.Bounds.Width;
            f_extract.extract(OnPingDocument(), Params.Input[0], -val1, -Attributes.Bounds.Height);
            f_extract.extract(OnPingDocument(), Params.Input[1], -val1, Attributes.Bounds.Height * 0.25f);
            ExpireSolution(true);
        }

protected override void RegisterInputParams(GH_InputParamManager pManager)
{
pManager.AddGenericParameter(Strings.SourceCageLabel(), Strings.SourceCageLabel(), Strings.SourceCageDescription(), GH_ParamAccess.item);
pManager.AddGenericParameter(Strings.TargetCageLabel(), Strings.TargetCageLabel(), Strings.TargetCageDescription(), GH_ParamAccess.item);
pManager.AddGenericParameter(Strings.GeometryLabel(), Strings.GeometryLabel(), Strings.GeometryInputDescription(), GH_ParamAccess.list);
pManager[2].Optional = true;
}

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.GeometryLabel(), Strings.GeometryLabel(), Strings.GeometryOutputDescription(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The waiting message stays if either cage is missing or cannot be cast; the status
            // message replaces it only once both cast.
            Message = Strings.WaitingMessage();
            IGH_Goo firstGoo = null; if (!DA.GetData(0, ref firstGoo)) return;
            IGH_Goo secondGoo = null; if (!DA.GetData(1, ref secondGoo)) return;

            if (firstGoo.CastTo(out Cage firstCage) && secondGoo.CastTo(out Cage secondCage))
            {
                Message = Strings.StatusMessage();
                List<IGH_Goo> preParams = new List<IGH_Goo>();
                // Geometry is optional; without it nothing is output even when both cages are
                // valid.
                if (DA.GetDataList(2, preParams))
                {
                    if (preParams.Count > 1) Core.Convert.convert(preParams[1]);
                    List<GeometryBase> gs = Core.Convert.convert(preParams, true);
                    Core.CageEdit cageEdit = new Core.CageEdit();
                    // The first cage is passed with true and the second with false. Both must be
                    // set before Transform is called.
                    cageEdit.SetCage(firstCage, true);
                    cageEdit.SetCage(secondCage, false);
                    // Transform works on gs itself, so the same list is output; on failure an
                    // error is shown and the output stays empty.
                    bool successful = cageEdit.Transform(gs);
                    if (!successful)
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Strings.TransformFailedMessage());
                        return;
                    }
                    DA.SetDataList(0, gs);
                }
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Icons.CageEdit();
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.CageEdit_Guid()); }
        }
    }
}
