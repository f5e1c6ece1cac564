/*
 * Builds a Cage from one of three inputs: a box, exactly eight points, or a plane with a corner
 * point. Each branch whose input is valid writes output 0. The edges field holds the lines of the
 * box and point cages for preview. BeforeSolveInstance clears it, SolveInstance fills it through
 * AddCageEdges, and DrawViewportWires draws it. The plane branch adds no edges, so a cage built
 * only from a plane and corner shows no wires.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using RenreTor.Core;
using System.Drawing;
using System.Linq;
using RenreTor.Localization;

namespace RenreTor
{
    /*CAGE COMPONENT*/
    public class Cage_Component : GH_Component, ICategoryIndexed
    {
    /// <summary>
    /// Edges from every box and point cage built in the current solution; it can hold more than
    /// twelve lines when both inputs are given.
    /// </summary>
    private List<Line> edges = new List<Line>();

    public ushort CategoryIndex { get { return 0; } }

    public Cage_Component() : base(Strings.CageLabel(), Strings.CageDescription(), Strings.CageDescription(), Strings.Category(), Strings.TransformLabel()) { }

    public override void AddedToDocument(GH_Document document)
    {
        d_bug.d_switch();
        if (d_debug.on)
            AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, Strings.DebugMessage());
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)    
    {
        pManager.AddBoxParameter(Strings.BoxLabel(), Strings.BoxLabel(), Strings.BoxDescription(), GH_ParamAccess.item);
        pManager[0].Optional = true;

        pManager.AddPointParameter(Strings.PointsLabel(), Strings.PointsLabel(), Strings.PointsDescription(), GH_ParamAccess.list);
        pManager[1].Optional = true;

        pManager.AddPlaneParameter(Strings.PlaneName(), Strings.PlaneNickname(), Strings.PlaneDescription(), GH_ParamAccess.item);
        pManager[2].Optional = true;

        pManager.AddPlaneParameter(Strings.CornerName(), Strings.CornerNickname(), Strings.CornerDescription(), GH_ParamAccess.item);
        pManager[3].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter(Strings.CageLabel(), Strings.CageLabel(), Strings.CageOutputDescription(), GH_ParamAccess.item);
    }

    protected override void BeforeSolveInstance()
    {
        base.BeforeSolveInstance();
        // Without clearing, wires from earlier solutions would keep being drawn.
        edges.Clear();
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        Message = Strings.StatusMessage();

        /*Cage 1*/
        Box box = Box.Empty; 
        // Box.Empty is only the default; a missing or invalid box skips this branch.
        if (DA.GetData(0, ref box) && box.IsValid) {
            Message = Strings.BoxCageMessage();
            Cage cage_2 = new Cage(box);
            AddCageEdges(box.GetCorners());
            DA.SetData(0, cage_2);
        }

        /*Cage 2*/
        List<Point3d> cage_points = new List<Point3d>();
        // Any count other than exactly eight points is ignored and adds no edges.
        if (DA.GetDataList(1, cage_points) && cage_points.Count == 8) {
            Message = Strings.PointsCageMessage();
            Cage cage_3 = new Cage(cage_points);
            AddCageEdges(cage_points);
            DA.SetData(0, cage_3);
        }
 
        /* Cage 3 */
        Plane plane = Plane.Unset;
        Point3d point3D3 = Point3d.Unset;
        // Both plane and corner are needed; the box spans from the plane origin to the corner in
        // that plane's coordinates.
        if (DA.GetData(2, ref plane) && DA.GetData(3, ref point3D3))
        {
            Box cage3_faces = new Box(plane, new Point3d[]
            {
                plane.Origin,
                point3D3
            });
            // Only a valid box becomes a cage; otherwise the output is left as the earlier
            // branches set it.
            if (cage3_faces.IsValid)
            {
                Message = Strings.PlaneCageMessage();

                Cage cage_4 = new Cage(cage3_faces);
                DA.SetData(0, cage_4);
            }
        }
    }

    /// <summary>
    /// Expects at least eight points ordered as one face 0–3 going round, the opposite face 4–7,
    /// with each point i joined to i + 4, as Box.GetCorners returns them. Edges 0, 1 and 4 all
    /// start at point 0, which the preview uses as the cage's axes.
    /// </summary>
    private void AddCageEdges(IEnumerable<Point3d> points)
    {
        edges.Add(new Line(points.ElementAt(0), points.ElementAt(1)));
        edges.Add(new Line(points.ElementAt(0), points.ElementAt(3)));
        edges.Add(new Line(points.ElementAt(1), points.ElementAt(2)));
        edges.Add(new Line(points.ElementAt(2), points.ElementAt(3)));
        edges.Add(new Line(points.ElementAt(0), points.ElementAt(4)));
        edges.Add(new Line(points.ElementAt(3), points.ElementAt(7)));
        edges.Add(new Line(points.ElementAt(1), points.ElementAt(5)));
        edges.Add(new Line(points.ElementAt(2), points.ElementAt(6)));
        edges.Add(new Line(points.ElementAt(4), points.ElementAt(5)));
        edges.Add(new Line(points.ElementAt(4), points.ElementAt(7)));
        edges.Add(new Line(points.ElementAt(6), points.ElementAt(5)));
        edges.Add(new Line(points.ElementAt(6), points.ElementAt(7)));
    }

        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            // Nothing is drawn when no cage was built or the component is locked.
            if (edges.Count > 0 && !Locked)
            {
            // Arrows only for the first cage's three edges from corner 0 (to points 1, 3 and 4),
            // red, green and blue like X, Y and Z.
            args.Display.DrawArrow(edges[0], Color.Red, 45, 0);
            args.Display.DrawArrow(edges[1], Color.Green, 45, 0);
            args.Display.DrawArrow(edges[4], Color.Blue, 45, 0);
            // All stored edges are drawn again in gray, including those under the arrows.
            args.Display.DrawLines(edges, Color.DarkGray, 5);
            }
        }

protected override System.Drawing.Bitmap Icon {

get {
                return Icons.Cage();
        }
    }

        public override Guid ComponentGuid
        {
            get { return new Guid(Strings.Cage_Guid()); }
        }
}
}
