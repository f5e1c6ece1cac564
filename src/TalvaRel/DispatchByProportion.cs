/*
 * Randomly splits an input list into branches according to a rule string. SolveInstance parses the
 * rule into numbers separated by ':' and passes them to Fonction.ListUtilities.Accumulate to get
 * thresholds. It then draws one seeded random number per item and puts the item in the branch
 * whose index is the count of thresholds below that draw. A rule that is a single whole number n
 * stands for n equal parts. Extract adds a framed panel linked to the rule input.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;


using a = TalvaRel.Globale;
using Fonction = TalvaRel.Fonction;
using TalvaRel.norsaDex;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using RenreTor.Midi;

namespace TalvaRel
{
    public class DispatchByProportion : Component_ClickIcon, ICategoryIndexed
    {
        public ushort CategoryIndex
        {
            get { return 8; }
        }

        public DispatchByProportion() : base(Globale.DispatchByProportion_Name, Globale.DispatchByProportion_Nickname, Globale.DispatchByProportion_Description, Fonction.Titre, Fonction.Sous_Titre_Listes_et_Dossiers)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Globale.DB_name, Globale.DB_name, Globale.DB_description, GH_ParamAccess.list);
            pManager.AddTextParameter(Globale.Rule_name, Globale.Rule_nickname, Globale.Rule_description, GH_ParamAccess.item, Fonction.Ressources.PlaceHolder());
            pManager.AddIntegerParameter(Globale.Seed_name, Globale.Seed_name, Globale.Seed_name, GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Globale.DB_name, Globale.DB_name, Globale.DataOut_description, GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<IGH_Goo> _List = new List<IGH_Goo>();
            if (!DA.GetDataList(0, _List)) return;
            if (_List.Count < 1) return;

            string _Rule = Fonction.Ressources.PlaceHolder();
            if (!DA.GetData(1, ref _Rule)) return;

            List<double> _Divs = new List<double>();
            // Pieces that fail double.TryParse are dropped without notice, so "1:x:2" yields [1,
            // 2].
            foreach (var _t in _Rule.Split(':'))
            {
                double _dbl;
                if (double.TryParse(_t, out _dbl)) _Divs.Add(_dbl);
            }
            if (_Divs.Count == 0)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Globale.DispatchByProportion_Error_01);
                return;
            }
            // With exactly one number, the whole rule must be an integer n, which is replaced by n
            // ones: "3" gives [1, 1, 1]. "2.5" or "3:x" fail int.TryParse on the full string and
            // stop with the second error.
            if (_Divs.Count == 1)
            {
                int _int;
                if (int.TryParse(_Rule, out _int))
                {
                    _Divs.Clear();
                    for (int cpt = 0; cpt < _int; cpt++)
                    {
                        _Divs.Add(1);
                    }
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Globale.DispatchByProportion_Error_02);
                    return;
                }
            }

            int _Seed = 0;
            // The return value is ignored, so a missing seed keeps 0, and the same seed with the
            // same list size replays the same draws.
            DA.GetData(2, ref _Seed);
            Random _Rand = new Random(_Seed);
            _Divs = Fonction.ListUtilities.Accumulate(_Divs);
            // Entry 0 of the accumulated list is discarded, and the remaining entries are the cut
            // points compared below.
            _Divs.RemoveAt(0);
            double[] _Rules = _Divs.ToArray();

            DataTree<IGH_Goo> _Out = new DataTree<IGH_Goo>();
            foreach (var _L in _List)
            {
                // NextDouble lies in [0, 1), so a threshold at or above 1 never sends an item past
                // it.
                double _rand = _Rand.NextDouble();

                int _branche = 0;
                // The branch is the count of thresholds strictly below the draw. With thresholds
                // 0.25, 0.5 and 1, a draw of 0.6 gives branch 2 and a draw of exactly 0.5 gives
                // branch 1.
                foreach (var _R in _Rules)
                {
                    if (_rand > _R) _branche++;
                }
                // Items keep their input order inside each branch, and a branch that receives no
                // item is never created.
                _Out.Add(_L, new GH_Path(_branche));
            }

            DA.SetDataTree(0, _Out);
        }

        public override void Extract(float paramHeight, float componentWidth, GH_Document document)
        {
            var _Msg = Globale.PlaceHolder;
            float x, y;
            GH_Panel p;
            // Creates a framed panel holding Globale.PlaceHolder, linked to the rule input and
            // sized from componentWidth and paramHeight.
            Fonction.CreateGHObjects.CreateFramedPanel(document, Params.Input[1], _Msg, -componentWidth * 0.5f, 0, componentWidth, paramHeight, out x, out y, out p);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Ressources.listeProportions;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Globale.DispatchByProportion_GUID); }
        }


    }
}
