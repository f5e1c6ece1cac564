/*
 * A Grasshopper component that selects Rhino document objects from a list of geometry inputs. It
 * reads the geometry list, keeps only items that refer to objects in the active Rhino document,
 * and selects those objects by ID. Selection happens when the boolean input is true or while
 * `ButtonDowning` is set. `ButtonDown` expires the solution so that `SolveInstance` runs again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenreTor.GH_Dependency;
using RenreTor.Helper.GH;
using TalvaRel.norsaDex;
using RenreTor.Midi;
using static RenreTor.GH_Dependency.Local;
using RenreTor.Properties;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

namespace RenreTor.Filter
{
  public class SelectRhinoObject_6 : Component_AdditionButton, ICategoryIndexed
  {
    public ushort CategoryIndex => 6;

    public SelectRhinoObject_6()
      : base(Local.ComponentName_SelectRhinoObject, Local.ComponentName_SelectRhinoObject, Local.ComponentDescription_SelectRhinoObject, Local.ComponentCategory, Local.ComponentSubCategory_Filter)
    {
    }

    protected override void RegisterInputParams( GH_InputParamManager pManager )
    {
      // Input index 0 uses list access so the whole list reaches `SolveInstance` in a single call.
      pManager.AddGeometryParameter( InputName_Input, InputName_Input, InputName_Input, GH_ParamAccess.list );
      // Defaults to false, so an unconnected toggle never selects unless the button path is taken.
      pManager.AddBooleanParameter( InputName_Select, InputName_Select, InputName_Select, GH_ParamAccess.item, false );
    }

    public override void ButtonDown()
    {
      // `ExpireSolution(true)` schedules a new solution, so `SolveInstance` re-evaluates the
      // `select || ButtonDowning` check.
      ExpireSolution( true );
    }

    protected override void RegisterOutputParams( GH_OutputParamManager pManager )
    {
    }

    protected override void SolveInstance( IGH_DataAccess DA )
    {
      bool select = false;
      // The return value is ignored; if no value arrives, `select` keeps its initial false.
      DA.GetData( 1, ref select );

      List<IGH_GeometricGoo> Input = new List<IGH_GeometricGoo>();
      if( !DA.GetDataList( 0, Input ) )
        return;

      Rhino.RhinoDoc doc = Rhino.RhinoDoc.ActiveDoc;
      if( doc == null ) {
        AddRuntimeMessage( GH_RuntimeMessageLevel.Error, Strings.rhinoCommandIssue_1 );
        return;
      }

      // Only referenced geometry carries a usable `ReferenceID`, so nulls and unreferenced items
      // are dropped. For example, [null, referenced curve, unreferenced point] gives one GUID.
      List<Guid> guids_In = Input.Where( c => c != null && c.IsReferencedGeometry ).Select( c => c.ReferenceID ).ToList();
      if( guids_In.Count == 0 ) {
        AddRuntimeMessage( GH_RuntimeMessageLevel.Error, Strings.selectRhinoObjectIssue_1 );
        return;
      }

      // Nothing is ever deselected here; objects that are already selected stay selected.
      if( select || ButtonDowning ) {
        doc.Objects.Select( guids_In );
        Rhino.RhinoDoc.ActiveDoc.Views.Redraw();
      }
    }

    protected override Bitmap Icon => Resources.SelectRhinoObject;
    public override Guid ComponentGuid => new Guid( "{285D1CC9-8070-47B4-B907-4DFFE597ADC8}" );
  }
}
