// Stand-in for Grasshopper (Rhino's node editor), not the real library: the special canvas objects
// (panels, toggles, buttons, groups, scribbles).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
    /// <summary>A text panel: without sources it gives its text, one item per line.</summary>
    public partial class GH_Panel : GH_Param<GH_String>
    {
        public GH_Panel() : base(new GH_InstanceDescription("Panel", "Panel", "A panel for custom notes and text values", "Params", "Input")) { }
        public override Guid ComponentGuid => new Guid("59e0b89a-e487-49f8-bab8-b5bab16be14c");
        public string UserText { get; set; } = string.Empty;
        public void SetUserText(string text) => UserText = text ?? string.Empty;
        public void SetInitCode(string code) => SetUserText(code);

        protected override void CollectVolatileData_Custom()
        {
            foreach (string line in UserText.Replace("\r\n", "\n").Split('\n'))
                m_data.Append(new GH_String(line), new Data.GH_Path(0));
        }
    }

    public partial class GH_BooleanToggle : GH_Param<GH_Boolean>
    {
        public GH_BooleanToggle() : base(new GH_InstanceDescription("Boolean Toggle", "Toggle", "Boolean (true/false) toggle", "Params", "Input")) { }
        public override Guid ComponentGuid => new Guid("2e78987b-9dfb-42a2-8b76-3923ac8bd91a");
        public bool Value { get; set; }
        protected override void CollectVolatileData_Custom() => m_data.Append(new GH_Boolean(Value), new Data.GH_Path(0));
    }

    /// <summary>A button: true while it is pressed, false otherwise.</summary>
    public partial class GH_ButtonObject : GH_Param<GH_Boolean>
    {
        public GH_ButtonObject() : base(new GH_InstanceDescription("Button", "Button", "Button object with two values", "Params", "Input")) { }
        public override Guid ComponentGuid => new Guid("a8b97322-2d53-47cd-905e-b932c3ccd74e");
        public bool ButtonDown { get; set; }
        protected override void CollectVolatileData_Custom() => m_data.Append(new GH_Boolean(ButtonDown), new Data.GH_Path(0));
    }

    public partial class GH_Group : GH_DocumentObject
    {
        public GH_Group() : base(new GH_InstanceDescription("Group", "Group", "A group of objects", "Params", "Util")) { }
        public override Guid ComponentGuid => new Guid("c552a431-af5b-46a9-a8a4-0fcbc27ef596");
        public static Guid GroupID => new Guid("c552a431-af5b-46a9-a8a4-0fcbc27ef596");
        public List<Guid> ObjectIDs { get; } = new List<Guid>();
        public Color Colour { get; set; } = Color.FromArgb(150, 170, 135, 255);
        public override void CreateAttributes() => m_attributes = new GH_FloatingParamAttributesOf(this);
        public void AddObject(Guid id) { if (!ObjectIDs.Contains(id)) ObjectIDs.Add(id); }
        public void RemoveObject(Guid id) => ObjectIDs.Remove(id);
        public List<IGH_DocumentObject> Objects() =>
            ObjectIDs.Select(id => OnPingDocument()?.FindObject(id, true)).Where(o => o != null).ToList();
        public List<IGH_DocumentObject> ObjectsRecursive()
        {
            List<IGH_DocumentObject> r = new List<IGH_DocumentObject>();
            foreach (IGH_DocumentObject o in Objects())
            {
                r.Add(o);
                if (o is GH_Group g) r.AddRange(g.ObjectsRecursive());
            }
            return r;
        }
    }

    public partial class GH_Scribble : GH_DocumentObject
    {
        public GH_Scribble() : base(new GH_InstanceDescription("Scribble", "Scribble", "A quick note", "Params", "Util")) { }
        public override Guid ComponentGuid => new Guid("7f5c6c55-f846-4a08-9c9a-cfdc285cc6fe");
        public string Text { get; set; } = string.Empty;
        public Font Font { get; set; } = new Font(FontFamily.GenericSansSerif, 12f);
        public void SetInitCode(string code) => Text = code ?? string.Empty;
        public override void CreateAttributes() => m_attributes = new GH_FloatingParamAttributesOf(this);
    }

    /// <summary>Plain box attributes for objects that are not parameters.</summary>
    internal partial class GH_FloatingParamAttributesOf : GH_Attributes<IGH_DocumentObject>
    {
        internal GH_FloatingParamAttributesOf(IGH_DocumentObject owner) : base(owner) { }
    }
}
