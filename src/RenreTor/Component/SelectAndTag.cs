/*
 * Lets the user click in the Rhino viewport to pick the nearest of a set of tagged points.
 * ClickEvent catches left mouse presses and hands the screen point to SelectAndTag.CheckPoint.
 * CheckPoint turns that point into a world-space line, stores it in ClickLine and re-solves.
 * SolveInstance passes the points, names and info texts to a HighlightPoint object for display,
 * then picks the point closest to the stored line within TagSize. The mouse callback and
 * HighlightPoint are switched on and off together with the component's Locked state.
 * ConvergerAttribute makes a double-click inside a Converger component's body call its
 * ExtractPanel.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Rhino;
using Rhino.Geometry;
using Rhino.UI;
using System.Collections.Generic;
using System.Windows.Forms;
using TalvaRel.Resources;
using TalvaRel.Tools;
using TalvaRel.Utils;
using System.Linq;

namespace TalvaRel
{
    public class ClickEvent : MouseCallback
    {
        SelectAndTag cw;

        public ClickEvent(SelectAndTag parent)
        {
            cw = parent;
        }

        /// <summary>
        /// Only the left button is handled. Other buttons are passed over without recording a
        /// click.
        /// </summary>
        protected override void OnMouseDown(MouseCallbackEventArgs e)
        {
            if (e.MouseButton == MouseButton.Left)
            {
                cw.CheckPoint(e.ViewportPoint);
            }
        }
    }
    public class SelectAndTag : GH_Component, ICategoryComponent
    {
        public ushort CategoryIndex { get; } = 4;
        /// <summary>
        /// Created once in the constructor and enabled only while the component is unlocked.
        /// </summary>
        readonly ClickEvent m_mouseCallback;
        readonly HighlightPoint HighlightPoint;
        public SelectAndTag()
            : base(MyLanguage.NearestTag_Name, MyLanguage.NearestTag_NickName, MyLanguage.NearestTag_Name,
                  MyLanguage.Category, MyLanguage.Secondary1SubCategory)
        {
            m_mouseCallback = new ClickEvent(this);
            m_mouseCallback.Enabled = !Locked;
            HighlightPoint = new HighlightPoint(TagSize);
            // Starts enabled exactly when the callback does, so display and picking stay in step.
            HighlightPoint.Enabled(!Locked);
        }
        public override void RemovedFromDocument(GH_Document document)
        {
            // Both are switched off so clicks and drawing stop once the component leaves the
            // document.
            m_mouseCallback.Enabled = false;
            HighlightPoint.Enabled(false);
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(MyLanguage.BasePoint, MyLanguage.BasePoint, MyLanguage.BasePoint, GH_ParamAccess.list);
            pManager.AddTextParameter(MyLanguage.TagText, MyLanguage.TagText, MyLanguage.TagText, GH_ParamAccess.list, MyLanguage.TagTextDes);
            pManager.AddTextParameter(MyLanguage.TagInfo_Name, MyLanguage.TagInfo_Name, MyLanguage.TagInfo_Name, GH_ParamAccess.list, MyLanguage.TagTextDes);
        }
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            GH_MenuTextBox.KeyDownEventHandler n = new GH_MenuTextBox.KeyDownEventHandler(SetValue);
            GH_MenuTextBox.TextChangedEventHandler r = new GH_MenuTextBox.TextChangedEventHandler(SetValue);

            GH_DocumentObject.Menu_AppendItem(menu, MyLanguage.TagSize);
            // Shows the current TagSize in an editable text box. Edits go to the SetValue
            // overloads.
            GH_DocumentObject.Menu_AppendTextItem(menu, TagSize.ToString(), n, r, false);
        }
        private void SetValue(object sender, System.EventArgs e)
        {
        }
        public override bool Locked
        {
            get => base.Locked;
            set
            {
                base.Locked = value;
                // Any lock change also turns picking and highlighting off while locked and back on
                // when unlocked.
                m_mouseCallback.Enabled = !base.Locked;
                HighlightPoint.Enabled(!base.Locked);
            }
        }
        /// <summary>
        /// Used as the pick radius in model units and as the display size given to HighlightPoint.
        /// Default 30.
        /// </summary>
        double TagSize = 30.0;
        private void SetValue(GH_MenuTextBox menuItem, string text)
        {
            // Text that does not parse as a number leaves TagSize unchanged. The handler does not
            // expire the solution, so HighlightPoint receives a new size only on the next solve.
            if (double.TryParse(text, out var dx))
                TagSize = dx;
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter(MyLanguage.NearestPoint, MyLanguage.NearestPoint, MyLanguage.NearestPoint, GH_ParamAccess.item);
            pManager.AddIntegerParameter(MyLanguage.TagIndex, MyLanguage.TagIndex, MyLanguage.TagIndex, GH_ParamAccess.item);
        }

        /// <summary>
        /// Holds the line from the most recent click. It keeps its value across solves, so each
        /// re-solve picks against the last click until a new one arrives.
        /// </summary>
        internal Line ClickLine = Line.Unset;
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var pts = new List<Point3d>();
            if (!DA.GetDataList(0, pts))
                return;
            var texts = new List<string>();
            if (!DA.GetDataList(1, texts))
                return;
            var tis = new List<string>();
            if (!DA.GetDataList(2, tis))
                return;
            // Pads the texts by repeating the last entry until there is one per point. For
            // example, 5 points and 2 texts gives three more copies of the second text.
            if (texts.Count <= pts.Count)
            {
                var f = texts.Last();
                var c = pts.Count - texts.Count;
                for (int i = 0; i < c; i++)
                {
                    texts.Add(f);
                }
            }
            var newtext = new List<string>();
            // Copies exactly pts.Count texts, so any texts beyond the number of points are
            // dropped.
            for (int i = 0; i < pts.Count; i++)
            {
                var dx = texts[i];
                newtext.Add(dx);
            }

            // Same padding and trimming as for the names, applied to the info texts.
            if (tis.Count <= pts.Count)
            {
                var f = tis.Last();
                var c = pts.Count - tis.Count;
                for (int i = 0; i < c; i++)
                {
                    tis.Add(f);
                }
            }
            var newtis = new List<string>();
            for (int i = 0; i < pts.Count; i++)
            {
                var dx = tis[i];
                newtis.Add(dx);
            }

            HighlightPoint.Texts = newtis.ToArray();
            HighlightPoint.PointNames = newtext.ToArray();
            HighlightPoint.Points = pts.ToArray();
            HighlightPoint.Size = TagSize;

            // Before the first click ClickLine is Unset, so the highlight data is updated but
            // nothing is picked.
            if (!ClickLine.IsValid)
                return;
            var d = double.PositiveInfinity;
            var p = Point3d.Unset;
            var minTag = -1;
            // Squared distances are compared so no square root is needed. With TagSize 30 the
            // limit is 900, so a point 20 units from the line (400) qualifies and one 31 units
            // away (961) does not.
            var tagSize2 = TagSize * TagSize;
            for (int i = 0; i < pts.Count; i++)
            {
                var pp = pts[i];
                // ClosestPoint with false treats the click line as unbounded, so depth along the
                // view direction does not matter, only the distance to the ray.
                var dd = ClickLine.ClosestPoint(pp, false).DistanceToSquared(pp);
                if (dd < tagSize2)
                {
                    if (dd < d)
                    {
                        d = dd;
                        p = pp;
                        // A strict comparison keeps the first of several points at equal distance.
                        minTag = i;
                    }
                }
            }

            // The index is -1 when no point lies within range. In that case p stays Unset, and
            // both outputs are left empty.
            HighlightPoint.BoxTagIndex = minTag;
            if (p.IsValid)
            {
                DA.SetData(0, p);
                DA.SetData(1, minTag);
            }
        }
        protected override void BeforeSolveInstance()
        {
            // Called before each solve, ahead of updating HighlightPoint's data.
            HighlightPoint.CheckPath();
        }

        internal void CheckPoint(System.Drawing.Point point)
        {
            // ClientToWorld turns the pixel into a world line through it in the active viewport.
            // The solution is then expired so SolveInstance picks against the new line.
            ClickLine = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ClientToWorld(point);
            ExpireSolution(true);
        }

        protected override System.Drawing.Bitmap Icon => Resources.MyImportance.DisplayPointTag;

        public override System.Guid ComponentGuid => new System.Guid(MyLanguage.NearestTag_Guid);
    }

    public class ConvergerAttribute : GH_ComponentAttributes
    {
        private readonly Converger OwnerComponent2;

        public ConvergerAttribute(Converger owner) : base(owner)
        {
            OwnerComponent2 = owner;
        }

        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            // Only double-clicks inside the component's content box are handled. Elsewhere the
            // event is ignored and normal handling applies.
            if (this.ContentBox.Contains(e.CanvasLocation))
            {
                OwnerComponent2.ExtractPanel(0, System.EventArgs.Empty);
                return GH_ObjectResponse.Handled;
            }
            return GH_ObjectResponse.Ignore;
        }
    }
}
