// Stand-in for Grasshopper (Rhino's node editor), not the real library: object attributes (layout on the
// canvas, rendering, mouse responses, tooltips).
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace Grasshopper.Kernel
{
    public partial interface IGH_Attributes
    {
        RectangleF Bounds { get; set; }
        PointF Pivot { get; set; }
        IGH_DocumentObject DocObject { get; }
        IGH_Attributes Parent { get; set; }
        IGH_Attributes GetTopLevel { get; }
        bool IsTopLevel { get; }
        bool Selected { get; set; }
        Guid InstanceGuid { get; }
        bool HasInputGrip { get; }
        bool HasOutputGrip { get; }
        PointF InputGrip { get; }
        PointF OutputGrip { get; }
        bool TooltipEnabled { get; }
        void ExpireLayout();
        void PerformLayout();
        void RenderToCanvas(GH_Canvas canvas, GH_CanvasChannel channel);
        bool IsPickRegion(PointF point);
        bool IsMenuRegion(PointF point);
        bool IsTooltipRegion(PointF canvasPoint);
        GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e);
        GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e);
        GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e);
        GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e);
        void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e);
    }

    public abstract partial class GH_Attributes<T> : IGH_Attributes where T : IGH_DocumentObject
    {
        private bool m_layoutExpired = true;

        protected GH_Attributes(T owner) { Owner = owner; }

        public T Owner { get; }
        public IGH_DocumentObject DocObject => Owner;
        public IGH_Attributes Parent { get; set; }
        public IGH_Attributes GetTopLevel => Parent == null ? this : Parent.GetTopLevel;
        public bool IsTopLevel => Parent == null;
        public virtual RectangleF Bounds { get; set; }
        public virtual PointF Pivot { get; set; }
        public virtual bool Selected { get; set; }
        public Guid InstanceGuid => Owner.InstanceGuid;
        public virtual bool HasInputGrip => true;
        public virtual bool HasOutputGrip => true;
        public virtual PointF InputGrip => new PointF(Bounds.Left, Bounds.Top + Bounds.Height / 2);
        public virtual PointF OutputGrip => new PointF(Bounds.Right, Bounds.Top + Bounds.Height / 2);
        public virtual bool TooltipEnabled => true;
        public virtual bool AllowMessageBalloon => true;

        public void ExpireLayout() => m_layoutExpired = true;

        public void PerformLayout()
        {
            if (!m_layoutExpired) return;
            Layout();
            m_layoutExpired = false;
        }

        protected virtual void Layout()
        {
            SizeF size = GH_FontServer.MeasureString(Owner.NickName ?? Owner.Name ?? "?", GH_FontServer.Standard);
            float w = Math.Max(50, size.Width + 10), h = 20;
            Bounds = new RectangleF(Pivot.X - w / 2, Pivot.Y - h / 2, w, h);
        }

        public void RenderToCanvas(GH_Canvas canvas, GH_CanvasChannel channel)
        {
            PerformLayout();
            if (canvas.Graphics != null) Render(canvas, canvas.Graphics, channel);
        }

        protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Objects) return;
            using (GH_Capsule capsule = GH_Capsule.CreateTextCapsule(Bounds, Bounds, GH_Palette.Normal, Owner.NickName ?? string.Empty))
                capsule.Render(graphics, Selected, false, false);
        }

        public virtual bool IsPickRegion(PointF point) => Bounds.Contains(point);
        public virtual bool IsMenuRegion(PointF point) => Bounds.Contains(point);
        public virtual bool IsTooltipRegion(PointF canvasPoint) => Bounds.Contains(canvasPoint);

        public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
        public virtual GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
        public virtual GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
        public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;

        public virtual void SetupTooltip(PointF canvasPoint, GH_TooltipDisplayEventArgs e)
        {
            e.Title = $"{Owner.Name} ({Owner.NickName})";
            e.Text = Owner.Description;
            e.Icon = Owner.Icon_24x24;
        }
    }

    public partial class GH_FloatingParamAttributes : GH_Attributes<IGH_Param>
    {
        public GH_FloatingParamAttributes(IGH_Param param) : base(param) { }
    }

    public partial class GH_LinkedParamAttributes : GH_Attributes<IGH_Param>
    {
        public GH_LinkedParamAttributes(IGH_Param param, IGH_Attributes parent) : base(param) { Parent = parent; }
        protected override void Layout() { }
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) { }
    }
}

namespace Grasshopper.Kernel.Attributes
{
    /// <summary>A component box: inputs on the left, outputs on the right, the name in the middle.</summary>
    public partial class GH_ComponentAttributes : GH_Attributes<IGH_Component>
    {
        protected RectangleF m_innerBounds;

        public GH_ComponentAttributes(IGH_Component component) : base(component) { }

        public RectangleF ContentBox => m_innerBounds;

        protected override void Layout()
        {
            RectangleF box = LayoutComponentBox(Owner);
            LayoutInputParams(Owner, box);
            LayoutOutputParams(Owner, box);
            m_innerBounds = box;
            Bounds = LayoutBounds(Owner, box);
        }

