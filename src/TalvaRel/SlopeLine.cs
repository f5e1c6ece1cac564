/*
 * Builds a line that starts at LineStart, runs horizontally toward the Vector point and rises by
 * Slope times its horizontal length.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Special;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;


using GH_IO.Serialization;
using Rhino.Geometry.Intersect;
using RenreTor.Midi;

namespace TalvaRel
{
    public class SlopeLine : GH_Component,ICategoryIndexed
    {
        public ushort CategoryIndex => 16;

        public SlopeLine()
          : base("SlopeLine", "SlopeLine",
              "根据拉线方向向量和坡度创建。",
              "WR Tools", "Line")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("LineStart", "LS", "直线的起点。", GH_ParamAccess.item, Point3d.Origin);
            pManager.AddPointParameter("Vector", "LV", "直线的方向线。", GH_ParamAccess.item, new Point3d(1, 1, 0));
            pManager.AddNumberParameter("Slope", "SL", "直线的坡度\n范围：0.0~1.0", GH_ParamAccess.item, 0.1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddLineParameter("SlopeLine", "SlopeLine", "SlopeLine", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // 声明参数并读取输入
            Point3d LineStart = Point3d.Unset;
            // Read as a point; the direction is taken from LineStart to this point.
            Point3d LineVector = Point3d.Unset;
            double slope = 0.1;
            DA.GetData(0, ref LineStart);
            DA.GetData(1, ref LineVector);
            DA.GetData(2, ref slope);

            // 检查输入的有效性
            if (LineStart.IsValid && LineVector.IsValid)
            {
                // 计算水平方向并创建坡度线
                Vector3d moveVector = LineVector - LineStart;
                // Dropping Z keeps only the horizontal run, so the height of the Vector point is
                // ignored.
                moveVector.Z = 0;

                // A Vector point straight above, below or on LineStart gives no direction and no
                // output.
                if (moveVector.IsZero)
                    return; 

                Line Base = new Line(LineStart, LineStart + moveVector);

                // Length is still the horizontal run here, so rise = run × slope: start (0,0,0),
                // point (3,4,5) and slope 0.1 give run 5 and end (3,4,0.5).
                Base.ToZ += Base.Length * slope;

                DA.SetData(0, Base);
            }
        }


        protected override System.Drawing.Bitmap Icon => TalvaRel.Properties.Resources.LineSlopeIcon;


        public override Guid ComponentGuid => new Guid("{92458257-0cda-464c-abd2-c4c652d07337}");
    }
}
