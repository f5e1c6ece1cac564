/*
 * Grasshopper components for rectangles, meshes, blocks and previews. FaceToScreen gathers the
 * reference IDs of geometry from GH_GeometryGetter into the shared AutoFace.ScreenData store, and
 * clears that store when switched off. TwoRecMesh and RecDiamondSubdivide build meshes: from two
 * polylines, or from a grid sampled on a surface or a rectangle and split into diamond and
 * triangle faces. RecSubDivideSide cuts a rectangle into strips. ShowCurveDirection and
 * TransformBlock keep per-instance lists that SolveInstance fills and DrawViewportWires reads.
 * TransformBlock's list is also cleared in BeforeSolveInstance and counted in AfterSolveInstance.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Getters;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;

namespace TalvaRel
{
    /// <summary>
    /// A Grasshopper component that sends referenced geometry to the screen display data.
    /// </summary>
    public class FaceToScreen : GH_Component, GH_DevelopingComponent
    {
        /// <summary>
        /// Constant index that this component reports; each component in this document returns its
        /// own fixed number here.
        /// </summary>
        public ushort CategoryIndex
        {
            get{ return 1; }
        }
        /// <summary>
        /// The name and the nickname both come from the same resource string, Get0001.
        /// </summary>
        public FaceToScreen()
          : base(ResString.Get0001(), ResString.Get0001(), ResString.Get0003(), Utility.GH_Finder.MiscCategory, Utility.GH_Finder.SubDisplay)
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Input 0 is the on/off toggle and defaults to false; false clears the shared screen
            // data instead of filling it.
            pManager.AddBooleanParameter(ResString.Get0004(), ResString.Get0005(), ResString.Get0006(), GH_ParamAccess.item, false);
            // Input 1 is the line width, default 0.3; it is scaled by 1000 before it is stored.
            pManager.AddNumberParameter(ResString.Get0007(), ResString.Get0008(), ResString.Get0009(), GH_ParamAccess.item, 0.3);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Sets the default status first; every path below overwrites it with its own status.
            Message = ResString.Get0011();

            // If GetData yields nothing, run keeps true and the collection branch runs.
            bool run = true;
            DA.GetData(0, ref run);

            if (run)
            {
                double width = 0.3;
                DA.GetData(1, ref width);

                width *= 1000;

                // Geometry comes from GH_GeometryGetter, not from an input parameter. With none,
                // the method returns before ScreenData is initialised or changed, so the previous
                // contents stay in place.
                List<IGH_GeometricGoo> geo = GH_GeometryGetter.GetGeometries();
                if (geo == null || geo.Count == 0)
                {
                    Message = ResString.Get0012();
                    return;
                }

                // Called before ScreenData is written in this branch; the width and the IDs are
                // only set after this call.
                AutoFace.InitScreenData();
                AutoFace.ScreenData.LineWidth = (long)width;

                int refCount = 0;

                for (int i = 0; i < geo.Count; i++)
                {
                    var item = geo[i];
                    // Only referenced geometry carries a ReferenceID. Other items are skipped and
                    // are not counted in the status.
                    if (item.IsReferencedGeometry)
                    {
                        AutoFace.ScreenData.Add(item.ReferenceID);
                        refCount++;
                    }
                }

                // The status reports how many reference IDs were added, not how many geometries
                // were found.
                Message = String.Format(ResString.Get0013(), refCount);
            }
            else
            {
                // The null check is needed because this branch never calls InitScreenData, so
                // ScreenData may not exist yet.
                if (AutoFace.ScreenData !=null) AutoFace.ScreenData.Clear();
                Message = ResString.Get0014();
            }
        }


        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.FaceToScreen_;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // The GUID is parsed from a resource string on each access, so that string must stay
            // fixed for saved documents to find this component.
            get { return new Guid(ResString.Get0015()); }
        }
    }

    /// <summary>
    /// Builds a mesh from two curves by converting each one to a polyline and passing the pair to
    /// Module.MeshTool.MakeMesh.
    /// </summary>
    public class TwoRecMesh : GH_Component, GH_DevelopingComponent
    {
        public ushort CategoryIndex
        {
            get { return 8; }
        }

        public TwoRecMesh()
          : base(Text.DevAddRecFrom2Curves0001, Text.DevAddRecFrom2Curves0002, Text.DevAddRecFrom2Curves0003, Utility.GH_Finder.MiscCategory, Utility.GH_Finder.SubSurface)
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Text.DevAddRecFrom2CurvesInputParams0001,
                                       Text.DevAddRecFrom2CurvesInputParams0002,
                                       Text.DevAddRecFrom2CurvesInputParams0003,
                                       GH_ParamAccess.item);
            pManager.AddCurveParameter(Text.DevAddRecFrom2CurvesInputParams0004,
                                       Text.DevAddRecFrom2CurvesInputParams0005,
                                       Text.DevAddRecFrom2CurvesInputParams0006,
                                       GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // The output's name, nickname and description all reuse the SubSurface string.
            pManager.AddMeshParameter(Utility.GH_Finder.SubSurface, Utility.GH_Finder.SubSurface, Utility.GH_Finder.SubSurface,
                                      GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Curve pre_mesh = null;
            Rhino.Geometry.Curve now_mesh = null;
            // Both curves must be supplied; if either is missing the method ends with no output
            // and no message.
            if (DA.GetData(0, ref pre_mesh) && DA.GetData(1, ref now_mesh))
            {
                Rhino.Geometry.Polyline pre2 = Module.PolyTool.ConvertCurveToPolyline(pre_mesh);
                Rhino.Geometry.Polyline now2 = Module.PolyTool.ConvertCurveToPolyline(now_mesh);

                // Either conversion may return null. Both polylines must exist and have equal
                // point counts; otherwise the component shows an error and sets no output.
                if (pre2 !=null && now2 != null && pre2.Count == now2.Count)
                {
                    DA.SetData(0, Module.MeshTool.MakeMesh(pre2, now2));
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Text.DevAddRecFrom2CurvesRuntimeMessages0001);
                }
            }
        }


        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Dev_AddRecFrom2Curves;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(Text.DevAddRecFrom2Curves0004); }
        }
    }

    /// <summary>
    /// Samples an (UAmount+1) by (VAmount+1) point grid on a surface or a rectangle curve. It joins
    /// the points whose column and row sum is odd into diamond faces, closes the borders with
    /// triangles, and outputs the mesh, the diamond outlines and those odd-sum points.
    /// </summary>
    public class RecDiamondSubdivide : GH_Component, GH_DevelopingComponent
    {
        public ushort CategoryIndex
        {
            get { return 6; }
        }

        public RecDiamondSubdivide()
          : base(Text.Dev_DiamondSubdivideName, Text.Dev_DiamondSubdivideNickName, Text.Dev_DiamondSubdivideDescription, Utility.GH_Finder.MiscCategory, Utility.GH_Finder.SubRectangle)
        {
        }

        /// <summary>
        /// Runs the shared document initialisation when the component is placed. In trial mode it
        /// adds a Blank-level runtime note.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            Other.ScriptDocument.DocInitial();

            if (Surface.FaceMake.TrialVersion)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ResString.Get0019());
            }
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Input 0 is generic because the solve accepts either a surface or a rectangle curve.
            pManager.AddGenericParameter(
                Text.Dev_SurfaceDiamonSubdivide1,
                Text.Dev_SurfaceDiamonSubdivide1,
                Text.Dev_SurfaceDiamonSubdivide2,
                GH_ParamAccess.item);

            // The U and V counts share the same name and both default to 2.
            pManager.AddIntegerParameter(
                Text.Dev_SubDivideTimes,
                Text.Dev_TimesALongWidth,
                Text.Dev_TimesALongWidth2,
                GH_ParamAccess.item, 2);

            pManager.AddIntegerParameter(
                Text.Dev_SubDivideTimes,
                Text.Dev_TimesALongHigh,
                Text.Dev_TimesALongHigh2,
                GH_ParamAccess.item, 2);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddMeshParameter(Text.Dev_ResultMesh, Text.Dev_ResultMesh, Text.Dev_ResultMesh2,
                GH_ParamAccess.item);
            pManager.AddCurveParameter(Text.Dev_StructLine,
                Text.Dev_StructureLine, Text.Dev_StructureLine2, GH_ParamAccess.list);

            pManager.AddPointParameter(Text.EditableAttractPoint, Text.EditableAttractPoint,
                Text.Dev_AttractPoint, GH_ParamAccess.list);
            // Output 2 is the point list built from the odd-sum grid points.
            pManager[2].Locked = true;
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo pre_Go = null;
            DA.GetData(0, ref pre_Go);
            // With no geometry the solve stops and leaves all outputs empty.
            if (pre_Go == null) return;

            int UAmount = 0, VAmount = 0;
            DA.GetData(1, ref UAmount);
            DA.GetData(2, ref VAmount);
            // Only a zero count is rejected here. The surface branch has no further range check,
            // while the curve branch also needs both counts to be at least 2.
            if (UAmount * VAmount == 0) return;

            Rhino.Geometry.Curve pre_Curve = null;
            Rhino.Geometry.Surface pre_Surface = null;

            List<Rhino.Geometry.Point3d> H_DiaPoint = new List<Rhino.Geometry.Point3d>();
            List<Rhino.Geometry.Polyline> H_DiaLine;

            Rhino.Geometry.Mesh newRecMesh = new Rhino.Geometry.Mesh();

            List<Rhino.Geometry.Point3d> allPoints = new List<Rhino.Geometry.Point3d>();//サブディビジョンステップ前の点

            // The surface route is tried first. Setting both domains to 0..1 lets u/UAmount and
            // v/VAmount be used directly as surface parameters.
            if (GH_Convert.ToSurface_Primary(pre_Go, ref pre_Surface))
            {
                pre_Surface.SetDomain(0,new Rhino.Geometry.Interval(0, 1));
                pre_Surface.SetDomain(1, new Rhino.Geometry.Interval(0, 1));

                // v is the outer loop, so the point at column u and row v gets vertex index u +
                // v*(UAmount+1). With UAmount=2 and VAmount=2 there are 9 vertices, and (u=1, v=2)
                // is index 7.
                for (int v = 0; v <= (VAmount); v++)
                    for (int u = 0; u <= (UAmount); u++)
                    {
                        Rhino.Geometry.Point3d H_parameterPt = pre_Surface.PointAt(u * 1.0 / UAmount, v * 1.0 / VAmount);

                        newRecMesh.Vertices.Add(H_parameterPt);

                        allPoints.Add(H_parameterPt);

                        // Keeps points whose u+v is odd. In the 2x2 case these are indices 1, 3, 5
                        // and 7, which are the diamond corners.
                        if ((u % 2 == 0 && v % 2 == 1) || (u % 2 == 1 && v % 2 == 0))
                        {
                            H_DiaPoint.Add(H_parameterPt);

                        }
                    }
            }
            else if (GH_Convert.ToCurve_Secondary(pre_Go, ref pre_Curve))
            {
                // The rectangle route fills the grid in the same row-major order as the surface
                // route, so the face indexing below works for both.
                Rhino.Geometry.Polyline pre_Polyline = Module.PolyTool.ConvertCurveToRectangle(pre_Curve);
                if (pre_Polyline == null || UAmount < 2 || VAmount < 2)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Text.Dev_RecCurveRuntimeMessages0001);
                    return;
                }

                for (int v = 0; v <= (VAmount); v++)
                    for (int u = 0; u <= (UAmount); u++)
                    {
                        Rhino.Geometry.Point3d H_parameterPt = Module.RecTool.getPoint(pre_Polyline, u * 1.0 / UAmount, v * 1.0 / VAmount);

                        newRecMesh.Vertices.Add(H_parameterPt);
                        allPoints.Add(H_parameterPt);

                        if ((u % 2 == 0 && v % 2 == 1) || (u % 2 == 1 && v % 2 == 0))
                        {
                            H_DiaPoint.Add(H_parameterPt);
                        }
                    }
            }
            else
            {
                // Input that converts to neither a surface nor a curve is rejected with an error.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Text.DevAddRecFrom2CurvesRuntimeMessages0002);
                return;
            }

            //new faces
            H_DiaLine = new List<Rhino.Geometry.Polyline>();
            // Row stride of the grid; the vertex at column c and row r is c +
            // r*pointAmountOnWidth.
            int pointAmountOnWidth = (UAmount + 1);
            for (int r = 0; r <= (VAmount); r++)
                for (int c = 0; c < UAmount; c++)
                {
                    // An odd c+r marks the left corner of a diamond. Index1 is (c+1, r-1), Index2
                    // is (c+2, r) and Index3 is (c+1, r+1); a corner outside the grid becomes -1
                    // and lowers existCount.
                    if ((c % 2 == 0 && r % 2 == 1) || (c % 2 == 1 && r % 2 == 0))
                    {
                        int Index0 = c + r * pointAmountOnWidth;

                        int Index2, Index3, Index1;
                        int existCount = 4;

                        // Worked 2x2 case, stride 3. At r=1, c=0, Index0 is 3, Index1 is 1, Index2
                        // is 5 and Index3 is 7, so existCount stays 4. At r=0, c=1, only Index3=5
                        // exists, so existCount is 2 and no face is made.
                        if (r + 1 > VAmount)
                        {
                            Index3 = -1;
                            existCount--;
                        }
                        else
                            Index3 = c + 1 + (r + 1) * pointAmountOnWidth;

                        if (r - 1 < 0)
                        {
                            Index1 = -1;
                            existCount--;
                        }
                        else
                            Index1 = c + 1 + (r - 1) * pointAmountOnWidth;

                        if (c + 2 > UAmount)
                        {
                            Index2 = -1;
                            existCount--;
                        }
                        else
                            Index2 = c + 2 + r * pointAmountOnWidth;

                        // Only full diamonds get a closed five-point outline polyline. Triangles
                        // from clipped diamonds add a face but no outline.
                        if (existCount == 4)
                        {
                            newRecMesh.Faces.AddFace(Index0, Index1, Index2, Index3);

                            H_DiaLine.Add(new Rhino.Geometry.Polyline(
                                new Rhino.Geometry.Point3d[] {
                                    allPoints[Index0],
                                    allPoints[Index1],
                                    allPoints[Index2],
                                    allPoints[Index3],
                                    allPoints[Index0]
                                })
                            );
                        }
                        else if (existCount == 3)
                        {
                            // Drops whichever corner is -1 and keeps Index0 first. The final else
                            // covers the case where only Index3 is missing.
                            if (Index1 < 0)

                                newRecMesh.Faces.AddFace(Index0, Index2, Index3);
                            else if (Index2 < 0)

                                newRecMesh.Faces.AddFace(Index0, Index1, Index3);
                            else
                                newRecMesh.Faces.AddFace(Index0, Index1, Index2);
                        }

                    }
                    else if (c == 0 && r % 2 == 0)
                    {
                        // Left-edge half diamond on an even row. It forms a triangle from (0,
                        // r-1), (1, r) and (0, r+1), and only when both rows r-1 and r+1 exist.
                        // Example with UAmount=2, VAmount=4 at r=2: the face is 3, 7, 9.
                        int existCount = 3;
                        int Index0, Index1, Index2;

                        if (r + 1 > VAmount)
                        {
                            Index0 = -1;
                            existCount--;
                        }
                        else
                            Index0 = c + (r + 1) * pointAmountOnWidth;

                        if (r - 1 < 0)
                        {
                            Index1 = -1;
                            existCount--;
                        }
                        else
                            Index1 = c + (r - 1) * pointAmountOnWidth;

                        Index2 = c + 1 + (r) * pointAmountOnWidth;

                        if (existCount == 3)
                        {
                            newRecMesh.Faces.AddFace(Index1, Index2, Index0);
                        }

                    }
                }

            // Corner triangles that the diamond pass leaves open. The bottom-left triangle 0, 1,
            // stride is always added; for 2x2 it is 0, 1, 3.
            newRecMesh.Faces.AddFace(0, 1, pointAmountOnWidth);
            // Even UAmount closes the bottom-right corner (2x2 gives 1, 2, 5). Odd UAmount with
            // odd VAmount closes the top-right corner instead; 3x3 with stride 4 gives 14, 11, 15.
            if (UAmount % 2 == 0)
            {
                newRecMesh.Faces.AddFace(UAmount - 1, UAmount, pointAmountOnWidth * 2 - 1);
            }
            else if (VAmount % 2 == 1)
                newRecMesh.Faces.AddFace((VAmount + 1) * pointAmountOnWidth - 2, VAmount * pointAmountOnWidth - 1, (VAmount + 1) * pointAmountOnWidth - 1);

            // Even VAmount closes the top-left corner; 2x2 gives 6, 3, 7. If UAmount is also even,
            // the top-right corner is closed too; 2x2 gives 7, 5, 8.
            if (VAmount % 2 == 0)
            {
                newRecMesh.Faces.AddFace(VAmount * pointAmountOnWidth, (VAmount - 1) * pointAmountOnWidth, 1 + VAmount * pointAmountOnWidth);

                if (UAmount % 2 == 0)
                    newRecMesh.Faces.AddFace(UAmount - 1 + VAmount * pointAmountOnWidth, UAmount + (VAmount - 1) * pointAmountOnWidth, UAmount + VAmount * pointAmountOnWidth);
            }

            // Drops grid points that no face uses; in the 2x2 case the centre vertex 4 is removed.
            // The outlines and points were taken from allPoints, so they do not depend on mesh
            // vertex indices.
            newRecMesh.Vertices.CullUnused();
            // Normals are computed after culling so they match the final vertex list.
            newRecMesh.Normals.ComputeNormals();
            DA.SetData(0, newRecMesh);
            DA.SetDataList(1, H_DiaLine);
            DA.SetDataList(2, H_DiaPoint);
            allPoints.Clear();


        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Dev_Struct;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(Text.Dev_DiamondSubdivideGUID); }
        }
    }

    public class ShowCurveDirection : GH_Component, GH_DevelopingComponent
    {
        public ushort CategoryIndex
        {
            get { return 14; }
        }

        /// <summary>
        /// Curves cached by SolveInstance and read by DrawViewportWires. The list is cleared at the
        /// start of each solve, so it only holds the latest input.
        /// </summary>
        System.Collections.Generic.List<Rhino.Geometry.Curve> C_Fcurve = new System.Collections.Generic.List<Rhino.Geometry.Curve>();
        /// <summary>
        /// Text shown in the menu text box. It is replaced by the typed text only when at least one
        /// setting parses.
        /// </summary>
        string directionSet = Text.DC_DirectionSet;
        /// <summary>
        /// Drawing settings: arrow head size 20, start point size 3, curve thickness 1. The menu
        /// text can change each of them.
        /// </summary>
        int arrowHeadSize = 20, ptSize = 3;
        int crvthin = 1;

        public ShowCurveDirection()
            : base(Text.DC_DirectionName, Text.DC_DirectionName, Text.DC_DirectionDescripetion,
            Utility.GH_Finder.MiscCategory, Utility.GH_Finder.SubPreview)
        {

        }

        public override void AddedToDocument(GH_Document document)
        {
            Other.ScriptDocument.DocInitial();

            if (Surface.FaceMake.TrialVersion)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ResString.Get0019());
            }
        }
        /// <summary>
        /// Empty key-down handler; it only exists to fill the key-down delegate that the menu text
        /// item requires.
        /// </summary>
        void newTextCHanfed(Grasshopper.GUI.GH_MenuTextBox sender, System.Windows.Forms.KeyEventArgs e)
        {
        }
        /// <summary>
        /// Uppercases the text, splits it on commas and trims each entry. Entries starting with a
        /// known key and holding an integer after '=' set that field. TryParse accepts spaces
        /// around the number, and a later entry for the same key overwrites an earlier one. Values
        /// are taken as parsed, zero and negatives included.
        /// </summary>
        void newTextCHanfed(Grasshopper.GUI.GH_MenuTextBox sender, string text)
        {
            bool allreadySet = false;
            foreach (string newtextnow in text.ToUpper().Split(',').Select(s => s.Trim()))
            {
                if (newtextnow.StartsWith(Text.DirectionSetArrowSize))
                {
                    string[] blanckRemove = newtextnow.Split('=');
                    int new_arrowHeadSize;
                    if (blanckRemove.Length > 1 && System.Int32.TryParse(blanckRemove[1], out new_arrowHeadSize))
                    {
                        arrowHeadSize = new_arrowHeadSize;
                        allreadySet = true;
                    }
                }
                else if (newtextnow.StartsWith(Text.DirectionSetPointSize))
                {
                    string[] blanckRemove = newtextnow.Split('=');
                    int new_ptSize;
                    if (blanckRemove.Length > 1 && System.Int32.TryParse(blanckRemove[1], out new_ptSize))
                    {
                        ptSize = new_ptSize;
                        allreadySet = true;
                    }
                }
                else if (newtextnow.StartsWith(Text.DirectionSetThickness))
                {
                    string[] blanckRemove = newtextnow.Split('=');
                    int new_crvthin;
                    if (blanckRemove.Length > 1 && System.Int32.TryParse(blanckRemove[1], out new_crvthin))
                    {
                        crvthin = new_crvthin;
                        allreadySet = true;
                    }
                }
            }

            // When anything parsed, the original-case text is kept for the next menu opening and
            // the preview is redrawn. Text with no valid entry changes nothing.
            if (allreadySet)
            {
                directionSet = text;

                this.ExpirePreview(true);

            }

        }
        /// <summary>
        /// Builds the menu text item prefilled with directionSet; both event delegates route to the
        /// newTextCHanfed overloads.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            Grasshopper.GUI.GH_MenuTextBox.KeyDownEventHandler DCcsoundinh_DS_KeysDownChanged = new Grasshopper.GUI.GH_MenuTextBox.KeyDownEventHandler(newTextCHanfed);
            Grasshopper.GUI.GH_MenuTextBox.TextChangedEventHandler DCcsoundinh_DS_TextChanged = new Grasshopper.GUI.GH_MenuTextBox.TextChangedEventHandler(newTextCHanfed);

            Menu_AppendTextItem(menu, directionSet, DCcsoundinh_DS_KeysDownChanged, DCcsoundinh_DS_TextChanged, true);
        }
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Text.DC_Crv, Text.DC_Crv, Text.DC_Crv,
                GH_ParamAccess.tree);
            // Optional input, so the solve can run with no curves and the cache is then left
            // empty.
            pManager[0].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The empty structure is replaced by GetDataTree's out value.
            Grasshopper.Kernel.Data.GH_Structure<GH_Curve> pre_CurveStruct = new Grasshopper.Kernel.Data.GH_Structure<GH_Curve>();
            C_Fcurve.Clear();

            if (DA.GetDataTree(0, out pre_CurveStruct))
            {
                // Flattens every branch into one list; AllData(true) skips null items.
                foreach (GH_Curve item in pre_CurveStruct.AllData(true))
                    C_Fcurve.Add(item.Value);
            }
        }

        /// <summary>
        /// We reccomend that you do not destroy rhino geometry here as this method can be called rather frequently while grasshopper
        /// is drawing. Rather create a cache function similar to the ExpireDownStreamObjects method.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // A locked component draws nothing. Closed curves get arrows at 15% and 85% of their
            // normalized domain because start and end coincide; open curves get one arrow at the
            // end. Every curve also gets a dot at its start and is drawn with the crvthin
            // thickness.
            if (!Locked)
                foreach (var item in C_Fcurve)
                {
                    if (item.IsClosed)
                    {
                        // Maps the normalized value to the curve's own domain; a domain of 0..10
                        // gives parameter 1.5.
                        double linetangent = item.Domain.ParameterAt(0.15);
                        args.Display.DrawArrowHead(item.PointAt(linetangent), item.TangentAt(linetangent),
                            System.Drawing.Color.Blue, arrowHeadSize, 0);
                        linetangent = item.Domain.ParameterAt(0.85);
                        args.Display.DrawArrowHead(item.PointAt(linetangent), item.TangentAt(linetangent),
                            System.Drawing.Color.Blue, arrowHeadSize, 0);

                    }
                    else
                        args.Display.DrawArrowHead(item.PointAtEnd, item.TangentAtEnd,
                            System.Drawing.Color.Blue, arrowHeadSize, 0);

                    args.Display.DrawPoint(item.PointAtStart, Rhino.Display.PointStyle.RoundSimple, ptSize, System.Drawing.Color.Blue);
                    args.Display.DrawCurve(item, System.Drawing.Color.Blue, crvthin);
                }
        }


        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Util_CurveDi;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(Text.DC_DirectionGUID); }
        }
    }

    public class TransformBlock : GH_Component, GH_DevelopingComponent
    {
        public ushort CategoryIndex
        {
            get { return 9; }
        }
        /// <summary>
        /// Bounding boxes gathered over all iterations of one solution. BeforeSolveInstance clears
        /// them, AfterSolveInstance counts them for the status, and DrawViewportWires draws them.
        /// </summary>
        readonly System.Collections.Generic.List<Rhino.Geometry.BoundingBox> BCollections = new System.Collections.Generic.List<Rhino.Geometry.BoundingBox>();

        public TransformBlock()
          : base(Text.DevTransBlockName, Text.DevTransBlockNick, Text.DevTransBlockName,
                          Utility.GH_Finder.MiscCategory, Utility.GH_Finder.SubTransform)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Text.DevTransBlockInputName, Text.DevTransBlockInputName, Text.DevTransBlockInputName,
                                        GH_ParamAccess.item);

            pManager.AddTransformParameter(Text.DevTransBlockTransform, Text.DevTransBlockTransform, Text.DevTransBlockTransform, GH_ParamAccess.item);
            pManager.AddBooleanParameter(Text.DevTransBlockInput3_2,
                                        Text.DevTransBlockInput3_3,
                                        Text.DevTransBlockInput3_4,
                                        GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Text.DevTransBlockInputName, Text.DevTransBlockInputName, Text.DevTransBlockInputName,
                                        GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Grasshopper.Kernel.Types.IGH_Goo pre_GH_InstanceRef = null;
            Rhino.Geometry.Transform trans = Rhino.Geometry.Transform.Unset;
            // Without a block or a transform the iteration ends and sets no output.
            if (!DA.GetData(0, ref pre_GH_InstanceRef)) return;
            if (!DA.GetData(1, ref trans)) return;

            bool pre_inPlace = false;
            DA.GetData(2, ref pre_inPlace);

            // The generic input must cast to InstanceReferenceGeometry, otherwise the component
            // shows an error.
            if (!(pre_GH_InstanceRef.CastTo<Rhino.Geometry.InstanceReferenceGeometry>(out Rhino.Geometry.InstanceReferenceGeometry InstanceRef)))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ResString.Get0086());
                return;
            }



            // An unset or invalid transform falls back to identity.
            if (!trans.IsValid) {
                trans = Rhino.Geometry.Transform.Identity;
            }

            if (pre_inPlace)
                Message = Text.DevTransBlockPlanMessage;
            else
                Message = ResString.Get0011();


            Rhino.Geometry.InstanceReferenceGeometry newInstanceReference;
            if (pre_inPlace)
            {
                // In-place mode moves the WorldXY plane by the block's current transform and then
                // by trans. The new reference maps WorldXY onto that plane, so the block is placed
                // on the resulting plane's origin and axes.
                Rhino.Geometry.Plane target_Plan = Rhino.Geometry.Plane.WorldXY;
                target_Plan.Transform(InstanceRef.Xform);
                target_Plan.Transform(trans);

                newInstanceReference = new Rhino.Geometry.InstanceReferenceGeometry(InstanceRef.ParentIdefId,
                    Rhino.Geometry.Transform.PlaneToPlane(Rhino.Geometry.Plane.WorldXY, target_Plan));

            }
            else
            {
                // RhinoCommon applies the right-hand factor first, so the block's own Xform is
                // applied before trans.
                Rhino.Geometry.Transform final_Transform = trans * InstanceRef.Xform;
                newInstanceReference = new Rhino.Geometry.InstanceReferenceGeometry(InstanceRef.ParentIdefId, final_Transform);
            }
            // The box is collected for the viewport preview and for the block count shown after
            // the solution.
            BCollections.Add(newInstanceReference.GetBoundingBox(true));
            DA.SetData(0, newInstanceReference);
        }

        protected override void BeforeSolveInstance()
        {
            BCollections.Clear();
        }
        /// <summary>
        /// Overrides the per-iteration status with the number of blocks produced in this solution,
        /// or with the default status when none were made.
        /// </summary>
        protected override void AfterSolveInstance()
        {
            if (BCollections.Count > 0)
                Message = Message = Text.DevTransBlockTips + BCollections.Count.ToString() + Text.DevTransBlockTipsBlock;
            else
                Message = ResString.Get0011();
        }
        /// <summary>
        /// Draws the standard preview first, then a dim grey one-pixel box around each produced
        /// block.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            base.DrawViewportWires(args);
            foreach (var item in BCollections)
            {
                args.Display.DrawBox(item, System.Drawing.Color.DimGray, 1);
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Dev_TransBlock;
            }
        }
        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(Text.DevTransBlockGUID); }
        }
    }

    public class RecSubDivideSide : GH_Component, GH_DevelopingComponent
    {
        public ushort CategoryIndex
        {
            get { return 13; }
        }

        public RecSubDivideSide()
          : base(Text.Dev_RecSubdivideName, Text.Dev_RecSubdivideNickname, Text.Dev_RecSubdivideDescription,
            Utility.GH_Finder.MiscCategory, Utility.GH_Finder.SubRectangle)
        {
        }

        public override void AddedToDocument(GH_Document document)
        {
            Other.ScriptDocument.DocInitial();

            if (Surface.FaceMake.TrialVersion)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, ResString.Get0019());
            }
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter(Text.Get0011245, Utility.GH_Finder.SubRectangle, Text.Get0011245, GH_ParamAccess.item);
            pManager.AddIntegerParameter(Text.Get0019333, Text.Get0019333, Text.Dev_SubdivideInput, GH_ParamAccess.item, 1);
            pManager.AddBooleanParameter(Text.Dev_RecSubdevideFlip, ResString.Get01190, Text.Dev_RecSubdevideFlip2, GH_ParamAccess.item, true);

        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter(Text.Get0011146, Text.Get0011146, Text.Get0011146, GH_ParamAccess.list);
            pManager.AddCurveParameter(Text.Get0011148, Text.Get0011148, Text.Get0011148, GH_ParamAccess.list);

        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Rhino.Geometry.Curve centerLine = null;
            DA.GetData(0, ref centerLine);
            // A curve that cannot be read as a rectangle gives null and stops the solve with an
            // error.
            Rhino.Geometry.Polyline pre_polyline = Module.PolyTool.ConvertCurveToRectangle(centerLine);

            if (pre_polyline == null)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Text.Dev_RecCurveRuntimeMessages0001);
                return;
            }

            int subDivideVal = 1;
            DA.GetData(1, ref subDivideVal);
            // Counts below 1 are clamped to 1, which gives a single strip.
            if (subDivideVal < 1) subDivideVal = 1;

            bool isFilp = true;
            DA.GetData(2, ref isFilp);

            // Corners are taken in the order ConvertCurveToRectangle returns them.
            Rhino.Geometry.Point3d p0 = pre_polyline[0];
            Rhino.Geometry.Point3d p1 = pre_polyline[1];
            Rhino.Geometry.Point3d p2 = pre_polyline[2];
            Rhino.Geometry.Point3d p3 = pre_polyline[3];

            System.Collections.Generic.List<Rhino.Geometry.Line> point_disvitioned = new System.Collections.Generic.List<Rhino.Geometry.Line>();
            // Makes subDivideVal+1 cross lines. With flip on, each line joins matching points on
            // edges p0-p3 and p1-p2; otherwise it joins points on p0-p1 and p3-p2. With
            // subDivideVal=2 the parameters are 0, 0.5 and 1, so with flip on the first line is
            // p0-p1 and the last is p3-p2.
            for (int i = 0; i <= subDivideVal; i++)
            {
                double paramVal = i * 1.0 / subDivideVal;

                Rhino.Geometry.Point3d from = new Rhino.Geometry.Point3d();
                Rhino.Geometry.Point3d to = new Rhino.Geometry.Point3d();

                if (isFilp)
                {
                    from.Interpolate(p0, p3, paramVal);
                    to.Interpolate(p1, p2, paramVal);
                }
                else
                {
                    from.Interpolate(p0, p1, paramVal);
                    to.Interpolate(p3, p2, paramVal);
                }
                point_disvitioned.Add(new Rhino.Geometry.Line(from, to));
            }

            System.Collections.Generic.List<Rhino.Geometry.Polyline> lines_result = new System.Collections.Generic.List<Rhino.Geometry.Polyline>();
            // Each strip is a closed polyline between line i and line i+1, which gives
            // subDivideVal strips. The capacity of 5 matches the five points added.
            for (int i = 0; i < subDivideVal; i++)
                lines_result.Add(new Rhino.Geometry.Polyline(5)
                    {
                        point_disvitioned[i].From,
                        point_disvitioned[i].To,
                        point_disvitioned[i+1].To,
                        point_disvitioned[i+1].From,
                        point_disvitioned[i].From
                    });

            // Output 0 holds the cross lines and output 1 holds the closed strips.
            DA.SetDataList(0, point_disvitioned);
            DA.SetDataList(1, lines_result);
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.Dev_Recsubdivide;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid(Text.Dev_RecSubdivideGUID); }
        }
    }
}
