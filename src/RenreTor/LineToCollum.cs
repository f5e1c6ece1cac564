/*
 * Grasshopper component that turns a line into a column or beam through
 * TalvaRel.calreRa.Create.Column. It reads a line, a width, an optional thickness and an optional
 * plane. It moves the plane's origin to the line start and passes the plane, width, thickness and
 * the line's direction vector to that call. The rectangle and mesh the call returns go to the two
 * outputs. When the component is added to a document, it adds a Remark if Core.Trial.Expired is
 * true.
 */
using RenreTor.Midi;
using System;

using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
    public class LineToCollum : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 3;

        public LineToCollum()
          : base("콜럼 또는 빔 만들기 (냪)", "Line to Collum", "콜럼 또는 빔 만들기 (냪)", "RenreTor", "16. 빔 콜럼및 프레임") 
        {
        }

        // 컴포넌트가 캔버스에 존재할 때 무료기간이 끝났다면 제한 메시지를 출력
        public override void AddedToDocument(GH_Document document)
        {
            Core.Usage.Update();
            if (Core.Trial.Expired)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "무료 사용 기간이 끝났습니다.");
            }
        }

        // 입력 패널 설정
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddLineParameter("직선", "직선", "기준이 되는 직선을 입력합니다.", GH_ParamAccess.item);
            // The width has a default of 10, so GetData(1) still succeeds when nothing is
            // connected.
            pManager.AddNumberParameter("면의 폭", "폭", "폭의 길이를 입력합니다.", GH_ParamAccess.item, 10);
            pManager.AddNumberParameter("면의 두께", "두께", "면의 두께를 입력합니다.", GH_ParamAccess.item);
            // Thickness is optional and has no default, so GetData(2) fails when it is unconnected
            // and SolveInstance falls back to the width.
            pManager[2].Optional = true;
            pManager.AddPlaneParameter("기준 평면", "평면", "생성시킬 기준 평명을 지정합니다.\n월드 기준 면을 설정하려면 연결하지 않아도 됩니다.", GH_ParamAccess.item);
            // The success of GetData(3) is ignored, so plane keeps its WorldXY start value when
            // this input gives nothing.
            pManager[3].Optional = true;
        }

        // 출력 패널 설정
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter("기준 사각형", "기준 사각형", "기준 사각형", GH_ParamAccess.item);
            pManager.AddMeshParameter("Line to Collum", "Line to Collum", "Line to Collum", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plane plane = Plane.WorldXY;

            double Widths = 0;
            Line Lines = Line.Unset;

            // With no line, the method returns before any output is set.
            if (DA.GetData(0, ref Lines)) { }
            else return;
            if (DA.GetData(1, ref Widths)) { }
            else return;

            double thick = 0;
            // With thickness unconnected, a width of 10 gives a thickness of 10.
            if (DA.GetData(2, ref thick)) { }
            else thick = Widths;
            DA.GetData(3, ref plane);

            // Only the origin is replaced, so the axes still come from the input plane or world
            // XY, and the line start anchors the result.
            plane.Origin = Lines.From;
            // Line.Direction is To minus From and is not unitized, so it carries the line's length
            // too; for example, a line from (0,0,0) to (0,0,30) gives (0,0,30).
            Vector3d lineVector = Lines.Direction;

            TalvaRel.calreRa.Create.Column(plane, Widths, thick, lineVector, out Rectangle3d rectangle4, out Mesh mesh2);

            DA.SetData(0, rectangle4);
            DA.SetData(1, mesh2);
        }

        protected override System.Drawing.Bitmap Icon => Core.Icons.LineToCollum();
        public override Guid ComponentGuid => new Guid("28c8ebe8-f91f-4517-acab-3165fd40fbd2");
    }
}
