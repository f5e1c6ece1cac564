using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;


using a = TalvaRel.Globale;
using Fonction = TalvaRel.Fonction;

using GH_IO;
using Rhino;
using Grasshopper.Kernel.Data;

using Grasshopper.Kernel.Parameters;


namespace TalvaRel
{
    /// <summary>
    /// Splits a frame rectangle into a tree of rectangles, one branch per band between consecutive
    /// breaks along the frame's 0-to-3 edge.
    /// </summary>
    public class PanelFromPoints : GH_Component, Fonction.IGH_VariableParameterComponent
    {
        public ushort CategoryIndex
        {
            get { return 5; }
        }

        public PanelFromPoints() : base(Globale.PanelFrom_Name, Globale.PanelFrom_Nickname, Globale.PanelFrom_Description, Fonction.Titre, Fonction.SousTitre_Outils)
        {
        }


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(a.PV_Name, a.PV_Name, a.PV_Description, GH_ParamAccess.list);
            pManager.AddPointParameter(a.PH_Name, a.PH_Name, a.PH_Description, GH_ParamAccess.list);
            // All three inputs are optional. SolveInstance decides which combination is enough.
            pManager.AddRectangleParameter(a.CPlan_Name, a.CPlan_Nickname, a.CPlan_Description, GH_ParamAccess.item);

            // Certains paramètres sont optionnels
            pManager[2].Optional = true;
            pManager[1].Optional = true;
            pManager[0].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // One branch per band, indexed from 0 in the order of the break points.
            pManager.AddRectangleParameter(a.Rect_Name, a.Rect_Name, a.Rect_Name, GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region Initialisation des variables
            // Liste des points verticaux
            List<Point3d> _Pv = new List<Point3d>();

            // Liste des points horizontaux
            List<Point3d> _Ph= new List<Point3d>();

            // Rectangle représentant le plan de travail
            Rectangle3d _CPlan = Rectangle3d.Unset;

            // Rectangle de résultat mis en forme
            var _Rect = new DataTree<Rectangle3d>();
            #endregion

            #region Récupération des variables de façon sécurisé
            // A supplied frame is used as is and the point lists are not checked. Without a frame,
            // both lists are required and the frame is derived from their end points.
            if(!DA.GetData(2, ref _CPlan)) // Récupération du paramètre 2 (plan de travail ou l'on crée les rectangles)
            {
                if (DA.GetDataList(0, _Pv)) // Récupération du paramètre 0 (liste des points verticaux), ajoute la liste à _Pv
                {
                    if (DA.GetDataList(1, _Ph)) // Récupération du paramètre 1 (liste des points horizontaux), ajoute la liste à _Ph
                    {
                        // At least two points per list are required, because CalculPlan takes the
                        // first and last of each. With a single point both ends would be the same.
                        if (_Pv.Count > 1 && _Ph.Count > 1) // Le nombre de point est supérieur à 1
                        {
                            // Lists are expected to be ordered, because only their ends define the
                            // frame. A failed build reports an error and outputs nothing.
                            if (!CalculPlan(_Pv, _Ph, ref _CPlan)) // Lancement du calcul du plan
                            {
                                // Affiche sur le composant sur GH un message d'erreur si le calcul du plan ne c'est pas correctement passé
                                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Globale.PVPHErrorMessage);
                                return;
                            }
                        }
                        else
                        {
                            // Affiche sur le composant sur GH un message d'erreur si aucun point de la liste n'est entré
                            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Globale.PVPHErrorMessage);
                            return;
                        }
                    }
                    else
                    {
                        // Affiche sur le composant sur GH un message d'erreur si aucun point de la liste n'est entré
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Globale.PVPHErrorMessage);
                        return;
                    }
                }
                else
                {
                    // Affiche sur le composant sur GH un message d'erreur si aucun point de la liste n'est entré
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Globale.PVPHErrorMessage);
                    return;
                }
            }
            else
            {
                // Récupération des points pour l'exterieur
                DA.GetDataList(0, _Pv);
                // Return values are ignored here, so with a frame, empty point lists go straight
                // to GetBreakPoints.
                DA.GetDataList(1, _Ph);
            }



            #endregion

            #region Exécution du code 
            // Récupération des points sur la polyligne
            var _BreakPoints = Fonction.GeomUtilities.GetBreakPoints(_Pv, new Line(_CPlan.PointAt(0), _CPlan.PointAt(1)));
            // _Pv is projected on the edge from corner 0 to 1 and _Ph on the edge from corner 0 to
            // 3. The loop below pairs consecutive _BreakPointsV entries: n breaks give n-1
            // branches, e.g. 4 breaks give branches 0, 1 and 2. Fewer than two breaks give an
            // empty tree.
            var _BreakPointsV = Fonction.GeomUtilities.GetBreakPoints(_Ph, new Line(_CPlan.PointAt(0), _CPlan.PointAt(3)));

            // Parcours les deux listes de points sur les polylignes
            for (int ij = 1; ij < _BreakPointsV.Count; ij++)
            {
                // Créé un path pour insérer les rectangles dans l'arbre 
                var p = new GH_Path(ij - 1);
                // Création d'une liste référante à un intervale 
                var _Rects = Fonction.GeomRect.Rects(_BreakPoints, _BreakPointsV[ij - 1], _BreakPointsV[ij], _CPlan);
                // Ajoute les rectangles dans l'arbre avec le chemin
                _Rect.AddRange(_Rects, p);

            }

            // Défini l'arbre comme résultat
            DA.SetDataTree(0, _Rect);
            #endregion

        }
        
        /// <summary>
        /// Créé un rectangle à partir des divers points
        /// </summary>
        /// <param name="V">Liste des points verticaux</param>
        /// <param name="H">Liste des points horizontaux</param>
        /// <param name="p">Rectangle sorti</param>
        /// <returns>Retourne vrai si le rectangle c'est correctement créé</returns>
        private bool CalculPlan(List<Point3d> V, List<Point3d> H, ref Rectangle3d p)
        {
            // Point0 est le premier point de la liste V
            Point3d _Ptv0 = V[0];

            // Point1 est le dernier point de la liste v car la liste est ordonné
            Point3d _Ptv1 = V[V.Count - 1];

            // PointH0 est le premier point de la liste H
            Point3d _Pth0 = H[0];

            // PointH1 est le dernier point de la liste H car la liste est ordonné
            Point3d _Pth1 = H[H.Count - 1];
            
            // Retourne vrai si le rectangle c'est correctement créé
            // p fournit le retour du rectangle
            return Fonction.GeomRect.Rects(_Ptv0, _Ptv1, _Pth0, _Pth1, ref p);

        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Ressources.perspective_1;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Globale.PanelFrom_GUID); }
        }
    }
}
