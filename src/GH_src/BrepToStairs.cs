/*
 * Turns a Brep into stepped solids. It cuts the Brep with horizontal planes spaced evenly over its
 * height, flattens each piece onto its own top, and extrudes that flat face downward. The flip
 * input chooses the extrusion depth: each piece's own thickness, or down to the bottom of the
 * whole shape. A button is attached to the flip input.
 */
using RenreTor.Midi;
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using WRDevHelpers;
using WRDevHelpers.HelpText;
using TalvaRel.norsaDex;

// r: Grasshopper

namespace TalvaRel
{
    //Component to convert Breps shape to an extruded Brep stairs form.

    public class BrepToStairs : Component_ClickIcon, ICategoryIndexed
    {
        public ushort CategoryIndex => 9;
        public BrepToStairs() : base(CONST_GH.N_BREPTOSTAIRS, CONST_GH.SC_BREP,
            CONST_GH.B_BREP_STAIR, CONST_GH.CLASS_GEOMETRY_GH, CONST_GH.ICON_RESHEULPT) { }

        public override void AddedToDocument(GH_Document document)
        {
            Login.RunLoginCheck();
            if (UserData.problemWithUserDataFile) AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, SystemText.USERDATAFILEISNULL);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBrepParameter(CONST_GH.B_BREP, CONST_GH.N_BREP, CONST_GH.HELPSTRING_BREP_TO_STAIR_BREP, GH_ParamAccess.item);
            // Target riser height; the actual step is recomputed below so the steps divide the
            // total height evenly.
            pManager.AddNumberParameter(CONST_GH.N_HEIGHT, CONST_GH.S_HEIGHT, CONST_GH.HELPSTRING_STAIRHEIGHT, GH_ParamAccess.item, 0); //input stair height. 
            pManager.AddBooleanParameter(CONST_GH.N_FLIP, CONST_GH.N_FLIP, CONST_GH.HELPSTRING_STAIRFLIP, GH_ParamAccess.item, false); //input stair flip. 
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter(CONST_GH.SC_BREP, CONST_GH.SC_BREP, CONST_GH.SC_BREP, GH_ParamAccess.list);
        }

        public override void Extract(float paramHeight, float componentWidth, GH_Document document)
        {
            // Places a button on the flip input; the returned sizes are not used.
            Settings.ExtractButton(document, Params.Input[2], -componentWidth * 0.5f, 0, out float widthForParam, out float heightForParam, CONST_GH.N_FLIPBUTTON, false);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep shape = null;
            double height = 0;
            bool flip = false;

            DA.GetData(0, ref shape);
            DA.GetData(1, ref height);
            DA.GetData(2, ref flip);

            BoundingBox bb = shape.GetBoundingBox(true);

            // Floors the box height over the requested height. A 3.2-tall box with height 0.5
            // gives floor(6.4) = 6 steps.
            int numberSteps = (int)Math.Floor(bb.Diagonal.Z / height); // Calculate the number of steps.
            // With fewer than two steps, the solve returns without setting any output.
            if (numberSteps < 2) return;

            Point3d corner = bb.Min;
            // Spreads the height evenly over the step count: 3.2 / 6 ≈ 0.533, slightly more than
            // the 0.5 requested.
            double stepLength = bb.Diagonal.Z / numberSteps; // Calculate dimensions
            List<Plane> listPlanes = new List<Plane> { };

            // Plane k sits at Min.Z + k × stepLength for k = 1…numberSteps, so the last plane lies
            // at the top of the box.
            for (int i = 0; i < numberSteps; i++) // Iteratively add to our list of planes
            {
                // Starts from WorldXY each time, so the cuts stay horizontal whatever the Brep's
                // orientation.
                Plane pl = Plane.WorldXY;
                corner.Z += stepLength; // Move z axis forward by one step length
                pl.OriginZ = corner.Z;
                listPlanes.Add(pl);
            }
            var stepsBreps = torbeRa.Modify.CutBrep(listPlanes, shape);
            listPlanes.Clear();

            for (int i = 0; i < stepsBreps.Count; i++) // Flatten and extrude each step
            {
                Brep currentbrep = stepsBreps[i];
                // Null pieces are skipped and left as null in the output list.
                if (currentbrep == null) continue;

                BoundingBox bbStep = currentbrep.GetBoundingBox(true);
                Vector3d direction;

                // Example: for a piece spanning z 1.0 to 1.5 on a shape whose bottom is at 0, flip
                // gives depth 0.5, otherwise 1.5.
                if (flip) direction = new Vector3d(0, 0, bbStep.Diagonal.Z); //cut down
                else direction = new Vector3d(0, 0, bbStep.Max.Z - bb.Min.Z);//cut up

                // A horizontal plane through the piece's highest corner, so projection flattens
                // the piece onto its top level.
                Plane bottomPlane = new Plane(bbStep.Max, Vector3d.ZAxis);
                Transform trans = Transform.PlanarProjection(bottomPlane);
                currentbrep.Transform(trans);

                // A piece that fails validity after flattening is kept in the list in its
                // flattened form, unextruded.
                if (currentbrep.IsValid)
                {
                    // Merging coplanar faces aims to leave a single face, because only Faces[0] is
                    // extruded and any other faces are discarded.
                    currentbrep.MergeCoplanarFaces(0.001);
                    // The path runs from the origin to minus direction, so the extrusion goes
                    // down. The true argument caps the ends.
                    currentbrep = currentbrep.Faces[0].CreateExtrusion( //extrude.
                        new Line(Point3d.Origin,
                            Point3d.Origin - direction).ToNurbsCurve(), //path down to BB bottom.
                            true);
                    stepsBreps[i] = currentbrep;
                }
            }

            DA.SetDataList(0, stepsBreps);
        }

        // for using with phicons
        protected override Bitmap Icon => UserDataOptionParser.GetBrepToStairsBitmap();
        public override Guid ComponentGuid => new Guid(CONST_GH.GUID_BREP_TO_STAIRS);
    }
}
