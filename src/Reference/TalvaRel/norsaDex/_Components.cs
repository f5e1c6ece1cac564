using Grasshopper.GUI.Canvas;
using System;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Drawing;
using System.Linq;
using RenreTor.Trans;

namespace TalvaRel.norsaDex
{
    /// <summary>
    /// Helpers that create Grasshopper canvas objects next to an existing parameter and wire them
    /// to it. Each helper acts only when the parameter has no existing link on the side it attaches
    /// to. Otherwise it adds nothing and returns false.
    /// </summary>
    public static class Components
    {
        /// <summary>
        /// Adds a panel onto the canvas, attached to the specified parameter.
        /// </summary>
        /// <param name="document">The document to add the new panel to.</param>
        /// <param name="param">The parameter that will gain the new panel as a source, or as a recipient if the parameter is an output.</param>
        /// <param name="text">The text that will be added to the panel as default.</param>
        /// <param name="xOffset">The x coordinate offset from the parameter on the canvas.</param>
        /// <param name="yOffset">The y coordinate offset from the parameter on the canvas.</param>
        /// <param name="width">Width of the new panel in canvas units. If the width or height is zero, the panel is sized from its text.</param>
        /// <param name="height">Height of the new panel in canvas units. If the width or height is zero, the panel is sized from its text.</param>
        /// <returns>False if the parameter is neither an input nor an output, or is already connected.</returns>
        public static bool AddPanel(GH_Document document, IGH_Param param, string text, float xOffset, float yOffset, float width, float height)
        {
            float x;
            float y;
            Grasshopper.Kernel.Special.GH_Panel panel;
            return AddPanel(document, param, text, xOffset, yOffset, width, height, out x, out y, out panel);
        }

        /// <summary>
        /// Adds a panel onto the canvas, attached to the specified parameter.
        /// </summary>
        /// <param name="document">The document to add the new panel to.</param>
        /// <param name="param">The parameter that will gain the new panel as a source, or as a recipient if the parameter is an output.</param>
        /// <param name="text">The text that will be added to the panel as default.</param>
        /// <param name="xOffset">The x coordinate offset from the parameter on the canvas.</param>
        /// <param name="yOffset">The y coordinate offset from the parameter on the canvas.</param>
        /// <param name="width">Width of the new panel in canvas units. If the width or height is zero, the panel is sized from its text.</param>
        /// <param name="height">Height of the new panel in canvas units. If the width or height is zero, the panel is sized from its text.</param>
        /// <param name="x">X coordinate on the canvas of the pivot position of the new panel.</param>
        /// <param name="y">Y coordinate on the canvas of the pivot position of the new panel.</param>
        /// <param name="panel">The newly created panel. If no panel was created, this value will be null.</param>
        /// <returns>False if the parameter is neither an input nor an output, or is already connected.</returns>
        public static bool AddPanel(GH_Document document, IGH_Param param, string text, float xOffset, float yOffset, float width, float height, out float x, out float y, out Grasshopper.Kernel.Special.GH_Panel panel)
        {
            // This stays -1 for a parameter that is neither an input nor an output, so the == 0
            // test fails and nothing is created.
            int @int = -1;
            if (param.Kind == GH_ParamKind.input)
            {
                @int = param.SourceCount;
            }
            else if (param.Kind == GH_ParamKind.output)
            {
                @int = param.Recipients.Count;
            }
            if (@int == 0)
            {
                panel = new Grasshopper.Kernel.Special.GH_Panel();
                panel.CreateAttributes();
                panel.UserText = text;
                // A zero product means at least one dimension is zero. In that case SetInitCode
                // sizes the panel from its text and the fixed bounds are never set.
                if (width * height == 0f)
                {
                    panel.SetInitCode(text);
                }
                else
                {
                    // The bounds start at the origin because only their size matters here; the
                    // pivot set below places the panel.
                    panel.Attributes.Bounds = new System.Drawing.RectangleF(0f, 0f, width, height);
                }
                if (param.Kind == GH_ParamKind.input)
                {
                    // An input panel sits to the left of the parameter, so its width is subtracted
                    // and x is the panel's left edge. Example: pivot X 200, xOffset -10 and width
                    // 100 give x = 90.
                    x = param.Attributes.Pivot.X + xOffset - width;
                    y = param.Attributes.Pivot.Y + yOffset;
                    // This centres the panel vertically on y. When height is zero the shift is
                    // zero, so a text-sized panel has its top at y.
                    panel.Attributes.Pivot = new System.Drawing.PointF(x, y - height * 0.5f);
                }
                else
                {
                    x = param.Attributes.Pivot.X + xOffset;
                    y = param.Attributes.Pivot.Y + yOffset;
                    panel.Attributes.Pivot = new System.Drawing.PointF(x, y - height * 0.5f);
                }
                // The layout is expired after the pivot moves so the bounds are recomputed before
                // drawing.
                panel.Attributes.ExpireLayout();
                document.AddObject(panel, false, int.MaxValue);
                if (param.Kind == GH_ParamKind.input)
                {
                    // AddSource records the link on both the input and the panel.
                    param.AddSource(panel);
                    return true;
                }
                else
                {
                    // For an output, both ends of the link are set by hand. Dropping either line
                    // leaves a link that only one side knows about.
                    panel.Sources.Add(param);
                    param.Recipients.Add(panel);
                    return true;
                }
            }
            else
            {
                // On failure the outputs are zeroed and panel is null, so callers can test either
                // the result or the panel.
                x = 0f;
                y = 0f;
                panel = null;
                return false;
            }
        }

