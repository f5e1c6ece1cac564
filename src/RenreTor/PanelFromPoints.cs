/*
 * Splits a reference rectangle into rows of smaller rectangles, with one tree branch per row. The
 * rectangle comes from input 2. If that input is missing, SetRect builds it from the first and
 * last points of the two point lists. Both point lists are turned into parameters along two edges
 * of the rectangle. Each neighbouring pair of side-edge parameters, together with all first-edge
 * parameters, goes to QuadUtil.DivideRectangleRow, and the result fills one branch.
 */
using RenreTor.Midi;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace RenreTor
{
    public class PanelFromPoints : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 5;

        public PanelFromPoints()
          : base("점 포지션 조정 후 패널 만들기", "Panel", "기준 사각형 안의 수직선 지정 후 패널을 만듭니다.\nBY torsatec", "RenreTor", "16. 빔 콜럼및 프레임")
        {
        }

        // 입력 패널 설정
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("수평 포인트 리스트", "횡선 포인트", "기준 사각형 안에서 생성시킬 드램드 되는 수평 포인트를 연결합니다.", GH_ParamAccess.list);
            pManager.AddPointParameter("수직 포인트 리스트", "종선 포인트", "기준 사각형 안에서 생성시킬 드램드 되는 수직 포인트를 연결합니다.", GH_ParamAccess.list);
            pManager.AddRectangleParameter("지정된 기준 사각형", "기준 사각형", "입력시킬 기준 사각형", GH_ParamAccess.item);
            pManager[0].Optional = true;
            pManager[1].Optional = true;
            pManager[2].Optional = true;
        }

        // 출력 패널 설정
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddRectangleParameter("길이 조절 사각형 라습", "길이 조절 사각형 라습", "길이 조절 사각형 라습", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Point3d> getPoints1 = new List<Point3d>();
            List<Point3d> getPoints2 = new List<Point3d>();
            Rectangle3d getRectangle = Rectangle3d.Unset;

            DataTree<Rectangle3d> getPlane = new DataTree<Rectangle3d>();

            // the_pass decides whether the rectangle is taken as given or rebuilt from the points.
            bool the_pass = DA.GetData(2, ref getRectangle);

            if(!the_pass)
            {
                // The && chain short-circuits, so SetRect runs only after both lists are read and
                // each holds at least two points. Any failure gives an error and an empty output.
                if (DA.GetDataList(0, getPoints1) && DA.GetDataList(1, getPoints2) && getPoints1.Count > 1 && getPoints2.Count > 1 && SetRect(getPoints1, getPoints2, ref getRectangle))
                {
                    /// 점 값이 잘 주어진 경우
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "넘겨 받은 점들이나 기준 사각형 얘이터가 같지 않아 사각 지칭을 중단합니다.");
                    return;
                }
            }
            else
            {
                /// 사각형이 잘 주어진 경우
                DA.GetDataList(0, getPoints1);
                DA.GetDataList(1, getPoints2);
            }

            // The first list is measured along the edge from corner 0 to corner 1, and the second
            // along the edge from corner 0 to corner 3.
            var getPonts1T = TalvaRel.ralvaNia.WithCrvs.ParametersOnFinitLine(getPoints1, new Line(getRectangle.PointAt(0), getRectangle.PointAt(1)));
            var getPonts2T = TalvaRel.ralvaNia.WithCrvs.ParametersOnFinitLine(getPoints2, new Line(getRectangle.PointAt(0), getRectangle.PointAt(3)));

            // The loop starts at 1 so that each step pairs parameters i-1 and i; for example, four
            // entries in getPonts2T give branches {0}, {1} and {2}.
            for (int i = 1; i < getPonts2T.Count; i++)
            {
                GH_Path thePath = new GH_Path(i - 1);

                List<Rectangle3d> profiles = RenreTor.Shared.QuadUtil.DivideRectangleRow(getPonts1T, getPonts2T[i - 1], getPonts2T[i], getRectangle);
                getPlane.AddRange(profiles, thePath);
            }

            DA.SetDataTree(0, getPlane);
        }

        /// <summary>
        /// Uses only the end items of each list, so the callers must pass non-empty lists. Returns
        /// whatever TryCreateRectangle reports after it writes re.
        /// </summary>
        bool SetRect(List<Point3d> p11, List<Point3d> p22, ref Rectangle3d re)
        {
            Point3d p1 = p11[0];
            Point3d p2 = p11[p11.Count -1];

            Point3d p3 = p22[0];
            Point3d p4 = p22[p22.Count - 1];

            return RenreTor.Shared.QuadUtil.TryCreateRectangle(p1, p2, p3, p4, ref re);
        }

        protected override System.Drawing.Bitmap Icon => Core.Icons.PanelFromPoints();
        public override Guid ComponentGuid => new Guid("b09a80cd-7281-4e98-815d-5be2afe182ba");
    }
}
