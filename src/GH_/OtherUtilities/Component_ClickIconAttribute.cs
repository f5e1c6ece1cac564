/*
 * Lets a double-click on the component body call the owner's ExtractEvent with index 0 and empty
 * arguments, while double-clicks elsewhere are ignored and left to default canvas handling.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using System;

using System.Windows.Forms;

namespace TalvaRel.norsaDex
{
    internal class Component_ClickIconAttribute : GH_ComponentAttributes
    {
        private readonly Component_ClickIcon owner;

        public Component_ClickIconAttribute(Component_ClickIcon owner) : base(owner)
            => this.owner = owner;


        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (ContentBox.Contains(e.CanvasLocation))
            {
                owner.ExtractEvent(0, EventArgs.Empty);
                // Returning Capture marks the double-click as taken by this component.
                return GH_ObjectResponse.Capture;
            }
            return GH_ObjectResponse.Ignore;
        }


    }
}
