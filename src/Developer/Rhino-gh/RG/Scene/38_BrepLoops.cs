/*
 * Extracts the 3D curve of every trim loop of one Brep, covering the outer and inner boundaries of
 * all its faces, and returns them as one flat list. Nothing is output when no Brep arrives.
 */
using System; 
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
	public class BrepLoops : GH_Component,IGH_VariableParameterComponent
	{
		//Starting position on ribbon tabs
		public ushort CategoryIndex { get { return 2; } }

		public BrepLoops() : base(RG.Globals.name_BrepLoops, RG.Globals.res_BrepLoops, RG.Globals.tip_BrepLoops, RG.Globals.cat_add, RG.Globals.cat_Mesh)
		{ }
		/// <summary>
		/// Registers the object ID with NameTools and, for developer users, posts a blank runtime
		/// message.
		/// </summary>
		public override void AddedToDocument(GH_Document document)
		{
			NameTools.SetObjectIDVerified();
			if (User.isDeveloper) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, RG.Globals.isDeveloper);
		}
		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddBrepParameter(RG.Globals.def_Brep, RG.Globals.def_Brep, RG.Globals.def_Brep, GH_ParamAccess.item);
		}
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddCurveParameter(RG.Globals.res_BrepLoops, RG.Globals.res_BrepLoops, RG.Globals.res_BrepLoops, GH_ParamAccess.list);
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Brep B = null;
			DA.GetData(0, ref B);

			if (B != null)
			{
				// Curves follow the Brep's loop index order, and loops of the same face are not
				// grouped into separate branches.
				DA.SetDataList(0, B.Loops.Select(c => c.To3dCurve()));
			}
		}
		/// <summary>
		/// Provides an Icon for the component.
		/// </summary>
		protected override System.Drawing.Bitmap Icon { get { return res.add.get_IceOrange(); } }

		/// <summary>
		/// Gets the unique ID for this component. Do not change this ID after release.
		/// </summary>
		public override Guid ComponentGuid{get { return new Guid(RG.Globals.guid_BrepLoops); }}
	}
}
