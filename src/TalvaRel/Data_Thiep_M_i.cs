/*
 * Adds a floating canvas object with a button that internalises referenced geometry. A left click
 * on the button sets buttonDown and expires the solution. On that pressed pass, GetSelected walks
 * every parameter in the document and, for Brep, Geometry, Surface, Curve, Point and Mesh
 * parameters with no wires whose data includes referenced geometry, builds a new parameter of the
 * same kind holding that geometry as persistent data. CollectVolatileData_Custom then adds each
 * new parameter to the document and wires it in as the original's source. Releasing the mouse
 * clears the flag and solves again, and that pass reports how many parameters the last press
 * created, read from the lists it left behind.
 */
using System;
using System.Collections.Generic;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using System.Drawing;
using System.Windows.Forms;
using TalvaRel.norsaDex;
using RenreTor.Midi;

namespace TalvaRel
{
    public class Internalise : GH_Param<IGH_Goo>, ICategoryIndexed
    {
        public ushort CategoryIndex => 10;
        /// <summary>
        /// New parameters created by the last pressed pass. Index i pairs with
        /// myInternalConnections[i], the existing parameter it feeds; GetSelected only ever adds to
        /// both lists together, so their counts stay equal.
        /// </summary>
        private readonly List<IGH_Param> myInternalItems = new List<IGH_Param>();
        private readonly List<IGH_Param> myInternalConnections = new List<IGH_Param>();
        /// <summary>
        /// Set by InternaliseObjectAttributes: true on mouse down over the button, false on release
        /// or when the left button is no longer held. Each change is followed by an immediate
        /// expiry, so the next CollectVolatileData_Custom sees the new value.
        /// </summary>
        public bool buttonDown = false;

        public Internalise() : base(new GH_InstanceDescription(TenThongDiep.Speedy, TenThongDiep.Speedy, TenThongDiep.VersionBemerkung1, ChuyenDoiTo.MuAim, ChuyenDoiTo.PhanMucMacDinh)) { }
        public override void CreateAttributes()
        {
            m_attributes = new InternaliseObjectAttributes(this);
        }
        public override Guid ComponentGuid => new Guid(TenThongDiep.VersionBemerkung2);
        public override bool IconCapableUI => false;

        public override GH_ParamKind Kind => GH_ParamKind.floating;
        protected override Bitmap Icon => ICVecow.IconInternalise();

        /// <summary>
        /// Each solve outputs exactly one string at path {0}: a success text on the pressed pass,
        /// otherwise a status text. m_data is cleared first so messages never pile up across
        /// solves.
        /// </summary>
        protected override void CollectVolatileData_Custom()
        {
            // clear internal objects
            m_data.Clear();

            if (buttonDown) // if user has pressed button, itemize
            {
                // internalise referenced geometry of all parameters in the document
                myInternalItems.Clear();
                // Both lists are cleared together so their indices stay paired for the loop below.
                myInternalConnections.Clear();
                GetSelected();

                // internalise all found parameters and preserve their connections
                if (myInternalItems.Count > 0)
                {
                    for (int i = 0; i < myInternalItems.Count; i++)
                    {
                        // The original parameter gains the new one as its source and from then on
                        // reads the internalised copy through the wire. Because it now has a
                        // source, _internaliseData skips it on any later press.
                        OnPingDocument().AddObject(myInternalItems[i], false);
                        myInternalConnections[i].AddSource(myInternalItems[i]);
                    }
                }

                // set success message
                m_data.Append(new GH_String(TenThongDiep.ReferenceBemerkung1), new GH_Path(0));
            }
            else // button isn't pressed, report current status
            {
                // On the released pass the lists still hold the previous press's results, so this
                // count is what that press created. Before any press the count is zero and the
                // other message is shown.
                if (myInternalItems.Count > 0)
                    m_data.Append(new GH_String(string.Format(TenThongDiep.Reference1, myInternalItems.Count)), new GH_Path(0));
                else
                    m_data.Append(new GH_String(TenThongDiep.ReferenceBemerkung2), new GH_Path(0));
            }
        }

