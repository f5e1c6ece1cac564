/*
 * Deforms geometry between two cages that must both cast to the Bezier type, one from input 0 and
 * one from input 1. The optional list input is turned into geometry by Geo.CageMesh. A Bnd built
 * from both cages moves that geometry, and the result is output only if the move succeeds.
 * ExtractCage places source objects next to the two cage inputs and then re-solves.
 */
using System;
using System.Collections.Generic;

using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace TalvaRel
{
    public class CageEdit_Component : GH_Component, ICategoryComponent
    {

        public ushort CategoryIndex => 1;

        public CageEdit_Component()
          : base(ComponentStrings.NICK_CAGE_EDIT,
                 ComponentStrings.NAME_CAGE_EDIT,
                 ComponentStrings.INFO_CAGE_EDIT,
                 ComponentStrings.SUBCATEGORY_GEOMETRY_2,
                 ComponentStrings.SUBCATEGORY_TRANSFORM)
        {
        }

        public override void CreateAttributes()
        {
            base.CreateAttributes();
            // The custom Cage_ComponentAttributes replaces the default attributes that the base
            // call has just created.
            m_attributes = new Cage_ComponentAttributes(this);
        }

        /// <summary>
        /// The (object, EventArgs) signature lets this method be attached as an event handler. Both
        /// sources are placed one component width to the left: input 0's source is offset by minus
        /// the component height and input 1's by a quarter height, so the two do not overlap.
        /// ExpireSolution(true) then recomputes with the new sources.
        /// </summary>
        public void ExtractCage(object obj, EventArgs args)
        {
            var stepWidth = Attributes.Bounds.Width;
            WghData.PlaceSource(OnPingDocument(), Params.Input[0], -stepWidth, -Attributes.Bounds.Height);
            WghData.PlaceSource(OnPingDocument(), Params.Input[1], -stepWidth, Attributes.Bounds.Height * 0.25f);
            ExpireSolution(true);

        }


        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(ComponentStrings.NICK_CAGE, ComponentStrings.NAME_CAGE,
                ComponentStrings.INFO_CAGE, GH_ParamAccess.item);
            pManager.AddGenericParameter(ComponentStrings.NICK_CAGE_SRF, ComponentStrings.NAME_CAGE_SRF,
                ComponentStrings.INFO_CAGE_SRF, GH_ParamAccess.item);
            pManager.AddGenericParameter(ComponentStrings.NICK_MESH, ComponentStrings.NAME_MESH,
                ComponentStrings.INFO_MESH, GH_ParamAccess.list);
            pManager[2].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(ComponentStrings.NAME_GEOMETRY, ComponentStrings.NAME_GEOMETRY,
                ComponentStrings.INFO_CAGED_GEOMETRY, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Message = ComponentStrings.MSG_WAITING_DATA;
            IGH_Goo gooDataCage = null;
            IGH_Goo gooDataCageSrf = null;

            // Both cages are required; if either is missing, the method returns and the message
            // stays at waiting.
            if (!DA.GetData(0, ref gooDataCage)) { return; }
            if (!DA.GetData(1, ref gooDataCageSrf)) { return; }

            Bezier srfCage, crvCage;
            // crvCage comes from input 0 and srfCage from input 1; if either cast fails, nothing
            // is output.
            if (gooDataCage.CastTo<Bezier>(out crvCage) && gooDataCageSrf.CastTo<Bezier>(out srfCage))
            {
                Message = ComponentStrings.MSG_RECONSTRUCTING_DATA;
                List<IGH_Goo> gooMeshes = new List<IGH_Goo>();
                if (DA.GetDataList(2, gooMeshes))
                {
                    List<GeometryBase> data = Geo.CageMesh(gooMeshes, true);
                    Bnd bnd = new Bnd();
                    // The cage from input 0 is added with true and the one from input 1 with
                    // false, and Move then uses both.
                    bnd.Add(crvCage, true);
                    bnd.Add(srfCage, false);
                    // If the move fails, a warning is added and the output stays empty.
                    if (!bnd.Move(data))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ComponentStrings.MSG_FAIL_MOVED);
                        return;
                    }
                    DA.SetDataList(0, data);
                }
            }
        }

        protected override System.Drawing.Bitmap Icon => Icons.icon_meshcage;

        public override Guid ComponentGuid => new Guid(ComponentStrings.GUID_CAGE_EDIT);

    }
}
