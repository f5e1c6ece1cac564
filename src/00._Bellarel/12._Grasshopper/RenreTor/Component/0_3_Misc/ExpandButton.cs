/*
 * Abstract base for Grasshopper components that swaps the default attributes for a 촤.촲 instance
 * and offers an empty virtual ButtonDown hook for subclasses. ButtonDowning casts m_attributes to
 * read its me field, so it only works after CreateAttributes has run.
 */
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;

using System.Drawing.Drawing2D;
using Grasshopper.GUI.Canvas;
using Rhino.Geometry;

namespace RenreTor.Helper.GH
{
    public abstract class Component_AdditionButton : GH_Component
    {
        public string tooltipTitle = a.ar.촠쵌();

        public string tooltipText =
            a.ar.촠춋();

        protected Component_AdditionButton(string name, string nickname, string description, string category, string subCategory) : base(name, nickname, description, category, subCategory) { }

        public override void CreateAttributes()
        {
            base.CreateAttributes();
            m_attributes = new 촤.촲(this);
        }

        public virtual void ButtonDown()
        {
        }

        public bool ButtonDowning => ((촤.촲)m_attributes).me;
    }
}
