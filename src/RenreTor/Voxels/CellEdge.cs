/*
 * Stores one cell edge as a segment of length len, running from the cell's min corner one step
 * along the given axis, together with its axis and start index.
 */
using Rhino.Geometry;
using RenreTor.Shared;

namespace RenreTor.Voxels
{
    internal struct CellEdge
    {
        public EdgeAxis Kind { get; private set; }

        public CellIndex Start { get; private set; }

        public Line Line { get; private set; }

        public CellEdge(CellIndex index, EdgeAxis kind, Point3d origin, double len) : this()
        {
            Start = index;
            CellIndex end = index.Step(kind);
            Kind = kind;
            Line = new Line(Start.ToPoint(len, origin), end.ToPoint(len, origin));
        }
    }
}
