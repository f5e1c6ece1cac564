/*
 * Builds a rectangular column on a base plane from a width, a length and an optional depth and
 * direction. One call produces both the section rectangle and the body mesh, and the results go to
 * the two outputs. The extrusion runs along the plane normal unless a direction vector is
 * supplied.
 */
using System;
using a;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using 촤;

namespace RenreTor.Archi
{
    public class PointToCollum_8 : GH_Component, 촏
    {
        /// <summary>
        /// Initializes a new instance of the PointToCollum_8 class.
        /// </summary>
        public PointToCollum_8()
          : base(ar.쵣촔(), ar.쵐쵬(), ar.쵣촔(), ar.촤(), ar.촠촮())
        {
        }

        public override void AddedToDocument(GH_Document document) {
            춄.쵫();

            if (촩.nv) {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ar.쵱춅());
            }
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter(ar.촠춊(), ar.촠춊(), ar.촠춊(), GH_ParamAccess.item);
            // Width defaults to 10. Length at index 2 has no default, so without it SolveInstance
            // returns early and sets no outputs.
            pManager.AddNumberParameter(ar.쵪촷(), ar.쵐촽(), ar.쵪촷(), GH_ParamAccess.item, 10d);
            pManager.AddNumberParameter(ar.쵕쵷(), ar.쵕쵷(), ar.쵕쵷(), GH_ParamAccess.item);
            pManager.AddNumberParameter(ar.쵐촬(), ar.쵐촦(), ar.쵐촬(), GH_ParamAccess.item);
            pManager[3].Optional = true;
            pManager.AddVectorParameter(ar.쵣쵠(), ar.쵪쵱(), ar.쵣쵠(), GH_ParamAccess.item);
            pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter(ar.촠촑(), ar.촠촑(), ar.촠촑(), GH_ParamAccess.item);
            pManager.AddMeshParameter(ar.쵐쵬(), ar.쵐쵬(), ar.쵐쵬(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            //Core
            Plane plane = Plane.Unset;
            double width = 0, length = 0, depth = 0;
            // If any of the first three inputs fails to read, both outputs stay empty.
            if (!DA.GetData(0, ref plane)) return;
            if (!DA.GetData(1, ref width)) return;
            if (!DA.GetData(2, ref length)) return;
            // Depth is optional and falls back to the width, so width 10 with no depth gives a 10
            // by 10 section.
            if (!DA.GetData(3, ref depth))
            {
                depth = width;
            }
            //
            Vector3d extrusion = plane.Normal * length;
            Vector3d direction = Vector3d.Unset;
            // A supplied direction is unitized so the extrusion length equals the length input
            // whatever the vector's size. For example, direction (0,0,5) with length 3 gives
            // extrusion (0,0,3).
            if (DA.GetData(4, ref direction))
            {
                direction.Unitize();
                extrusion = direction * length;
            }

            // The plane, section width, depth and extrusion vector go in; the section rectangle
            // and body mesh come back as out parameters.
            춅.촤(plane, width, depth, extrusion, out Rectangle3d section, out Mesh body);
            DA.SetData(0, section);
            DA.SetData(1, body);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return 쵣.촵();
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid => new Guid(ar.쵣춂());

        public ushort CategoryIndex => 8;
    }
}
