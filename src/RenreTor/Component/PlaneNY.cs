/*
 * Builds a plane from a base point and two vectors, using one of two WRPlaneUtils constructions
 * chosen by a bool that the context menu toggles. The bool is saved with the document and read
 * back. Toggling it changes the menu label, the component message and the construction used on the
 * next solve.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using System;
using System.Drawing;
using System.Windows.Forms;
using TalvaRel.Resources;
using TalvaRel.Tools;

namespace TalvaRel
{
    public class PlaneNY : GH_Component, ICategoryComponent
    {
        public ushort CategoryIndex { get; } = 3;
        public PlaneNY()
            : base(MyLanguage.PlaneNewY_Name, MyLanguage.PlaneNewY_NickName, MyLanguage.PlaneNewY_Description,
                  MyLanguage.Category, MyLanguage.Plane_Name)
        {
        }
        /// <summary>
        /// Runs WRUtils.CheckPath whenever the component is placed, and adds a blank-level message
        /// when WRUtils.UseSetup is set.
        /// </summary>
        public override void AddedToDocument(GH_Document document)
        {
            WRUtils.CheckPath();
            if (WRUtils.UseSetup)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Blank, MyLanguage.PackageMessage);
            }
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(MyLanguage.PlaneBaseP_Name, MyLanguage.PlaneBaseP_Name, MyLanguage.PlaneBaseP_Description, GH_ParamAccess.item, Rhino.Geometry.Point3d.Origin);
            pManager.AddVectorParameter(MyLanguage.PlaneBaseVector, MyLanguage.PlaneBaseVector, MyLanguage.PlaneBaseVector_Description, GH_ParamAccess.item, Rhino.Geometry.Vector3d.YAxis);
            pManager.AddVectorParameter(MyLanguage.PlanePosZ_Name, MyLanguage.PlanePosZ_Name, MyLanguage.PlanePosZ_Description, GH_ParamAccess.item, Rhino.Geometry.Vector3d.ZAxis);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPlaneParameter(MyLanguage.Plane_Name, MyLanguage.Plane_Name, MyLanguage.Plane_Name, GH_ParamAccess.item);
        }
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // The menu item shows MyLanguage.Negative while zheng is true and Positive while it is
            // false. Clicking it calls SetValue.
            GH_DocumentObject.Menu_AppendItem(menu,
                 zheng ? MyLanguage.Negative : MyLanguage.Positive,
                new EventHandler(SetValue));
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Stored under the key "ZHENG". TryGetBoolean leaves zheng unchanged when the key is
            // absent, so older files keep the default of true.
            reader.TryGetBoolean("ZHENG", ref zheng);
            return base.Read(reader);
        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean("ZHENG", zheng);
            return base.Write(writer);
        }
        private void SetValue(object sender, EventArgs e)
        {
            zheng = !zheng;
            // The solution is expired right away so the output and Message follow the new choice.
            ExpireSolution(true);
        }
        /// <summary>
        /// Starts true, which selects CreateLeftHandRuleFromPoint.
        /// </summary>
        bool zheng = true;
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var p = Rhino.Geometry.Point3d.Origin;
            var vz = Rhino.Geometry.Vector3d.ZAxis;
            var vy = Rhino.Geometry.Vector3d.YAxis;
            DA.GetData(0, ref p);
            // Input 1, PlaneBaseVector (default Y axis), is read into vz. Input 2, PlanePosZ
            // (default Z axis), is read into vy. Both reach the WRPlaneUtils call in that order.
            DA.GetData(1, ref vz);
            DA.GetData(2, ref vy);
            if (zheng)
            {
                // The Message under the component shows White for this construction and Black for
                // the other, so the current state is visible without opening the menu.
                DA.SetData(0, WRPlaneUtils.CreateLeftHandRuleFromPoint(p, vz, vy));
                Message = MyLanguage.White;
            }
            else
            {
                DA.SetData(0, WRPlaneUtils.CreateRightHandRuleFromPoint(p, vz, vy));
                Message = MyLanguage.Black;
            }
        }
        protected override Bitmap Icon => Resources.MyImportance.PlaneNY;
        public override Guid ComponentGuid => new Guid("4086B723-A0FF-4E7D-AB84-B2E73DD4B4B8");
    }
}
