/*
 * Draws a circle tag with text in Rhino viewports for each entry of locations while Enable is
 * true, labelling each from texts. The tag at highlightIndex is drawn in cyan at double thickness,
 * and its label comes from selectText.
 */
using Rhino;
using Rhino.Geometry;
using Rhino.DocObjects;
using System.Windows.Forms;
using Rhino.Display;

namespace TalvaRel
{
    internal class DisplayTags
    {
        private bool enable;
        public Point3d[] locations;
        public string[] texts;
        public double selRadius;
        public int highlightIndex = -1;
        public string[] selectText;

        public DisplayTags(double radius)
        {
            selRadius = radius;
        }

        public void Clear()
        {
            locations = null;
            texts = null;
        }

        public bool Enable
        {
            get { return enable; }
            // Setting true adds DrawOverlay to the static display event and setting false removes
            // it, so each true needs a matching false for the handler to come off.
            set
            {
                enable = value;
                if (enable)
                {
                    DisplayPipeline.DrawOverlay += DrawOverlay;
                }
                else
                {
                    DisplayPipeline.DrawOverlay -= DrawOverlay;
                }
            }
        }

        private void DrawOverlay(object sender, DrawEventArgs e)
        {
            // Nothing is drawn after Clear, when the two arrays differ in length, or while the
            // Grasshopper canvas is hidden.
            if (locations != null && texts.Length == locations.Length && Grasshopper.Instances.ActiveCanvas.Visible)
            {
                System.Drawing.Color lC;
                System.Drawing.Color tC;
                Plane wP;
                string displaytext = "";
                byte thickness = 2;
                // The active viewport's camera frame orients every tag so circles and text face
                // the viewer; each tag copies it and moves only the origin.
                RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.GetCameraFrame(out wP);
                

                for (int i = 0; i < locations.Length; i++)
                {
                    lC = System.Drawing.Color.Gray;
                    tC = System.Drawing.Color.DimGray;
                    displaytext = texts[i];
                    thickness = 2;
                    if (i == highlightIndex)
                    {
                        lC = System.Drawing.Color.Cyan;
                        tC = System.Drawing.Color.Cyan;
                        displaytext = selectText[i];
                        thickness = 4;
                    }
                    Plane plane = wP.Clone();
                    plane.Origin = locations[i];
                    e.Display.DrawCircle(new Circle(plane, selRadius), lC, thickness);
                    // Text height is 0.4 of the circle radius, centred on the tag location.
                    e.Display.Draw3dText(displaytext, tC, plane, selRadius * 0.4, "Aerial", true, false, TextHorizontalAlignment.Center, TextVerticalAlignment.Middle);
                }
            }
        }
    }
}
