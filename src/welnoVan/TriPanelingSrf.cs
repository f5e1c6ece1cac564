/*
 * Samples a surface on an even grid over its unit domain and outputs polylines of constant u and
 * of constant v, a mesh of quads or triangles, and diagonal polylines. Mesh vertices are added row
 * by row from the v polylines, so grid point (i, j) has index j × (uC + 1) + i, which the face
 * loop relies on. The two booleans choose quads or triangles and the diagonal's direction.
 * Diagonal polylines are built only when the first is set. Extract places objects for the two
 * boolean inputs.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using Rhino;
using Rhino.Geometry;
using RenreTor.Core;
using RenreTor.norsaDex;
using RenreTor.Localization;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
    public class TriPanelingSrf : Component_ClickIcon, ICategoryIndexed
    {
        public ushort CategoryIndex { get { return 6; } }

        public TriPanelingSrf()
          : base(Strings.TriPanelingSrf_Name(), Strings.TriPanelingSrf_Nickname(), Strings.TriPanelingSrf_Description(), Strings.Category(), Strings.SurfaceLabel()) { }

        public override void AddedToDocument(GH_Document document)
        {
            d_bug.d_switch();
            if (d_debug.on)
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Strings.DebugMessage()); }
        }

protected override void RegisterInputParams(GH_InputParamManager pManager)
{
pManager.AddSurfaceParameter(Strings.SurfaceLabel(), Strings.SurfaceLabel(), Strings.SurfaceLabel(), GH_ParamAccess.item);
pManager.AddIntegerParameter(Strings.UCountLabel(), Strings.UCountLabel(), Strings.UCountLabel(), GH_ParamAccess.item, 2);
pManager.AddIntegerParameter(Strings.VCountLabel(), Strings.VCountLabel(), Strings.VCountLabel(), GH_ParamAccess.item, 2);
pManager.AddBooleanParameter(Strings.DiagonalULabel(), Strings.DiagonalULabel(), Strings.DiagonalULabel(), GH_ParamAccess.item, false);
pManager.AddBooleanParameter(Strings.DiagonalVLabel(), Strings.DiagonalVLabel(), Strings.DiagonalVDescription(), GH_ParamAccess.item, false);
}

/// <summary>
/// Both boolean inputs are placed half a component width to the left; only the first gets a spacer,
/// and the returned positions are not used.
/// </summary>
public override void Extract(float paramHeight, float componentWidth, GH_Document document)
{
    float n1Y; f_extract.extract(document, Params.Input[3],
                            -componentWidth * 0.5f, 0,
                            out n1Y, out _,
                            type: Strings.DiagonalUExtractLabel(), spacer: true);
    
    float n2Y; f_extract.extract(document, Params.Input[4],
                            -componentWidth * 0.5f, 0,                            
                            out n2Y, out _,
                            type: Strings.DiagonalVLabel(), spacer: false); 

}

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
{
pManager.AddMeshParameter(Strings.MeshLabel(), Strings.MeshLabel(), Strings.MeshLabel(), GH_ParamAccess.item);
pManager.AddCurveParameter(Strings.UCurvesLabel(), Strings.UCurvesLabel(), Strings.UCurvesLabel(), GH_ParamAccess.list);
pManager.AddCurveParameter(Strings.VCurvesLabel(), Strings.VCurvesLabel(), Strings.VCurvesLabel(), GH_ParamAccess.list);
pManager.AddCurveParameter(Strings.DiagonalCurvesLabel(), Strings.DiagonalCurvesLabel(), Strings.DiagonalCurvesLabel(), GH_ParamAccess.list);
}

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Surface surf = null;
            int uC = 0, vC = 0;
            bool dU = false, dV = false;

            DA.GetData(0, ref surf);
            DA.GetData<int>(1, ref uC);
            DA.GetData<int>(2, ref vC);
            DA.GetData<bool>(3, ref dU);
            DA.GetData<bool>(4, ref dV);
            
            // A zero count in either direction ends the solve with no output.
            if (surf == null || !surf.IsValid || uC * vC == 0)
            { return; }
            
            // With both domains set to 0..1, i / uC and j / vC reach the surface edges directly;
            // uC = 2 samples u at 0, 0.5 and 1.
            surf.SetDomain(0, new Interval(0, 1));
            surf.SetDomain(1, new Interval(0, 1));

            var uCurves = new List<Polyline>();
            var vCurves = new List<Polyline>();
            var mesh = new Mesh();

            // uCurves[i] holds the vC + 1 points at constant u, so uCurves[i][j] is grid point (i,
            // j).
            for (int i = 0; i <= uC; i++)
            {
                var u = (double)i / uC;
                var c = new Polyline(uC + 1);
                for (int j = 0; j <= vC; j++)
                {
                    var v = (double)j / vC;
                    c.Add(surf.PointAt(u, v));
                }
                uCurves.Add(c);
            }
            DA.SetDataList(1, uCurves);

            // The v polylines reuse the sampled points without evaluating the surface again; each
            // adds one row of uC + 1 mesh vertices.
            for (int j = 0; j <= vC; j++)
            {
                var c = new Polyline(vC + 1);
                for (int i = 0; i <= uC; i++)
                {
                    c.Add(uCurves[i][j]);
                }
                vCurves.Add(c);
                mesh.Vertices.AddVertices(c);
            }
            DA.SetDataList(2, vCurves);

            for (int j = 0; j < vC; j++)
            {
                // j0 and j1 are the first vertex indices of rows j and j + 1; with uC = 2, row 1
                // starts at 3 and row 2 at 6.
                int j0 = j * (uC + 1);
                int j1 = (j + 1) * (uC + 1);
                for (int i = 0; i < uC; i++)
                {
                    // Without the first boolean each cell is a quad. With both set, the cell
                    // splits along (i,j)–(i+1,j+1). With only the first set, it splits along
                    // (i+1,j)–(i,j+1).
                    if (dU)
                    {
                        if (dV)
                        {
                            mesh.Faces.AddFace(j0 + i, j0 + i + 1, j1 + i + 1);
                            mesh.Faces.AddFace(j0 + i, j1 + i + 1, j1 + i);
                        }
                        else
                        {
                            mesh.Faces.AddFace(j0 + i, j0 + i + 1, j1 + i);
                            mesh.Faces.AddFace(j1 + i + 1, j1 + i, j0 + i + 1);
                        }
                    }
                    else
                    {
                        mesh.Faces.AddFace(j0 + i, j0 + i + 1, j1 + i + 1, j1 + i);
                    }
                }
            }
            DA.SetData(0, mesh);

            // Diagonals run parallel to the triangle split, with the second boolean choosing the
            // same direction as above.
            if (dU)
            {
                var uCs = uCurves;
                var swap = false;
                // Swapping makes uC the larger count and indexes vCurves instead, so uCs[a][b] has
                // a up to uC and b up to vC.
                if (vC > uC)
                {
                    (vC, uC) = (uC, vC);
                    uCs = vCurves;
                    swap = true;
                }

                var hexPls = new List<Polyline>();
                // With uC = 3, vC = 2 and no second flag, this loop gives [1][0]→[0][1],
                // [2][0]→[1][1]→[0][2] and [3][0]→[2][1]→[1][2]. Starting from j = 1 leaves out
                // the one-point corner diagonal.
                for (int j = 1; j <= uC; j++)
                {
                    var j1 = Math.Min(j, vC);
                    var hexPl = new Polyline(j1 + 1);
                    for (int i = 0; i <= j1; i++)
                    {
                        if (dV)
                        {
                            hexPl.Add(uCs[uC - j + i][i]);
                        }
                        else
                        {
                            hexPl.Add(uCs[j - i][i]);
                        }
                    }
                    hexPls.Add(hexPl);
                }
                // Adds the diagonals that end on the far side; in the same example j = 1 gives
                // [3][1]→[2][2], and the opposite one-point corner is left out.
                for (int j = vC - 1; j > 0; j--)
                {
                    var j1 = Math.Min(j, vC);
                    var hexPl = new Polyline(j1 + 1);
                    for (int i = j1; i >= 0; i--)
                    {
                        if (dV)
                        {
                            hexPl.Add(uCs[j - i][vC - i]);
                        }
                        else
                        {
                            hexPl.Add(uCs[uC - j + i][vC - i]);
                        }
                    }
                    hexPls.Add(hexPl);
                }
                // After a swap the list is reversed, so diagonals appear in the reverse of the
                // order built from the swapped curves.
                if (swap)
                {
                    hexPls.Reverse();
                }
                DA.SetDataList(3, hexPls);
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Icons.TriPaneling();
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.TriPanelingSrf_Guid()); }
        }
    }
}
