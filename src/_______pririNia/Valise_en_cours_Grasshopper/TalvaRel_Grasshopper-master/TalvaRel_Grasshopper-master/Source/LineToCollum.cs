/*
 * Builds a column from a line. The plane's origin is moved to the line's start point, and that
 * plane, the two widths and the line's direction go to Fonction.GeomColonne.CreateCollum, whose
 * rectangle and mesh become the two outputs. On placement it runs the plugin version check and may
 * show a remark.
 */
using System;
using System.Windows.Forms;

using System.Drawing;
using Grasshopper.Kernel;
using Rhino.Geometry;


using a = TalvaRel.Globale;
using Fonction = TalvaRel.Fonction;

namespace TalvaRel
{
    public class LineToCollum : GH_Component, Fonction.IGH_VariableParameterComponent
    {
        public ushort CategoryIndex
        {
            get { return 3; }
        }

        public LineToCollum() : base(Globale.LineByWidth_Name, Globale.LineByWidth_Nickname, Globale.LineByWidth_Name, Fonction.Titre, Fonction.SousTitre_Outils)
        {
        }

        /// <summary>
        /// MisAJourDisponible is checked right after testVersion; a true value adds
        /// Globale.Premium_description as a remark.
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
            pManager.AddLineParameter(Globale.Ligne_name, Globale.Ligne_name, Globale.Ligne_desc, GH_ParamAccess.item);
            pManager.AddNumberParameter(Globale.LargueurX_name, Globale.LargueurX_name, Globale.LargueurX_description, GH_ParamAccess.item, 10);
            pManager.AddNumberParameter(Globale.Largueurz_name, Globale.Largueurz_name, Globale.Largueurz_description, GH_ParamAccess.item);

            // Si pas de valeur neceaire alors valeur par défaut par defaut
            pManager[2].Optional = true; 

            pManager.AddPlaneParameter(Globale.CPlan_Name, Globale.CPlan_Name, Globale.CPlan_Description, GH_ParamAccess.item);

            // La valeur du plan est défini par défaut
            pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter(Globale.CPlan_Nickname, Globale.CPlan_Nickname, Globale.CPlan_Nickname, GH_ParamAccess.item);
            pManager.AddMeshParameter(Globale.Collum_name, Globale.Collum_name, Globale.Collum_name, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane _Plan = Rhino.Geometry.Plane.WorldXY;
            double _Hauteur = 0;
            
            Line _Ligne = Line.Unset;
            // Without a line, the solve stops and nothing is output.
            if (!DA.GetData(0, ref _Ligne)) return;
            // Input 1 carries a default of 10, so this read normally succeeds even when
            // unconnected.
            if (!DA.GetData(1, ref _Hauteur)) return;
            double _Largeurz = 0;
            // A missing second width copies the first, giving equal widths, for example 10 and 10.
            if (!DA.GetData(2, ref _Largeurz)) _Largeurz = _Hauteur;
            // Ignoring the result keeps WorldXY when no plane is given. Only the supplied plane's
            // orientation matters, because its origin is overwritten next.
            DA.GetData(3, ref _Plan);
            _Plan.Origin = _Ligne.From;
            // Direction is To minus From, so its length equals the line length: a line from
            // (0,0,0) to (0,0,300) gives (0,0,300).
            Rhino.Geometry.Vector3d _Vecteur = _Ligne.Direction;

            Rectangle3d _Rectangle;
            Mesh _MeshColonne;

            Fonction.GeomColonne.CreateCollum(_Plan, _Hauteur, _Largeurz, _Vecteur, out _Rectangle, out _MeshColonne);

            DA.SetData(0, _Rectangle);
            DA.SetData(1, _MeshColonne);
        }
        
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Ressources.LignToCollum;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Globale.LineToCollum_GUID); }
        }
    }
}
