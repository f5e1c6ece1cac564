namespace RenreTor
{
    using Rhino.UI;

    /// <summary>
    /// Represents a class that handles mouse click events. 
    /// </summary>
    public class ClickEvent : MouseCallback
    {
        private SelectAndTag parent;

        public ClickEvent(SelectAndTag parent)
        {
            this.parent = parent;
        }

        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            if (e.MouseButton == MouseButton.Left)
            {
                parent.MouseClick(e.ViewportPoint);
            }
        }
    }
}
