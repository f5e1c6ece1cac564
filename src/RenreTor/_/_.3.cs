/*
 * Adds two buttons to the Grasshopper document editor toolbar. One bakes the internal geometry of
 * selected source-less parameters into the active Rhino document and swaps each item for a
 * reference to the baked object. The other asks a scanner of type 쵓 to gather parameters from the
 * active document and expires each one it returns.
 */
using System.Linq;

namespace 촤;
internal class ReferenceToolbar
{
    /// <summary>
    /// AddButtons matches the CanvasCreated handler signature and unsubscribes itself first, so the
    /// buttons are added only once, for the first canvas created.
    /// </summary>
    public static void AddButtons(Grasshopper.GUI.Canvas.GH_Canvas canvas)
    {
        Grasshopper.Instances.CanvasCreated -= new Grasshopper.Instances.CanvasCreatedEventHandler(AddButtons);
        // The toolbar is looked up by fixed control positions; if that control is not a ToolStrip,
        // the `as` cast yields null and no buttons are added.
        System.Windows.Forms.ToolStrip toolStrip = (Grasshopper.Instances.DocumentEditor.Controls[0].Controls[1] as System.Windows.Forms.ToolStrip);
        if (toolStrip != null)
        {
            toolStrip.Items.Add(new System.Windows.Forms.ToolStripSeparator());
            System.Windows.Forms.ToolStripButton referenceButton = new System.Windows.Forms.ToolStripButton(a.ar.촞(), 쵣.촚(), OnReferenceSelectedClick, a.ar.촫());
            referenceButton.ToolTipText = a.ar.쵓();
            referenceButton.AutoToolTip = true;
            toolStrip.Items.Add(referenceButton);
            System.Windows.Forms.ToolStripButton expireButton = new System.Windows.Forms.ToolStripButton(a.ar.촞(), 쵣.쵟(), OnExpireClick, a.ar.쵉());
            expireButton.ToolTipText = a.ar.쵐();
            expireButton.AutoToolTip = true;
            toolStrip.Items.Add(expireButton);
        }
    }

    private static void OnExpireClick(object sender, System.EventArgs args)
    {
        Grasshopper.Kernel.GH_Document document = Grasshopper.Instances.ActiveCanvas.Document;
        if (document == null) return;
        쵓 scanner = new 쵓(document);
        // 쵱 runs before 촤() is read, and every parameter it returns is expired with a new solution
        // requested.
        scanner.쵱();
        if (scanner.촤().Count > 0)
        {
            foreach (Grasshopper.Kernel.IGH_Param param in scanner.촤()) param.ExpireSolution(true);
        }
        return;
    }

    private static void OnReferenceSelectedClick(object sender, System.EventArgs args)
    {
        string message = a.ar.쵣();
        Grasshopper.Kernel.GH_Document document = Grasshopper.Instances.ActiveCanvas.Document;
        if (document == null) return;
        if (document.SelectedCount == 0)
        {
            Rhino.UI.Dialogs.ShowMessage(Grasshopper.Instances.ActiveCanvas, message, a.ar.촔(), Rhino.UI.ShowMessageButton.OK, Rhino.UI.ShowMessageIcon.None, Rhino.UI.ShowMessageDefaultButton.Button1, Rhino.UI.ShowMessageOptions.None, Rhino.UI.ShowMessageMode.ApplicationModal);
            return;
        }
        // Only top-level parameters with no incoming wires are considered, which means parameters
        // that hold their own data.
        foreach (Grasshopper.Kernel.IGH_Param param in Grasshopper.Instances.ActiveCanvas.Document.SelectedObjects().Where(obj => obj is Grasshopper.Kernel.IGH_Param p && p.Attributes.IsTopLevel && p.SourceCount == 0).Cast<Grasshopper.Kernel.IGH_Param>())
        {
            // A parameter is skipped when all of its items are referenced geometry. Because All
            // returns true on an empty set, a parameter with no data is skipped as well.
            if (!param.VolatileData.AllData(true).All(goo => goo is Grasshopper.Kernel.Types.IGH_GeometricGoo geo && geo.IsReferencedGeometry))
            {
                // Param_Geometry is checked after the more specific brep, surface and mesh types,
                // and parameters of any other type are left unchanged.
                if (param is Grasshopper.Kernel.Parameters.Param_Brep brepParam)
                {
                    BakeAndReference(brepParam);
                }
                else if (param is Grasshopper.Kernel.Parameters.Param_Surface surfaceParam)
                {
                    BakeAndReference(surfaceParam);
                }
                else if (param is Grasshopper.Kernel.Parameters.Param_Mesh meshParam)
                {
                    BakeAndReference(meshParam);
                }
                else if (param is Grasshopper.Kernel.Parameters.Param_Geometry geometryParam)
                {
                    BakeAndReference(geometryParam);
                }
                else if (param is Grasshopper.Kernel.Parameters.Param_Point pointParam)
                {
                    BakeAndReference(pointParam);
                }
                else if (param is Grasshopper.Kernel.Parameters.Param_Curve curveParam)
                {
                    BakeAndReference(curveParam);
                }
            }
        }
    }

