/*
 * Outputs a number and its negation as a two-item list; when placed on a canvas it also runs the
 * plugin version check and may show a remark.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;


using a = TalvaRel.Globale;
using Fonction = TalvaRel.Fonction;
using RenreTor.Midi;

namespace TalvaRel
{
    public class NegPosi : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex
        {
            get { return 5; }
        }

        public NegPosi():base(Globale.NegPosi_Name, Globale.NegPosi_Nickname, Globale.NegPosi_Description, Fonction.Titre, Fonction.SousTitre_Utilitaire)
        {
        }

        /// <summary>
        /// MisAJourDisponible is read only after testVersion has run; when it is true,
        /// Globale.Premium_description appears as a remark on the component.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            Fonction.info_plugins.testVersion();

            if (Fonction.info_plugins.MisAJourDisponible)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Globale.Premium_description);
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter(Globale.Val_name, Globale.Val_nickname, Globale.Val_name, GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter(Globale.Result_name, Globale.Result_nickname, Globale.Result_desc, GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double val = 0;
            // The result of GetData is ignored, so an empty input keeps 0 and yields [0, -0].
            DA.GetData(0, ref val);
            // The order is fixed, value first and negation second: 3.5 gives [3.5, -3.5].
            DA.SetDataList(0, new double[] { val, -val});


        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Ressources.NegPosi;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Globale.NegPosi_GUID); }
        }
    }
}
