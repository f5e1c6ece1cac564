/*
 * Grasshopper component with three optional inputs (a rectangle and two lines) and one curve
 * output with tree access. Its solve step only sets the status text under the component and writes
 * no data to the output.
 */
using RenreTor.Midi;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using System;

namespace RenreTor
{
    public class PanelFromLines : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 4;

        public PanelFromLines()
          : base("세로선들로 패널 만들기", "Panel", "조건에 맞는 세로보를 만듭니다.\nBY torsatec", "RenreTor", "16. 빔 콜럼및 프레임")    
        {
        }

        // 입력 패널 설정
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddRectangleParameter("지정된 기준 사각형", "기준 사각형", "입력시킬 기준 사각형", GH_ParamAccess.item);
            pManager.AddLineParameter("높낮이 조정선", "높낮이 조정선", "사각형 내부 라인을 조정시킬 도매일 선을 연결합니다\n이 선은 해당하는 패널을 구분하는 선이 됩니다.", GH_ParamAccess.item);
            pManager.AddLineParameter("가로 기준선", "가로 기준선", "기준 사각형 내부에서 길이를 제어할 수평선을 연결합니다.", GH_ParamAccess.item);
            // All three inputs are optional, so SolveInstance runs even when none of them is
            // connected.
            pManager[0].Optional = true;
            pManager[1].Optional = true;          
            pManager[2].Optional = true;          
        }

        // 출력 패널 설정
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The output uses tree access, but nothing is written to it.
            pManager.AddCurveParameter("길이 조절 사각형 라습", "길이 조절 사각형 라습", "길이 조절 사각형 라습", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The status message is reset on every solve, and output 0 stays empty for downstream
            // components.
            base.Message = "미개발";
        }

        protected override System.Drawing.Bitmap Icon => Core.Icons.PanelFromLines();
        public override Guid ComponentGuid => new Guid("e0e40e8c-582f-45d7-b1bf-d962f25f97c0");
    }
}
