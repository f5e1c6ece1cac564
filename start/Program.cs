// The host's part of a Rhino/Grasshopper session: loads the RenreTor plug-in through the component
// server and prints its info and the toolbar it adds.
using System;
using System.IO;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;

namespace RenreTor.Start
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RenreTor.gha");
            if (!File.Exists(path))
            {
                Console.Error.WriteLine("Plug-in not found: " + path);
                return 1;
            }
            GH_ComponentServer server = Instances.ComponentServer;
            GH_AssemblyInfo info = server.LoadExternalFile(path);
            if (info == null)
            {
                Console.Error.WriteLine("No GH_AssemblyInfo in " + path);
                return 1;
            }
            Console.WriteLine($"Plug-in:     {info.Name}");
            Console.WriteLine($"Description: {info.Description}");
            Console.WriteLine($"Version:     {info.Version}");
            Console.WriteLine($"Author:      {info.AuthorName} ({info.AuthorContact})");
            Console.WriteLine($"Id:          {info.Id}");
            Console.WriteLine();
            Console.WriteLine("Toolbar:");
            foreach (var category in server.ObjectProxies.GroupBy(p => p.Desc.Category).OrderBy(g => g.Key))
            {
                Console.WriteLine($"  {category.Key}");
                foreach (var sub in category.GroupBy(p => p.Desc.SubCategory).OrderBy(g => g.Key))
                {
                    Console.WriteLine($"    {sub.Key}");
                    foreach (IGH_ObjectProxy p in sub.OrderBy(p => p.Desc.Name))
                        Console.WriteLine($"      {p.Desc.Name} ({p.Desc.NickName})");
                }
            }
            Console.WriteLine();
            Console.WriteLine($"{server.ObjectProxies.Count} objects");
            foreach (string error in server.LoadingErrors) Console.Error.WriteLine("Not loaded: " + error);
            return 0;
        }
    }
}
