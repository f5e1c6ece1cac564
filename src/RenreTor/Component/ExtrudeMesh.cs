/*
 * Turns a mesh into a closed solid by offsetting it along a vector, using the vector's length as
 * the offset distance. The result is flipped when its solid orientation points inward, and then
 * output. When no mesh is given, nothing is output.
 */
using RenreTor.Midi;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;
using System;
using System.Drawing;
using TalvaRel.Resources;

namespace TalvaRel
{
    public class ExtrudeMesh : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex { get; } = 9;
        public ExtrudeMesh()
            : base(MyLanguage.ExtrudeMesh_Name, MyLanguage.ExtrudeMesh_Name, MyLanguage.ExtrudeMesh_Description,
                  MyLanguage.Category, MyLanguage.Mesh)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter(MyLanguage.Mesh, MyLanguage.Mesh, MyLanguage.Mesh_Description, GH_ParamAccess.item);
            // Defaults to the Z axis, which gives an offset of 1 unit upward.
            pManager.AddVectorParameter(MyLanguage.Vector, MyLanguage.Vector, MyLanguage.Vector, GH_ParamAccess.item, Vector3d.ZAxis);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(MyLanguage.Mesh, MyLanguage.Mesh, MyLanguage.Mesh_Description, GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            DA.GetData(0, ref mesh);
            var vec = Vector3d.ZAxis;
            DA.GetData(1,ref vec);
            if(mesh!=null)
            {
                // The distance comes from the vector's length and the direction from the vector
                // itself: (0,0,5) offsets by 5 along +Z. The true argument asks for a solid that
                // joins the original mesh to the offset copy.
                var newmesh = mesh.Offset(vec.Length,true,vec);
                // SolidOrientation returns -1 when a closed mesh's normals point inward, so only
                // those results are flipped. Open meshes (0) and outward ones (+1) are left as
                // they are.
                if (newmesh != null && newmesh.SolidOrientation() == -1)
                    newmesh.Flip(true,true,true);
                DA.SetData(0,newmesh);
            }
        }
        protected override Bitmap Icon => Resources.MyImportance.MeshOffset;
        public override Guid ComponentGuid => new Guid(MyLanguage.ExtrudeMeshGuid);
    }
}
