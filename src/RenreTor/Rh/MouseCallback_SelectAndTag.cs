/*
 * Forwards left-button presses in Rhino viewports to the owning SelectAndTag_4 component. Presses
 * with other buttons are ignored.
 */
using Grasshopper;
using Grasshopper.GUI;
using Rhino.Geometry;
using Rhino.UI;

namespace RenreTor.Rh
{
    public class MouseCallback_SelectAndTag : MouseCallback
    {
        private readonly SelectAndTag_4 _parent;

        public MouseCallback_SelectAndTag(SelectAndTag_4 parent)
        {
            this._parent = parent;
        }

        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            if (e.MouseButton == MouseButton.Left)
            {
                // ViewportPoint is the 2D pixel position inside the clicked viewport, not a world
                // coordinate.
                _parent.UpdateMousePointer(e.ViewportPoint);
            }
        }
    }
}
