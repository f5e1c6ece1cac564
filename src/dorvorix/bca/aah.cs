/*
 * Supplies the Grasshopper assembly metadata for the plugin, such as its name, icon, description,
 * id and author details. Each property getter reads its value from the Texts and Icons helpers on
 * every call, and the author name reuses the plugin name text.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;

namespace TalvaRel
{
    public class TalvaRelInfo : GH_AssemblyInfo
    {
        public override string Name
        {
            get
            {
                return Texts.PluginName();
            }
        }
        public override System.Drawing.Bitmap Icon
        {
            get
            {
                return Icons.PluginIcon();
            }
        }

        public override string Description
        {
            get
            {
                return Texts.PluginDescription();
            }
        }
        public override Guid Id
        {
            get
            {
                // The id is parsed from text on each get, and the Guid constructor throws
                // FormatException if that text is not in a GUID format.
                return new Guid(Texts.PluginId());
            }
        }

        public override string AuthorName
        {
            get
            {
                return Texts.PluginName();
            }
        }
        public override string AuthorContact
        {
            get
            {
                return Texts.AuthorContact();
            }
        }
    }
}
