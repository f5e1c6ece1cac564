namespace RenreTor
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using RenreTor.norsaDex;
    using RenreTor.Core;
    using Grasshopper.GUI;
    using Grasshopper.Kernel;
    using Rhino;
    using Rhino.Display;
    using Rhino.Geometry;
    using Rhino.UI;

    /// <summary>
    /// Represents a component that adds text tags to input Rhino points.
    /// </summary>
    public class SelectAndTag : GH_Component, ICategoryIndexed
    {
        private ClickEvent clickEvent;
        private Tag tag;
        /// <summary>
        /// Selection radius in world units, compared against a point's distance from the click ray;
        /// editable from the context menu.
        /// </summary>
        private double maxSelectionDistance = 30;

        public ushort CategoryIndex => 4;

        /// <summary>
        /// Constructor.
        /// </summary>
        public SelectAndTag()
            : base(SelectAndTag_.SelectAndTag_Name, SelectAndTag_.SelectAndTag_NickName, SelectAndTag_.SelectAndTag_Name, OvenTool.ToolName, OvenTool.ToolSubCategory)
        {
            // Created enabled only when unlocked; the Locked setter keeps the listener and tag
            // display in step after that.
            clickEvent = new ClickEvent(this)
            {
                Enabled = !Locked
            };

            tag = new Tag(maxSelectionDistance);
            tag.SetVisible(!Locked);
        }

        /// <summary>
        /// RemovedFromDocument hook. Method gets called when the instance is
        /// removed from the document.
        /// </summary>
        public override void RemovedFromDocument(GH_Document document)
        {
            // Turned off so clicks and the tag display stop once the component leaves the
            // document.
            clickEvent.Enabled = false;
            tag.SetVisible(false);
        }
        
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(SelectAndTag_.SelectAndTag_P_0_Name, SelectAndTag_.SelectAndTag_P_0_Name, SelectAndTag_.SelectAndTag_P_0_Name, GH_ParamAccess.list);
            pManager.AddTextParameter(SelectAndTag_.SelectAndTag_P_1_Name, SelectAndTag_.SelectAndTag_P_1_Name, SelectAndTag_.SelectAndTag_P_1_Name, GH_ParamAccess.list, SelectAndTag_.Message_0);
            pManager.AddTextParameter(SelectAndTag_.SelectAndTag_P_2_Name, SelectAndTag_.SelectAndTag_P_2_Name, SelectAndTag_.SelectAndTag_P_2_Name, GH_ParamAccess.list, SelectAndTag_.Message_0);
        }
        
        /// <summary>
        /// Adds menu items to the component.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            var changedRadius = new GH_MenuTextBox.KeyDownEventHandler(TextBox_RadiusChanged);
            var typedRadius = new GH_MenuTextBox.TextChangedEventHandler(TextBox_RadiusTyped);

            Menu_AppendItem(menu, SelectAndTag_.SelectAndTag_Menu_Radius);
            Menu_AppendTextItem(menu, maxSelectionDistance.ToString(), changedRadius, typedRadius, false);
        }

        /// <summary>
        /// Triggered when a key is pressed in the radius text box; nothing to do here.
        /// </summary>
        private void TextBox_RadiusChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the event when the locked status is changed.
        /// </summary>
        /// <remarks>Enables or disables the click listener and the tag display based on the locked status of the component.</remarks>
        public override bool Locked
        {
            get => base.Locked;
            set
            {
                base.Locked = value;
                clickEvent.Enabled = !base.Locked;
                tag.SetVisible(!base.Locked);
            }
        }

        /// <summary>
        /// Handles the text change event for the radius input.
        /// </summary>
        private void TextBox_RadiusTyped(GH_MenuTextBox sender, string typedValue)
        {
            // Unparseable text keeps the previous radius; parsing uses the current culture, and
            // the new value applies from the next solve.
            if(double.TryParse(typedValue, out var value)) maxSelectionDistance = value;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter(SelectAndTag_.SelectAndTag_O_0_Name, SelectAndTag_.SelectAndTag_O_0_Name, SelectAndTag_.SelectAndTag_O_0_Name, GH_ParamAccess.item);
            pManager.AddIntegerParameter(SelectAndTag_.SelectAndTag_O_1_Name, SelectAndTag_.SelectAndTag_O_1_Name, SelectAndTag_.SelectAndTag_O_1_Name, GH_ParamAccess.item);
        }
        
        /// <summary>
        /// Feeds the tag display and outputs the point closest to the last click, if any lies within the selection radius.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region Input
            var input = new List<Point3d>();
            // Any list that cannot be read ends the solve with the tag data already cleared in
            // BeforeSolveInstance.
            if (!DA.GetDataList(0, input)) return;

            var tagInput = new List<string>();
            if (!DA.GetDataList(1, tagInput)) return;
            
            var tagTypeInput = new List<string>();
            if (!DA.GetDataList(2, tagTypeInput)) return;
            #endregion

            #region Give the size and type inputs equal weight.
            // Short lists are padded with their last item, longer ones truncated below: 5 points
            // with tags a, b give a, b, b, b, b.
            if (tagInput.Count <= input.Count)
            {
                var last = tagInput.Last();
                var limit = input.Count - tagInput.Count;
                for (var i = 0; i < limit; i++) tagInput.Add(last);
            }

            var validTags = new List<string>();
            for (var i = 0; i < input.Count; i++)
            {
                var tag = tagInput[i];
                validTags.Add(tag);
            }

            if (tagTypeInput.Count <= input.Count)
            {
                var last = tagTypeInput.Last();
                var limit = input.Count - tagTypeInput.Count;
                for (var i = 0; i < limit; i++) tagTypeInput.Add(last);
            }

            var validTypes = new List<string>();
            for (var i = 0; i < input.Count; i++)
            {
                var type = tagTypeInput[i];
                validTypes.Add(type);
            }
            #endregion

            tag.Types = validTypes.ToArray();
            tag.Tags = validTags.ToArray();
            tag.Points = input.ToArray();
            tag.SnapRadius = maxSelectionDistance;

            // Until the first click the line is unset; a click persists across solves, so later
            // solves keep selecting against it.
            if (!draggedMouse.IsValid) return;

            var closestDistance = double.PositiveInfinity;
            var closestPoint = Point3d.Unset;
            var closestPointIndex = -1;
            // Squared distances avoid square roots; a radius of 30 compares against 900.
            var squaredMaxSelectionDistance = maxSelectionDistance * maxSelectionDistance;
            for (var i = 0; i < input.Count; i++)
            {
                var checkPoint = input[i];
                // false treats the click line as infinite, so this is the point's perpendicular
                // distance from the whole ray through the clicked pixel.
                var dist = draggedMouse.ClosestPoint(checkPoint, false).DistanceToSquared(checkPoint);
                // Strict comparisons keep the earlier index on a tie.
                if (dist < squaredMaxSelectionDistance && dist < closestDistance)
                {
                    closestDistance = dist;
                    closestPoint = checkPoint;
                    closestPointIndex = i;
                }
            }
            // Set even to -1 so the tag always reflects this solve.
            tag.TagIndex = closestPointIndex;

            if (!closestPoint.IsValid) return;

            DA.SetData(0, closestPoint);
            DA.SetData(1, closestPointIndex);
        }

        /// <summary>
        /// Clears the tag data before solving.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            tag.ClearData();
        }

        /// <summary>
        /// Handles a viewport click by storing its world line and solving again.
        /// </summary>
        internal void MouseClick(System.Drawing.Point clickedSpot)
        {
            // The line is taken from the active view's viewport; ExpireSolution(true) solves again
            // right away.
            draggedMouse = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ClientToWorld(clickedSpot);
            ExpireSolution(true);
        }

        /// <summary>
        /// Represents the line in 3d space that gets set when the viewport is clicked as the start of the selection process.
        /// </summary>
        internal Line draggedMouse = Line.Unset;

        protected override Bitmap Icon => Resources.SelectAndTagIcon();

        public override Guid ComponentGuid => Guid.Parse(SelectAndTag_.SelectAndTag_Guid);
    }
}
