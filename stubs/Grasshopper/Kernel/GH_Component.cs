// Stand-in for Grasshopper (Rhino's node editor), not the real library: the component base class.
// A component registers its parameters when constructed and is solved as Grasshopper solves it:
// branch by branch (longest-list matching over branches), and item by item (longest list) for
// item-access inputs; a required input without data stops it with a warning.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GH_IO.Serialization;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Grasshopper.Kernel
{
    public partial interface IGH_Component : IGH_ActiveObject, IGH_PreviewObject
    {
        GH_ComponentParamServer Params { get; }
        string Message { get; set; }
        int RunCount { get; }
    }

    public abstract partial class GH_Component : GH_ActiveObject, IGH_Component
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

        protected GH_Component(string name, string nickname, string description, string category, string subCategory)
            : base(new GH_InstanceDescription(name, nickname, description, category, subCategory))
        {
            Params = new GH_ComponentParamServer(this);
            RegisterInputParams(new GH_InputParamManager(this));
            RegisterOutputParams(new GH_OutputParamManager(this));
        }

        public GH_ComponentParamServer Params { get; }
        public string Message { get; set; }
        public bool Hidden { get; set; }
        public int RunCount { get; private set; }
        /// <summary>True when any input or output carries geometry.</summary>
        public virtual bool IsPreviewCapable => Params.Input.Concat(Params.Output).Any(p => typeof(IGH_GeometricGoo).IsAssignableFrom(p.Type));
        public virtual bool IsBakeCapable => Params.Output.Any(p => typeof(IGH_GeometricGoo).IsAssignableFrom(p.Type));

        protected abstract void RegisterInputParams(GH_InputParamManager pManager);
        protected abstract void RegisterOutputParams(GH_OutputParamManager pManager);
        protected abstract void SolveInstance(IGH_DataAccess DA);
        protected virtual void BeforeSolveInstance() { }
        protected virtual void AfterSolveInstance() { }
        protected virtual void ValuesChanged() { }

        public override void CreateAttributes() => m_attributes = new GH_ComponentAttributes(this);

        public override void CollectData()
        {
            foreach (IGH_Param p in Params.Input) p.CollectData();
            Phase = GH_SolutionPhase.Collected;
        }

        public override void ClearData()
        {
            base.ClearData();
            foreach (IGH_Param p in Params.Input) p.ClearData();
            foreach (IGH_Param p in Params.Output) p.ClearData();
            RunCount = 0;
        }

        /// <summary>Runs SolveInstance once per iteration over the collected input data.</summary>
        public override void ComputeData()
        {
            Phase = GH_SolutionPhase.Computing;
            foreach (IGH_Param p in Params.Output) p.ClearData();
            RunCount = 0;
            foreach (IGH_Param p in Params.Input)
            {
                if (!p.Optional && p.VolatileData.IsEmpty)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"Input parameter {p.NickName} failed to collect data");
                    Phase = GH_SolutionPhase.Computed;
                    return;
                }
            }
            GH_DataAccess da = new GH_DataAccess(this);
            try
            {
                BeforeSolveInstance();
                da.Run(SolveInstanceSafely);
                AfterSolveInstance();
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + ex.Message);
            }
            Phase = GH_SolutionPhase.Computed;
        }

        private void SolveInstanceSafely(IGH_DataAccess da)
        {
            RunCount++;
            try { SolveInstance(da); }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Solution exception:" + (ex.InnerException ?? ex).Message);
            }
        }

        protected override void ExpireDownStreamObjects()
        {
            foreach (IGH_Param o in Params.Output)
                foreach (IGH_Param r in o.Recipients)
                {
                    IGH_ActiveObject top = GH_Document.TopLevel(r);
                    if (top.Phase != GH_SolutionPhase.Blank) top.ExpireSolution(false);
                }
        }

        public override bool DependsOn(IGH_ActiveObject potentialSource) => Params.Input.Any(p => p.DependsOn(potentialSource));

        // ---------- preview ----------

        public virtual BoundingBox ClippingBox
        {
            get
            {
                BoundingBox b = BoundingBox.Empty;
                foreach (IGH_Param p in Params.Output)
                    foreach (IGH_Goo g in p.VolatileData.AllData(true))
                        if (g is IGH_GeometricGoo geo) b.Union(geo.Boundingbox);
                return b;
            }
        }

        /// <summary>Draws the output geometry as wires, as Grasshopper's default preview does.</summary>
        public virtual void DrawViewportWires(IGH_PreviewArgs args)
        {
            Color c = args.WireColour;
            foreach (IGH_Param p in Params.Output)
                foreach (IGH_Goo g in p.VolatileData.AllData(true))
                {
                    switch (g.ScriptVariable())
                    {
                        case Point3d pt: args.Display.DrawPoint(pt, c); break;
                        case Curve crv: args.Display.DrawCurve(crv, c, args.DefaultCurveThickness); break;
                        case Line l: args.Display.DrawLine(l, c, args.DefaultCurveThickness); break;
                        case Brep br: args.Display.DrawBrepWires(br, c); break;
                        case Mesh m: args.Display.DrawMeshWires(m, c); break;
                        case Rectangle3d r: args.Display.DrawPolyline(r.ToPolyline(), c, args.DefaultCurveThickness); break;
                        case Circle ci: args.Display.DrawCircle(ci, c, args.DefaultCurveThickness); break;
                        case Box bx: args.Display.DrawBox(bx, c); break;
                    }
                }
        }

        public virtual void DrawViewportMeshes(IGH_PreviewArgs args)
        {
            foreach (IGH_Param p in Params.Output)
                foreach (IGH_Goo g in p.VolatileData.AllData(true))
                {
                    switch (g.ScriptVariable())
                    {
                        case Brep br: args.Display.DrawBrepShaded(br, args.ShadeMaterial); break;
                        case Mesh m: args.Display.DrawMeshShaded(m, args.ShadeMaterial); break;
                    }
                }
        }

        // ---------- value table ----------

        public bool GetValue(string valueName, bool @default) => m_values.TryGetValue(valueName, out object v) && v is bool b ? b : @default;
        public int GetValue(string valueName, int @default) => m_values.TryGetValue(valueName, out object v) && v is int i ? i : @default;
        public double GetValue(string valueName, double @default) => m_values.TryGetValue(valueName, out object v) && v is double d ? d : @default;
        public string GetValue(string valueName, string @default) => m_values.TryGetValue(valueName, out object v) && v is string s ? s : @default;
        public Color GetValue(string valueName, Color @default) => m_values.TryGetValue(valueName, out object v) && v is Color c ? c : @default;
        public void SetValue(string valueName, bool value) => SetValueObject(valueName, value);
        public void SetValue(string valueName, int value) => SetValueObject(valueName, value);
        public void SetValue(string valueName, double value) => SetValueObject(valueName, value);
        public void SetValue(string valueName, string value) => SetValueObject(valueName, value);
        public void SetValue(string valueName, Color value) => SetValueObject(valueName, value);
        private void SetValueObject(string name, object value) { m_values[name] = value; ValuesChanged(); }

        // ---------- menus ----------

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu) => AppendAdditionalComponentMenuItems(menu);
        protected virtual void AppendAdditionalComponentMenuItems(ToolStripDropDown menu) { }

        public override bool Write(GH_IWriter writer)
        {
            base.Write(writer);
            writer.SetBoolean("Hidden", Hidden);
            return true;
        }

        public override bool Read(GH_IReader reader)
        {
            base.Read(reader);
            bool hidden = false;
            if (reader.TryGetBoolean("Hidden", ref hidden)) Hidden = hidden;
            return true;
        }

        // ---------- parameter managers ----------

        public partial class GH_InputParamManager
        {
            private readonly GH_Component m_owner;
            internal GH_InputParamManager(GH_Component owner) { m_owner = owner; }

            public int ParamCount => m_owner.Params.Input.Count;
            public IGH_Param this[int index] => m_owner.Params.Input[index];
            public IGH_Param Param(int index) => m_owner.Params.Input[index];
            public void HideParameter(int index) { }

            public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
            {
                param.Name = name; param.NickName = nickname; param.Description = description; param.Access = access;
                m_owner.Params.RegisterInputParam(param);
                return m_owner.Params.Input.Count - 1;
            }

            private int Add<P>(P p, string name, string nickname, string description, GH_ParamAccess access, params object[] defaults) where P : IGH_Param
            {
                int i = AddParameter(p, name, nickname, description, access);
                if (defaults.Length > 0 && p is IGH_ParamBinding b) b.SetDefaults(defaults);
                return i;
            }

            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_GenericObject(), name, nickname, description, access);
            public int AddScriptVariableParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_ScriptVariable(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Number(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, double @default) => Add(new Param_Number(), name, nickname, description, access, @default);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<double> @default) => Add(new Param_Number(), name, nickname, description, access, @default.Cast<object>().ToArray());
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Integer(), name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, int @default) => Add(new Param_Integer(), name, nickname, description, access, @default);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access, IEnumerable<int> @default) => Add(new Param_Integer(), name, nickname, description, access, @default.Cast<object>().ToArray());
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Boolean(), name, nickname, description, access);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access, bool @default) => Add(new Param_Boolean(), name, nickname, description, access, @default);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_String(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access, string @default) => Add(new Param_String(), name, nickname, description, access, @default);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Colour(), name, nickname, description, access);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access, Color @default) => Add(new Param_Colour(), name, nickname, description, access, @default);
            public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Interval(), name, nickname, description, access);
            public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access, Interval @default) => Add(new Param_Interval(), name, nickname, description, access, @default);
            public int AddTransformParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Transform(), name, nickname, description, access);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Vector(), name, nickname, description, access);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access, Vector3d @default) => Add(new Param_Vector(), name, nickname, description, access, @default);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Point(), name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access, Point3d @default) => Add(new Param_Point(), name, nickname, description, access, @default);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Plane(), name, nickname, description, access);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access, Plane @default) => Add(new Param_Plane(), name, nickname, description, access, @default);
            public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Line(), name, nickname, description, access);
            public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access, Line @default) => Add(new Param_Line(), name, nickname, description, access, @default);
            public int AddCircleParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Circle(), name, nickname, description, access);
            public int AddCircleParameter(string name, string nickname, string description, GH_ParamAccess access, Circle @default) => Add(new Param_Circle(), name, nickname, description, access, @default);
            public int AddArcParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Arc(), name, nickname, description, access);
            public int AddRectangleParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Rectangle(), name, nickname, description, access);
            public int AddRectangleParameter(string name, string nickname, string description, GH_ParamAccess access, Rectangle3d @default) => Add(new Param_Rectangle(), name, nickname, description, access, @default);
            public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Box(), name, nickname, description, access);
            public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access, Box @default) => Add(new Param_Box(), name, nickname, description, access, @default);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Curve(), name, nickname, description, access);
            public int AddSurfaceParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Surface(), name, nickname, description, access);
            public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Brep(), name, nickname, description, access);
            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Mesh(), name, nickname, description, access);
            public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) => Add(new Param_Geometry(), name, nickname, description, access);
        }

        public partial class GH_OutputParamManager
        {
            private readonly GH_Component m_owner;
            internal GH_OutputParamManager(GH_Component owner) { m_owner = owner; }

            public int ParamCount => m_owner.Params.Output.Count;
            public IGH_Param this[int index] => m_owner.Params.Output[index];
            public void HideParameter(int index) { }

            public int AddParameter(IGH_Param param, string name, string nickname, string description, GH_ParamAccess access)
            {
                param.Name = name; param.NickName = nickname; param.Description = description; param.Access = access;
                m_owner.Params.RegisterOutputParam(param);
                return m_owner.Params.Output.Count - 1;
            }

            public int AddGenericParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_GenericObject(), name, nickname, description, access);
            public int AddNumberParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Number(), name, nickname, description, access);
            public int AddIntegerParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Integer(), name, nickname, description, access);
            public int AddBooleanParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Boolean(), name, nickname, description, access);
            public int AddTextParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_String(), name, nickname, description, access);
            public int AddColourParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Colour(), name, nickname, description, access);
            public int AddIntervalParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Interval(), name, nickname, description, access);
            public int AddTransformParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Transform(), name, nickname, description, access);
            public int AddVectorParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Vector(), name, nickname, description, access);
            public int AddPointParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Point(), name, nickname, description, access);
            public int AddPlaneParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Plane(), name, nickname, description, access);
            public int AddLineParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Line(), name, nickname, description, access);
            public int AddCircleParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Circle(), name, nickname, description, access);
            public int AddArcParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Arc(), name, nickname, description, access);
            public int AddRectangleParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Rectangle(), name, nickname, description, access);
            public int AddBoxParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Box(), name, nickname, description, access);
            public int AddCurveParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Curve(), name, nickname, description, access);
            public int AddSurfaceParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Surface(), name, nickname, description, access);
            public int AddBrepParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Brep(), name, nickname, description, access);
            public int AddMeshParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Mesh(), name, nickname, description, access);
            public int AddGeometryParameter(string name, string nickname, string description, GH_ParamAccess access) => AddParameter(new Param_Geometry(), name, nickname, description, access);
        }
    }

    /// <summary>The input and output parameters of a component.</summary>
    public partial class GH_ComponentParamServer
    {
        private readonly IGH_Component m_owner;
        internal GH_ComponentParamServer(IGH_Component owner) { m_owner = owner; }

        public List<IGH_Param> Input { get; } = new List<IGH_Param>();
        public List<IGH_Param> Output { get; } = new List<IGH_Param>();
        public IGH_Component Owner => m_owner;
        public int ParameterCount => Input.Count + Output.Count;

        public bool RegisterInputParam(IGH_Param newParam) => RegisterInputParam(newParam, Input.Count);
        public bool RegisterInputParam(IGH_Param newParam, int index)
        {
            Bind(newParam, GH_ParamKind.input);
            Input.Insert(Math.Min(index, Input.Count), newParam);
            return true;
        }

        public bool RegisterOutputParam(IGH_Param newParam) => RegisterOutputParam(newParam, Output.Count);
        public bool RegisterOutputParam(IGH_Param newParam, int index)
        {
            Bind(newParam, GH_ParamKind.output);
            Output.Insert(Math.Min(index, Output.Count), newParam);
            return true;
        }

        private void Bind(IGH_Param p, GH_ParamKind kind)
        {
            if (p is IGH_ParamBinding b) b.Bind(kind, m_owner);
        }

        public bool UnregisterInputParameter(IGH_Param param) { param.RemoveAllSources(); return Input.Remove(param); }
        public bool UnregisterOutputParameter(IGH_Param param)
        {
            foreach (IGH_Param r in param.Recipients.ToList()) r.RemoveSource(param);
            return Output.Remove(param);
        }

        public int IndexOfInputParam(string name) => Input.FindIndex(p => p.Name == name);
        public int IndexOfOutputParam(string name) => Output.FindIndex(p => p.Name == name);
        public int IndexOfInputParam(Guid id) => Input.FindIndex(p => p.InstanceGuid == id);
        public int IndexOfOutputParam(Guid id) => Output.FindIndex(p => p.InstanceGuid == id);
        public void OnParametersChanged() { }
    }

    /// <summary>How the host ties a parameter to its component and sets its default data.</summary>
    internal partial interface IGH_ParamBinding
    {
        void Bind(GH_ParamKind kind, IGH_Component owner);
        void SetDefaults(object[] values);
    }
}
