/*
 * Places helper objects next to a given Grasshopper parameter and wires them to it: panels,
 * scribbles, buttons, number parameters, Boolean toggles and a cage component. Each Add method
 * first checks that the parameter has no wires yet. It then computes a position from the
 * parameter's pivot plus a shift, creates the object's attributes before touching its bounds or
 * pivot, expires the layout, adds the object to the document and connects it. The boolean result
 * tells whether anything was added, and the out coordinates give the anchor used, or zeros when
 * nothing was added. SetToggle changes the value of a toggle that is already wired.
 */
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;

namespace RenreTor.Utility
{
    internal static class ObjectPlacement
    {
        /// <summary>
        /// Convenience overload that throws away the anchor coordinates and the created panel.
        /// </summary>
        public static bool AddPanel(GH_Document doc, IGH_Param parameter, string text, float shiftX, float shiftY,
            float width, float height)
        {
            float x, y;
            GH_Panel panel;
            return AddPanel(doc, parameter, text, shiftX, shiftY, width, height, out x, out y, out panel);
        }

        public static bool AddPanel(GH_Document doc, IGH_Param parameter, string text, float shiftX, float shiftY,
            float width, float height, out float resultX, out float resultY, out GH_Panel panel)
        {
            // The value stays -1 for any parameter kind other than input or output, so such
            // parameters never get a panel. A panel is only added when the parameter has no
            // sources (input) or no recipients (output).
            var num = -1;
            if (parameter.Kind == GH_ParamKind.input)
                num = parameter.SourceCount;
            else if (parameter.Kind == GH_ParamKind.output) num = parameter.Recipients.Count;

            if (num == 0)
            {
                panel = new GH_Panel();
                panel.CreateAttributes();

                panel.UserText = text;
                // If width or height is zero, SetInitCode lets the panel size itself from its
                // text. Otherwise the bounds are set explicitly, for example 80 by 40.
                if (width * height == 0f)
                    panel.SetInitCode(text);
                else
                    panel.Attributes.Bounds = new RectangleF(0f, 0f, width, height);

                if (parameter.Kind == GH_ParamKind.input)
                {
                    // For an input, the panel sits to the left so its right edge lands at pivot
                    // plus shift. The pivot is raised by half the height to centre it vertically.
                    // Example: pivot (100,50), shift (-20,0), width 80, height 40 gives resultX 0,
                    // resultY 50 and panel pivot (0,30).
                    resultX = parameter.Attributes.Pivot.X + shiftX - width;
                    resultY = parameter.Attributes.Pivot.Y + shiftY;

                    panel.Attributes.Pivot = new PointF(resultX, resultY - height * 0.5f);
                }
                else
                {
                    resultX = parameter.Attributes.Pivot.X + shiftX;
                    resultY = parameter.Attributes.Pivot.Y + shiftY;

                    panel.Attributes.Pivot = new PointF(resultX, resultY - height * 0.5f);
                }

                // The layout is expired before the panel is added, so its bounds are recomputed
                // from the new pivot.
                panel.Attributes.ExpireLayout();
                doc.AddObject(panel, false);

                if (parameter.Kind == GH_ParamKind.input)
                {
                    parameter.AddSource(panel);
                    return true;
                }

                // For an output, both sides of the wire are recorded by hand: the panel's sources
                // and the parameter's recipients.
                panel.Sources.Add(parameter);
                parameter.Recipients.Add(panel);
                return true;
            }

            resultX = 0f;
            resultY = 0f;
            panel = null;
            return false;
        }

        /// <summary>
        /// Unlike the other helpers, this adds the scribble unconditionally and connects nothing.
        /// SetInitCode runs before the pivot is set, so the bounds height used for vertical
        /// centring already reflects the text.
        /// </summary>
        public static void AddScribble(GH_Document doc, string text, float resultX, float resultY)
        {
            var scrible = new GH_Scribble();
            scrible.CreateAttributes();
            scrible.SetInitCode(text);

            // 우측 아웃풋 => x, y 는 Output 의 중앙ㅇ
            scrible.Attributes.Pivot = new PointF(resultX, resultY - scrible.Attributes.Bounds.Height * 0.5f);
            scrible.Attributes.ExpireLayout();
            doc.AddObject(scrible, false);
        }

        /// <summary>
        /// Only input parameters without sources qualify. Outputs keep num at -1, so the method
        /// returns false.
        /// </summary>
        public static bool AddButton(GH_Document doc, IGH_Param parameter, float shiftX, float shiftY, out float resultX,
            out float resultY, string text = "button")
        {
            var num = -1;
            if (parameter.Kind == GH_ParamKind.input) num = parameter.SourceCount;

            if (num == 0)
            {
                resultX = parameter.Attributes.Pivot.X + shiftX;
                resultY = parameter.Attributes.Pivot.Y + shiftY;


                var Button = new GH_ButtonObject();
                Button.CreateAttributes();
                Button.Name = text;
                Button.NickName = text;

                // Subtracting the full width places the button's right edge at the anchor, and
                // subtracting half the height centres it vertically on the anchor.
                Button.Attributes.Pivot = new PointF(resultX - Button.Attributes.Bounds.Width,
                    resultY - Button.Attributes.Bounds.Height * 0.5f);
                Button.Attributes.ExpireLayout();
                doc.AddObject(Button, false);

                parameter.AddSource(Button);
                return true;
            }

            resultX = 0f;
            resultY = 0f;
            return false;
        }

