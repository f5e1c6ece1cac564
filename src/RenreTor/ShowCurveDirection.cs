/*
 * Grasshopper preview component that draws each input curve in blue, with a dot at its start and
 * arrow heads showing which way it runs; it has no outputs. SolveInstance only collects the curves
 * into a field, and DrawViewportWires reads that field on every redraw, so the preview always
 * reflects the last solution. Arrow size, point size and line width are instance fields. They are
 * changed through a text box in the component's context menu, and an accepted entry triggers a
 * preview redraw without re-solving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Geometry.SpatialTrees;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;
using Rhino.Geometry;
using Rhino.PlugIns;
using Rhino.Runtime;
using System.Drawing;
using System.Resources;

namespace RenreTor
{
    public class ShowCurveDirection : GH_Component, IGH_ComponentWithDocInfoTab
    {

        public ushort CategoryIndex => 14;

        /// <summary>
        /// This arrow head size is passed straight to DrawArrowHead. No range check is applied to
        /// it or to the two sizes below, so zero or negative values are accepted as typed.
        /// </summary>
        int arrowScale = 20;
        int point_size = 3;
        int line_size = 1;
        /// <summary>
        /// This text is shown in the menu box and is replaced only by input that set at least one
        /// value.
        /// </summary>
        string menuContent = Strings.DefaultMenuText();
        /// <summary>
        /// SolveInstance fills this list and DrawViewportWires reads it, so the two methods share
        /// it.
        /// </summary>
        List<Curve> curves = new List<Curve>();
        public ShowCurveDirection()
          : base(Strings.ShowCurveDirectionName(), Strings.ShowCurveDirectionName(), Strings.ShowCurveDirectionDescription(), Strings.Category(), Strings.CurveText())
        { }

        public override void AddedToDocument(GH_Document document) {
            PluginSetup.Initialize();
            if (PluginStatus.NoticeRequired) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Strings.NoticeMessage());
            }
        }
        void TextBoxKeyDown(GH_MenuTextBox textBox, System.Windows.Forms.KeyEventArgs e) {
        }

        void TextBoxTextChanged(GH_MenuTextBox textBox, string text) {

            // This flag is set when any entry parses. Text with no valid entry is neither kept nor
            // causes a redraw.
            var parsed = false;
            // 0,3,5とかで分割して、それぞれ処理
            // Trimする = 空欄があっても大丈夫にしとく
            foreach (var keyValue in text.ToUpper().Split(',').Select(s => s.Trim())) {
                // Entries are compared after upper-casing, and the first key that prefixes an
                // entry wins. A later entry for the same key overwrites an earlier one.
                if (keyValue.StartsWith(Strings.ArrowScaleKey())) {
                    // スペースは除去しない
                    var splitted = keyValue.Split('=');
                    // Only the piece after the first '=' is parsed. An entry with no '=' or a
                    // non-integer value is skipped without changing the field; for example,
                    // "<key>=30" sets the field to 30, while "<key>=abc" leaves it unchanged.
                    if (splitted.Length > 1 && int.TryParse(splitted[1], out var s)) {
                        arrowScale = s;
                        parsed = true;
                    }
                }
                else if (keyValue.StartsWith(Strings.PointSizeKey())) {
                    var splitted = keyValue.Split('=');
                    if (splitted.Length > 1 && int.TryParse(splitted[1], out var s)) {
                        point_size = s;
                        parsed = true;
                    }
                }
                else if (keyValue.StartsWith(Strings.LineSizeKey())) {
                    var splitted = keyValue.Split('=');
                    if (splitted.Length > 1 && int.TryParse(splitted[1], out var s)) {
                        line_size = s;
                        parsed = true;
                    }
                }

            }

            // ExpirePreview(true) asks for a viewport redraw so the new sizes show without a new
            // solution.
            if (parsed) {
                menuContent = text;
                ExpirePreview(true);
            }
        }
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu) {
            // The menu is built each time it opens, so it shows the last accepted text.
            GH_DocumentObject.Menu_AppendTextItem(menu, menuContent, TextBoxKeyDown, TextBoxTextChanged, enabled: true);
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            // Tree access lets one component show curves from any branch structure.
            pManager.AddCurveParameter(Strings.CurveText(), Strings.CurveText(), Strings.CurveText(), GH_ParamAccess.tree);
            pManager[0].Optional = true;
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) { }
        protected override void SolveInstance(IGH_DataAccess DA) {
            var vectors = new GH_Structure<GH_Curve>();
            // The list is cleared first so that curves from an earlier solution are not drawn
            // again.
            curves.Clear();
            if (DA.GetDataTree(0, out vectors)) {
                // AllData(true) flattens every branch and skips null items.
                foreach (GH_Curve vector in vectors.AllData(true)) {
                    curves.Add(vector.Value);
                }
            }
        }

        public override void DrawViewportWires(IGH_PreviewArgs args) {
            // A locked component draws nothing.
            if (Locked is false) foreach (var c in curves) {
                    // 閉じていた場合、15%と85%の位置に矢印を付ける
                    if (c.IsClosed) {
                        // 0.15 and 0.85 are fractions of the parameter domain, not of arc length.
                        // On an unevenly parameterized curve the arrows therefore do not sit at
                        // 15% and 85% of its length.
                        var t = c.Domain.ParameterAt(0.15);
                        args.Display.DrawArrowHead(c.PointAt(t), c.TangentAt(t), Color.Blue, arrowScale, 0);
                        t = c.Domain.ParameterAt(0.85);
                        args.Display.DrawArrowHead(c.PointAt(t), c.TangentAt(t), Color.Blue, arrowScale, 0);
                    }
                    else {
                        // An open curve gets a single arrow at its end point, along the end
                        // tangent; together with the start dot this shows the direction.
                        args.Display.DrawArrowHead(c.PointAtEnd, c.TangentAtEnd, Color.Blue, arrowScale, 0);
                    }
                    args.Display.DrawPoint(c.PointAtStart, Rhino.Display.PointStyle.ActivePoint, point_size, Color.Blue);
                    args.Display.DrawCurve(c, Color.Blue, line_size);
                }
        }

        protected override Bitmap Icon {
            get {
                return Icons.ShowCurveDirection();
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.ShowCurveDirectionGuid()); }
        }
    }
}