    /// <summary>
    /// Walks every branch and item of the persistent data. Each non-null item that is not yet
    /// referenced is baked into the active Rhino document and replaced by a goo bound to the new
    /// object id, and LoadGeometry reads the geometry back from that object.
    /// </summary>
    private static void BakeAndReference<T>(Grasshopper.Kernel.GH_PersistentGeometryParam<T> param) where T : class, Grasshopper.Kernel.Types.IGH_GeometricGoo
    {
        // The undo record is captured before any item changes, so undo brings back the internal
        // data.
        param.RecordUndoEvent(a.ar.쵠());
        for (int i = 0; i < param.PersistentData.PathCount; i++)
        {
            System.Collections.IList branch = param.PersistentData.Branches[i];
            for (int j = 0; j < branch.Count; j++)
            {
                Grasshopper.Kernel.Types.IGH_GeometricGoo goo = branch[j] as Grasshopper.Kernel.Types.IGH_GeometricGoo;
                if (branch[j] != null && !goo.IsReferencedGeometry)
                {
                    Rhino.Geometry.GeometryBase geometry = Grasshopper.Kernel.GH_Convert.ToGeometryBase(goo);
                    if (geometry == null)
                    {
                        Rhino.UI.Dialogs.ShowMessage(string.Format(a.ar.춂(), (object)goo), a.ar.촔());
                        // If the item cannot be converted to geometry, it is written back
                        // unchanged and stays internal.
                        branch[j] = goo;
                        continue;
                    }
                    System.Guid id = Rhino.RhinoDoc.ActiveDoc.Objects.Add(geometry);
                    Rhino.RhinoDoc.ActiveDoc.Objects.Select(id);
                    // An empty Guid means Objects.Add did not create an object, so the item is
                    // kept as it was.
                    if (id == System.Guid.Empty)
                    {
                        Rhino.UI.Dialogs.ShowMessage(string.Format(a.ar.촪(), (object)goo), a.ar.촔());
                        branch[j] = goo;
                        continue;
                    }
                    switch (geometry)
                    {
                        case Rhino.Geometry.Brep:
                            Grasshopper.Kernel.Types.GH_Brep brep = new Grasshopper.Kernel.Types.GH_Brep(id);
                            brep.LoadGeometry();
                            branch[j] = brep;
                            break;
                        case Rhino.Geometry.Surface:
                            Grasshopper.Kernel.Types.GH_Surface surface = new Grasshopper.Kernel.Types.GH_Surface(id);
                            surface.LoadGeometry();
                            branch[j] = surface;
                            break;
                        case Rhino.Geometry.Mesh:
                            Grasshopper.Kernel.Types.GH_Mesh mesh = new Grasshopper.Kernel.Types.GH_Mesh(id);
                            mesh.LoadGeometry();
                            branch[j] = mesh;
                            break;
                        case Rhino.Geometry.Point:
                            Grasshopper.Kernel.Types.GH_Point point = new Grasshopper.Kernel.Types.GH_Point(id);
                            point.LoadGeometry();
                            branch[j] = point;
                            break;
                        case Rhino.Geometry.Curve:
                            Grasshopper.Kernel.Types.GH_Curve curve = new Grasshopper.Kernel.Types.GH_Curve(id);
                            curve.LoadGeometry();
                            branch[j] = curve;
                            break;
                        // For an unhandled geometry type, the object remains baked and selected in
                        // Rhino, but the parameter item is not replaced.
                        default:
                            Rhino.UI.Dialogs.ShowMessage(string.Format(a.ar.촷(), (object)geometry), a.ar.촔());
                            break;
                    }
                }
            }
        }
        // The branches were changed in place, so the tree is set again through SetPersistentData
        // from a duplicate of itself.
        param.SetPersistentData(param.PersistentData.Duplicate());
        param.OnPingDocument()?.ClearReferenceTable();
        // Clearing the reference table before expiring makes the new solution resolve the freshly
        // baked object ids.
        param.ExpireSolution(true);
    }
}
