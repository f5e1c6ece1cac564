/*
 * Previews curve direction in the viewport. SolveInstance flattens a curve tree into the crvList
 * field, and DrawViewportWires later reads that field to draw each curve with a dot at its start
 * and arrowheads along its direction. The component has no outputs. Arrow size, point size and
 * line thickness live in fields that a text box in the component's context menu can change. A
 * valid edit triggers a preview refresh rather than a new solve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;

using Grasshopper.GUI.Canvas;
using Grasshopper.GUI;

using GH = Grasshopper;
using System.Drawing;
using static RenreTor.Functions;
using RenreTor.Localization;

namespace RenreTor.Crv
{
    public class ShowCurveDirection_14 : GH_Component, IGH_InitCodeAware
    {
        public ushort CategoryIndex => 14;
        public ShowCurveDirection_14() : base(Texts.ComponentName_SCD_14(), Texts.ComponentName_SCD_14(), Texts.ComponentDescription_SCD_14(),
            "BO", Texts.Name_Tab_Curve())
        {
        }

        /// <summary>
        /// Screen sizes used by DrawViewportWires. They change only through bx_TextChanged.
        /// </summary>
        int arrowLength =20;
        int ptSize = 3;
        int curveThick = 1;

        /// <summary>
        /// Text shown in the menu box. It is replaced by the typed text only when at least one
        /// setting in it parsed.
        /// </summary>
        string menustring = Texts.Option_SCD();

        public override void AddedToDocument(GH_Document document)
        {
            PluginVersion.Check();
            if (GhEnv.AboutPluginVersion) AddRuntimeMessage(GH_RuntimeMessageLevel.ApplicationStatus, Texts.Update());
        }
        /// <summary>
        /// An empty handler is passed because Menu_AppendTextItem takes a key-down callback;
        /// keystrokes have no effect of their own.
        /// </summary>
        void bx_KeyDown(GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Parses comma-separated key=value pairs. The whole text is upper-cased first, so a key
        /// only matches in its upper-case form, and each token is matched by prefix. For example, a
        /// token made of the length key followed by =30 sets arrowLength to 30, while a token whose
        /// part after = is not an integer is ignored. Values that parse are applied even if other
        /// tokens in the same text fail.
        /// </summary>
        void bx_TextChanged(GH_MenuTextBox sender, System.String text)
        {
            bool hasValidInput = false;

            var tokens = text.ToUpper().Split(',').Select(s => s.Trim());
            foreach (var tok in tokens)
            {
                if (tok.StartsWith(Texts.Option_SCD_Length()))
                {
                    var arrowLength_pair = tok.Split('=');
                    int l;
                    // The Length > 1 check guards against a token with no =. Anything after a
                    // second = is ignored, because only element 1 is parsed.
                    if (arrowLength_pair.Length > 1 && int.TryParse(arrowLength_pair[1], out l))
                    {
                        arrowLength = l;
                        hasValidInput = true;
                    }
                }
                else if (tok.StartsWith(Texts.Option_SCD_PointSize()))
                {
                    var ptSize_pair = tok.Split('=');
                    int p;
                    if (ptSize_pair.Length > 1 && int.TryParse(ptSize_pair[1], out p))
                    {
                        ptSize = p;
                        hasValidInput = true;
                    }
                }
                else if (tok.StartsWith(Texts.Option_SCD_CurveThickness()))
                {
                    var curveThick_pair = tok.Split('=');
                    int c;
                    if (curveThick_pair.Length > 1 && int.TryParse(curveThick_pair[1], out c))
                    {
                        curveThick = c;
                        hasValidInput = true;
                    }
                }
            }
            // Only the preview is expired, because these settings affect drawing, not the curves
            // already collected.
            if (hasValidInput)
            {
                menustring = text;
                ExpirePreview(true);
            }
        }

        /// <summary>
        /// The text box is seeded with menustring, so it shows the last accepted text rather than
        /// the last typed one.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // v6 version of creating a custom textbox menu item
            var bx = Menu_AppendTextItem(menu, menustring,
                bx_KeyDown, bx_TextChanged, true);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Tree access lets any data structure be connected; SolveInstance flattens the
            // branches.
            pManager.AddCurveParameter(Texts.Input_Curve(),Texts.Input_Curve(),Texts.Input_Curves(),GH_ParamAccess.tree );
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// Shared between SolveInstance, which refills it, and DrawViewportWires, which only reads
        /// it.
        /// </summary>
        readonly List<Curve> crvList = new List<Curve>();

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_Structure<GH_Curve> curveTree = new GH_Structure<GH_Curve>();
            // Cleared first so curves from a previous solve are not drawn after the input changes
            // or is removed.
            crvList.Clear();
            if (DA.GetDataTree(0, out curveTree))
            {
                // AllData(true) skips null items, so the cast below only sees actual curves.
                foreach (var crv in curveTree.AllData(true))
                {
                    crvList.Add(((GH_Curve)crv).Value);
                }
            }
        }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // A locked (disabled) component draws nothing.
            if (!Locked)
            {
                foreach (var curve in crvList)
                {   
                    //如果是闭合曲线，显示箭头的时候，犹豫容易和半路的点重合
                    if (curve.IsClosed)
                    {
                        // ParameterAt maps the normalized values 0.15 and 0.85 into the curve's
                        // domain. On a domain of 0 to 10 these become 1.5 and 8.5, giving two
                        // arrows placed away from the seam.
                        double paraA = curve.Domain.ParameterAt(0.15);
                        args.Display.DrawArrowHead(curve.PointAt(paraA), curve.TangentAt(paraA), Color.Blue, arrowLength, 0);

                        double paraB = curve.Domain.ParameterAt(0.85);
                        args.Display.DrawArrowHead(curve.PointAt(paraB), curve.TangentAt(paraB), Color.Blue, arrowLength, 0);
                    }
                    else
                    {
                        // An open curve gets one arrow at its end, pointing along the end tangent.
                        args.Display.DrawArrowHead(curve.PointAtEnd, curve.TangentAtEnd, Color.Blue, arrowLength, 0);
                    }

                    // The start-point marker is drawn for every curve, open or closed.
                    args.Display.DrawPoint(curve.PointAtStart, Rhino.Display.PointStyle.RoundControlPoint , ptSize, Color.Blue);
                    args.Display.DrawCurve(curve, Color.Blue, curveThick);
                }
        }
        }


        protected override System.Drawing.Bitmap Icon => PluginIcon.ShowCurveDir();
        
        public override Guid ComponentGuid => new Guid(Texts.ComponentID_SCD_14());

        
    }
}
