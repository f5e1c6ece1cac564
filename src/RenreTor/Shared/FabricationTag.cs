/*
 * Holds either a box or an outline polyline, with IsBox telling which one was given. The field
 * that was not given keeps its default value.
 */
using Rhino.Geometry;

namespace RenreTor.Shared
{
    class FabricationTag
    {
        public Polyline Outline;
        public Box TagBox;
        public bool IsBox;

        public FabricationTag(Box box)
        {
            TagBox = box;
            IsBox = true;
        }

        public FabricationTag(Polyline outline)
        {
            this.Outline = outline;
            IsBox = false;
        }

        public FabricationTag(System.Collections.Generic.IEnumerable<Point3d> points)
        {
            this.Outline = new Polyline(points);
            IsBox = false;
        }
    }
}
