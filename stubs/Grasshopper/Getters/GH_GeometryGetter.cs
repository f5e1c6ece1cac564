// Stand-in for Grasshopper (Rhino's node editor), not the real library: the geometry getter that asks the
// user to pick objects in Rhino. The pick is the active Rhino document's current selection; each picked
// object comes back as referenced geometry (its goo keeps the object's id). Nothing picked: null.
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.DocObjects;

namespace Grasshopper.Getters
{
    public static partial class GH_GeometryGetter
    {
        public static List<IGH_GeometricGoo> GetGeometries()
        {
            List<IGH_GeometricGoo> picked = new List<IGH_GeometricGoo>();
            foreach (RhinoObject o in RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false))
            {
                IGH_GeometricGoo goo = GH_Convert.ToGeometricGoo(o.Geometry.Duplicate());
                if (goo == null) continue;
                goo.ReferenceID = o.Id;
                picked.Add(goo);
            }
            return picked.Count == 0 ? null : picked;
        }
    }
}
