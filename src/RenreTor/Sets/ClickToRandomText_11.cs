/*
 * A button component that recomputes on each click and emits a running counter, a random number in
 * [0,1) and an eight-character text taken from a fresh GUID. Each output is only computed when
 * something is connected to it, so the counter advances only on solves where output 0 has
 * recipients. The context menu offers a reset while the counter is above zero.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Special;
using Rhino;
using Rhino.Geometry;
using RenreTor.Helper.GH;
using TalvaRel.norsaDex;
using RenreTor.Midi;
using System.Windows.Forms;

namespace RenreTor.Sets
{
    public class ClickToRandomText_12 : Component_AdditionButton, ICategoryIndexed
    {
        /// <summary>
        /// GH cat 및 subCat에서 어느 순서에 있는지 결정
        /// </summary>
        public ushort CategoryIndex { get { return 12; } }

        public ClickToRandomText_12()
          : base(BOZH.NAME_ClickRandom, BOZH.NAME_ClickRandom_AL, BOZH.DES_ClickRandom, BOZH.CATEGORY, BOZH.SUBCATEGORY_UTIL)
        {
        }

        /// <summary>
        /// This is created unseeded in AddedToDocument, so the values differ each time the
        /// component is added or its file is loaded.
        /// </summary>
        Random rand;
        /// <summary>
        /// The counter is post-incremented on output, so the first value sent is 0.
        /// </summary>
        int count = 0;

        public override void CreateAttributes()
        {
            m_attributes = new Helper.GH.Internal.AdditionButtonAttributes(this);
        }

        //gh파일이 열리는 경우에도 호출됨. 
        public override void AddedToDocument(GH_Document document) { rand = new Random(); }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(BOZH.Click, BOZH.Click, BOZH.DES_MultiInputList, GH_ParamAccess.item); pManager[0].Optional = true;
        }

        public override void ButtonDown()
        {
            // Expiring the solution re-runs SolveInstance, which is what produces new values on
            // each click.
            ExpireSolution(true);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddIntegerParameter(BOZH.CurrentCount, BOZH.CurrentCount, BOZH.DES_CurrentCount, GH_ParamAccess.item);
            pManager.AddNumberParameter(BOZH.RandomNumber, BOZH.RandomNumber, BOZH.DES_RandomNumber, GH_ParamAccess.item);
            pManager.AddTextParameter(BOZH.RandomText, BOZH.RandomText, BOZH.DES_RandomText, GH_ParamAccess.item);
        }

        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            if (count > 0)
            {
                // The menu label is formatted with the current count.
                Menu_AppendItem(menu, string.Format(BOZH.RESETCOUNT, count), Reset);
            }
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (Params.Output[0].Recipients.Count > 0) DA.SetData(0, count++);
            if (Params.Output[1].Recipients.Count > 0) DA.SetData(1, rand.NextDouble());
            // This takes the first eight hex digits of the GUID's default string form.
            if (Params.Output[2].Recipients.Count > 0) DA.SetData(2, Guid.NewGuid().ToString().Substring(0, 8));
        }

        protected override System.Drawing.Bitmap Icon { get { return RenreTor.Properties.Resources.ClickToPara; } }
        public override Guid ComponentGuid { get { return new Guid(BOZH.COMPONENTID_ClickRandom); } }

        /// <summary>
        /// Resets the counter to zero and recomputes, so output 0 shows 0 again.
        /// </summary>
        private void Reset(object s, EventArgs e) { count = 0; ExpireSolution(true); }
    }
}
