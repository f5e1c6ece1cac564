// Stand-in for Grasshopper (Rhino's node editor), not the real library: a parameter (a panel, a toggle…)
// that is expired and asked for a new solution while the document is solving does not start a solution
// inside the running one; the document schedules the next solution, which expires the parameter first.
// A component that writes into a panel each time it is solved runs once more each time the host runs the
// scheduled solution.
namespace Grasshopper.Kernel
{
    public abstract partial class GH_Param<T>
    {
        public override void ExpireSolution(bool recompute)
        {
            GH_Document doc = OnPingDocument();
            if (recompute && doc != null && doc.SolutionState == GH_ProcessStep.Process)
            {
                doc.ScheduleSolution(1, d => base.ExpireSolution(false));
                return;
            }
            base.ExpireSolution(recompute);
        }
    }
}
