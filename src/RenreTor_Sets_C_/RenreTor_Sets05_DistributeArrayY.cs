/*
 * Squeezes a set of geometry along the plane's Y axis to 1/count of its combined depth, then
 * stacks count copies along that axis so that together they fill the original extent. The bounding
 * box of all items is taken in plane coordinates. The plane origin is moved to the box's minimum
 * corner so scaling leaves that side fixed. Copy j of every item is placed in branch {j}.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using RenreTor.Localization;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using RenreTor.Midi;
using TalvaRel.brasaRo;

namespace RenreTor.Sets
{
	public class DistributeArrayY_1 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 1;

		public DistributeArrayY_1()
			: base(Texts.DistributeArrayYName(), Texts.DistributeArrayYNickName(), Texts.DistributeArrayYDescription(), Texts.Category(), Texts.SubCategory())
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGeometryParameter(Texts.Geometry(), Texts.Geometry(), Texts.Geometry(), GH_ParamAccess.list);
			pManager.AddIntegerParameter(Texts.CountY(), Texts.CountYNickName(), Texts.CountY(), GH_ParamAccess.item, 1);
			pManager.AddPlaneParameter(Texts.Plane(), Texts.Plane(), Texts.Plane(), GH_ParamAccess.item, Plane.WorldXY);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGeometryParameter(Texts.Geometry(), Texts.Geometry(), Texts.Geometry(), GH_ParamAccess.tree);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<IGH_Goo> source = new List<IGH_Goo>();
			Plane plane = Plane.WorldXY;
			int num = 1;
			DA.GetDataList(0, source);
			DA.GetData(1, ref num);
			DA.GetData(2, ref plane);
			List<GeometryBase> geoms = Cast.CastToGeometryBase(source, true);
			if (geoms.Count == 0)
			{
				return;
			}
			// Seeding with the first box and then unioning every item gives the joint box in the
			// plane's frame. The empty check above ensures geoms[0] exists.
			BoundingBox worldBox = geoms[0].GetBoundingBox(plane);
			foreach (GeometryBase item in geoms)
			{
				worldBox.Union(item.GetBoundingBox(plane));
			}
			// PointAt converts the box's minimum corner from plane coordinates to world space.
			// That corner becomes the fixed point of the scale.
			plane.Origin = plane.PointAt(worldBox.Min.X, worldBox.Min.Y, worldBox.Min.Z);
			// Zero or negative counts are raised to 1, so there is one unscaled copy and no
			// division by zero.
			if (num < 1)
			{
				num = 1;
			}
			double num2 = 1.0 / (double)num;
			Transform transform = Transform.Scale(plane, 1.0, num2, 1.0);
			// For example, a depth of 9 with count 3 gives Y scale 1/3 and a step of 3 along plane
			// Y, so the copies sit at offsets 0, 3 and 6.
			Vector3d intervalVector = plane.YAxis * (worldBox.Diagonal.Y * num2);
			DataTree<GeometryBase> dataTree = new DataTree<GeometryBase>();
			List<GH_Path> list = new List<GH_Path>();
			for (int i = 0; i < num; i++)
			{
				list.Add(new GH_Path(i));
			}
			// Each input is duplicated and scaled once. That scaled copy is duplicated for every
			// slot and then disposed, so the inputs stay untouched.
			foreach (GeometryBase item2 in geoms)
			{
				GeometryBase geometryBase = item2.Duplicate();
				geometryBase.Transform(transform);
				for (int j = 0; j < num; j++)
				{
					GeometryBase geometryBase2 = geometryBase.Duplicate();
					geometryBase2.Translate((double)j * intervalVector);
					dataTree.Add(geometryBase2, list[j]);
				}
				geometryBase.Dispose();
			}
			DA.SetDataTree(0, dataTree);
		}

		protected override Bitmap Icon => Sources.HeightDistribute();
		public override Guid ComponentGuid => Guid.Parse(Texts.DistributeArrayYId());
	}
}
