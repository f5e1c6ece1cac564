/*
 * Grasshopper component that measures the bounding boxes of input geometry in a reference plane
 * and outputs their footprint on that plane as rectangles. SolveInstance converts the goo list to
 * GeometryBase, then either merges every box into one rectangle or emits one rectangle per item,
 * depending on a boolean read with GetValue (default true). The context menu flips that stored
 * value with an undo record, and ValuesChanged switches the output parameter between item and list
 * access to match. The menu, ValuesChanged and SolveInstance all read the same key, so they must
 * stay in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using Rhino;
using Rhino.Geometry;
using Grasshopper;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Attributes;
using Rhino.DocObjects;
using GH_IO.Serialization;
using a;
using 쾵;


namespace RenreTor
{
    public class BoundingRectangle : GH_Component, 쾴
    {
        public ushort CategoryIndex => (ushort)0;
        public BoundingRectangle()
          : base(aq.퀜쾥(), aq.퀜쿞(), aq.퀜쿂(), aq.쾵(), aq.쿒())
        {
        }


        /// <summary>
        /// Runs when the component is placed in a document; calls 쾳.쾽() and, when 쿉.yb is true,
        /// attaches a blank-level runtime message.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            쾳.쾽();

            if (쿉.yb)
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, aq.쿡쿢());
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGeometryParameter(aq.퀜퀂(), aq.퀜퀛(), aq.퀜쾪(), GH_ParamAccess.list);
            // The plane input defaults to World XY, so an unconnected plane input still gives a
            // valid reference frame.
            pManager.AddPlaneParameter(aq.쿡퀇(), aq.퀜쿚(), aq.퀜쿄(), GH_ParamAccess.item, Plane.WorldXY);
        }


        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter(aq.쿡퀑(), aq.퀜퀅(), aq.퀜쾲(), GH_ParamAccess.list);
        }


        /// <summary>
        /// Produces no output unless the geometry list is non-empty and the plane is valid. Boxes
        /// come from GetBoundingBox(Plane, out Box), so they are aligned to referencePlane rather
        /// than to the world axes.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Message = aq.쾨();
            List<IGH_Goo> sources = new List<IGH_Goo>();
            if (DA.GetDataList(0, sources) && sources.Count > 0)
            {
                Plane referencePlane = Plane.WorldXY;
                if (DA.GetData(1, ref referencePlane) && referencePlane.IsValid)
                {
                    // The merge branch below reads index 0 of this list, so it relies on the list
                    // holding at least one item.
                    List<GeometryBase> geoBase_Srcs = 퀑.쾵(sources, false);
                    if (GetValue(aq.퀜쿺(), true))
                    {
                        Message = aq.퀜퀌();
                        // The first item's plane-aligned box seeds the running total that the
                        // later boxes grow.
                        geoBase_Srcs[0].GetBoundingBox(referencePlane, out Box total);
                        if (1 < geoBase_Srcs.Count)
                        {
                            for (int dexKeys = 1; dexKeys < geoBase_Srcs.Count; dexKeys++)
                            {
                                geoBase_Srcs[dexKeys].GetBoundingBox(referencePlane, out Box Box);
                                if (Box.IsValid)
                                {
                                    // Adding a box's opposite normalized corners (0,0,0) and
                                    // (1,1,1) as points makes total enclose that whole box; e.g. a
                                    // total spanning 0..2 along the plane X and a box spanning
                                    // 1..5 gives 0..5.
                                    total.Union(Box.PointAt(0, 0, 0));
                                    total.Union(Box.PointAt(1, 1, 1));
                                }
                            }
                        }


                        // Only the bottom corners (z parameter 0) are used, and Rectangle3d places
                        // them on referencePlane, so box height is dropped. One rectangle is set,
                        // matching the item access that ValuesChanged sets in this mode.
                        DA.SetData(0, new Rectangle3d(referencePlane,
                                                      total.PointAt(0, 0, 0),
                                                      total.PointAt(1, 1, 0)));
                    }
                    else
                    {
                        Message = aq.퀜쿕();
                        List<Rectangle3d> rectangles = new List<Rectangle3d>();
                        // One rectangle per input, in input order, so the output list lines up
                        // index for index with the geometry list.
                        foreach (GeometryBase geo in geoBase_Srcs)
                        {
                            geo.GetBoundingBox(referencePlane, out Box box);


                            Rectangle3d rec = new Rectangle3d(
                                referencePlane,
                                box.PointAt(0, 0, 0),      //좌
                                box.PointAt(1, 1, 0));     //우
                            rectangles.Add(rec);
                        }


                        DA.SetDataList(0, rectangles);
                    }
                }//EndReferencePlane
            }//EndSource
        }//EndRequests
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // The check mark mirrors the stored flag (default true); clicking the item runs
            // MenuPlanesOnly_Click.
            Menu_AppendItem(menu, aq.퀜퀌(), MenuPlanesOnly_Click, true, GetValue(aq.퀜쿺(), true)).ToolTipText = aq.퀜퀆();
        }
        /// <summary>
        /// Records an undo event named after the current state before flipping the flag, so undo
        /// returns to the previous mode. ExpireSolution then reruns SolveInstance with the other
        /// branch.
        /// </summary>
        private void MenuPlanesOnly_Click(object sender, EventArgs e)
        {
            if (GetValue(aq.퀜쿺(), true))
            {
                RecordUndoEvent(aq.퀜퀍());
            }
            else
            {
                RecordUndoEvent(aq.퀜쾻());
            }
            SetValue(aq.퀜쿺(), !GetValue(aq.퀜쿺(), true));
            ExpireSolution(recompute: true);
        }
        /// <summary>
        /// Merged mode outputs a single rectangle, so the output uses item access; per-item mode
        /// outputs a list.
        /// </summary>
        protected override void ValuesChanged()
        {
            if (GetValue(aq.퀜쿺(), true))
                Params.Output[0].Access = GH_ParamAccess.item;
            else
                Params.Output[0].Access = GH_ParamAccess.list;
        }


        protected override System.Drawing.Bitmap Icon => 퀓.쿒();
        /// <summary>
        /// The GUID must stay constant, because Grasshopper uses it to recognise saved instances of
        /// this component.
        /// </summary>
        public override System.Guid ComponentGuid => new System.Guid(aq.퀜쾟());
    }
}
