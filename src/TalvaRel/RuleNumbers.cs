/*
 * Maps each input number through a text rule list and outputs the results in the same order. Rules
 * are separated by commas or newlines and tested in order. Each rule has the form <=X=Y or >X=Y,
 * and the first one whose condition holds gives Y, otherwise NaN. A context-menu item can create a
 * panel holding a preset rule list and wire it to the Rules input, but only when that input has no
 * source.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;

using Rhino;
using Rhino.Collections;
using Rhino.Geometry;

using GH_IO.Serialization;

using RenreTor.Midi;

namespace TalvaRel
{
    public class RuleNumbers : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 10;

        public RuleNumbers()
          : base(
                "Rule Numbers", "RuleNums",
                "旧版规则映射",
                "WR Tools",
                "Rule"
            )
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("InputNumbers", "InputNumbers", "InputNumbers", GH_ParamAccess.list);
            pManager.AddTextParameter("Rules", "Rules", "规则参数, 例: \">20=0.0\"输入树值大于20等于0.0.\n Example: \">20=0.0\"get 0.0 While input is larger than 20.", GH_ParamAccess.item,@"");
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {

            pManager.AddNumberParameter("InputNumbers", "InputNumbers", "InputNumbers", GH_ParamAccess.list);

        }
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            base.AppendAdditionalComponentMenuItems(menu);
            Menu_AppendItem(menu, "Create BreakPoint शब्दकोश", new EventHandler(DictClick));
        }
        
        private void DictClick(object arg1, EventArgs arg2)
        {
            var rules_param = Params.Input[1] as Param_String;
            // The panel is only created while Rules is unwired, so it never competes with an
            // existing source.
            if (rules_param.SourceCount > 0)
            {
                MessageBox.Show("Rules参数已连接，本功能无法连接生成");
            }
            else
            {
                float width = Attributes.Bounds.Width;
                // Places the panel one and a half component widths to the left: pivot X 500 and
                // width 100 give x = 350; y lines it up with the Rules grip, moved up by half the
                // component height.
                int x = (int)Attributes.Pivot.X - (int)(width * 1.5);
                int y = (int)rules_param.Attributes.Pivot.Y - (int)(Attributes.Bounds.Height / 2f);
                var panel = new GH_Panel();
                panel.CreateAttributes();
                // Preset written in the same <=X=Y and >X=Y syntax that Getcolor parses.
                panel.SetInitCode(
                   "<=0.1=0.0,<=1=0.7,<=2=1.5,<=4=2.9,<=6=4.6,<=8=7,<=10=10,<=15=15,<=20=20,>20=20"
                );
                panel.Attributes.Pivot = new PointF(x, y);
                panel.Attributes.ExpireLayout();

                GH_Document doc = OnPingDocument();
                doc.AddObject(panel, false, int.MaxValue);
                // Wiring the panel as a source and expiring the solution makes the component
                // recompute with the preset rules.
                rules_param.AddSource(panel);
                ExpireSolution(true);
            }

        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<double> numbers = new List<double>();

            string rules = "";

            //  接受组件参数到内存
            DA.GetDataList(0, numbers);
            DA.GetData(1, ref rules);

            for (int i = 0; i < numbers.Count; i++)
            {
                // Replaces each value in place, so the output keeps the input count and order.
                numbers[i] = Getcolor(numbers[i], rules);
            }

            //传输数据
            DA.SetDataList(0, numbers);
        }

        /// <summary>
        /// With rules "&lt;=1=0.7,&gt;20=20": 0.5 returns 0.7 from the first rule, 25 returns 20
        /// from the second, and 5 matches neither and returns NaN.
        /// </summary>
        private double Getcolor(double ins, string rules) 
        {
            double result = double.NaN;

            // Both comma and newline separate rules, so a panel with one rule per line works as
            // well as a comma list.
            string[] rules_items = rules.Split('\n', ',');
            foreach (string rule in rules_items)
            {
                if (rule.StartsWith("<="))
                {
                    // Searching from index 2 skips the '=' of the '<=' prefix: in "<=1=0.7" it
                    // finds index 3, giving bound "1" and value "0.7".
                    int split_index = rule.IndexOf('=', 2);
                    string input_str = rule.Substring(2, split_index - 2);
                    // Invariant culture makes '.' the decimal point whatever the system locale;
                    // text that fails to parse throws.
                    double input = double.Parse(input_str, CultureInfo.InvariantCulture);
                    // The value is parsed before the comparison, so a malformed value throws even
                    // when its condition would not match.
                    result = double.Parse(rule.Substring(split_index + 1), CultureInfo.InvariantCulture);
                    if (ins <= input)
                    {
                        return result;
                    }
                }
                else if (rule.StartsWith(">"))
                {
                    // For ">20=20" the first '=' is at index 3, giving bound "20" and value "20".
                    int split_index = rule.IndexOf('=');
                    string input_str = rule.Substring(1, split_index - 1);
                    double input = double.Parse(input_str, CultureInfo.InvariantCulture);
                    result = double.Parse(rule.Substring(split_index + 1), CultureInfo.InvariantCulture);
                    if (ins > input)
                    {
                        return result;
                    }
                }
            }
            // Reached when no rule matches; items with any other prefix are ignored and also lead
            // here.
            return double.NaN;
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => TalvaRel.Properties.Resources.RuleNumbersIcon;

        /// <summary>
        /// Each component must have a unique Guid to identify it.
        /// It is vital this Guid doesn't change otherwise old ghx files
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("41496efd-7bdf-40a5-91a7-8ca17dcced7c");
    }
}
