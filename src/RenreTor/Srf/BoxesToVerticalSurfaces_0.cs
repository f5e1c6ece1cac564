/*
 * Takes one brep and sorts its surfaces by the normal at each surface's parameter midpoint.
 * Surfaces that are not close to horizontal are output together with a closed corner outline and a
 * plane placed on the outline's first edge. Near-horizontal surfaces produce only outlines, which
 * are ordered by height, and the first of them is also output on its own.
 */
using System;
using System.Collections.Generic;

namespace RenreTor.Srf;
public class BoxesToVerticalSurfaces_0 : Grasshopper.Kernel.GH_Component, 촤.촏
{
    public ushort CategoryIndex => 0;

    public BoxesToVerticalSurfaces_0() : base(a.ar.쵱춉(), a.ar.쵱촼(), a.ar.쵱쵵(), a.ar.촤(), a.ar.촠쵎())
    {
    }

    protected override void RegisterInputParams(Grasshopper.Kernel.GH_Component.GH_InputParamManager pManager)
    {
        pManager.AddBrepParameter(a.ar.쵱쵮(), a.ar.쵱쵊(), a.ar.쵱쵮(), Grasshopper.Kernel.GH_ParamAccess.item);
    }

    protected override void RegisterOutputParams(Grasshopper.Kernel.GH_Component.GH_OutputParamManager pManager)
    {
        pManager.AddSurfaceParameter(a.ar.쵱촖(), a.ar.쵱촖(), a.ar.쵱촖(), Grasshopper.Kernel.GH_ParamAccess.list);
        pManager.AddRectangleParameter(a.ar.쵱쵌(), a.ar.쵱쵌(), a.ar.쵱쵌(), Grasshopper.Kernel.GH_ParamAccess.list);
        pManager.AddPlaneParameter(a.ar.쵱춋(), a.ar.쵱촒(), a.ar.쵱춋(), Grasshopper.Kernel.GH_ParamAccess.list);
        // Indices 2, 3 and 4 are the plane list, the second rectangle list and the single
        // rectangle in the order they were added, so each Locked line has to stay after its Add
        // call.
        pManager[2].Locked = true;
        pManager.AddRectangleParameter(a.ar.쵱춃(), a.ar.쵱춃(), a.ar.쵱춃(), Grasshopper.Kernel.GH_ParamAccess.list);
        pManager[3].Locked = true;
        pManager.AddRectangleParameter(a.ar.쵱쵬(), a.ar.쵱쵬(), a.ar.쵱쵬(), Grasshopper.Kernel.GH_ParamAccess.item);
        pManager[4].Locked = true;
    }

    protected override void SolveInstance(Grasshopper.Kernel.IGH_DataAccess DA)
    {
        Rhino.Geometry.Brep in1 = null;
        DA.GetData(0, ref in1);
        // With no input brep, the component returns before setting any output.
        if (in1 is null) return;
        List<Rhino.Geometry.Surface> out1 = new List<Rhino.Geometry.Surface>();
        List<Rhino.Geometry.Polyline> out2 = new List<Rhino.Geometry.Polyline>();
        List<Rhino.Geometry.Polyline> out3 = new List<Rhino.Geometry.Polyline>();
        List<Rhino.Geometry.Plane> out4 = new List<Rhino.Geometry.Plane>();
        // A face count other than six only adds a remark; every surface is still processed.
        if (in1.Surfaces.Count != 6) AddRuntimeMessage(Grasshopper.Kernel.GH_RuntimeMessageLevel.Remark, a.ar.쵱촽());
        foreach (Rhino.Geometry.Surface s in in1.Surfaces)
        {
            Rhino.Geometry.Interval domainU = s.Domain(0);
            Rhino.Geometry.Interval domainV = s.Domain(1);
            // The frame is taken at the middle of both domains, and its Z axis is the surface
            // normal there.
            s.FrameAt(domainU.ParameterAt(0.5), domainV.ParameterAt(0.5), out Rhino.Geometry.Plane frame);
            // A normal with |Z| below 0.999 is tilted more than about 2.6 degrees from vertical,
            // so the surface counts as a side. A wall with normal (1,0,0) gives 0 and is kept,
            // while a floor with normal (0,0,-1) gives 1 and goes to the else branch.
            if (Math.Abs(frame.ZAxis.Z) < 0.999)
            {
                out1.Add(s);
                // The five points are the four corners of the untrimmed domain, with the first
                // repeated to close the loop.
                Rhino.Geometry.Polyline poly = new Rhino.Geometry.Polyline(5);
                poly.Add(s.PointAt(domainU.T0, domainV.T0));
                poly.Add(s.PointAt(domainU.T1, domainV.T0));
                poly.Add(s.PointAt(domainU.T1, domainV.T1));
                poly.Add(s.PointAt(domainU.T0, domainV.T1));
                poly.Add(s.PointAt(domainU.T0, domainV.T0));
                Rhino.Geometry.Polyline p = poly;
                // The outline is passed by ref, so whatever 촤.쵯.촤 leaves in p is what both the
                // plane and the rectangle output use.
                촤.쵯.촤(ref p);
                // The origin is the midpoint of edge p0→p1, X follows that edge and Y follows
                // p1→p2. For example, p0=(0,0,0), p1=(4,0,0) and p2=(4,0,3) give origin (2,0,0), X
                // (1,0,0) and Y (0,0,1).
                out4.Add(new Rhino.Geometry.Plane(0.5 * (p[0] + p[1]), p[1] - p[0], p[2] - p[1]));
                out2.Add(p);
            }
            else
            {
                // Horizontal surfaces keep their raw outline, and neither the surface nor a plane
                // is output for them.
                Rhino.Geometry.Polyline poly = new Rhino.Geometry.Polyline(5);
                poly.Add(s.PointAt(domainU.T0, domainV.T0));
                poly.Add(s.PointAt(domainU.T1, domainV.T0));
                poly.Add(s.PointAt(domainU.T1, domainV.T1));
                poly.Add(s.PointAt(domainU.T0, domainV.T1));
                poly.Add(s.PointAt(domainU.T0, domainV.T0));
                out3.Add(poly);
            }
        }
        DA.SetDataList(0, out1);
        DA.SetDataList(1, out2);
        DA.SetDataList(2, out4);
        // Only the first two horizontal outlines are compared, using the Z of their first points.
        // For a box with first points at Z 3 and 0, the list is reversed so that the Z 0 outline
        // comes first and also goes to output 4. With fewer than two outlines, the list is passed
        // through and output 4 stays unset.
        if (out3.Count > 1)
        {
            if (out3[0].First.Z > out3[1].First.Z) out3.Reverse();
            DA.SetDataList(3, new List<Rhino.Geometry.Polyline>() { out3[0], out3[1] });
            DA.SetData(4, out3[0]);
        }
        else DA.SetDataList(3, out3);
    }

    protected override System.Drawing.Bitmap Icon => 촤.쵣.쵓();

    public override Guid ComponentGuid => new Guid(a.ar.쵱촦());
}
