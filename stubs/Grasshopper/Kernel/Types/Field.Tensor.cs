// Stand-in for Grasshopper (Rhino's node editor), not the real library: evaluating a vector field. The
// tensor at a point is the sum of the forces its elements exert there (a limited element acts only
// inside its Limits box); the field input of a component.
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
    public partial class GH_Field
    {
        public Vector3d TensorAt(Point3d location)
        {
            Vector3d sum = Vector3d.Zero;
            foreach (IGH_FieldElement e in Elements)
                if (!e.IsLimited || e.Limits.Contains(location)) sum += e.Force(location);
            return sum;
        }
    }
}

namespace Grasshopper.Kernel
{
    public abstract partial class GH_Component
    {
        public partial class GH_InputParamManager
        {
            public int AddFieldParameter(string name, string nickname, string description, GH_ParamAccess access) =>
                Add(new Parameters.Param_Field(), name, nickname, description, access);
        }
    }
}
