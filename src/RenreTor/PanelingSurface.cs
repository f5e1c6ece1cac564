/*
 * Grasshopper component that divides an input surface into a grid of pieces by calling
 * BrepOperations.DivideSurface with two counts, then outputs the pieces as a Brep list. Each solve
 * also sets the status text. On being added to a document, it adds a Remark if Core.Trial.Expired
 * is true.
 */
using RenreTor.Midi;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;
using Rhino.Geometry;
using System;

namespace RenreTor
{
    public class PanelingSurface : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 6;

        public PanelingSurface()
          : base("면 나누어 패널 == 회전 곤률 [만들기]", "회전 곤률 [만들기]", "회전 곤률을 만듭니다.\nBY torsatec", "RenreTor", "16. 빔 콜럼및 프레임") 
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
            pManager.AddSurfaceParameter("회전시킬 면", "회전시킬 면", "회전시킬 면", GH_ParamAccess.item);
            // Both counts default to 1, so an unconnected count input reads as 1.
            pManager.AddIntegerParameter("가로 결과 면 갯에 수", "결과 면 가로", "가로 결과 면 갯에 수", GH_ParamAccess.item, 1);
            pManager.AddIntegerParameter("세로 결과 면 갯에 수", "결과 면 세로", "세로 결과 면 갯에 수", GH_ParamAccess.item, 1);
        }

        // 출력 패널 설정
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("회전시킬 면", "회전시킬 면", "회전시킬 면", GH_ParamAccess.list);
        }

        /// <summary>
        /// The status message is set before the inputs are read, so it shows on every solve.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            base.Message = "미개발";

            Surface surface = null;
            int num1 = 1;
            int num2 = 1;

            // The results of these reads are ignored. The surface stays null when input 0 gives
            // nothing, and it is passed on as it is.
            DA.GetData(0, ref surface);
            DA.GetData(1, ref num1);
            DA.GetData(2, ref num2);

            // The list DivideSurface returns is written straight to the only output.
            DA.SetDataList(0, RenreTor.Shared.BrepOperations.DivideSurface(surface, num1, num2));
        }

        protected override System.Drawing.Bitmap Icon => Core.Icons.PanelingSurface();
        public override Guid ComponentGuid => new Guid("0edc1d1a-8f7e-45b3-9e53-a7c627da02e8");
    }
}
