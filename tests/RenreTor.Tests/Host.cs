// Runs components the way a user does: the plug-in loaded by the component server, a component placed
// in a document, its inputs wired from parameters holding the test's values, the solution run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace RenreTor.Tests
{
    internal static partial class Host
    {
        private static readonly object s_lock = new object();
        private static GH_AssemblyInfo s_info;

        internal static GH_AssemblyInfo Plugin
        {
            get
            {
                lock (s_lock)
                {
                    if (s_info == null)
                        s_info = Instances.ComponentServer.LoadExternalFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RenreTor.gha"));
                    return s_info;
                }
            }
        }

        /// <summary>A new document holding the named component.</summary>
        internal static GH_Component Place(string name)
        {
            _ = Plugin;
            IGH_ObjectProxy proxy = Instances.ComponentServer.FindObjectByName(name, false, false)
                ?? throw new InvalidOperationException("No component named " + name);
            GH_Component c = (GH_Component)proxy.CreateInstance();
            new GH_Document().AddObject(c, false);
            return c;
        }

        /// <summary>Wires a parameter holding the values into the input.</summary>
        internal static GH_Component Wire(this GH_Component c, int input, params object[] values)
        {
            Param_GenericObject source = new Param_GenericObject();
            source.SetPersistentData(values);
            c.OnPingDocument().AddObject(source, false);
            c.Params.Input[input].AddSource(source);
            return c;
        }

        /// <summary>Wires a tree of values (one branch per array, paths {0}, {1}, …) into the input.</summary>
        internal static GH_Component WireTree(this GH_Component c, int input, params object[][] branches)
        {
            GH_Structure<IGH_Goo> tree = new GH_Structure<IGH_Goo>();
            for (int i = 0; i < branches.Length; i++)
            {
                tree.EnsurePath(new GH_Path(i));
                foreach (object v in branches[i]) tree.Append(GH_Convert.ToGoo(v), new GH_Path(i));
            }
            Param_GenericObject source = new Param_GenericObject();
            source.SetPersistentData(tree);
            c.OnPingDocument().AddObject(source, false);
            c.Params.Input[input].AddSource(source);
            return c;
        }

        internal static GH_Component Solve(this GH_Component c)
        {
            c.OnPingDocument().NewSolution(true);
            return c;
        }

        /// <summary>The values of an output, all branches in order.</summary>
        internal static List<object> Out(this GH_Component c, int output) =>
            c.Params.Output[output].VolatileData.AllData(false).Select(g => g?.ScriptVariable()).ToList();

        internal static List<T> Out<T>(this GH_Component c, int output) => c.Out(output).Cast<T>().ToList();

        internal static IList<GH_Path> Paths(this GH_Component c, int output) => c.Params.Output[output].VolatileData.Paths;

        internal static IList<object> Branch(this GH_Component c, int output, params int[] path) =>
            c.Params.Output[output].VolatileData.get_Branch(new GH_Path(path)).Cast<IGH_Goo>().Select(g => g?.ScriptVariable()).ToList();

        internal static IList<string> Messages(this GH_Component c, GH_RuntimeMessageLevel level) => c.RuntimeMessages(level);
    }
}
