/*
 * For each input plane, intersects every input curve with it and moves a copy of the plane to the
 * hit nearest the plane's own origin, keeping the plane's axes. A plane with no hit keeps an unset
 * origin and is output only when the boolean input, which defaults to true, is on. Only then does
 * the output list match the plane list index for index.
 */
using a;
using 촤;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;
using System.Collections.Generic;
using System.Drawing;


namespace RenreTor.Crv
{
	public class CurvePlaneIntersect_8 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 8;
		public CurvePlaneIntersect_8() : base(ar.쵓촠(), ar.쵓춌(), ar.쵓쵱(), ar.촤(), ar.촠쵭()) { }

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.촫춍(), ar.촫춍(), ar.쵓쵻(), GH_ParamAccess.list);
			pManager.AddPlaneParameter(ar.쵓쵫(), ar.쵓쵫(), ar.쵓쵫(), GH_ParamAccess.list);
			pManager.AddBooleanParameter(ar.쵓쵕(), ar.쵓쵕(), ar.쵓쵪(), GH_ParamAccess.item, true);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddPlaneParameter(ar.쵓촞(), ar.쵓쵫(), ar.쵓촫(), GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			List<Plane> planes = new();
			List<Curve> curves = new();
			bool keepUnsetted = true;
			DA.GetDataList(0, curves);
			DA.GetDataList(1, planes);
			DA.GetData(2, ref keepUnsetted);

			List<Plane> outputPlanes = new();

			foreach (Plane plane in planes)
			{
				Point3d closestPoint = Point3d.Unset;
				Point3d orginPoint = plane.Origin;
				double minDistance = Double.MaxValue;

				foreach (Curve curve in curves)
				{
					CurveIntersections intersect = Intersection.CurvePlane(curve, plane, 1e-06);
					if (intersect is not null)
					{
						foreach (IntersectionEvent inter in intersect)
						{
							// Squared distances rank hits the same way as true distances but skip
							// the square root: hits 3 and 4 units away compare as 9 and 16.
							var distance = orginPoint.DistanceToSquared(inter.PointA);
							if (distance < minDistance)
							{
								minDistance = distance;
								closestPoint = inter.PointA;
							}
						}
					}
				}

				// With no hit, closestPoint is still Point3d.Unset, which makes IsValid false
				// below.
				var outputPlane = new Plane(plane) { Origin = closestPoint };
				if (closestPoint.IsValid)
				{
					outputPlanes.Add(outputPlane);
				}
				else
				{
					if(keepUnsetted) outputPlanes.Add(outputPlane);
				}
			}
			DA.SetDataList(0, outputPlanes);
		}


		protected override Bitmap Icon => Resources.CurvePlaneIntersect();

		public override Guid ComponentGuid => new Guid(ar.쵓쵓());
	}
}
