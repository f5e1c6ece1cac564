/*
 * Drops the first and last items from a list of any data, so [a, b, c, d] becomes [b, c].
 */
using System;
using System.Collections.Generic;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenreTor.Sets
{
    public class SubListOne_6 : GH_Component, ICategoryIndex
    {
        public ushort CategoryIndex => 6;

        public SubListOne_6() : base(SR.SubListOne_6_Title, SR.SubListOne_6_Nickname, SR.SubListOne_6_Description, SR.Category, SR.Subcategory) { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(SR.GenericItems, SR.GenericItems, SR.GenericItems, GH_ParamAccess.list);
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(SR.GenericItems, SR.GenericItems, SR.GenericItems, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Siapkan penampung/variabel parameter input
            List<IGH_Goo> Items = new List<IGH_Goo>();
            // With no data collected, the solution ends and no output is set.
            if (!DA.GetDataList(0, Items))
                return;

            // Ambil datanya dan Hitung datanya, lalu Kirim keluaran
            if (Items.Count > 2)
            {
                // Hapus indeks paling kanan dan paling kiri
                Items.RemoveAt(Items.Count - 1);
                Items.RemoveAt(0);
            }
            else
            {
                // With two or fewer items nothing lies between the ends, so the output is an empty
                // list plus a warning; exactly three items return only the middle one.
                Items.Clear();
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, SR.InsufficientList);
            }

            DA.SetDataList(0, Items);
        }

        protected override System.Drawing.Bitmap Icon => Resources.Resource.SubListOne;

        public override Guid ComponentGuid
        {
            get { return new Guid(SR.SubListOne_6_Component); }
        }
    }
}
