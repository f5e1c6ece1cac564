/*
 * Maps each input number to a value chosen by a small text rule list, and can paste a template
 * panel wired to the rule input. SolveInstance runs SolveRule on every number in place, so the
 * output keeps the input's order and length. SolveRule reads the rules line by line; the first
 * line whose threshold test passes gives the result, and NaN means no line matched. The menu item
 * builds a panel with the template text, places it left of the component and connects it, unless
 * the rule input already has a source.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using Rhino.Geometry;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Parameters;


namespace RenreTor.Sets
{
    public class RuleNumbers_10 : GH_Component, ICategoryIndex
    {
        public ushort CategoryIndex => 10;

        public RuleNumbers_10() : base(SR.RuleNumbers_10_Title, SR.RuleNumbers_10_Nickname, SR.RuleNumbers_10_Description, SR.Category, SR.Subcategory) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter(SR.Number, SR.Number, SR.Number, GH_ParamAccess.list);
            pManager.AddTextParameter(SR.SolvingRule, SR.SolvingRule, SR.NumberSolvingRule, GH_ParamAccess.item, SR.TextPlaceholder);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter(SR.Number, SR.Number, SR.Number, GH_ParamAccess.list);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, SR.PasteTemplate, PasteTemplate_OnPress);
        }

        private void PasteTemplate_OnPress(object sender, EventArgs e)
        {

            // The second input is registered as a text parameter, which this cast relies on.
            Param_String input = Params.Input[1] as Param_String;

            // Apakah parameter-parameter input telah memiliki sumber data
            if (input.SourceCount > 0) // Jika SolvingRule sudah memiliki sumber data
            {
                MessageBox.Show(SR.MessageAlreadyHasSource);
                return;
            }

            // Memposisikan bound pada koordinat x di sebelah kiri komponen
            int WidthOfBound = (int)Attributes.Bounds.Width;
            // Example: a component 100 units wide with its pivot X at 500 gives X0 = 500 - 150 =
            // 350, one and a half widths to the left.
            int X0 = (int)Attributes.Pivot.X - (int)(WidthOfBound * 1.5);

            // Memposisikan y sejajar dengan param SolvingRule
            int Y0 = (int)input.Attributes.Pivot.Y - (int)Attributes.Bounds.Height / 2;

            /// Membuat objek panel untuk menampilkan template rule
            GH_Panel p0 = new Grasshopper.Kernel.Special.GH_Panel();
            // Attributes must exist before the pivot can be set on them.
            p0.CreateAttributes();
            p0.SetInitCode(SR.NumberSolvingRule_Template);
            p0.Attributes.Pivot = new System.Drawing.PointF(X0, Y0);
            p0.Attributes.ExpireLayout();
            // The panel is added to the document before it is connected, so the wire joins two
            // objects on the same canvas.
            OnPingDocument().AddObject(p0, false);

            // Sambungkan panel pada SolvingRule
            input.AddSource(p0);

            // Hitung ulang
            ExpireSolution(true);


        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Siapkan penampung/variabel parameter input
            List<double> Numbers = new List<double>();
            string Rules = SR.TextPlaceholder;

            // Ambil datanya
            DA.GetDataList(0, Numbers);
            DA.GetData(1, ref Rules);

            // Hitung datanya

            for (int i = 0; i < Numbers.Count; i++)
            {
                // Each number is overwritten by its rule result, and the rules are read again for
                // every number.
                Numbers[i] = SolveRule(Numbers[i], Rules);
            }

            // Kirim keluaran
            DA.SetDataList(0, Numbers);
        }

        private double SolveRule(double Number, string Rules)
        {
            double ReturnValue = double.NaN;
            // Lines are split on newline only; a line that starts with neither marker is ignored.
            string[] SplitRules = Rules.Split(new char[] { '\n' });

            foreach (string r in SplitRules)
            {
                if (r.StartsWith(SR.GreaterThan))
                {
                    int EqualMarkerIndex = r.IndexOf('=');
                    // The threshold is the text after the one-character marker, up to the first
                    // '=', so each marked line must contain '='. InvariantCulture means decimals
                    // use a point whatever the system locale.
                    double R1 = double.Parse(r.Substring(1, EqualMarkerIndex - 1), CultureInfo.InvariantCulture);
                    ReturnValue = double.Parse(r.Substring(EqualMarkerIndex + 1), CultureInfo.InvariantCulture);

                    if (Number > R1)
                        return ReturnValue;

                }
                else if (r.StartsWith(SR.LessThan))
                {
                    int EqualMarkerIndex = r.IndexOf('=');
                    double R1 = double.Parse(r.Substring(1, EqualMarkerIndex - 1), CultureInfo.InvariantCulture);
                    ReturnValue = double.Parse(r.Substring(EqualMarkerIndex + 1), CultureInfo.InvariantCulture);

                    if (Number < R1)
                        return ReturnValue;
                }
            }
            // Reached when no line matched, including when the rule text is empty.
            return double.NaN;
        }

        protected override System.Drawing.Bitmap Icon => Resources.Resource.NumberSolvingRule;

        public override Guid ComponentGuid
        {
            get { return new Guid(SR.RuleNumbers_10_Component); }
        }
    }
}
