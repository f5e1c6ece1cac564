/*
 * Replaces referenced geometry on a Grasshopper canvas with internalised copies. CleanReferences
 * scans the document's parameters. For each supported geometry parameter that has no wired sources
 * and holds at least one referenced item, it builds a new parameter of the same type holding
 * standalone copies, and records the new and old parameters in two lists at matching indices.
 * Internalise clears those lists, refills them, adds each copy to the document, wires it as the
 * source of its original and hides the original's preview. The lists stay filled afterwards so
 * callers can count them.
 */
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace RenreTor
{
  internal class Internalise_10
  {

    /// <summary>
    /// Document that is scanned for references and that receives the new parameters.
    /// </summary>
    readonly GH_Document destination;

    // A list of the generated parameters
    public List<IGH_Param> ConnectedDownStreamReferences()
    {
      return internalised;
    }

    // A list of the old reference parameters
    public List<IGH_Param> ConnectedUpStreamReferences()
    {
      return references;
    }

    /// <summary>
    /// Kept index-aligned with references: entry i here replaces entry i there.
    /// </summary>
    readonly List<IGH_Param> internalised = new List<IGH_Param>(); // A list of the generated parameters
    readonly List<IGH_Param> references = new List<IGH_Param>(); //A list of the old reference parameters

    // Constructor, only need the destination document
    public Internalise_10(GH_Document destdoc)
    {
      destination = destdoc;
    }

    public void ResetCollections()
    {
      ConnectedDownStreamReferences().Clear();
      ConnectedUpStreamReferences().Clear();
    }

    // Internalise all referenced geometry in the Grasshopper canvas
    public void Internalise()
    {

      // Clearing first keeps the two lists aligned; without it, entries from a previous press
      // would be iterated and added to the canvas again.
      ResetCollections();

      CleanReferences();

      if (ConnectedDownStreamReferences().Count > 0)
      {
        // AddObject places the copy in the document, then AddSource wires it into the original,
        // which gives the original a source so later scans skip it in CheckReference.
        for (int i = 0; i < ConnectedDownStreamReferences().Count; i++)
        {
          // Add each new parameter to the canvas
          destination.AddObject(ConnectedDownStreamReferences()[i], false, int.MaxValue);

          // Connect new parameter to old parameters
          ConnectedUpStreamReferences()[i].AddSource(ConnectedDownStreamReferences()[i]);

          if (ConnectedUpStreamReferences()[i] is IGH_PreviewObject)
          {
            // A copy inherits a hidden preview from its original, and the original is then hidden
            // in every case.
            if (((IGH_PreviewObject)ConnectedUpStreamReferences()[i]).Hidden)
            {
              if (ConnectedDownStreamReferences()[i] is IGH_PreviewObject)
              {
                ((IGH_PreviewObject)ConnectedDownStreamReferences()[i]).Hidden = true;
              }
            }
            ((IGH_PreviewObject)ConnectedUpStreamReferences()[i]).Hidden = true;
          }
        }
      }

    }


    // Identify references and replace them manually, this resolved some old bugs
    public void CleanReferences()
    {

      foreach (IGH_DocumentObject docobj in destination.Objects)
      {
        if (docobj is IGH_Param param)
        {

          // Placement for the copy: X is minus the reference's bounds width and Y is the
          // reference's pivot Y (xpos is 0, so nothing is subtracted); for example, width 80 and
          // pivot Y 300 give a pivot of (-80, 300).
          int width = (int)param.Attributes.Bounds.Width;
          int xpos = 0;
          int ypos = -width;

          // Important obj.Attributes.Pivot.Y + 0, is not the same as obj.Attributes.Bounds.Y + 0,
          // because pivot might not be exactly at the top left corner
          int yheight = (int)(param.Attributes.Pivot.Y - xpos);

          // A new structure is made for each parameter and filled by CheckReference.
          GH_Structure<IGH_GeometricGoo> data = new GH_Structure<IGH_GeometricGoo>();

          // We basically brute force approach over every parameter type till we find
          // its a referenced parameter type

          if (param is Param_Brep)
          {
            // The else-if chain tests six types in order and the first match wins, so parameters
            // of any other type are left untouched.
            if (CheckReference(param, ref data))
            {
              Param_Brep obj = new Param_Brep();
              // Attributes must exist before the pivot is set below.
              obj.CreateAttributes();

              obj.SetPersistentData(data);

              obj.Attributes.Pivot = new PointF(ypos, yheight);
              // ExpireLayout makes the attributes recompute their bounds from the new pivot.
              obj.Attributes.ExpireLayout();
              internalised.Add(obj);
              references.Add(param);
            }
          }
          else if (param is Param_Geometry)
          {
            if (CheckReference(param, ref data))
            {
              Param_Geometry obj = new Param_Geometry();
              obj.CreateAttributes();
              obj.SetPersistentData(data);
              obj.Attributes.Pivot = new PointF(ypos, yheight);
              obj.Attributes.ExpireLayout();
              internalised.Add(obj);
              references.Add(param);
            }
          }
          else if (param is Param_Surface)
          {
            if (CheckReference(param, ref data))
            {
              Param_Surface obj = new Param_Surface();
              obj.CreateAttributes();
              obj.SetPersistentData(data);
              obj.Attributes.Pivot = new PointF(ypos, yheight);
              obj.Attributes.ExpireLayout();
              internalised.Add(obj);
              references.Add(param);
            }
          }
          else if (param is Param_Curve)
          {
            if (CheckReference(param, ref data))
            {
              Param_Curve obj = new Param_Curve();
              obj.CreateAttributes();
              obj.SetPersistentData(data);
              obj.Attributes.Pivot = new PointF(ypos, yheight);
              obj.Attributes.ExpireLayout();
              internalised.Add(obj);
              references.Add(param);
            }
          }
          else if (param is Param_Point)
          {
            if (CheckReference(param, ref data))
            {
              Param_Point obj = new Param_Point();
              obj.CreateAttributes();
              obj.SetPersistentData(data);
              obj.Attributes.Pivot = new PointF(ypos, yheight);
              obj.Attributes.ExpireLayout();
              internalised.Add(obj);
              references.Add(param);
            }
          }
          else if (param is Param_Mesh)
          {
            if (CheckReference(param, ref data))
            {
              Param_Mesh obj = new Param_Mesh();
              obj.CreateAttributes();
              obj.SetPersistentData(data);
              obj.Attributes.Pivot = new PointF(ypos, yheight);
              obj.Attributes.ExpireLayout();
              internalised.Add(obj);
              references.Add(param);
            }
          }
        }
      }
    }

    // This function checks if the input parameter should be internalised
    private bool CheckReference(IGH_Param param, ref GH_Structure<IGH_GeometricGoo> internalItems)
    {
      // Only parameters with no wired sources are inspected; otherwise this returns false and
      // leaves the structure empty.
      bool tocopy = false;

      if (param.SourceCount == 0)
      {
        foreach (IGH_GeometricGoo item in param.VolatileData.AllData(true))
        {
          // Referenced items are converted to plain geometry and rewrapped, while other items are
          // appended unchanged so the copy keeps all the data. If no item is referenced, the
          // result is false and the caller discards the structure.
          if (item.IsReferencedGeometry)
          {
            tocopy = true;
            internalItems.Append(GH_Convert.ToGeometricGoo(GH_Convert.ToGeometryBase(item)));
          }
          else
          {
            internalItems.Append(item);
          }
        }
      }

      return tocopy;
    }

  }
}