        /// <summary>
        /// Add a scibble on the canvas, not attached to a specific parameter.
        /// </summary>
        /// <param name="document">The document to add the new scribble to.</param>
        /// <param name="content">Text of the scribble.</param>
        /// <param name="x">Canvas x coordinate of the scribble pivot point.</param>
        /// <param name="y">Canvas y coordinate of the scribble pivot point.</param>
        public static void AddScribble(GH_Document document, string content, float x, float y)
        {
            GH_Scribble scribble = new GH_Scribble();
            scribble.CreateAttributes();
            scribble.SetInitCode(content);
            // Bounds are read after SetInitCode so the height comes from the text, which centres
            // the scribble vertically on y.
            scribble.Attributes.Pivot = new PointF(x, y - scribble.Attributes.Bounds.Height * 0.5f);
            scribble.Attributes.ExpireLayout();
            document.AddObject(scribble, false, int.MaxValue);
        }

        /// <summary>
        /// Add a button parameter to the canvas attached as a source to the given parameter.
        /// </summary>
        /// <param name="document">The document to add the new button to.</param>
        /// <param name="param">The input parameter to attach the new button to as a source.</param>
        /// <param name="xOffset">X coordinate offset from the parameter position.</param>
        /// <param name="yOffset">Y coordinate offset from the parameter position.</param>
        /// <param name="x">Canvas x coordinate the button is placed against.</param>
        /// <param name="y">Canvas y coordinate the button is placed against.</param>
        /// <param name="name">Name and Nickname of the new button.</param>
        /// <returns>False if it was not possible to create the new button - attach point needs to be an empty input.</returns>
        public static bool AddButton(GH_Document document, IGH_Param param, float xOffset, float yOffset, out float x, out float y, string name = "button")
        {
            // Only inputs qualify. Any other kind leaves num at -1 and the method returns false.
            int num = -1;
            if (param.Kind == GH_ParamKind.input)
            {
                num = param.SourceCount;
            }

            if (num == 0)
            {
                // The returned x and y are the attach point, not the pivot. The button's right
                // edge is placed at x and it is centred vertically on y. Example: x 100 with a
                // button 60 wide gives pivot X 40.
                x = param.Attributes.Pivot.X + xOffset;
                y = param.Attributes.Pivot.Y + yOffset;
                GH_ButtonObject bttn = new GH_ButtonObject();
                // CreateAttributes must run before Bounds is read for positioning.
                bttn.CreateAttributes();
                bttn.Name = name;
                bttn.NickName = name;
                bttn.Attributes.Pivot = new PointF(x - bttn.Attributes.Bounds.Width, y - bttn.Attributes.Bounds.Height * 0.5f);
                bttn.Attributes.ExpireLayout();
                document.AddObject(bttn, false, int.MaxValue);
                param.AddSource(bttn);
                return true;
            }
            else
            {
                x = 0f;
                y = 0f;
                return false;
            }
        }

        /// <summary>
        /// Adds a number parameter to the canvas.
        /// </summary>
        /// <param name="document">The document to add the new parameter to.</param>
        /// <param name="param">The parameter to attach the new number parameter as a source, or a recipient if the attached parameter is output.</param>
        /// <param name="xOffset">X coordinate offset from the parameter position.</param>
        /// <param name="yOffset">Y coordinate offset from the parameter position.</param>
        /// <param name="x">Canvas x coordinate of the number parameter pivot point.</param>
        /// <param name="y">Canvas y coordinate of the number parameter pivot point.</param>
        /// <returns>False if it was not possible to create the new parameter - attach point needs to be empty.</returns>
        public static bool AddNumberParam(GH_Document document, IGH_Param param, float xOffset, float yOffset, out float x, out float y)
        {
            Param_Number number;
            return AddNumberParam(document, param, xOffset, yOffset, out x, out y, out number);
        }

