/*
 * Supplies the plugin's name, description, id and author details to Grasshopper from a.ar values,
 * with no icon.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace RenreTor
{
    public partial class RenreTorInfo : GH_AssemblyInfo
    {
        public override string Name => a.ar.촤();

        public override Bitmap Icon => null;

        public override string Description => a.ar.촠();

        public override Guid Id => new Guid(a.ar.춌());

        public override string AuthorName => a.ar.쵱();

        public override string AuthorContact => a.ar.쵻();
    }
}