        /// <summary>
        /// Overload that discards the created Param_Number.
        /// </summary>
        public static bool AddNumber(GH_Document doc, IGH_Param parameter, float shiftX, float shiftY, out float resultX,
            out float resultY)
        {
            Param_Number slider;
            return AddNumber(doc, parameter, shiftX, shiftY, out resultX, out resultY, out slider);
        }

        public static bool AddNumber(GH_Document doc, IGH_Param parameter, float shiftX, float shiftY, out float resultX,
            out float resultY, out Param_Number slider)
        {
            var num = -1;
            if (parameter.Kind == GH_ParamKind.input)
                num = parameter.SourceCount;
            else if (parameter.Kind == GH_ParamKind.output) num = parameter.Recipients.Count;

            if (num == 0)
            {
                slider = new Param_Number();
                slider.CreateAttributes();

                // The number parameter is centred horizontally on pivot plus shift. Vertically,
                // its top edge sits at the anchor because no height offset is applied.
                resultX = parameter.Attributes.Pivot.X + shiftX - slider.Attributes.Bounds.Width * 0.5f;
                resultY = parameter.Attributes.Pivot.Y + shiftY;

                slider.Attributes.Pivot = new PointF(resultX, resultY);
                slider.Attributes.ExpireLayout();
                doc.AddObject(slider, false);

                // Inputs take the new object as a source. Outputs are wired on both lists, just as
                // in AddPanel.
                if (parameter.Kind == GH_ParamKind.input)
                {
                    parameter.AddSource(slider);
                    return true;
                }

                if (parameter.Kind == GH_ParamKind.output)
                {
                    slider.Sources.Add(parameter);
                    parameter.Recipients.Add(slider);
                    return true;
                }
            }

            resultX = 0f;
            resultY = 0f;
            slider = null;
            return false;
        }

        /// <summary>
        /// Acts only when the input has exactly one source and that source is a GH_BooleanToggle.
        /// Any other wiring is left untouched. ExpireSolution(true) triggers a recompute with the
        /// new value.
        /// </summary>
        public static void SetToggle(IGH_Param param, bool value)
        {
            if (param.Kind == GH_ParamKind.input && param.SourceCount == 1)
            {
                var toggle = param.Sources[0] as GH_BooleanToggle;
                if (toggle != null)
                {
                    toggle.Value = value;
                    toggle.ExpireSolution(true);
                }
            }
        }

        public static bool AddToggle(GH_Document doc, IGH_Param parameter, float shiftX, float shiftY, out float resultX,
            out float resultY, string text = "Boolean", bool value = false)
        {
            var num = -1;
            if (parameter.Kind == GH_ParamKind.input) num = parameter.SourceCount;

            if (num == 0)
            {
                // Name, nickname and value are set before CreateAttributes, so the attributes are
                // built with the final label.
                var toggle = new GH_BooleanToggle();
                toggle.NickName = text;
                toggle.Name = text;
                toggle.Value = value;

                toggle.CreateAttributes();

                // Here the out values are the toggle's top-left corner: right edge at the anchor
                // and already shifted up by half the height. AddPanel, by contrast, returns the
                // unshifted centre.
                resultX = parameter.Attributes.Pivot.X + shiftX - toggle.Attributes.Bounds.Width;
                resultY = parameter.Attributes.Pivot.Y + shiftY - toggle.Attributes.Bounds.Height * 0.5f;

                toggle.Attributes.Pivot = new PointF(resultX, resultY);
                toggle.Attributes.ExpireLayout();
                doc.AddObject(toggle, false);

                parameter.AddSource(toggle);
                return true;
            }

            resultX = 0f;
            resultY = 0f;
            return false;
        }

        /// <summary>
        /// Creates a Cage_Component_0 with its pivot at the parameter's pivot plus the shift. Its
        /// first output becomes the parameter's source. No coordinates are returned, and outputs or
        /// already wired inputs give false.
        /// </summary>
        public static bool AddCageComponent(GH_Document doc, IGH_Param parameter, float shiftX, float shiftY)
        {
            var num = -1;
            if (parameter.Kind == GH_ParamKind.input) num = parameter.SourceCount;

            if (num == 0)
            {
                float resultX = parameter.Attributes.Pivot.X + shiftX;
                float resultY = parameter.Attributes.Pivot.Y + shiftY;

                RenreTor.Trans.Cage_Component_0 _param = new RenreTor.Trans.Cage_Component_0();
                _param.CreateAttributes();
                _param.Attributes.Pivot = new PointF(resultX, resultY);
                _param.Attributes.ExpireLayout();
                doc.AddObject(_param, false);

                parameter.AddSource(_param.Params.Output[0]);
                return true;
            }

            return false;
        }
    }
}
