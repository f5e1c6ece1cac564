/*
 * Attributes for CageEdit_Component that turn a double-click inside its content box into a call to
 * ExtractCage.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI.Canvas;
using System;
using Grasshopper.GUI;
using RenreTor.Core;

namespace RenreTor
{
    /*CAGE COMPONENT PICK*/
    public class Cage_ComponentAttributes : GH_ComponentAttributes  {
        readonly CageEdit_Component _component;
        public Cage_ComponentAttributes(CageEdit_Component owner) : base(owner)  {
            _component = owner;
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) {

            // Double-clicks outside the content box return Ignore and are not passed to the base
            // attributes.
            if (ContentBox.Contains(e.CanvasLocation))  {
                _component.ExtractCage(0, EventArgs.Empty);
                return GH_ObjectResponse.Handled;
            }            
            return GH_ObjectResponse.Ignore;
        }
    }
}
