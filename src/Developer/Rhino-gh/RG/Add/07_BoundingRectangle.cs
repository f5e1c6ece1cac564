/*
 * Fits rectangles in a chosen plane around input geometry, either one rectangle around everything
 * or one per item. SolveInstance reads the geometry list and the plane, converts the goo to
 * geometry, then reads a stored boolean under the merge key to choose a branch. The context menu
 * toggles that value through ChangeValuelist, which records an undo step, flips it and re-solves.
 * ValuesChanged keeps output 0 at item access when merging and at list access otherwise.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry; 
using Grasshopper; 
using System.Windows.Forms; 
using Rhino; 
using Rhino.Geometry.Intersect; 
using Rhino.Display; 
using Grasshopper.Kernel.Special; 
using Grasshopper.Kernel.Parameters; 
using Grasshopper.Kernel.Types;

namespace TalvaRel
{
	public class BoundingRectangle : GH_Component,IGH_VariableParameterComponent
	{
		//Starting position on ribbon tabs
		public ushort CategoryIndex { get { return 0; } }

		public BoundingRectangle() : base(RG.Globals.name_BoundingRectangle, RG.Globals.res_BoundingRectangle, RG.Globals.tip_BoundingRectangleT, RG.Globals.cat_add, RG.Globals.cat_curve)
		{ }
		/// <summary>
		/// Registers the object ID through NameTools and, for developer users, posts a blank
		/// runtime message.
		/// </summary>
		public override void AddedToDocument(GH_Document document)
		{
			NameTools.SetObjectIDVerified();
			if (User.isDeveloper) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, RG.Globals.isDeveloper);
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter(RG.Globals.res_Geometries, RG.Globals.def_Geomentry,  RG.Globals.tip_Geomentry, GH_ParamAccess.list);
			pManager.AddPlaneParameter(RG.Globals.res_Plane, RG.Globals.def_Plane, RG.Globals.tip_Plane, GH_ParamAccess.item, Rhino.Geometry.Plane.WorldXY);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddRectangleParameter(RG.Globals.res_Rectangle, RG.Globals.def_Rectangle, RG.Globals.tip_Rectangle,GH_ParamAccess.list);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Message = RG.Globals.progress;

			var Geos = new List<IGH_Goo>();
			if (DA.GetDataList(0, Geos))
			{
				if (Geos.Count == 0) return;

				var pl = Rhino.Geometry.Plane.WorldXY;
				if (DA.GetData(1, ref pl))
				{
					// An invalid plane ends the solve with no output.
					if (!pl.IsValid) return;

					var geos = brasaRo.Cast.CastToGeometryBase(Geos, false);
					if (geos.Count == 0) return;
					// The merge flag defaults to true, so a fresh component produces one merged
					// rectangle.
					if (GetValue(RG.Globals.res_MergeBoundingbox, true))
					{
						Message = RG.Globals.MergeBoundingbox;

						// The first item's plane-aligned box seeds the union. Each later box is
						// added by its two opposite corners, which covers the whole box because it
						// is aligned to the same plane. Invalid boxes are skipped.
						geos[0].GetBoundingBox(pl, out Box bb);
						if (geos.Count > 1)
						{
							for (int i = 1; i < geos.Count; i++)
							{
								geos[i].GetBoundingBox(pl, out Box plane);
								if (plane.IsValid)
								{
									bb.Union(plane.PointAt(0, 0, 0));
									bb.Union(plane.PointAt(1, 1, 1));
								}

							}
						}

						// The rectangle uses the box's bottom corners (w = 0), so the extent along
						// the plane's Z is dropped; e.g. a box spanning 0..4, 0..2 and 0..5 in
						// plane space gives a 4 by 2 rectangle.
						var rec = new Rectangle3d(pl, bb.PointAt(0, 0, 0), bb.PointAt(1, 1, 0));

						DA.SetData(0, rec); ;
					}
					else
					{
						Message = RG.Globals.IndividualBoundingbox;
						var results = new List<Rectangle3d>();
						foreach (var geo in geos)
						{
							geo.GetBoundingBox(pl, out Box bb);
							var rec = new Rectangle3d(pl, bb.PointAt(0, 0, 0), bb.PointAt(1, 1, 0));
							results.Add(rec);
						}

						DA.SetDataList(0, results);
					}



				}

			}
		}
		protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
		{

			Menu_AppendItem(menu, RG.Globals.MergeBoundingbox, new EventHandler(ChangeValuelist), true, GetValue(RG.Globals.res_MergeBoundingbox, true)).ToolTipText = RG.Globals.tip_Mergebb;
		}

		/// <summary>
		/// The undo label names the state being switched to: while merging is on, the record is
		/// labelled as going to individual mode.
		/// </summary>
		void ChangeValuelist(Object sender, EventArgs e)
		{

			if (GetValue(RG.Globals.res_MergeBoundingbox, true))
			{
				RecordUndoEvent(RG.Globals.res_Individual);
			}
			else
			{
				RecordUndoEvent(RG.Globals.res_Merge);
			}

			SetValue(RG.Globals.res_MergeBoundingbox, !GetValue(RG.Globals.res_MergeBoundingbox, true));
			ExpireSolution(true);
		}

		protected override void ValuesChanged()
		{
			if (GetValue(RG.Globals.res_MergeBoundingbox, true)) { Params.Output[0].Access = GH_ParamAccess.item; }
			else { Params.Output[0].Access = GH_ParamAccess.list; };
		}
		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon { get { return res.add.get_RedOrange(); } }

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid{get { return new Guid(RG.Globals.guid_BoundingRectangle); }}
	}
}
