/*
 * Builds a column from a base plane: a scale, a height and an optional second scale and direction
 * vector go to `calreRa.Create.Column`. Its rectangle and mesh results are passed straight to the
 * two outputs. The height direction defaults to the plane normal.
 */
using RenreTor.Midi;
using System;
using System.Drawing;

using Grasshopper.Kernel;
using Grasshopper;
using Grasshopper.GUI;

using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using Rhino.DocObjects.Tables;

namespace TalvaRel
{
    public class PointToCollum : GH_Component, ICategoryIndexed
    {
        //設計分類
        public ushort CategoryIndex => 8;
        public PointToCollum() : base(Tag.PointToCollum, Tag.Collum, Tag.PointToCollum, Tag.Cate_RenreTor, Tag.Rhino_Offset14) { }
        public override void AddedToDocument(GH_Document document)
        {
            // Runs the shared initialisation each time the component is placed, then shows a
            // remark if `Component_Access.noAccess` is set.
            Component_Initialization.internetInitilization();
            if (Component_Access.noAccess == true)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark,
                    Tag.Generic_Check_noAccess);
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter(Tag.Plane, Tag.Plane, Tag.Plane, GH_ParamAccess.item);
            pManager.AddNumberParameter(Tag.Scale, Tag.Scale, Tag.Scale, GH_ParamAccess.item, 10);
            pManager.AddNumberParameter(Tag.Height, Tag.Collum_High, Tag.Height, GH_ParamAccess.item);
            pManager.AddNumberParameter(Tag.Scale, Tag.Collum_Base, Tag.Scale, GH_ParamAccess.item);
            pManager[3].Optional = true;
            pManager.AddVectorParameter(Tag.Vector, Tag.Collum_Height_Vec_Des, Tag.Vector, GH_ParamAccess.item);
            pManager[4].Optional = true;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter(Tag.Rec, Tag.Rec, Tag.Rec, GH_ParamAccess.item);
            pManager.AddMeshParameter(Tag.Collum, Tag.Collum, Tag.Collum, GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane inputPlane = Plane.Unset;
            double inputScale = 0;
            double inputHight = 0;
            if (!DA.GetData(0, ref inputPlane)) return;
            if (!DA.GetData(1, ref inputScale)) return;
            // The plane, scale and height are required, and a missing one ends the solve with no
            // output.
            if (!DA.GetData(2, ref inputHight)) return;



            double inputScaleTop = 0;
            // Input 3 falls back to the first scale, so by default both scales passed to the
            // column are equal.
            if (!DA.GetData(3, ref inputScaleTop)) inputScaleTop = inputScale;
            Vector3d Height_Direction = inputPlane.Normal * inputHight;
            Vector3d inputVector = Vector3d.Unset;
            // A supplied vector replaces the plane normal, and its length is ignored because it is
            // unitised; e.g. vector (0,0,5) with height 3 gives (0,0,3).
            if (DA.GetData(4, ref inputVector))
            {
                inputVector.Unitize();
                Height_Direction = inputVector * inputHight;
            }

            Rectangle3d outputRec; Mesh outputCollum;
            calreRa.Create.Column(inputPlane, inputScale, inputScaleTop, Height_Direction, out outputRec, out outputCollum);
            DA.SetData(0, outputRec);
            DA.SetData(1, outputCollum);




        }
        protected override System.Drawing.Bitmap Icon { get { return SVNmango_Image.Component_PointToCollum(); } }
        public override Guid ComponentGuid { get { return new Guid(Tag.GUID_PointToCollum); } }
    }
}
