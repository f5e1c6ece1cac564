/*
 * Divides a curve into the whole number of equal segments whose length is nearest a requested one.
 * It outputs the count, the points, their parameters and a plane at each point whose X axis is
 * horizontal and square to the tangent. The boolean input picks a flat plane or one perpendicular
 * to the curve.
 */
using a;
using 촤;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;


namespace RenreTor.Crv
{
	public class DivideCurveEvenly_2 : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 2;

		public DivideCurveEvenly_2() : base(ar.쵓쵧(), ar.쵓쵞(), ar.쵓춀(), ar.촤(), ar.촠쵭()) { }

		public override void AddedToDocument(GH_Document document)
		{
			ManagerValidator.Validate();
			if (Preferences.ShowNotice)
			{
				AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ar.쵱춅());
			}
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter(ar.촠쵭(), ar.촠쵭(), ar.촠쵭(), GH_ParamAccess.item);
			pManager.AddNumberParameter(ar.쵓촗(), ar.쵓촗(), ar.쵓촗(), GH_ParamAccess.item);
			pManager.AddBooleanParameter(ar.쵓춅(), ar.쵓춅(), ar.쵓촛(), GH_ParamAccess.item, true);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddIntegerParameter(ar.쵓쵦(), ar.춌촳(), ar.쵓쵦(), GH_ParamAccess.item);
			pManager.AddPointParameter(ar.쵓촓(), ar.촫촏(), ar.쵓촓(), GH_ParamAccess.list);
			pManager.AddNumberParameter(ar.쵓쵿(), ar.쵓쵿(), ar.쵓쵿(), GH_ParamAccess.list);
			pManager.AddPlaneParameter(ar.쵓쵩(), ar.쵓쵫(), ar.쵓쵩(), GH_ParamAccess.list);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Message = ar.촞();
			Curve crv = null;
			if (!DA.GetData(0, ref crv)) return;
			double length = default;
			if (!DA.GetData(1, ref length) || length <= 0) return;
			bool alignZ = true;
			DA.GetData(2, ref alignZ);

			double curveLength = crv.GetLength();

			// For example, a 10-unit curve with length 3 gives 10/3 = 3.33, which rounds to 3
			// segments of about 3.33 each.
			int points = (int)Math.Round(curveLength / length);

			// A curve shorter than half the length rounds to 0 segments; forcing 1 still yields
			// the end points.
			if (points < 1) points = 1;
			double[] parameters = crv.DivideByCount(points, true, out Point3d[] spacePoints);


			List<Plane> planes = new();
			for (int i = 0; i < parameters.Length; i++)
			{
				var param = parameters[i];
				Vector3d tangent = crv.TangentAt(param);
				// A vertical tangent would give a zero cross product with Z, so a plane facing
				// world Z is used instead and a warning is added.
				if (tangent.X == 0 && tangent.Y == 0)
				{
					planes.Add(new Plane(spacePoints[i], Vector3d.ZAxis));
					AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ar.쵓쵰());
				}
				else
				{
					Vector3d planeX = Vector3d.CrossProduct(tangent, Vector3d.ZAxis);

					// When aligned, Y is the flattened tangent, so the plane lies horizontal.
					// Otherwise Y is tangent × X, so both axes are square to the tangent and the
					// plane's normal follows the curve.
					if (alignZ)
					{
						tangent.Z = 0;
						planes.Add(new Plane(spacePoints[i], planeX, tangent));
					}
					else planes.Add(new Plane(spacePoints[i], planeX, Vector3d.CrossProduct(tangent, planeX)));
				}

			}
			if (alignZ) Message += ar.쵓촲();
			else Message += ar.쵓쵔();

			DA.SetData(0, points);
			DA.SetDataList(1, spacePoints);
			DA.SetDataList(2, parameters);
			DA.SetDataList(3, planes);
		}

		protected override Bitmap Icon => Resources.DivideCurveEvenly();

		public override Guid ComponentGuid => new Guid(ar.쵓쵃());
	}
}