        public static RectangleF LayoutComponentBox(IGH_Component owner)
        {
            int rows = Math.Max(1, Math.Max(owner.Params.Input.Count, owner.Params.Output.Count));
            float h = Math.Max(24, rows * 20);
            float w = Math.Max(24, GH_FontServer.StringWidth(owner.NickName ?? string.Empty, GH_FontServer.Standard) + 8);
            PointF pivot = owner.Attributes.Pivot;
            return new RectangleF(pivot.X - w / 2, pivot.Y - h / 2, w, h);
        }

        public static void LayoutInputParams(IGH_Component owner, RectangleF componentBox)
        {
            int n = owner.Params.Input.Count;
            float w = owner.Params.Input.Select(p => (float)GH_FontServer.StringWidth(p.NickName ?? string.Empty, GH_FontServer.StandardAdjusted)).DefaultIfEmpty(0).Max() + 6;
            for (int i = 0; i < n; i++)
            {
                float h = componentBox.Height / n;
                owner.Params.Input[i].Attributes.Bounds = new RectangleF(componentBox.Left - w, componentBox.Top + i * h, w, h);
                owner.Params.Input[i].Attributes.Pivot = new PointF(componentBox.Left - w / 2, componentBox.Top + (i + 0.5f) * h);
            }
        }

        public static void LayoutOutputParams(IGH_Component owner, RectangleF componentBox)
        {
            int n = owner.Params.Output.Count;
            float w = owner.Params.Output.Select(p => (float)GH_FontServer.StringWidth(p.NickName ?? string.Empty, GH_FontServer.StandardAdjusted)).DefaultIfEmpty(0).Max() + 6;
            for (int i = 0; i < n; i++)
            {
                float h = componentBox.Height / n;
                owner.Params.Output[i].Attributes.Bounds = new RectangleF(componentBox.Right, componentBox.Top + i * h, w, h);
                owner.Params.Output[i].Attributes.Pivot = new PointF(componentBox.Right + w / 2, componentBox.Top + (i + 0.5f) * h);
            }
        }

        public static RectangleF LayoutBounds(IGH_Component owner, RectangleF bounds)
        {
            foreach (IGH_Param p in owner.Params.Input.Concat(owner.Params.Output)) bounds = RectangleF.Union(bounds, p.Attributes.Bounds);
            return bounds;
        }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel == GH_CanvasChannel.Wires)
            {
                foreach (IGH_Param p in Owner.Params.Input)
                    foreach (IGH_Param s in p.Sources)
                        GH_Painter.DrawWire(graphics, s.Attributes.OutputGrip, p.Attributes.InputGrip);
                return;
            }
            if (channel != GH_CanvasChannel.Objects) return;
            GH_Palette palette = Owner.RuntimeMessageLevel == GH_RuntimeMessageLevel.Error ? GH_Palette.Error
                : Owner.RuntimeMessageLevel == GH_RuntimeMessageLevel.Warning ? GH_Palette.Warning : GH_Palette.Normal;
            using (GH_Capsule capsule = GH_Capsule.CreateCapsule(Bounds, palette))
            {
                foreach (IGH_Param p in Owner.Params.Input) capsule.AddInputGrip(p.Attributes.InputGrip.Y);
                foreach (IGH_Param p in Owner.Params.Output) capsule.AddOutputGrip(p.Attributes.OutputGrip.Y);
                capsule.Render(graphics, Selected, Owner.Locked, Owner.Hidden);
            }
            graphics.DrawString(Owner.NickName ?? string.Empty, GH_FontServer.StandardAdjusted, Brushes.Black, m_innerBounds, GH_TextRenderingConstants.CenterCenter);
            foreach (IGH_Param p in Owner.Params.Input.Concat(Owner.Params.Output))
                graphics.DrawString(p.NickName ?? string.Empty, GH_FontServer.StandardAdjusted, Brushes.Black, p.Attributes.Bounds, GH_TextRenderingConstants.CenterCenter);
            if (!string.IsNullOrEmpty(Owner.Message))
                graphics.DrawString(Owner.Message, GH_FontServer.StandardAdjusted, Brushes.Black,
                    new RectangleF(Bounds.X, Bounds.Bottom, Bounds.Width, 16), GH_TextRenderingConstants.CenterCenter);
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
    }

    /// <summary>Attributes whose box the user can resize by dragging its borders.</summary>
    public abstract partial class GH_ResizableAttributes<T> : GH_Attributes<T> where T : IGH_DocumentObject
    {
        protected GH_ResizableAttributes(T owner) : base(owner) { Bounds = new RectangleF(0, 0, 100, 100); }
        protected abstract Size MinimumSize { get; }
        protected abstract Size MaximumSize { get; }
        protected virtual Padding SizingBorders => new Padding(6);

        protected override void Layout()
        {
            RectangleF b = Bounds;
            float w = Math.Max(MinimumSize.Width, Math.Min(MaximumSize.Width, b.Width));
            float h = Math.Max(MinimumSize.Height, Math.Min(MaximumSize.Height, b.Height));
            Bounds = new RectangleF(Pivot.X, Pivot.Y, w, h);
        }
    }
}
