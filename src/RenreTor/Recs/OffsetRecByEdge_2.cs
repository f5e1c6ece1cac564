/*
 * Rebuilds a closed curve as a four-corner rectangle, offsets its corners by four per-side
 * distances, and outputs the offset quad along with closed polylines for the strips between the
 * two shapes. Each nonzero distance adds a decimal digit to a code, and the code picks which
 * strips are built. A lone strip goes to the second output. A top-and-bottom or left-and-right
 * pair fills the second and third outputs. Any other mix of sides, or all four at zero, leaves
 * both strip outputs empty.
 */
using System;
using System.Drawing;
using System.Linq;
using Grasshopper.GUI;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using RenreTor.Midi;

namespace RenreTor.Recs
{
    public class OffsetRecByEdge_2 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 2;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the OffsetRecByEdge_2 class.
        /// </summary>
        public OffsetRecByEdge_2()
            : base("OffsetRec", "[突] OffsetRec",
            "OffsetRec", ConstMy.MainCategory, ConstMy.Sub0_Recs)
        {
        }

        #endregion

        #region Input and output

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // The second argument reuses the subcategory text from ConstMy as this input's
            // nickname.
            pManager.AddCurveParameter("Curve", ConstMy.Sub0_Recs, "Curve", GH_ParamAccess.item);
            // The four distances default to 0.0, so an unconnected side counts as zero and adds
            // nothing to the code in SolveInstance.
            pManager.AddNumberParameter("T", "上偏移值", "T", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("D", "下偏移值", "D", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("L", "左偏移值", "L", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("R", "右偏移值", "R", GH_ParamAccess.item, 0.0);

            // When true, SolveInstance passes the rectangle through TryFixRec before offsetting.
            // When false, the corners are used in the order the cast returns them.
            pManager.AddBooleanParameter("自动判定上下左右", "自动判定上下左右", "自动判定上下左右，为否时按照原样对应", GH_ParamAccess.item, false);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Output 0 receives the offset quad whenever the input casts to a rectangle.
            pManager.AddCurveParameter(ConstMy.Sub0_Recs, ConstMy.Sub0_Recs, "中间矩形", GH_ParamAccess.item);
            pManager.AddCurveParameter("Offset", "Offset", "外矩形", GH_ParamAccess.item);
            // Output 2 is only set when two opposite sides are both offset.
            pManager.AddCurveParameter("Lines", "Lines", "各个方向面", GH_ParamAccess.item);
        }

        #endregion

        #region Solution

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve crv = null;
            DA.GetData(0, ref crv);

            // A curve that does not cast to a rectangle ends the solution here with nothing
            // written to any output.
            var rec = TalvaRel.brasaRo.Cast.TryCastCurveToPolyRec(crv);
            if (rec == null)
            {
                return;
            }

            var t = 0.0;
            var d = 0.0;
            var l = 0.0;
            var r = 0.0;
            DA.GetData(1, ref t);
            DA.GetData(2, ref d);
            DA.GetData(3, ref l);
            DA.GetData(4, ref r);

            // Starts as true, but GetData overwrites it with the input value, whose default is
            // false.
            var fire = true;
            DA.GetData(5, ref fire);
            // The component message shows which mode ran, so the mode can be seen on the canvas.
            Message = fire ? "自动判定上下左右" : "非自动判定";

            if (fire)
            {
                rec = rec.TryFixRec();
            }


            // The literals below are decimal, not binary. T adds 1, D adds 10, L adds 100 and R
            // adds 1000. For example, T=2 and D=3 give 1 + 10 = 11, which is the top-and-bottom
            // case. L and R together give 1100.
            var type = (short) 0;
            if (t != 0)
            {
                type += 0001;
            }

            if (d != 0)
            {
                type += 0010;
            }

            if (l != 0)
            {
                type += 0100;
            }

            if (r != 0)
            {
                type += 1000;
            }

            // The distances are passed in t, r, d, l order, not the input order of t, d, l, r.
            var result = TalvaRel.brileLor.Offset.OffsetQuadPoint(rec, t, r, d, l);
            DA.SetData(0, result);

            // Only the codes 1, 10, 11, 100, 1000 and 1100 have a case. Mixed codes such as 101
            // (top and left) write no strips.
            switch (type)
            {
                case 0001://上
                    // Each strip closes by repeating its first point, so every polyline has five
                    // vertices.
                    DA.SetData(1, new Polyline
                    {
                        rec[0],
                        result[0],
                        result[3],
                        rec[3],
                        rec[0]
                    });
                    break;

                case 0010://下
                    DA.SetData(1, new Polyline
                    {
                        result[1],
                        rec[1],
                        rec[2],
                        result[2],
                        result[1]
                    });
                    break;

                case 0011://上下
                    DA.SetData(1, new Polyline
                    {
                        rec[0],
                        result[0],
                        result[3],
                        rec[3],
                        rec[0]
                    });

                    // In the paired cases the second strip goes to output 2, with the same corner
                    // sequence as the single-side case.
                    DA.SetData(2, new Polyline
                    {
                        result[1],
                        rec[1],
                        rec[2],
                        result[2],
                        result[1]
                    });

                    break;

                case 0100://左
                    DA.SetData(1, new Polyline
                    {
                        result[3],
                        result[2],
                        rec[2],
                        rec[3],
                        result[3]
                    });
                    break;

                case 1000://右
                    DA.SetData(1, new Polyline
                    {
                        rec[0],
                        rec[1],
                        result[1],
                        result[0],
                        rec[0]
                    });
                    break;

                case 1100://左右
                    DA.SetData(1, new Polyline
                    {
                        result[3],
                        result[2],
                        rec[2],
                        rec[3],
                        result[3]
                    });

                    DA.SetData(2, new Polyline
                    {
                        rec[0],
                        rec[1],
                        result[1],
                        result[0],
                        rec[0]
                    });
                    break;
            }
        }

        protected override Bitmap Icon => Resource1.OffsetRec;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("D80009E2-65C0-46D8-AAAF-CCFECA340E70");

        #endregion
    }
}
