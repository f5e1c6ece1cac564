/*
 * Splits the combined extent of a set of geometry into equal columns along a plane's X axis and
 * places one squeezed copy of every item in each column. SolveInstance measures all items in plane
 * coordinates and moves the plane's origin to their common minimum corner. It then scales each
 * item along X by 1/count about that corner and translates copies by one column width per step,
 * putting copy x into branch {x}.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry; 
using Grasshopper; 
using System.Windows.Forms; 
using Rhino; 
using Rhino.Commands; 
using Rhino.Input; 
using Rhino.Input.Custom; 
using Rhino.Geometry.Intersect; 
using Rhino.Display; 
using Grasshopper.Kernel.Special; 
using Grasshopper.Kernel.Parameters; 
using Grasshopper.Kernel.Types;

namespace TalvaRel
{
	public class DistributeArrayX : GH_Component,IGH_VariableParameterComponent
	{
		//Starting position on ribbon tabs
		public ushort CategoryIndex { get { return 0; } }

		public DistributeArrayX() : base(RG.Globals.name_DistributeArrayX, RG.Globals.res_DistributeArray, RG.Globals.tip_DistributeArray, RG.Globals.cat_add, RG.Globals.sub_ControlAide)
		{ }
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter(RG.Globals.res_Geometry, RG.Globals.res_Geometry, RG.Globals.res_Geometry, GH_ParamAccess.list);
			pManager.AddIntegerParameter(RG.Globals.res_Count, RG.Globals.def_Count, RG.Globals.res_Count, GH_ParamAccess.item,1);
			pManager.AddPlaneParameter(RG.Globals.res_Plane, RG.Globals.res_Plane, RG.Globals.res_Plane, GH_ParamAccess.item, Rhino.Geometry.Plane.WorldXY);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter(RG.Globals.res_Geometry, RG.Globals.res_Geometry, RG.Globals.res_Geometry, GH_ParamAccess.tree);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			var inputsGoo = new List<IGH_Goo>();
			var pl = Rhino.Geometry.Plane.WorldXY;
			
			var ColumnCount = 1;


			DA.GetDataList(0, inputsGoo);
			DA.GetData(1, ref ColumnCount);
			DA.GetData(2, ref pl);

			var geos = CommonTools.GetGeometries(inputsGoo, true);
			if (geos.Count == 0) return;

			// Boxes are taken in plane coordinates, so the union is the extent measured along the
			// plane's own axes.
			var global = geos[0].GetBoundingBox(pl);
			foreach(var geo in geos)
			{
				global.Union(geo.GetBoundingBox(pl));
			}

			var localOrigin = global.PointAt(0, 0, 0);
			// The plane coordinates of the minimum corner are turned back into world space so the
			// scale is anchored at that corner.
			pl.Origin = pl.PointAt(localOrigin.X, localOrigin.Y, localOrigin.Z);

			// Counts below 1 become 1, which leaves the geometry unscaled in a single branch.
			if (ColumnCount < 1) ColumnCount = 1;

			var scale = 1.0 / ColumnCount;

			var transform = Rhino.Geometry.Transform.Scale(pl, scale, 1, 1);

			// This is one column width in plane coordinates, converted to a world vector; e.g. a
			// combined width of 90 with 3 columns gives scale 1/3 and copies shifted by 0, 30 and
			// 60, filling the original span.
			var localDis = global.PointAt(scale, 0, 0) - global.PointAt(0,0,0);
			var dis = pl.XAxis * localDis.X + pl.YAxis * localDis.Y + pl.ZAxis * localDis.Z;

			var dataTree = new Grasshopper.DataTree<GeometryBase>();

			var paths = new List<Grasshopper.Kernel.Data.GH_Path>();
			for (int i = 0; i < ColumnCount; i++)
				paths.Add(new Grasshopper.Kernel.Data.GH_Path(i));

			foreach (var geo in geos)
			{
				var dupGeo = geo.Duplicate();
				dupGeo.Transform(transform);

				for(int x=0;x<ColumnCount ;x++)
				{
					var dupDupGeo = dupGeo.Duplicate();
					dupDupGeo.Translate((double)x * dis);
					dataTree.Add(dupDupGeo, paths[x]);
				}

				// The scaled intermediate serves only as a template for the copies and is released
				// once they are made.
				dupGeo.Dispose();
			}

			DA.SetDataTree(0, dataTree);
		}
		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon { get { return res.add.get_RedBrownOrange(); } }

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid{get { return new Guid(RG.Globals.guid_DistributeArrayX); }}
	}
}
