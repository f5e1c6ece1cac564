/*
 * Defines a Grasshopper component that turns a centre-line curve into a ramp surface that climbs
 * at a steady slope. SolveInstance reads the centre line, a thickness value (used as the total
 * rise), a side distance and optional rail curves. It lifts the centre line into a 3D curve with
 * GetShape, offsets the flat centre line to both sides, and lifts each offset the same way. With
 * rails, ruled surfaces from the lifted centre to each lifted edge are cut by walls grown from the
 * rails; without rails, one ruled surface spans the two lifted edges. Curves that fail along the
 * way go to the third output so the broken spot can be seen.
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
	/// <summary>
	/// Grasshopper component with three inputs and three outputs, whose solving work is done in
	/// SolveInstance and GetShape.
	/// </summary>
	public class GetRamp : GH_Component,IGH_VariableParameterComponent
	{

		//Starting position on ribbon tabs
		public ushort CategoryIndex { get { return 2; } }


		/// <summary>
		/// Name, nickname, description, tab and panel all come from RG.Globals, and the constructor
		/// also registers the icon for the tab.
		/// </summary>
		public GetRamp() : base(RG.Globals.name_GetRamp, RG.Globals.res_Ramp, RG.Globals.tip_GetRamp, RG.Globals.cat_add, RG.Globals.sub_UtilityTools)
		{
			NameTools.SetNamespaceVerified();
			Grasshopper.Instances.ComponentServer.AddCategoryIcon(RG.Globals.cat_add, res.add.get_RenreTor());
		}
		public override void AddedToDocument(GH_Document document)
		{
			NameTools.SetObjectIDVerified();
			// Shows a blank-level message on the component when User.isDeveloper is set.
			if (User.isDeveloper) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, RG.Globals.isDeveloper);
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(RG.Globals.res_CenterLine, RG.Globals.def_CenterLine, RG.Globals.tip_CenterLineT, GH_ParamAccess.item);
			pManager.AddNumberParameter(RG.Globals.res_Thickness, RG.Globals.res_Thickness, RG.Globals.tip_RampTickness, GH_ParamAccess.item, 10);
			// A default of 0 makes SolveInstance work out the side distance from the rail curves.
			pManager.AddNumberParameter(RG.Globals.res_RailWidth, RG.Globals.res_RailWidthN, RG.Globals.def_RailWidth, GH_ParamAccess.item, 0);

			pManager.AddCurveParameter(RG.Globals.res_Rail, RG.Globals.res_Rail, RG.Globals.tip_RailOutline, GH_ParamAccess.list);
			// Rails are optional, so with none connected Railouter stays empty and the no-rail
			// branches are taken.
			pManager[3].Optional = true;
		}

		/// <summary>
		/// Registers all the output parameters for this component.
		/// </summary>
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			// List output, because with rails the two trimmed halves are joined and the join may
			// return more than one brep.
			pManager.AddBrepParameter(RG.Globals.res_Ramp, RG.Globals.res_Ramp, RG.Globals.res_Ramp, GH_ParamAccess.list);
			pManager.AddCurveParameter(RG.Globals.res_RampCenterLine, RG.Globals.def_CenterLine, RG.Globals.res_RampCenterLine,GH_ParamAccess.item);
			// Receives the pieces that failed to join on error paths, or the two lifted edge
			// curves on success.
			pManager.AddCurveParameter(RG.Globals.res_RailShape, RG.Globals.res_RailBlue, RG.Globals.tip_RailShape, GH_ParamAccess.list );
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{

			Message = RG.Globals.progress;//进度文本


			#region [Parameter]

			Curve Curves = null;
			var thickness = 0.0;
			var rw = 0.0;

			var Railouter = new List<Curve>();

			var Rails = new List<Curve>();

			DA.GetData(0, ref Curves);
			DA.GetData(1, ref thickness);
			DA.GetData(2, ref rw);
			DA.GetDataList(3, Railouter);
			#endregion

			// A zero rise or a missing centre line ends the solve with no outputs set.
			if (thickness == 0 || Curves == null) return;

			// Horizontal plane through the centre line's start, lowered by half the thickness,
			// onto which the rails are later flattened before being extruded.
			var pl = Rhino.Geometry.Plane.WorldXY;
			pl.Origin = Curves.PointAtStart;
			pl.OriginZ -= thickness * .5;

			// Lifts the flat centre line so it climbs by the full thickness over its length.
			var crvs = GetShape(Curves, thickness, ref Rails);
			if(crvs==null)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, RG.Globals.noVaild);
				Message = RG.Globals.noVaild_H;
				DA.SetDataList(2, Rails);
				return;
			}
			DA.SetData(1, crvs);

			// Side distance 0 means it is taken from the rails: each rail's maximum distance to
			// the centre line is measured, the largest is kept, and it is scaled by 1.2. For
			// example, maxima of 4 and 5 give 6.
			if (rw == 0)
			{

				if (Railouter.Count > 0)
				{
					var rwTemp = 0.0;
					foreach (var crv in Railouter)
					{
						var distance = 0.0;
						double t1, t2, t3, t4, t5, t6;
						// The first out value is the maximum distance between the two curves, so
						// only the farthest gap sets the width.
						if (Curve.GetDistancesBetweenCurves(Curves, crv,
						0.001, 
						out distance, out t2, out t3, out t1, out t4, out t5))
						{
							if (rwTemp < distance) rwTemp = distance;
						}
						
					}
					rw = rwTemp*1.2;
					Message = RG.Globals.rail + rw.ToString();
				}
				else
				{
					// With no width and no rails there is nothing to size the ramp from, so the
					// solve stops after the centre line has been output.
					Message = RG.Globals.noVaildRail;
					return;
				}

			}
			// A null offset result is swapped for an empty array, so a failed offset reaches the
			// Length check below instead of throwing.
			var forwardCurves = Rhino.Geometry.Curve.JoinCurves(Curves.Offset(Rhino.Geometry.Plane.WorldXY, rw, 0.1, Rhino.Geometry.CurveOffsetCornerStyle.Sharp) ?? new Curve[0]);
			var backCurves = Rhino.Geometry.Curve.JoinCurves(Curves.Offset(Rhino.Geometry.Plane.WorldXY, -rw, 0.1, Rhino.Geometry.CurveOffsetCornerStyle.Sharp) ?? new Curve[0]);

			if (forwardCurves.Length == 0 || backCurves.Length == 0)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, RG.Globals.noVaild);
				Message = RG.Globals.noVaild_L;
				DA.SetDataList(2, Rails);
				return;
			}

			// A side that joins into several pieces can't be lifted as one curve, so the pieces
			// are shown as rail output and the solve stops.
			if(forwardCurves.Length>1|| backCurves.Length > 1)
			{
				Rails.AddRange(forwardCurves);
				Rails.AddRange(backCurves);
				DA.SetDataList(2, Rails);
				AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, RG.Globals.OutputMultipleCurve);
				return;
			}
			var forwardRailShape = GetShape(forwardCurves[0], thickness, ref Rails);
			var BackRailShap = GetShape(backCurves[0], thickness, ref Rails);
			if (forwardRailShape == null || BackRailShap == null)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, RG.Globals.noVaild);
				Message = RG.Globals.noVaild_L;
				DA.SetDataList(2, Rails);
				return;
			}

			if (Railouter.Count>0)
			{
				var b1 = NurbsSurface.CreateRuledSurface(crvs, forwardRailShape).ToBrep();
				var b2 = NurbsSurface.CreateRuledSurface(crvs, BackRailShap).ToBrep();

				var trunTemp = Railouter.Count > 0;
				if (trunTemp)
				{
					var temp = new List<Brep>();
					// Rails are flattened onto pl and extruded upward by twice the thickness,
					// giving vertical cutting walls that start half a thickness below the ramp's
					// start point.
					var trans = Rhino.Geometry.Transform.PlanarProjection(pl);
					foreach (var crv in Railouter.Select(c => c.DuplicateCurve()))
					{
						crv.Transform(trans);
						temp.Add(Surface.CreateExtrusion(crv, new Vector3d(0,0,2*thickness)).ToBrep());
					}

					var s1 = new List<Brep>();
					var s2 = new List<Brep>();

					var tempResult = Rhino.Geometry.Brep.JoinBreps(temp, 0.0001);
					foreach (var t in tempResult)
					{
						s1.AddRange(b1.Split(t, 0.0001));
						s2.AddRange(b2.Split(t, 0.0001));
					}

					// After splitting, the piece kept from each side is the one whose bounding-box
					// centre lies nearest to the lifted centre line, judged by squared distance.
					var dis = double.MaxValue;
					Brep s1B = null;
					foreach (var item in s1)
					{
						var centerItem = item.GetBoundingBox(false).Center;
						crvs.ClosestPoint(centerItem,out var t);

						var dis2 = crvs.PointAt(t).DistanceToSquared(centerItem);
						if (dis2 < dis)
						{
							dis = dis2;
							s1B = item;
						}
					}
					dis = double.MaxValue;
					Brep s2B = null;
					foreach (var item in s2)
					{
						var centerItem = item.GetBoundingBox(false).Center;
						crvs.ClosestPoint(centerItem, out var t);

						var dis2 = crvs.PointAt(t).DistanceToSquared(centerItem);
						if (dis2 < dis)
						{
							dis = dis2;
							s2B = item;
						}
					}
					// If no piece was found, the unsplit surface is kept, and the lifted edge is
					// listed in the rail output with a remark.
					if (s1B != null) b1 = s1B; else { Rails.Add(forwardRailShape); Message = RG.Globals.warning; AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, RG.Globals.noValidrailShape); }
					if (s2B != null) b2 = s2B; else { Rails.Add(BackRailShap); Message = RG.Globals.warning; AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, RG.Globals.noValidrailShape); }

					//Conclusion
					DA.SetDataList(2, Rails);
				}
				
				// The two halves meet along the lifted centre line and are joined with a 0.001
				// tolerance.
				DA.SetDataList(0, Rhino.Geometry.Brep.JoinBreps(new[] { b1, b2 }, 0.001));
			}
			else {
				var b1 = NurbsSurface.CreateRuledSurface(forwardRailShape, BackRailShap).ToBrep();
				DA.SetDataList(0, new[] { b1 });
			}

				DA.SetDataList(2, new[] {forwardRailShape , BackRailShap} );

		}


        /// <summary>
        /// Lifts curve c into 3D so that it rises a total of d, with each segment taking a share of
        /// the rise equal to its share of the length. For example, segments of 30 and 10 with d=10
        /// rise 7.5 and then 2.5. It returns null and adds the pieces to errors when they don't
        /// join into exactly one curve.
        /// </summary>
        private Curve GetShape(Curve c,double d,ref List<Curve>errors)
		{
            var segments = c.DuplicateSegments();
			// A curve with no separate segments is treated as one segment.
			if (segments.Length == 0) segments = new[] { c };
            var crvLenth = c.GetLength();

			var lengths = segments.Select(s => s.GetLength()).ToArray();
			var heights = lengths.Select(l => l * d / crvLenth).ToArray();
            var ins = new List<Curve>();
			var trun = 0.0;
			for(int i=0;i<segments.Length;i++)
			{
				var ext = Surface.CreateExtrusion(segments[i], new Vector3d(0, 0, heights[i]));
				var exi = ext.ToNurbsSurface();
				// The shortest path across the vertical strip runs from one corner of its
				// parameter domain to the opposite corner, so it climbs from the base to the top
				// of that strip.
				var inem = exi.ShortPath(new Point2d(exi.Domain(0).Min, exi.Domain(1).Min), new Point2d(exi.Domain(0).Max, exi.Domain(1).Max), 0);
                // Raises the diagonal by the height already climbed, so each segment starts where
                // the one before it ended.
                inem.Translate(new Vector3d(0, 0, trun));
				ins.Add(inem);
				trun += heights[i];
			}
			var cb = Curve.JoinCurves(ins);
			// Several joined pieces mean a gap between lifted segments, and none means the join
			// failed, so either way the pieces are handed to errors.
			if (cb.Length > 1) { errors.AddRange(cb); return null; }
			else if (cb.Length == 0) { errors.AddRange(ins); return null; }
			else return cb[0];
		}


		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon { get { return res.add.get_Ramp(); } }

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid{get { return new Guid(RG.Globals.guid_GetRamp); }}
	}
}
