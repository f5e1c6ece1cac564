/*
 * Holds a cage shape for CageEdit either as a Box or as eight corner points; BoxOrCorners is true
 * for the box form, and only the field that the flag selects is set.
 */
using System.Collections.Generic;
using Rhino.Geometry;

namespace TalvaRel.fenreNo
{
    class Cage
    {
        public Polyline corners;
        public Box box;
        public bool BoxOrCorners;

        public Cage(Box box)
        {
            this.box = box;
            BoxOrCorners = true;
        }

        public Cage(Polyline pl)
        {
            corners = pl;
            BoxOrCorners = false;
        }

        public Cage(IEnumerable<Point3d> pts)
        {
            corners = new Polyline(pts);
            BoxOrCorners = false;
        }
    }
}
