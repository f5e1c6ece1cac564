/*
 * A SpaceMorph whose MorphPoint returns every point unchanged, so applying it leaves the
 * geometry's points where they were.
 */
namespace RenreTor.Helper.GH.Internal {
    using Rhino.Geometry;
    
    
    internal class IdentityMorph : SpaceMorph {
        
        public IdentityMorph() {
        }
        
        public override Point3d MorphPoint(Point3d point) {
            return point;
        }
    }
}
