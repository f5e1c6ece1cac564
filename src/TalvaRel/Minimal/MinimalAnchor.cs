using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using RenreTor.Midi;
using TalvaRel.Minimal;
using static TalvaRel.norsaDex.Tools;
using System.Windows.Forms;
using System.Drawing;
using Rhino.Display;


namespace TalvaRel.Minimal
{
    /// <summary>
    /// Component that produces the anchor data for the Even Mesh engine, from curves when any are
    /// given and from the mesh boundary otherwise.
    /// </summary>
    public class MinimalAnchor : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 0;
        /// <summary>
        /// Initializes a new instance of the MinimalAnchor class.
        /// </summary>
        public MinimalAnchor()
          : base("Minimal Anchor", "Minimal Anchor",
              "勘误：创建网格锚定数据。",
              "WR Tools", "Mesh")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddMeshParameter("InputMesh", "InputMesh", "InputMesh", GH_ParamAccess.item);
            pManager.AddCurveParameter("AnchorCurve", "C", "线性锚定，需要采样。", GH_ParamAccess.list);
            pManager[1].Optional = true;
            pManager.AddNumberParameter("CurveMaxLength", "L", "计算线性锚定的分辨率。", GH_ParamAccess.item, 0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Minimal_Surface_Data", "Minimal_Surface_Data", "Minimal_Surface_Data", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Mesh mesh = null;
            // Reset on every solve so the text from an earlier run does not stay on the component.
            Message = "";
            List<Curve> curves = new List<Curve>();// 线性输入
            double Length_Simple = 0;// 采样精度值
            DA.GetData(0, ref mesh);
            DA.GetDataList(1, curves);// 曲线组
            DA.GetData(2, ref Length_Simple);
            if (mesh == null)
                return;

            // Zero or negative L means "choose automatically": the value from Count_MeanEdge
            // replaces it and is shown on the component.
            if (Length_Simple <= 0)// 自动计算比较适中的数据
            {
                Length_Simple = Count_MeanEdge(mesh);
                Message = $"Simple_Dot = {Length_Simple}";
            }
               
            MinimalSurfaceData outPut;
            Point3d[] point3Arrays = mesh.Vertices.ToPoint3dArray();
            // With curves, the data starts from the whole mesh and anchors are added from curve
            // samples spaced by Length_Simple; without curves, only GetBoundaryAnchorData decides
            // the anchors.
            if (curves.Count > 0)
            {/* level 1 StandardDrawing;动态添加指定点 */
                outPut = new MinimalSurfaceData(mesh);
                Tools_EvenMesh.SetMeshAnchorFromCurve(ref outPut, point3Arrays, curves, Length_Simple);
            }
            else
            {/* level 2 BoundaryDrawing;绘制 */
                outPut = Tools_EvenMesh.GetBoundaryAnchorData(mesh);
                // "+=" keeps any sampling text written above.
                Message += "\nby_Level2_BoundaryDrawing";
            }
            DA.SetData(0, outPut);
        }


        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            // AllData(true) skips null items, so only real outputs reach the cast below.
            var data_all = Params.Output[0].VolatileData.AllData(true);// 全拉取。
            foreach (var item in data_all)
            {/* 绘制锚定顶点 */
                MinimalSurfaceData real_data;
                item.CastTo(out real_data);
                var target_pointset = real_data.anchorVerticesIndex.Select(_ => real_data.mesh.Vertices.Point3dAt(_));
                args.Display.DrawPoints(target_pointset, PointStyle.ControlPoint, 2, Color.Red);
            }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return TalvaRel.Properties.Resources.Soldalix_Anchor_Curve;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved definitions find this component by this GUID, so it must stay fixed.
            get { return new Guid("{472def68-91cc-4574-91c7-b0351179e6a3}"); }
        }
    }
}
