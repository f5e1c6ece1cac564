/*
 * Builds a WRBox cage from a box, eight corner points, or a plane plus a corner point. The _lines
 * list is emptied before each solve. Box and point inputs fill it with the twelve cage edges, and
 * DrawViewportWires draws it as a preview with coloured axis arrows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Rhino;
using TalvaRel.Properties;
using TalvaRel.Utilities;
using Rhino.DocObjects;

namespace TalvaRel
{
	public class Cage_Component : GH_Component, ICategoryIndex
	{
		public ushort CategoryIndex => 0;

		/// <summary>
		/// Preview edges, cleared in BeforeSolveInstance so edges from an earlier solve are not
		/// redrawn.
		/// </summary>
		private List<Line> _lines = new List<Line>();

		public Cage_Component() :
			base(Resources.WRCage_Name, Resources.Cage_NickName, Resources.Cage_NickName, Resources.CategoryName, Resources.SubCategoryName_0) { }

		/// <summary>
		/// Runs the shared expiry check whenever the component is placed, adding a Blank-level
		/// message if the shared flag is set.
		/// </summary>
		public override void AddedToDocument(GH_Document document)
		{
			GH_ComponentHelpers.CheckExpireDay();
			if (GH_ComponentHelpers.SetExpired)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Resources.WarningMessage_Expired);
			}
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddBoxParameter(Resources.WRCage_Box, Resources.WRCage_Box, Resources.WRCage_Box_Description, GH_ParamAccess.item);
			pManager[0].Optional = true;

			pManager.AddPointParameter(Resources.WRCage_Point, Resources.WRCage_Point, Resources.WRCage_Point_Description, GH_ParamAccess.list);
			pManager[1].Optional = true;

			pManager.AddPlaneParameter("Plane", "Plane", "Cage Plane", GH_ParamAccess.item);
			pManager[2].Optional = true;

			pManager.AddPlaneParameter("Corner", "Corner", "The corner point to define cage", GH_ParamAccess.item);
			pManager[3].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter(Resources.WRCage_Name, Resources.WRCage_Name, Resources.WRCage_Structure_Description, GH_ParamAccess.item);
		}

		protected override void BeforeSolveInstance()
		{
			base.BeforeSolveInstance();
			_lines.Clear();
		}

		/// <summary>
		/// Inputs are tried in order box, points, plane with corner, and each valid one overwrites
		/// the output and Message, so the last valid source wins; giving both box and points adds
		/// 24 preview lines.
		/// </summary>
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Message = Resources.Message_NoInput;
			var bx = Box.Empty;
			if (DA.GetData(0, ref bx) && bx.IsValid)
			{
				Message = Resources.Message_Box;
				var wrBox = new WRBox(bx);
				body(bx.GetCorners());
				DA.SetData(0, wrBox);
			}

			var pts = new List<Point3d>();
			// Exactly eight points are needed; any other count is skipped.
			if (DA.GetDataList(1, pts) && pts.Count == 8)
			{
				Message = Resources.Message_Points;
				var wrBox = new WRBox(pts);
				body(pts);
				DA.SetData(0, wrBox);
			}

			var plane = Plane.Unset;
			var cp = Point3d.Unset;
			if (DA.GetData(2, ref plane) &&
				DA.GetData(3, ref cp))
			{
				// The box is aligned to the plane around its origin and the corner; this case adds
				// no preview edges.
				var tmpbox = new Box(plane, new Point3d[] { plane.Origin, cp });
				if (tmpbox.IsValid)
				{
					Message = Resources.Message_Plane_and_corner;
					var wrBox = new WRBox(tmpbox);

					DA.SetData(0, wrBox);
				}
			}
		}

		private void body(IEnumerable<Point3d> corners)
		{
			_lines.Add(new Line(corners.ElementAt(0), corners.ElementAt(1)));
			_lines.Add(new Line(corners.ElementAt(0), corners.ElementAt(3)));
			_lines.Add(new Line(corners.ElementAt(1), corners.ElementAt(2)));
			_lines.Add(new Line(corners.ElementAt(2), corners.ElementAt(3)));
			_lines.Add(new Line(corners.ElementAt(0), corners.ElementAt(4)));
			_lines.Add(new Line(corners.ElementAt(3), corners.ElementAt(7)));
			_lines.Add(new Line(corners.ElementAt(1), corners.ElementAt(5)));
			_lines.Add(new Line(corners.ElementAt(2), corners.ElementAt(6)));
			_lines.Add(new Line(corners.ElementAt(4), corners.ElementAt(5)));
			_lines.Add(new Line(corners.ElementAt(4), corners.ElementAt(7)));
			_lines.Add(new Line(corners.ElementAt(6), corners.ElementAt(5)));
			_lines.Add(new Line(corners.ElementAt(6), corners.ElementAt(7)));
		}

		/// <summary>
		/// Arrows follow the three edges leaving corner 0, which in Box.GetCorners order are X red,
		/// Y green and Z blue; then all edges are drawn in dark gray, and nothing is drawn while
		/// locked or empty.
		/// </summary>
		public override void DrawViewportWires(IGH_PreviewArgs args)
		{
			base.DrawViewportWires(args);
			if (_lines.Count > 0 && !Locked)
			{
				args.Display.DrawArrow(_lines[0], Color.Red, 45, 0);
				args.Display.DrawArrow(_lines[1], Color.Green, 45, 0);
				args.Display.DrawArrow(_lines[4], Color.Blue, 45, 0);
				args.Display.DrawLines(_lines, Color.DarkGray, 5);
			}
		}

		protected override System.Drawing.Bitmap Icon => Resources.WRCage;

		public override Guid ComponentGuid => new Guid(Resources.WRCage_GUID);
	}

	public class Cage_ComponentAttributes : GH_ComponentAttributes
	{
		private readonly CageEdit_Component _owner;

		public Cage_ComponentAttributes(CageEdit_Component owner)
			: base(owner)
		{
			_owner = owner;
		}

		/// <summary>
		/// A double-click inside the body calls the owner's ExtractCage and is marked handled;
		/// elsewhere Ignore lets the canvas handle it.
		/// </summary>
		public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
		{
			if (ContentBox.Contains(e.CanvasLocation))
			{
				_owner.ExtractCage(0, EventArgs.Empty);
				return GH_ObjectResponse.Handled;
			}

			return GH_ObjectResponse.Ignore;
		}
	}
}
