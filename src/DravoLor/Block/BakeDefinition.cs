/*
 * Builds or redefines a Rhino block definition from input geometry while the create input is true,
 * and outputs that definition. A name that matches an existing definition replaces that
 * definition's geometry. Any other name adds a new definition; the name Helper.Language.NullI is
 * first swapped for an unused one. With no base point, one is derived from the geometry's bounding
 * box. objsOut lives across solves, so the last created definition keeps flowing out while create
 * is false. Message is rebuilt every solve and warns about name clashes and a missing base point
 * before anything is created.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace RenreTor.Block {
    public class BakeDefinition_1 : GH_Component, RenreTor.Helper.GH.IComponentCategory {
        #region "  properties"
        public ushort CategoryIndex => 1;
        public override Guid ComponentGuid => new Guid(RenreTor.Helper.Language.BakeDefinitionGuid);

        protected override Bitmap Icon => DravoLor.Properties.Resources.BakeDefinition;

        /// <summary>
        /// Cleared only when create is true, so between creations the output repeats the previous
        /// result.
        /// </summary>
        private List<IGH_Goo> objsOut = new List<IGH_Goo>();
        #endregion

        #region "  constructors"
        public BakeDefinition_1() : base(
            RenreTor.Helper.Language.BakeDefinitionN1, 
            RenreTor.Helper.Language.BakeDefinitionNN1, 
            RenreTor.Helper.Language.BakeDefinitionD1, 
            RenreTor.Helper.Language.Subcategory9N, RenreTor.Helper.Language.SubcategoryAN
        ) { }

        #endregion

        #region "  inputs and outputs"
        /// <summary>
        /// SolveInstance reads the inputs by index 0 to 3. The base point defaults to
        /// Point3d.Unset, which fails IsValid and selects the derived base point.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager) {
            pManager.AddGenericParameter(
                RenreTor.Helper.Language.BakeDefinitionS5,
                RenreTor.Helper.Language.BakeDefinitionS5, 
                RenreTor.Helper.Language.BakeDefinitionS5,
                GH_ParamAccess.list
            );
            pManager.AddBooleanParameter(
                RenreTor.Helper.Language.BakeDefinitionTrigger,
                RenreTor.Helper.Language.BakeDefinitionTriggerNN, 
                RenreTor.Helper.Language.BakeDefinitionTriggerD,
                GH_ParamAccess.item, false
            );
            pManager.AddTextParameter(
                RenreTor.Helper.Language.BakeDefinitionAnme1,
                RenreTor.Helper.Language.BakeDefinitionAnme1, 
                RenreTor.Helper.Language.BakeDefinitionAnme1D,
                GH_ParamAccess.item, Helper.Language.NullI
            );
            pManager.AddPointParameter(
                RenreTor.Helper.Language.BakeDefinitionBase, 
                RenreTor.Helper.Language.BakeDefinitionBase,
                 RenreTor.Helper.Language.BakeDefinitionBaseD, 
                GH_ParamAccess.item, Point3d.Unset
            );
        }

        /// <summary>
        /// The output is declared as a tree but is filled with a flat list holding at most one
        /// definition.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager) {
            pManager.AddGenericParameter(
                RenreTor.Helper.Language.BakeBlockS2, 
                RenreTor.Helper.Language.BakeBlockS2,
                RenreTor.Helper.Language.BakedObjsT,
                GH_ParamAccess.tree
            );
        }

        #endregion

        #region  "    solving"
        protected override void SolveInstance(IGH_DataAccess DA) {
            //Inputs
            bool create = false;
            List<IGH_Goo> objs = new List<IGH_Goo>();
            string definitionName = Helper.Language.NullI;
            Point3d basePoint = Point3d.Unset;
            DA.GetDataList(0, objs);
            DA.GetData<bool>(1, ref create);
            DA.GetData(2, ref definitionName);
            DA.GetData(3, ref basePoint);
            List<GeometryBase> cs = new List<GeometryBase>();
            // Each item is tried as GeometryBase first, then as InstanceReferenceGeometry. Nulls
            // and items that fit neither are skipped.
            foreach (var o in objs) {
                if (o == null) continue;
                if (o.CastTo(out GeometryBase geo)) {
                    cs.Add(geo);
                }
                else if (o.CastTo(out InstanceReferenceGeometry block)) {
                    cs.Add(block);
                }
            }

            // This lookup, made before any renaming, both drives the warning and chooses between
            // modifying and adding.
            var safeBlock = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.Find(definitionName);
            Message = Helper.Language.NullI;
            if (safeBlock != null) {
                Message = Helper.Language.BakeDefinitionBlockT + definitionName + Helper.Language.BakeDefinitionBlockW;
            }
            if (!basePoint.IsValid) {
                Message += Helper.Language.BakeDefinitionBlockW1;
            }
            // Nothing in the document changes unless create is true. If it stays true, every solve
            // repeats the redefine or add.
            if (create) {
                objsOut.Clear();
                if (cs.Count > 0) {
                    if(definitionName == Helper.Language.NullI) {
                        definitionName = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.GetUnusedInstanceDefinitionName();
                    }
                    int index;
                    // The combined box covers plain geometry directly. For a nested instance, it
                    // covers its definition's objects moved by the instance Xform. PointAt(0.5,
                    // 0.5, 0) takes the XY centre at the lowest Z, so a box from (0,0,0) to
                    // (10,4,2) gives (5,2,0).
                    if (!basePoint.IsValid) {
                        var boundingBox = BoundingBox.Empty;
                        foreach(var geo in cs) {
                            if(geo is InstanceReferenceGeometry ire) {
                                var def = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(ire.ParentIdefId);
                                var bb = BoundingBox.Empty;
                                foreach(var o in def.GetObjects()) {
                                    bb.Union(o.Geometry.GetBoundingBox(true));
                                }
                                bb.Transform(ire.Xform);
                                boundingBox.Union(bb);
                            }
                            else {
                                boundingBox.Union(geo.GetBoundingBox(true));
                            }
                        }
                        basePoint = boundingBox.PointAt(0.5, 0.5, 0);
                    }
                    // An existing definition gets its geometry moved so the base point lands on
                    // the origin before replacement. With base (5,2,0), the shift is (-5,-2,0).
                    // The Add branch instead passes the base point with geometry left
                    // untranslated.
                    if (safeBlock != null) {
                        index = safeBlock.Index;
                        var tr = Transform.Translation(Point3d.Origin - basePoint);
                        for (int i = 0; i < cs.Count; i++) {
                            if (cs[i] is InstanceReferenceGeometry block) {
                                // Nested instances are rebuilt with the translation applied after
                                // their own transform. Other geometry is duplicated before moving,
                                // so the input objects are left untouched.
                                cs[i] = new InstanceReferenceGeometry(
                                    block.ParentIdefId,
                                    tr * block.Xform
                                );
                            }
                            else {
                                cs[i] = cs[i].Duplicate();
                                cs[i].Transform(tr);
                            }
                        }
                        Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.ModifyGeometry(index, cs);
                    }
                    else {
                        index = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.Add(
                            definitionName, Helper.Language.NullI, basePoint, cs
                        );
                    }
                    objsOut.Add(GH_Convert.ToGoo(Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions[index]));
                    Message += Helper.Language.BakeDefinitionBlockA + definitionName;
                }
                else {
                    Message = Helper.Language.BakeDefinitionTip;
                }
            }
            DA.SetDataList(0, objsOut);
        }

        #endregion
    }
}
