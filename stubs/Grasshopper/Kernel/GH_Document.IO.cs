// Stand-in for Grasshopper (Rhino's node editor), not the real library: a document writes objects (their
// kind, state, place on the canvas and wires) into an archive chunk and reads them back, and takes over
// the objects of another document.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using GH_IO.Serialization;
using Grasshopper.Kernel.Special;

namespace Grasshopper.Kernel
{
    public partial class GH_Document : GH_ISerializable
    {
        public bool Write(GH_IWriter writer) => Write(writer, m_objects);

        /// <summary>Writes the objects, and the wires between them, into the writer.</summary>
        public bool Write(GH_IWriter writer, IEnumerable<IGH_DocumentObject> objects)
        {
            List<IGH_DocumentObject> list = objects.ToList();
            GH_IWriter defs = writer.CreateChunk("DefinitionObjects");
            defs.SetInt32("ObjectCount", list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                IGH_DocumentObject obj = list[i];
                GH_IWriter chunk = defs.CreateChunk("Object", i);
                chunk.SetGuid("GUID", obj.ComponentGuid);
                chunk.SetString("Name", obj.Name);
                GH_IWriter container = chunk.CreateChunk("Container");
                if (!obj.Write(container)) return false;
                container.SetDrawingPointF("Pivot", obj.Attributes.Pivot);
                if (obj is IGH_Component c)
                {
                    WriteParams(container, "param_input", c.Params.Input);
                    WriteParams(container, "param_output", c.Params.Output);
                }
                else if (obj is IGH_Param p) WriteSources(container, p);
            }
            return true;
        }

        private static void WriteParams(GH_IWriter container, string name, IList<IGH_Param> parameters)
        {
            for (int i = 0; i < parameters.Count; i++)
            {
                GH_IWriter chunk = container.CreateChunk(name, i);
                parameters[i].Write(chunk);
                WriteSources(chunk, parameters[i]);
            }
        }

        private static void WriteSources(GH_IWriter chunk, IGH_Param param)
        {
            chunk.SetInt32("SourceCount", param.SourceCount);
            for (int i = 0; i < param.SourceCount; i++) chunk.SetGuid("Source", i, param.Sources[i].InstanceGuid);
        }

        /// <summary>Reads the objects written by Write and adds them, wired as they were, to this document.</summary>
        public bool Read(GH_IReader reader)
        {
            GH_IReader defs = reader.FindChunk("DefinitionObjects");
            if (defs == null) return false;
            int count = defs.GetInt32("ObjectCount");
            Dictionary<Guid, IGH_Param> byId = new Dictionary<Guid, IGH_Param>();
            List<(IGH_Param, GH_IReader)> wires = new List<(IGH_Param, GH_IReader)>();
            List<IGH_DocumentObject> read = new List<IGH_DocumentObject>();
            for (int i = 0; i < count; i++)
            {
                GH_IReader chunk = defs.FindChunk("Object", i);
                IGH_DocumentObject obj = Instances.ComponentServer.EmitObjectOrHostObject(chunk.GetGuid("GUID"));
                if (obj == null) continue;
                GH_IReader container = chunk.FindChunk("Container");
                obj.Read(container);
                obj.CreateAttributes();
                obj.Attributes.Pivot = container.GetDrawingPointF("Pivot");
                if (obj is IGH_Component c)
                {
                    ReadParams(container, "param_input", c.Params.Input, byId, wires);
                    ReadParams(container, "param_output", c.Params.Output, byId, wires);
                }
                else if (obj is IGH_Param p)
                {
                    byId[p.InstanceGuid] = p;
                    wires.Add((p, container));
                }
                read.Add(obj);
            }
            foreach (var (param, chunk) in wires)
                for (int i = 0; i < chunk.GetInt32("SourceCount"); i++)
                    if (byId.TryGetValue(chunk.GetGuid("Source", i), out IGH_Param source)) param.AddSource(source);
            foreach (IGH_DocumentObject obj in read) AddObject(obj, false);
            return true;
        }

        private static void ReadParams(GH_IReader container, string name, IList<IGH_Param> parameters,
            Dictionary<Guid, IGH_Param> byId, List<(IGH_Param, GH_IReader)> wires)
        {
            for (int i = 0; i < parameters.Count; i++)
            {
                GH_IReader chunk = container.FindChunk(name, i);
                if (chunk == null) continue;
                parameters[i].Read(chunk);
                byId[parameters[i].InstanceGuid] = parameters[i];
                wires.Add((parameters[i], chunk));
            }
        }

        /// <summary>Adds every object of the other document to this one (the other document still lists them).</summary>
        public void MergeDocument(GH_Document other)
        {
            List<IGH_DocumentObject> merged = other.m_objects.Where(o => !m_objects.Contains(o)).ToList();
            foreach (IGH_DocumentObject obj in merged)
            {
                if (obj is GH_DocumentObject d) d.m_document = this;
                m_objects.Add(obj);
                obj.AddedToDocument(this);
            }
            IsModified = true;
            if (merged.Count > 0) ObjectsAdded?.Invoke(this, new GH_DocObjectEventArgs(this, merged));
        }
    }

    public partial class GH_Document
    {
        private IGH_ActiveObject m_current;
        private bool m_currentExpired;

        /// <summary>
        /// An object expired while it is being solved stays expired after its turn, so that the next
        /// solution solves it again.
        /// </summary>
        internal void NoteExpired(IGH_ActiveObject obj)
        {
            if (SolutionState == GH_ProcessStep.Process && ReferenceEquals(obj, m_current)) m_currentExpired = true;
        }
    }

    public partial class GH_ComponentServer
    {
        private static Dictionary<Guid, Type> s_hostObjects;

        /// <summary>An object of a loaded plug-in, or one of Grasshopper's own objects, by its component id.</summary>
        internal IGH_DocumentObject EmitObjectOrHostObject(Guid id)
        {
            IGH_DocumentObject obj = EmitObject(id);
            if (obj != null) return obj;
            if (s_hostObjects == null)
            {
                s_hostObjects = new Dictionary<Guid, Type>();
                foreach (Type t in typeof(GH_Document).Assembly.GetTypes().Where(t => t.IsPublic && !t.IsAbstract && !t.ContainsGenericParameters
                    && typeof(IGH_DocumentObject).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null))
                {
                    try { s_hostObjects[((IGH_DocumentObject)Activator.CreateInstance(t)).ComponentGuid] = t; }
                    catch (TargetInvocationException) { }
                }
            }
            return s_hostObjects.TryGetValue(id, out Type type) ? (IGH_DocumentObject)Activator.CreateInstance(type) : null;
        }
    }
}

namespace Grasshopper.Kernel.Special
{
    public partial class GH_Panel
    {
        public override bool Write(GH_IWriter writer)
        {
            base.Write(writer);
            writer.SetString("UserText", UserText);
            return true;
        }

        public override bool Read(GH_IReader reader)
        {
            base.Read(reader);
            string text = null;
            if (reader.TryGetString("UserText", ref text)) UserText = text;
            return true;
        }
    }
}
