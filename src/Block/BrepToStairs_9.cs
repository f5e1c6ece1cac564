/*
 * Cuts a solid into horizontal slices and rebuilds each slice as a flat-topped block, giving a
 * stepped version of the shape. SolveInstance divides the bounding-box height into equal levels
 * and splits the brep at the level planes. It then flattens each piece onto a horizontal plane at
 * the piece's own top and extrudes every face of that flat piece downward. The boolean input sets
 * how far each block reaches: only the height of its own slice, or all the way to the bottom of
 * the original brep.
 */
using RenreTor;
using RenreTor.Helper.GH;

using Grasshopper.Kernel;

using Rhino.Geometry;

using System;
using System.Collections.Generic;
using System.Linq;

namespace RenreTor.Archi
{
    public class BrepToStairs_9 :Component_ClickIcon, V
    {
        public ushort CategoryIndex => 9;
        public BrepToStairs_9()
          : base("BrepToStairs", Texts.Output_Brep,
              ARGB2.CurveDeleteL(), ARGB2.OOO, ARGB2.ArchitectureXZ())
        { }

        public override void AddedToDocument(GH_Document document)
        {
            Langauge.Add();
            if (InstalledPlugIns.Not) AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.PlugInRequestMessage());
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter(Texts.Input_Brep, Texts.Input_Brep_NN, Texts.Input_Brep_Description, GH_ParamAccess.item);
            // Target spacing between levels; the spacing actually used is recomputed below so that
            // the levels divide the full height evenly.
            pManager.AddNumberParameter(Texts.Input_Multiple, Texts.Input_Scale_NN, Texts.Input_Scale_Description, GH_ParamAccess.item, 0);
            pManager.AddBooleanParameter(Texts.Input_Boundary, Texts.Input_Boundary, Texts.Input_Boundary_NN, GH_ParamAccess.item, true);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter(Texts.Output_Brep, Texts.Output_Brep, Texts.Output_Brep, GH_ParamAccess.list);
        }

        /// <inheritdoc/>
        public override void Extract(float paramHeight, float componentWidth, GH_Document document)
        {
            float y, x;
            // Passes the boundary input and an offset of half the component width to the left to
            // Generation.MakeAsCommand; the x and y values it returns are not used here.
            Generation.MakeAsCommand(document, Params.Input[2], -componentWidth * 0.5f, 0, out x, out y, Texts.Input_Boundary_Command, false);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep current_brep = null;
            double space = 0;
            bool Bbox = false;

            // A missing, null or invalid brep stops the solve with an error, so the outputs stay
            // empty.
            if (!DA.GetData(0, ref current_brep) || (current_brep is null || !current_brep.IsValid))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Messages.InvalidBrepMessage());
                return;
            }

            DA.GetData(1, ref space);
            DA.GetData(2, ref Bbox);

            BoundingBox current = current_brep.GetBoundingBox(true);
            // Number of levels, rounded down: a height of 10 with a spacing of 3 gives 10 / 3 =
            // 3.33, so 3 levels.
            int zTimes = (int)Math.Floor(current.Diagonal.Z / space);
            // With fewer than two levels there would be no cutting plane between bottom and top,
            // so only a remark is reported.
            if (zTimes < 2)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, Messages.InsufficientResultsMessage());
                return;
            }

            Point3d zPt = current.Min;
            // Even spacing that fills the whole height: 10 / 3 ≈ 3.33 in the example, not the
            // requested 3.
            double ySpace = current.Diagonal.Z / zTimes;

            List<Plane> planes = new List<Plane>();
            // Creates zTimes - 1 cutting planes, each a copy of World XY raised one more step; in
            // the example they sit at min Z + 3.33 and min Z + 6.67.
            for (int q = 0; q < zTimes - 1; q++)
            {
                Plane temp = Plane.WorldXY;
                zPt.Z = zPt.Z + ySpace;
                temp.OriginZ = zPt.Z;
                planes.Add(temp);
            }
            // Null entries among the split pieces are skipped below.
            List<Brep> breps = ModifyBrep.SplitBrep2(planes, current_brep);
            List<Brep> array = new List<Brep>();

            foreach (Brep brep in breps)
            {
                if (brep != null)
                {
                    BoundingBox box = brep.GetBoundingBox(true);
                    Vector3d move_vector;
                    // If the boundary input is true, each block is only as tall as its own slice.
                    // Otherwise it runs from the slice top down to the original bottom, so a piece
                    // whose top is 6.67 above a base at 0 drops 6.67.
                    if (Bbox)
                        move_vector = new Vector3d(0, 0, box.Diagonal.Z);
                    else
                        move_vector = new Vector3d(0, 0, box.Max.Z - current.Min.Z);
                    Plane p3 = new Plane(box.Max, Vector3d.ZAxis);
                    // Projecting onto the horizontal plane through the piece's highest corner
                    // flattens the piece at its top level, so the downward extrusion starts there.
                    Transform transform = Transform.PlanarProjection(p3);

                    brep.Transform(transform);
                    if (brep.IsValid)
                    {
                        foreach (BrepFace face in brep.Faces)
                        {
                            // Each face is extruded straight down along the move vector with caps;
                            // a face that fails to extrude is skipped.
                            Brep temp = face.CreateExtrusion(new LineCurve(Point3d.Origin, Point3d.Origin - move_vector), true);
                            if (temp == null)
                                continue;
                            // Joins coplanar faces within a 0.001 tolerance, so each step block
                            // keeps fewer faces.
                            temp.MergeCoplanarFaces(0.001);
                            array.Add(temp);
                        }
                    }
                }
            }

            DA.SetDataList(0, array);
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Images.Stairs;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid(GUID.StairsFromBrep);
    }
}