        /// <summary>
        /// Adds a number parameter to the canvas.
        /// </summary>
        /// <param name="document">The document to add the new parameter to.</param>
        /// <param name="param">The parameter to attach the new number parameter as a source, or a recipient if the attached parameter is output.</param>
        /// <param name="xOffset">X coordinate offset from the parameter position.</param>
        /// <param name="yOffset">Y coordinate offset from the parameter position.</param>
        /// <param name="x">Canvas x coordinate of the number parameter pivot point.</param>
        /// <param name="y">Canvas y coordinate of the number parameter pivot point.</param>
        /// <param name="number">Newly created number parameter.</param>
        /// <returns>False if it was not possible to create the new parameter - attach point needs to be empty.</returns>
        public static bool AddNumberParam(GH_Document document, IGH_Param param, float xOffset, float yOffset, out float x, out float y, out Param_Number number)
        {
            // This stays -1 for a parameter that is neither an input nor an output, which leads to
            // the false return at the end.
            int @int = -1;
            if (param.Kind == GH_ParamKind.input)
            {
                @int = param.SourceCount;
            }
            else if (param.Kind == GH_ParamKind.output)
            {
                @int = param.Recipients.Count;
            }
            if (@int == 0)
            {
                number = new Param_Number();
                number.CreateAttributes();
                // The number parameter is centred horizontally on the offset point. The returned x
                // is its pivot, half a width to the left.
                x = param.Attributes.Pivot.X + xOffset - number.Attributes.Bounds.Width * 0.5f;
                y = param.Attributes.Pivot.Y + yOffset;
                number.Attributes.Pivot = new PointF(x, y);
                number.Attributes.ExpireLayout();
                document.AddObject(number, false, int.MaxValue);
                if (param.Kind == GH_ParamKind.input)
                {
                    param.AddSource(number);
                    return true;
                }
                if (param.Kind == GH_ParamKind.output)
                {
                    number.Sources.Add(param);
                    param.Recipients.Add(number);
                    return true;
                }
            }
            // This is reached when the parameter already has links or has some other kind.
            x = 0f;
            y = 0f;
            number = null;
            return false;
        }

        /// <summary>
        /// Sets the boolean toggle attached as a source to this parameter to the given state.
        /// </summary>
        /// <param name="param">The parameter to get the source boolean toggle from.</param>
        /// <param name="state">Boolean state to set the toggle to.</param>
        public static void SetInputBooleanState(IGH_Param param, bool state)
        {
            // This acts only when the input has exactly one source and that source is a boolean
            // toggle. Otherwise nothing changes.
            if (param.Kind == GH_ParamKind.input && param.SourceCount == 1)
            {
                GH_BooleanToggle toggle = param.Sources[0] as GH_BooleanToggle;
                if (toggle != null)
                {
                    toggle.Value = state;
                    // ExpireSolution(true) recomputes the solution so downstream objects receive
                    // the new value.
                    toggle.ExpireSolution(true);
                }
            }
        }

        /// <summary>
        /// Adds a boolean toggle to the canvas.
        /// </summary>
        /// <param name="document">The document to add the boolean toggle to.</param>
        /// <param name="param">The parameter to attach the new boolean toggle to as a source.</param>
        /// <param name="xOffset">X coordinate offset from the parameter position.</param>
        /// <param name="yOffset">Y coordinate offset from the parameter position.</param>
        /// <param name="x">Canvas x coordinate of the boolean toggle pivot point.</param>
        /// <param name="y">Canvas y coordinate of the boolean toggle pivot point.</param>
        /// <param name="name">Name of the boolean toggle.</param>
        /// <param name="defaultBool">Boolean state of the toggle.</param>
        /// <returns>False if it was not possible to create the new parameter - attach point needs to be empty.</returns>
        public static bool AddBooleanToggle(GH_Document document, IGH_Param param, float xOffset, float yOffset, out float x, out float y, string name = "Boolean", bool defaultBool = false)
        {
            // Only inputs qualify; any other kind returns false.
            int @int = -1;
            if (param.Kind == GH_ParamKind.input)
            {
                @int = param.SourceCount;
            }
            if (@int == 0)
            {
                GH_BooleanToggle toggle = new GH_BooleanToggle { Name = name, NickName = name, Value = defaultBool };
                toggle.CreateAttributes();
                // The toggle's right edge sits on the offset point and it is centred vertically
                // there. Unlike AddButton, the returned x and y are the pivot itself.
                x = param.Attributes.Pivot.X + xOffset - toggle.Attributes.Bounds.Width;
                y = param.Attributes.Pivot.Y + yOffset - toggle.Attributes.Bounds.Height * 0.5f;
                toggle.Attributes.Pivot = new PointF(x, y);
                toggle.Attributes.ExpireLayout();
                document.AddObject(toggle, false, int.MaxValue);
                param.AddSource(toggle);
                return true;
            }
            x = 0f;
            y = 0f;
            return false;
        }

        /// <summary>
        /// Adds a Cage_Component_0 and feeds its first output into the given input. Returns false
        /// when the parameter is not an input or already has sources.
        /// </summary>
        public static bool AddCageComponent(GH_Document document, IGH_Param param, float xOffset, float yOffset)
        {
            int @int = -1;
            if (param.Kind == GH_ParamKind.input)
            {
                @int = param.SourceCount;
            }
            if (@int == 0)
            {
                // Unlike the other helpers, the pivot is the offset point itself, with no width or
                // height adjustment.
                float x = param.Attributes.Pivot.X + xOffset;
                float y = param.Attributes.Pivot.Y + yOffset;

                Cage_Component_0 cage = new Cage_Component_0();
                cage.CreateAttributes();
                cage.Attributes.Pivot = new PointF(x, y);
                cage.Attributes.ExpireLayout();
                document.AddObject(cage, false, int.MaxValue);
                // The link is always made from Output[0], so the component must have at least one
                // output.
                param.AddSource(cage.Params.Output[0]);

                return true;
            }
            else return false;
        }
    }
}
