/*
 * Draws the Internalise_10 parameter as a capsule with a name label and a second, clickable
 * button, and turns presses on that button into solutions. A left press sets the owner's
 * buttonDown and expires its solution so that it internalises. A release, or a move seen with the
 * left button no longer held, clears the flag and expires again so the output returns to a status
 * count. Layout computes both button rectangles, which rendering, hit-testing and tooltips then
 * share.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace RenreTor.Rh
{
  public class InternaliseObjectAttributes : GH_Attributes<Internalise_10>
  {
    // Button
    private RectangleF buttonBounds;
    private RectangleF buttonBounds2;

    // Bool to see if need to re add and call InternaliseData
    bool justclicked = false;

    // Some elements don't need input grips
    public override bool HasInputGrip
    {
      get
      {
        return false;
      }
    }

    // Display generic hover tooltip
    public override bool TooltipEnabled
    {
      get
      {
        return true;
      }
    }

    // Constructor
    public InternaliseObjectAttributes(Internalise_10 owner) : base(owner)
    {
      // Running layout here gives the button rectangles their values before the first mouse event
      // or render.
      PerformLayout();
      justclicked = false;
    }

    // Set capsule shape and button bounds
    protected override void Layout()
    {
      // Converts the pivot to integer coordinates before the rectangles are built from it.
      Pivot = GH_Convert.ToPoint(Pivot);

      int basewidth = GH_FontServer.StringWidth(this.Owner.NickName, GH_FontServer.StandardAdjusted);

      int buttonSize = 50;

      // For example, a nickname 60 wide gives basewidth 76: the label rectangle is 76 by 22 at the
      // pivot, the button is 50 by 22 starting 76 to the right, and Bounds is 126 by 22. The
      // insets below then shrink the two rectangles to 72 by 18 and 46 by 18.
      basewidth += 16;

      buttonBounds = new RectangleF(this.Pivot, new Size(basewidth, 22));
      buttonBounds2 = new RectangleF(buttonBounds.Right, buttonBounds.Top, buttonSize, buttonBounds.Height);

      Bounds = RectangleF.Union(buttonBounds, buttonBounds2);

      // Insetting after Bounds is set leaves a 2-unit margin between the capsule outline and the
      // hit and drawing areas.
      buttonBounds.Inflate(-2, -2);
      buttonBounds2.Inflate(-2, -2);
    }

    // Set up a tooltip up if hovering buttons
    public override void SetupTooltip(PointF point, GH_TooltipDisplayEventArgs e)
    {

      if (buttonBounds2.Contains(point))
      {
        e.Icon = Owner.Icon_24x24;
        e.Title = BRABEVAN_GH.Names.THREE;
        e.Text = BRABEVAN_GH.Descriptions.TWO;
        return;
      }

      base.SetupTooltip(point, e);
    }

    // Make buttons clickable
    public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
    {

      // Clicks below half zoom or outside the second button fall through to the base behaviour.
      if (e.Button == MouseButtons.Left && sender.Viewport.Zoom >= 0.5f)
      {
        if (buttonBounds2.Contains(e.CanvasLocation))
        {
          justclicked = true;

          Owner.buttonDown = true;
          Owner.ExpireSolution(true);
          // Capture routes the following mouse events here, so the release reaches
          // RespondToMouseUp and clears the flag.
          return GH_ObjectResponse.Capture;
        }
      }
      return base.RespondToMouseDown(sender, e);
    }

    public override GH_ObjectResponse RespondToMouseUp(GH_Canvas sender, GH_CanvasMouseEvent e)
    {

      // Any release clears the flag while it is set, and expiring again makes the owner output its
      // count message instead of internalising.
      if (Owner.buttonDown || justclicked)
      {
        justclicked = false;
        Owner.buttonDown = false;
        Owner.ExpireSolution(true);
        return GH_ObjectResponse.Release;
      }

      return base.RespondToMouseUp(sender, e);
    }

    // Mouse events to and from outside the UI canvas, to avoid locked states
    // Most handy its the clean dependency of Rhino replacement, because after deleting
    // the origin geometry the parameter remains locked and requires a restart

    public override GH_ObjectResponse RespondToMouseMove(GH_Canvas sender, GH_CanvasMouseEvent e)
    {
      // Covers a release that never arrived as a mouse up, for example one made outside the
      // canvas, so that buttonDown does not stay set.
      if ((justclicked) & (e.Button != MouseButtons.Left))
      {
        justclicked = false;
        Owner.buttonDown = false;
        Owner.ExpireSolution(true);
        return GH_ObjectResponse.Release;
      }

      return base.RespondToMouseMove(sender, e);
    }

    protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
    {

      if (channel == GH_CanvasChannel.Wires)
      {

        RectangleF _visible = Bounds;
        // IsVisible pads the rectangle by 10 and writes it back through ref, where it is then
        // stored in Bounds; drawing happens only when the call returns true.
        bool _invisible = canvas.Viewport.IsVisible(ref _visible, 10.0f);
        Bounds = _visible;

        if (_invisible)
        {

          // Definitions
          int fade = GH_Canvas.ZoomFadeLow;

          GH_PaletteStyle impliedStyle = GH_CapsuleRenderEngine.GetImpliedStyle(GH_Palette.Normal, Selected, Owner.Locked, true);

          GH_Capsule mainCapsule = GH_Capsule.CreateCapsule(Bounds, GH_Palette.White);
          mainCapsule.Font = GH_FontServer.StandardAdjusted;
          mainCapsule.AddOutputGrip(OutputGrip.Y);
          mainCapsule.Render(graphics, Selected, Owner.Locked, true);
          mainCapsule.Dispose();


          // Button 1 contains the component name, no other current function
          if (Owner.NickName.Length > 0)
          {
            canvas.SetSmartTextRenderingHint();
            // The text alpha comes from the canvas zoom fade value.
            SolidBrush solidBrush = new SolidBrush(Color.FromArgb(fade, impliedStyle.Text));
            graphics.DrawString(this.Owner.NickName, GH_FontServer.StandardAdjusted, solidBrush, buttonBounds, GH_TextRenderingConstants.CenterCenter);
            solidBrush.Dispose();
          }

          // Button 2
          GH_Capsule button2Capsule = GH_Capsule.CreateCapsule(buttonBounds2, GH_Palette.Black, 1, 9);
          button2Capsule.RenderEngine.RenderGrips(graphics);

          // The button uses the black palette in both states: while held, its path is filled with
          // a vertical gradient from the fill colour to that colour offset by 100; otherwise the
          // standard background and highlight are drawn.
          impliedStyle = GH_Skin.palette_black_standard;

          // Change behaviour on mouse button down
          if (Owner.buttonDown)
          {
            System.Drawing.Drawing2D.LinearGradientBrush linearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(button2Capsule.Box, GH_GraphicsUtil.OffsetColour(impliedStyle.Fill, 0), GH_GraphicsUtil.OffsetColour(impliedStyle.Fill, 100), System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            graphics.FillPath(linearGradientBrush, button2Capsule.OutlineShape);
            linearGradientBrush.Dispose();
          }
          else
          {
            button2Capsule.RenderEngine.RenderBackground(graphics, canvas.Viewport.Zoom, impliedStyle);
            button2Capsule.RenderEngine.RenderHighlight(graphics);
          }
          button2Capsule.RenderEngine.RenderOutlines(graphics, canvas.Viewport.Zoom, impliedStyle);
          button2Capsule.Dispose();

        }
      }
    }
  }
}
