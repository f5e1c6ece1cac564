/*
 * Draws every input plane in the viewport as three axis lines, each with an arrowhead just past
 * its end; the component has no outputs. SolveInstance fills the private line, colour, point and
 * vector lists and the clipping box. DrawViewportWires only reads them, so the display always
 * reflects the last solve. Each branch gets one palette colour, which the arrowheads use unless
 * the component is selected.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.Localization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using RenreTor.Midi;
using Rhino.Geometry;

namespace RenreTor.Sets
{
	public class PreviewPlane_9 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 9;

		/// <summary>
		/// Holds one line per valid plane along its X axis, of length plane_scale. Ystump and
		/// Zstump hold the Y and Z lines in the same order.
		/// </summary>
		private readonly List<Line> Xstump = new List<Line>();

		private readonly List<Line> Ystump = new List<Line>();

		private readonly List<Line> Zstump = new List<Line>();

		/// <summary>
		/// colour_source, point3d_source and vector3d_source are parallel lists with three entries
		/// per plane (the X, Y and Z arrows), so index i in each describes the same arrowhead.
		/// </summary>
		private readonly List<Color> colour_source = new List<Color>();

		private readonly List<Point3d> point3d_source = new List<Point3d>();

		private readonly List<Vector3d> vector3d_source = new List<Vector3d>();

		/// <summary>
		/// Reset to 0.4 times plane_scale on each solve. The value 4.0 equals 0.4 times the default
		/// scale of 10.
		/// </summary>
		private double arrow_scale = 4.0;

		private double plane_scale = 10.0;

		/// <summary>
		/// Passed to DrawLines as the line thickness.
		/// </summary>
		private readonly int previewType = 2;

		/// <summary>
		/// Stays empty until a solve computes it from the arrowhead points.
		/// </summary>
		private BoundingBox m_clippingBox = BoundingBox.Empty;

		public PreviewPlane_9()
			: base(Texts.PreviewPlaneName(), Texts.PreviewPlaneNickName(), Texts.PreviewPlaneName(), Texts.Category(), Texts.Plane())
		{
		}

		public override void AddedToDocument(GH_Document document)
		{
			PluginVersion.Check();
			if (GhEnv.AboutPluginVersion)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Texts.NewVersionMessage());
			}
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddPlaneParameter(Texts.Plane(), Texts.Plane(), Texts.Plane(), GH_ParamAccess.tree);
			pManager.AddNumberParameter(Texts.Scale(), Texts.Scale(), Texts.Scale(), GH_ParamAccess.item, 10.0);
			pManager[0].Optional = true;
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			// Clearing before reading inputs means that missing inputs leave no lines or
			// arrowheads to draw, instead of the previous solve's.
			Xstump.Clear();
			Ystump.Clear();
			Zstump.Clear();
			colour_source.Clear();
			vector3d_source.Clear();
			point3d_source.Clear();
			// The scale input is read straight into plane_scale. If either input yields no data,
			// the method returns with the lists left empty.
			if (!DA.GetDataTree(0, out GH_Structure<GH_Plane> tree) || !DA.GetData(1, ref plane_scale))
			{
				return;
			}
			// Produces one colour per branch, indexed by branch position i.
			List<Color> list = ColorUtil.Palette(tree.PathCount);
			arrow_scale = plane_scale * 0.4;
			for (int i = 0; i < tree.PathCount; i++)
			{
				Color v = list[i];
				foreach (GH_Plane item in tree.Branches[i])
				{
					// Null or invalid planes are skipped, so they add no lines or arrowheads.
					if (item == null || !item.IsValid)
					{
						continue;
					}
					Point3d origin = item.Value.Origin;
					Line item2 = new Line(origin, origin + item.Value.XAxis * plane_scale);
					Line item3 = new Line(origin, origin + item.Value.YAxis * plane_scale);
					Line item4 = new Line(origin, origin + item.Value.ZAxis * plane_scale);
					Xstump.Add(item2);
					Ystump.Add(item3);
					Zstump.Add(item4);
					colour_source.Add(v);
					// Each arrowhead point sits arrow_scale beyond its axis end, along that axis.
					// For example, a scale of 10 gives a 10-unit line, an arrowhead point 14 from
					// the origin, and an arrowhead size of 4.
					point3d_source.Add(item2.To + item.Value.XAxis * arrow_scale);
					vector3d_source.Add(item2.Direction);
					colour_source.Add(v);
					point3d_source.Add(item3.To + item.Value.YAxis * arrow_scale);
					vector3d_source.Add(item3.Direction);
					colour_source.Add(v);
					point3d_source.Add(item4.To + item.Value.ZAxis * arrow_scale);
					vector3d_source.Add(item4.Direction);
				}
			}
			// The box is built from the arrowhead points only, which lie beyond the axis ends.
			m_clippingBox = new BoundingBox(point3d_source);
		}

		public override BoundingBox ClippingBox => m_clippingBox;

		public override void DrawViewportWires(IGH_PreviewArgs args)
		{
			// The colour_source count check skips drawing when no valid plane was collected.
			if (!Locked && !base.Hidden && colour_source.Count != 0)
			{
				args.Display.DrawLines(Xstump, Color.FromArgb(160, Color.Red), previewType);
				args.Display.DrawLines(Ystump, Color.FromArgb(160, Color.Green), previewType);
				args.Display.DrawLines(Zstump, Color.FromArgb(160, Color.Blue), previewType);
				// When the component is selected, all arrowheads use the document's selection
				// colour; otherwise each uses its branch colour. The axis lines stay red, green
				// and blue at alpha 160 in both cases.
				if (base.Attributes.Selected)
				{
					for (int i = 0; i < colour_source.Count; i++)
					{
						args.Display.DrawArrowHead(point3d_source[i], vector3d_source[i], GH_Document.DefaultSelectedPreviewColour, 0.0, arrow_scale);
					}
				}
				else
				{
					for (int j = 0; j < colour_source.Count; j++)
					{
						args.Display.DrawArrowHead(point3d_source[j], vector3d_source[j], colour_source[j], 0.0, arrow_scale);
					}
				}
			}
		}

		protected override Bitmap Icon => Sources.PlaneDistributionSrc();
		public override Guid ComponentGuid => Guid.Parse(Texts.PreviewPlaneId());
	}
}
