// Stand-in for Grasshopper (Rhino's node editor), not the real library: a component that expires itself
// and asks for a new solution while the document is solving does not start a solution inside the running
// one; the document schedules the next solution, which expires the component first. Components that
// step a simulation this way run one step each time the host runs the scheduled solution.
namespace Grasshopper.Kernel
{
    public abstract partial class GH_Component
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
