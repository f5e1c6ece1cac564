/*
 * When switched on, shows object IDs in the Rhino viewport. It asks the user to pick geometry
 * through GH_GeometryGetter, activates GeometryIdConduit and sets its display size. It then
 * registers the ID of each picked item that references a Rhino object. When switched off, it
 * disables the current conduit if one exists. The component message reports the state or the
 * number of IDs added.
 */
using RenreTor.Properties;
using Grasshopper.Getters;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Undo;
using Rhino.Display;
using Rhino.DocObjects;
using System;
using System.Collections.Generic;

namespace RenreTor
{
    public class FaceToScreen : GH_Component, AbbrevationUtils.I_DevAbbreviator
    {
        public ushort CategoryIndex => 1;

        public FaceToScreen() : base(Defs.FaceToScreen.Name, Defs.FaceToScreen.Name, Defs.FaceToScreen.Description, Defs.Tabs.RenreTor, Defs.SubCategories.Other) { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter(Defs.FaceToScreen.input_DisplayOrNot, Defs.FaceToScreen.input_DisplayOrNotNickname, Defs.FaceToScreen.input_DisplayOrNotDesc, GH_ParamAccess.item, false);
            // Default 0.3. The solve multiplies it by 1000 before use, so the default becomes a
            // display size of 300.
            pManager.AddNumberParameter(Defs.FaceToScreen.input_Disp, Defs.FaceToScreen.input_DispNickname, Defs.FaceToScreen.input_DispDesc, GH_ParamAccess.item, 0.3);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //get data
            Boolean DisplayOrNot = true;
            double scale = 0.3;
            DA.GetData(Defs.FaceToScreen.input_DisplayOrNot, ref DisplayOrNot);
            DA.GetData(Defs.FaceToScreen.input_Disp, ref scale);
            // The scaled value is truncated to long when assigned below, so 0.3 becomes 300 and
            // 0.0004 becomes 0.
            scale *= 1000;

            if (DisplayOrNot)
            {
                Message = Defs.SubCategories.Blank;
                // GetGeometries runs on each solve while the toggle is on, so every recompute asks
                // for a new selection.
                List<IGH_GeometricGoo> gooList = GH_GeometryGetter.GetGeometries();

                if(gooList == null || gooList.Count == 0)
                {
                    Message = Defs.FaceToScreen.Message_noGeo;
                    return;
                }

                // Active() is called before Current is used, so the two lines that follow have a
                // conduit to configure.
                GeometryIdConduit.Active();
                GeometryIdConduit.Current.DisplaySize = (long)scale;

                int count = 0;
                foreach (IGH_GeometricGoo item in gooList)
                {
                    // Only referenced geometry has a Rhino object ID; other items are ignored and
                    // not counted.
                    if (item.IsReferencedGeometry)
                    {
                        GeometryIdConduit.Current.AddUpdateUUID(item.ReferenceID);
                        count++;
                    }
                }                

                Message = string.Format(Defs.FaceToScreen.Message_active, count);
            }
            else
            {
                // Current can be null if the display was never switched on, so the check avoids
                // calling Disable on nothing.
                if(GeometryIdConduit.Current != null)
                {
                    GeometryIdConduit.Current.Disable();
                }
                
                
                Message = Defs.FaceToScreen.Message_inactive;
            }
            
        }

        protected override System.Drawing.Bitmap Icon => Resources.icon;
        public override Guid ComponentGuid => new Guid(Defs.FaceToScreen.Guid);


    }
}
