/*
 * Listens for mouse-down events in Rhino viewports and passes the viewport point of each
 * left-button press to the parent's UpdateMousePointer; other buttons are ignored.
 */
namespace RenreTor
{
    using Rhino.UI;

    /// <summary>
    /// Represents a class that handles mouse click events. 
    /// </summary>
    public class ClickEvent : MouseCallback
    {
        private Rh.SelectAndTag_4 parent;

        public ClickEvent(Rh.SelectAndTag_4 parent)
        {
            this.parent = parent;
        }

        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            if (e.MouseButton == MouseButton.Left)
            {
                parent.UpdateMousePointer(e.ViewportPoint);
            }
        }
    }
}
