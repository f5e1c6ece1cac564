/*
 * Offsets a mesh by a length, inward or outward, through calreRa.Create.OffsetMesh. The input mesh
 * passes straight through when the length is zero or no mesh arrives. Adding the component to a
 * document runs the same han_BakeInfo version check as its neighbours.
 */
using RenreTor.Midi;
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace TalvaRel
{
public class OffsetMesh : GH_Component, ICategoryIndexed
	{
		public ushort CategoryIndex => 7;
		public OffsetMesh()
			: base(Res.MeshOffset, Res.Offset, Res.Offset, AssemblyInfo.TabNameTalvaRel, Res.Mesh)
		{
		}
		public override void AddedToDocument(GH_Document document)
		{
			han_BakeInfo.CheckVersion();
			if (Bakeinfo._visible_expired) {
				AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Res.V_EXPIRED_INFO);
			}
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddMeshParameter(Res.Mesh, Res.Mesh, Res.MorphInputGeoDescription, GH_ParamAccess.item);
			pManager.AddNumberParameter(Res.Value, Res.Length, Res.Value, GH_ParamAccess.item, 1);
			pManager.AddBooleanParameter(Res.Outward, Res.Outward, Res.Outward, GH_ParamAccess.item, true);
		}

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddMeshParameter(Res.Mesh, Res.Mesh, Res.Mesh, GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Mesh meshInput = null;
			double length = 1.0;
			bool outward = true;
			DA.GetData(0, ref meshInput);
			DA.GetData(1, ref length);
			DA.GetData(2, ref outward);
			// This early exit keeps a null mesh and a zero length away from the offset call, so a
			// null input sets a null output.
			if(length==0||meshInput==null) { DA.SetData(0,meshInput); return;}
			// The length is narrowed to float for the call, so values beyond float precision are
			// rounded.
			DA.SetData(0, calreRa.Create.OffsetMesh(meshInput, (float)length, outward));
		}

		protected override System.Drawing.Bitmap Icon => Icons.mesh_offset_;

		public override Guid ComponentGuid => new Guid(CompGuid.MeshOffset);
	}
}
