/*
 * Draws axis lines and arrowheads for every valid plane in an input tree and has no outputs.
 * SolveInstance rebuilds a set of cached lists and a clipping box, and DrawViewportWires reads
 * them on each redraw, so these fields are the only link between solving and drawing. Each branch
 * gets its own arrowhead colour, while X, Y and Z lines are always red, green and blue.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
  public class PreviewPlane : GH_Component, global::쾵.쾴
  {
    public ushort CategoryIndex
    {
      get { return 9; }
    }
    public PreviewPlane()
      : base(a.aq.쿿쿁(), a.aq.쿿퀐(), a.aq.쿿쿁(), a.aq.쾵(), a.aq.쿡퀇())
    {
    }
    public override void AddedToDocument(GH_Document document)
    {
      global::쾵.쾳.쾽();

      if (global::쾵.쿉.yb)
      {
        AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, a.aq.쿡쿢());
      }
    }
    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddPlaneParameter(a.aq.쿡퀇(), a.aq.쿡퀇(), a.aq.쿡퀇(), GH_ParamAccess.tree);
      pManager.AddNumberParameter(a.aq.쿿쿘(), a.aq.쿿쿘(), a.aq.쿿쿘(), GH_ParamAccess.item, 10);

      pManager[0].Optional = true;
    }
    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      // The caches are emptied before any early return, so a failed read leaves no axes to draw
      // from the previous solve.
      arrowLines.Clear();
      yArrowLines.Clear();
      zArrowLines.Clear();
      drawColours.Clear();
      drawVectorLocations.Clear();
      drawVectorVectors.Clear();

      GH_Structure<GH_Plane> inDataTree;
      if (!DA.GetDataTree(0, out inDataTree))
        return;

      if (!DA.GetData(1, ref baseLength))
        return;

      // There is one colour per branch path, indexed by branch position i below.
      List<Color> colors = global::쾵.쿊.쾵(inDataTree.PathCount);

      // The arrowhead size follows the axis length: a length of 10 gives 4, matching the field
      // defaults.
      arrowHeadLength = baseLength * 0.4;
      for (int i = 0; i < inDataTree.PathCount; i++)
      {
        Color drawColor = colors[i];
        foreach (GH_Plane thisPlane in inDataTree.get_Branch(i))
        {
          // Null or invalid planes add nothing, so they shift no indices in the lists.
          if (thisPlane != null && thisPlane.IsValid)
          {
            Point3d origin = thisPlane.Value.Origin;
            Line xLine = new Line(origin, origin + thisPlane.Value.XAxis * baseLength);
            Line yLine = new Line(origin, origin + thisPlane.Value.YAxis * baseLength);
            Line zLine = new Line(origin, origin + thisPlane.Value.ZAxis * baseLength);
            arrowLines.Add(xLine);
            yArrowLines.Add(yLine);
            zArrowLines.Add(zLine);

            // Each plane adds three entries, in X, Y, Z order, to the colour, location and vector
            // lists together, which keeps them parallel for the drawing loops.
            drawColours.Add(drawColor);
            // The arrowhead point sits one head length past the end of the axis line along that
            // axis; the direction passed with it is the whole line, as long as the axis length.
            drawVectorLocations.Add(xLine.To + thisPlane.Value.XAxis * arrowHeadLength);
            drawVectorVectors.Add(xLine.Direction);

            drawColours.Add(drawColor);
            drawVectorLocations.Add(yLine.To + thisPlane.Value.YAxis * arrowHeadLength);
            drawVectorVectors.Add(yLine.Direction);

            drawColours.Add(drawColor);
            drawVectorLocations.Add(zLine.To + thisPlane.Value.ZAxis * arrowHeadLength);
            drawVectorVectors.Add(zLine.Direction);
          }
        }
      }
      // The clipping box is built from the arrowhead points only.
      locationLineBox = new BoundingBox(drawVectorLocations);
    }

    public override BoundingBox ClippingBox
    {
      get
      {
        return locationLineBox;
      }
    }
    public override void DrawViewportWires(IGH_PreviewArgs args)
    {
      if (this.Locked || this.Hidden)
        return;
      if (drawColours.Count == 0)
        return;

      // The lines use fixed translucent colours. Branch colours apply only to arrowheads, which
      // switch to the selection colour while the component is selected.
      args.Display.DrawLines(arrowLines, Color.FromArgb(160, Color.Red), drawThickness);
      args.Display.DrawLines(yArrowLines, Color.FromArgb(160, Color.Green), drawThickness);
      args.Display.DrawLines(zArrowLines, Color.FromArgb(160, Color.Blue), drawThickness);

      if (Attributes.Selected)
      {
        for (int i = 0; i < drawColours.Count; i++)
          args.Display.DrawArrowHead(drawVectorLocations[i], drawVectorVectors[i], GH_Document.DefaultSelectedPreviewColour, 0, arrowHeadLength);
      }
      else
      {
        for (int i = 0; i < drawColours.Count; i++)
          args.Display.DrawArrowHead(drawVectorLocations[i], drawVectorVectors[i], drawColours[i], 0, arrowHeadLength);
      }
    }

    protected override System.Drawing.Bitmap Icon
    {
      get { return global::쾵.퀓.쾞(); }
    }

    public override Guid ComponentGuid
    {
      get { return new Guid(a.aq.쿿쿑()); }
    }

    /// <summary>
    /// These hold the X-axis segments, while the Y and Z segments live in the next two lists, so
    /// each axis is drawn in one call with its own colour.
    /// </summary>
    List<Line> arrowLines = new List<Line>();
    List<Line> yArrowLines = new List<Line>();
    List<Line> zArrowLines = new List<Line>();
    List<Color> drawColours = new List<Color>();
    List<Point3d> drawVectorLocations = new List<Point3d>();
    List<Vector3d> drawVectorVectors = new List<Vector3d>();
    double arrowHeadLength = 4;

    double baseLength = 10;
    int drawThickness = 2;
    BoundingBox locationLineBox = BoundingBox.Empty;
  }
}
