/*
 * Deforms geometry from one cage to another inside a Grasshopper component. SolveInstance reads
 * two generic inputs, casts both to P3D, duplicates the geometry list after casting it to
 * GeometryBase, and gives both cages to a CageEdit object. That object transforms the copies,
 * which become the output. A custom attributes class sends a double-click on the component body to
 * ExtractCage. ExtractCage places cage components next to the two cage inputs and then asks for a
 * new solution.
 */
using RenreTor.Sockets;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Collections;
using Rhino.Geometry;

using RenreTor.Trans;

namespace RenreTor.Trans
{
    public class CageEdit_Component_1 : GH_Component, IGH_InitCodeAware
    {
        public ushort CategoryIndex => 1;


        public CageEdit_Component_1()
          : base(Common.Trans_XformCageEdit, Common.Trans_XformCageEdit, Common.Trans_XformCageEditDesc, Common.CatName, Common.Trans)
        {
        }
        public override void CreateAttributes()
        {
            base.CreateAttributes();
            // The default attributes made by the base call are replaced so that double-clicks on
            // the body reach ExtractCage through Cage_ComponentAttributes.
            m_attributes = new Cage_ComponentAttributes(this);
        }


        public void ExtractCage(object obj, System.EventArgs args)
        {
            // Offsets are the component's own size. For 120 x 80 bounds, the input 0 cage gets
            // (-120, -80) and the input 1 cage gets (-120, 20), a quarter of the height.
            float breadth = Attributes.Bounds.Width;
            RenreTor.Utility.ObjectPlacement.AddCageComponent(OnPingDocument(), Params.Input[0], -breadth,  - Attributes.Bounds.Height);
            RenreTor.Utility.ObjectPlacement.AddCageComponent(OnPingDocument(), Params.Input[1], -breadth,   Attributes.Bounds.Height * 0.25f);

            // Passing true expires downstream objects too and schedules a new solution, so the
            // component reads its inputs again after placement.
            ExpireSolution(true);
        }



        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Common.Trans_XformCageEdit_inCageFrom, Common.Trans_XformCageEdit_inCageFrom, Common.Trans_XformCageEdit_inCageFromDesc, GH_ParamAccess.item);
            pManager.AddGenericParameter(Common.Trans_XformCageEdit_inCageTo, Common.Trans_XformCageEdit_inCageTo, Common.Trans_XformCageEdit_inCageToDesc, GH_ParamAccess.item);
            pManager.AddGeometryParameter(Common.Geo, Common.Geo, Common.Geo_Desc, GH_ParamAccess.list);
            // Only the geometry is optional. When it is missing, GetDataList fails and no output
            // is set, though the message already shows PluginName.
            pManager[2].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Common.Geo, Common.Geo, Common.Geo_Desc, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The message stays at CheckConnections unless both cage inputs are read and both cast
            // to P3D.
            Message = Common.CheckConnections;
            IGH_Goo gFrom = null;
            if (!DA.GetData(0, ref gFrom))
                return;
            IGH_Goo gTo = null;
            if (!DA.GetData(1, ref gTo))
                return;

            // If either input fails to cast to P3D, the component outputs nothing.
            if (gFrom.CastTo(out P3D boxFrom) &&
                gTo.CastTo(out P3D boxTo))
            {
                Message = Common.PluginName;



                List<IGH_Goo> inGeo = new List<IGH_Goo>();

                if (DA.GetDataList(2, inGeo))
                {
                    IGH_Goo socketFrom = inGeo[0];
                    // Duplicates are transformed so the geometry objects received on the input are
                    // left unchanged.
                    var geo = TalvaRel.brasaRo.Cast.CastToGeometryBase(inGeo, true).ConvertAll(g => g.Duplicate());


                    var sockets = new TalvaRel.fenreNo.CageEdit();
                    // The flag tells the cage from input 0 (true) apart from the cage from input 1
                    // (false).
                    sockets.SetCage(boxFrom.Value, true);
                    sockets.SetCage(boxTo.Value, false);

                    var success = sockets.TransformGeo(geo);

                    // If the transform fails, a warning is raised and output 0 is left empty.
                    if (!success)
                    {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Trans_CageEdit_Error");
                        return;

                    }


                    DA.SetDataList(0, geo);

                }

            }
        }


        protected override System.Drawing.Bitmap Icon => Res.RenreTor_XformCageEdit;


        public override Guid ComponentGuid => new Guid(Common.Trans_GUID_XformCageEdit);
    }

    /// <summary>
    /// Component attributes that keep a typed reference to the owner so mouse handling can call
    /// ExtractCage directly.
    /// </summary>
    public class Cage_ComponentAttributes : GH_ComponentAttributes
    {
        private CageEdit_Component_1 component;

        public Cage_ComponentAttributes(CageEdit_Component_1 owner) : base(owner)
        {
            component = owner;


        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only double-clicks inside the content box act. Elsewhere, Ignore leaves the event to
            // other handlers.
            if (base.ContentBox.Contains(e.CanvasLocation))
            {
                component.ExtractCage(0, EventArgs.Empty);
                return GH_ObjectResponse.Release;
            }
            return GH_ObjectResponse.Ignore;
        }

    }
}