        /// <summary>
        /// Scans every object in the document, not only selected ones. For each parameter of the
        /// six handled kinds that _internaliseData accepts, it builds a replacement parameter and
        /// records it together with the original.
        /// </summary>
        private void GetSelected()
        {
            GH_Document doc = OnPingDocument();

            foreach (IGH_DocumentObject obj in doc.Objects)
            {
                IGH_Param param = obj as IGH_Param;
                if (param != null)
                {
                    // The new parameter sits one original-width to the left at the original's Y,
                    // because newY is zero. Example: pivot (300, 120) and width 60 give (240,
                    // 120).
                    int width = (int)param.Attributes.Bounds.Width;
                    int newX = (int)param.Attributes.Pivot.X - width;
                    int newY = 0;
                    int newYDataIcon = (int)param.Attributes.Pivot.Y - newY;

                    // A fresh structure for each parameter, filled through ref by
                    // _internaliseData. It is discarded when that call returns false.
                    GH_Structure<IGH_GeometricGoo> newData = new GH_Structure<IGH_GeometricGoo>();

                    // In this pattern switch the first matching case wins, and parameters of any
                    // other type are left alone. Each case repeats the same steps with its own
                    // concrete type so that the new parameter matches the original's kind.
                    switch (param)
                    {
                        case Param_Brep cPB1: if (_internaliseData(param, ref newData))
                            {
                                Param_Brep p1 = new Param_Brep();
                                // Gives the new parameter attributes, so its Pivot can be set
                                // below.
                                p1.CreateAttributes();

                                // Stores the collected geometry inside the new parameter as
                                // persistent data, so it no longer depends on the referenced
                                // objects.
                                p1.SetPersistentData(newData);

                                p1.Attributes.Pivot = new PointF(newX, newYDataIcon);
                                // Marks the layout stale so the bounds are recomputed around the
                                // new pivot.
                                p1.Attributes.ExpireLayout();

                                // save new parameter and its connection
                                myInternalItems.Add(p1);
                                myInternalConnections.Add(param);
                            }
                            break;
                        case Param_Geometry cPG1: if (_internaliseData(param, ref newData))
                            {
                                Param_Geometry p1 = new Param_Geometry();
                                p1.CreateAttributes();

                                p1.SetPersistentData(newData);

                                p1.Attributes.Pivot = new PointF(newX, newYDataIcon);
                                p1.Attributes.ExpireLayout();

                                // save new parameter and its connection
                                myInternalItems.Add(p1);
                                myInternalConnections.Add(param);
                            }
                            break;
                        case Param_Surface cPS1: if (_internaliseData(param, ref newData))
                            {
                                Param_Surface p1 = new Param_Surface();
                                p1.CreateAttributes();

                                p1.SetPersistentData(newData);

                                p1.Attributes.Pivot = new PointF(newX, newYDataIcon);
                                p1.Attributes.ExpireLayout();

                                // save new parameter and its connection
                                myInternalItems.Add(p1);
                                myInternalConnections.Add(param);
                            }
                            break;
                        case Param_Curve cPC1: if (_internaliseData(param, ref newData))
                            {
                                Param_Curve p1 = new Param_Curve();
                                p1.CreateAttributes();
                                p1.SetPersistentData(newData);
                                p1.Attributes.Pivot = new PointF(newX, newYDataIcon);
                                p1.Attributes.ExpireLayout();

                                // save new parameter and its connection
                                myInternalItems.Add(p1);
                                myInternalConnections.Add(param);
                            }
                            break;
                        case Param_Point cPP1: if (_internaliseData(param, ref newData))
                            {
                                Param_Point p1 = new Param_Point();
                                p1.CreateAttributes();

                                p1.SetPersistentData(newData);

                                p1.Attributes.Pivot = new PointF(newX, newYDataIcon);
                                p1.Attributes.ExpireLayout();

                                // save new parameter and its connection
                                myInternalItems.Add(p1);
                                myInternalConnections.Add(param);
                            }
                            break;
                        case Param_Mesh cPM1: if (_internaliseData(param, ref newData))
                            {
                                Param_Mesh p1 = new Param_Mesh();
                                p1.CreateAttributes();

                                p1.SetPersistentData(newData);

                                p1.Attributes.Pivot = new PointF(newX, newYDataIcon);
                                p1.Attributes.ExpireLayout();

                                // save new parameter and its connection
                                myInternalItems.Add(p1);
                                myInternalConnections.Add(param);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills structure with all of the parameter's volatile items, swapping referenced ones for
        /// copies that carry no reference. It returns true only if at least one item was
        /// referenced. Example: three items with one referenced give three items in structure and
        /// true; three internal items give three items and false, so the caller does nothing.
        /// </summary>
        private bool _internaliseData(IGH_Param param, ref GH_Structure<IGH_GeometricGoo> structure)
        {
            string type = param.Type.ToString();
            bool b = false;

            // check if param has external data
            if (param.SourceCount == 0)
            {
                // AllData(true) skips null items, so empty slots do not reach the structure.
                foreach (IGH_GeometricGoo goo in param.VolatileData.AllData(true))
                {
                    // geometry is referenced
                    if (goo.IsReferencedGeometry)
                    {
                        b = true;

                        // _internalise referenced geometry and add resulting object to the goo list
                        structure.Append(GH_Convert.ToGeometricGoo(GH_Convert.ToGeometryBase(goo)));
                    }
                    // geometry is already internalised
                    else
                    {
                        // add internal data to goo list
                        structure.Append(goo);
                    }
                }
            }
            return b;
        }
    }

    public class InternaliseObjectAttributes : GH_Attributes<Internalise>
    {
        /// <summary>
        /// button is the nickname area and buttonLabel the clickable area to its right; Layout sets
        /// both.
        /// </summary>
        private RectangleF button, buttonLabel;
        /// <summary>
        /// Records that a press began on this object's button, so mouse move and mouse up know they
        /// must end it.
        /// </summary>
        private bool mouseDownButton = false;

        public override bool HasInputGrip => false;
        public override bool TooltipEnabled => true;

        public InternaliseObjectAttributes(Internalise owner) : base(owner)
        {
            // Layout runs at construction so the rectangles are valid before the first render or
            // hit test.
            PerformLayout();
            mouseDownButton = false;
        }

        /// <summary>
        /// Sizes the object from its nickname. Example: a nickname 40 px wide gives a 56×22 button,
        /// a 50×22 label, and Bounds of 106×22 starting at the pivot.
        /// </summary>
        protected override void Layout()
        {
            // create container bounds
            Pivot = GH_Convert.ToPoint(Pivot);
            int inputWidth = GH_FontServer.StringWidth(Owner.NickName, GH_FontServer.StandardAdjusted);
            int labelWidth = 50;
            inputWidth += 16;

            button = new RectangleF(Pivot, new Size(inputWidth, 22));
            buttonLabel = new RectangleF(button.Right + 0, button.Top, labelWidth, button.Height);
            Bounds = RectangleF.Union(button, buttonLabel);

            // The rectangles are inset by 2 px on each side after Bounds is taken, so Bounds keeps
            // full size while the drawn and clickable areas sit inside it.
            button.Inflate(-2, -2);
            buttonLabel.Inflate(-2, -2);
        }

        public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
        {
            // The custom tooltip shows only over the clickable area; everywhere else falls back to
            // the default.
            if (buttonLabel.Contains(point))
            {
                e.Icon = Owner.Icon_24x24;
                e.Title = TenThongDiep.Speedy;
                e.Text = TenThongDiep.VersionsnummerBemerkung1;
            }
            else
                base.SetupTooltip(point, e);
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Clicks are ignored when the canvas is zoomed out below 0.5.
                if (sender.Viewport.Zoom >= 0.5f)
                {
                    if (buttonLabel.Contains(e.CanvasLocation))
                    {
                        mouseDownButton = true;
                        Owner.buttonDown = true;
                        // An immediate recompute, so the internalising pass runs during this
                        // click.
                        Owner.ExpireSolution(true);
                        // Capturing the mouse routes the matching mouse up back to this object
                        // even if the pointer has left it.
                        return GH_ObjectResponse.Capture;
                    }
                }
            }
            return base.RespondToMouseDown(sender, e);
        }
        public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Clears both flags and solves again, so the output switches from the success text to
            // the status text.
            if (Owner.buttonDown || mouseDownButton)
            {
                mouseDownButton = false;
                Owner.buttonDown = false;
                Owner.ExpireSolution(true);
                return GH_ObjectResponse.Release;
            }
            return base.RespondToMouseUp(sender, e);
        }
        public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (mouseDownButton)
            {
                // If the left button is no longer held while captured, the press is ended the same
                // way as on mouse up.
                if (e.Button != MouseButtons.Left)
                {
                    mouseDownButton = false;
                    Owner.buttonDown = false;
                    Owner.ExpireSolution(true);
                    return GH_ObjectResponse.Release;
                }
            }
            return base.RespondToMouseMove(sender, e);
        }
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            // Everything is drawn in the Wires channel only; other channels draw nothing.
            if (channel == GH_CanvasChannel.Wires)
            {
                // decide whether to draw or not
                RectangleF bounds = Bounds;
                // IsVisible takes the bounds by ref with a 10 px margin, which is why Bounds is
                // written back. Drawing is skipped when the object is off screen.
                bool flag = canvas.Viewport.IsVisible(ref bounds, 10f);
                Bounds = bounds;
                if (flag)
                {
                    GH_Capsule capsule;
                    // Alpha taken from the zoom fade level and used for the nickname text.
                    int num = GH_Canvas.ZoomFadeLow;
                    GH_PaletteStyle impliedStyle = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Normal, Selected, Owner.Locked, true);

                    // draw capsule
                    capsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.Black);
                    capsule.Font = GH_FontServer.StandardAdjusted;
                    // The output grip is drawn at the attributes' OutputGrip height on the right
                    // edge.
                    capsule.AddOutputGrip(OutputGrip.Y);
                    capsule.Render(graphics, Selected, Owner.Locked, true);
                    capsule.Dispose();

                    // draw label text in the middle
                    if (Owner.NickName.Length > 0)
                    {
                        canvas.SetSmartTextRenderingHint();
                        SolidBrush solidBrush = new SolidBrush(Color.FromArgb(num, impliedStyle.Text));
                        // The nickname is centred inside the inset button rectangle.
                        graphics.DrawString(Owner.NickName, GH_FontServer.StandardAdjusted, solidBrush, button, GH_TextRenderingConstants.CenterCenter);
                        solidBrush.Dispose();
                    }

                    // draw button
                    GH_Capsule buttonLabel = GH_Capsule.CreateCapsule(this.buttonLabel, GH_Palette.Grey, 1, 9);
                    // This local capsule shadows the field; this.buttonLabel above is the layout
                    // rectangle.
                    buttonLabel.RenderEngine.RenderGrips(graphics);

                    impliedStyle = GH_Skin.palette_black_standard;
                    // A pressed button is filled with a vertical gradient from the fill colour to
                    // a version offset by 100. Otherwise it gets the normal background and
                    // highlight. Both states get outlines.
                    if (Owner.buttonDown)
                    {
                        System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(buttonLabel.Box,
                            GH_GraphicsUtil.OffsetColour(impliedStyle.Fill, 0), GH_GraphicsUtil.OffsetColour(impliedStyle.Fill, 100),
                            System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                        graphics.FillPath(brush, buttonLabel.OutlineShape);
                        brush.Dispose();
                    }
                    else
                    {
                        buttonLabel.RenderEngine.RenderBackground(graphics, canvas.Viewport.Zoom, impliedStyle);
                        buttonLabel.RenderEngine.RenderHighlight(graphics);
                    }

                    buttonLabel.RenderEngine.RenderOutlines(graphics, canvas.Viewport.Zoom, impliedStyle);
                    buttonLabel.Dispose();
                }
            }
        }
    }
}
