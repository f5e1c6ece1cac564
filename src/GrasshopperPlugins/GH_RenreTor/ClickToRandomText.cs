/*
 * A button component that re-solves on each press and emits a running counter, a random number in
 * [0,1) and an eight-character random text. Each output is computed only when something is wired
 * to it, so the counter advances only while output 0 has recipients. The counter lives in the
 * instance until it is reset from the context menu.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using System.Windows.Forms;
using RenreTor.Common;
using RenreTor.norsaDex;

// ReSharper disable once CheckNamespace
namespace RenreTor.Sets
{
    public class ClickToRandomText : Component_AdditionButton, IComponentCategory
    {
        private Random random;
        private int count;

        public ushort CategoryIndex => (ushort) GH_Category.Sets;

        public ClickToRandomText()
            : base(a.aq.퀕쾷(), a.aq.퀕쿬(), a.aq.퀕쿤(), a.aq.쾵(), a.aq.쿡쾡())
        {
        }

        public override void CreateAttributes()
        {
            m_attributes = new ButtonComponentAttributesRight(this);
        }

        public override void AddedToDocument(GH_Document document)
        {
            // The generator is created here, so SolveInstance depends on the component having been
            // added to a document first.
            this.random = new Random();
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(a.aq.퀕쿯(), a.aq.퀕쿯(), a.aq.퀕쿥(), GH_ParamAccess.item);
            pManager[0].Optional = true;
        }

        public override void ButtonDown()
        {
            // Expiring the solution is what yields fresh values; none of the outputs read the
            // input data.
            ExpireSolution(true);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter(a.aq.퀕쾧(), a.aq.퀕쾧(), a.aq.퀕쿏(), GH_ParamAccess.item);
            pManager.AddNumberParameter(a.aq.퀕쿁(), a.aq.퀕쿁(), a.aq.퀕퀐(), GH_ParamAccess.item);
            pManager.AddTextParameter(a.aq.퀕쿘(), a.aq.퀕쿘(), a.aq.퀕쿑(), GH_ParamAccess.item);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // The reset item appears only once the counter has moved past zero, and its label
            // shows the current count.
            if (this.count > 0)
                Menu_AppendItem(menu, string.Format(a.aq.퀕쾫(), this.count), this.Menu_ResetCountClicked);
        }

        protected override void SolveInstance(IGH_DataAccess dataAccess)
        {
            if (Params.Output[0].Recipients.Count > 0)
                dataAccess.SetData(0, this.count++);
            if (Params.Output[1].Recipients.Count > 0)
                dataAccess.SetData(1, this.random.NextDouble());
            // The default string of a new GUID starts with eight hex digits, which serve as a
            // random eight-character text.
            if (Params.Output[2].Recipients.Count > 0)
                dataAccess.SetData(2, Guid.NewGuid().ToString().Substring(0, 8));
        }

        protected override Bitmap Icon => ImgData.RandomText();

        public override Guid ComponentGuid => new Guid(a.aq.퀕쿗());

        private void Menu_ResetCountClicked(object sender, EventArgs e)
        {
            this.count = 0;
            ExpireSolution(true);
        }
    }
}
