/*
 * Collects geometry and block references and, when the boolean input is true, bakes them into a
 * block definition in the active Rhino document. If a definition with the given name already
 * exists, its geometry is replaced; otherwise a new definition is added. Inputs are first cast to
 * GeometryBase, with InstanceReferenceGeometry as a second option. A missing base point is derived
 * from the combined bounding box. The field bakedStuff keeps the last baked definition, so later
 * solves with the boolean off still output it. Message reports a name clash, a missing base point
 * and the bake result.
 */
using System;
using System.Collections.Generic;
using Rhino;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System.Drawing;
using Rhino.Geometry;
using Rhino.DocObjects;
using WRDevHelpers.HelpText;
using WRDevHelpers;
//r: Grasshopper

namespace TalvaRel
{
    //Component to bake geometry into a block definition.

    public class BakeDefinition : GH_Component, IWRDevComponent
    {
        public ushort CategoryIndex => 1;
        /// <summary>
        /// Survives between solves and is cleared only when Execute is true. A bake with no usable
        /// geometry therefore empties the output, while a solve with Execute false leaves it
        /// untouched.
        /// </summary>
        private List<IGH_Goo> bakedStuff = new List<IGH_Goo>();

        public BakeDefinition() : base(CONST_GH.B_BAKE, CONST_GH.S_BAKE, CONST_GH.HELPSTRING_BAKEDEF,
            CONST_GH.CLASS_GEOMETRY_GH, CONST_GH.A_DEFBAKE_GH)
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(CONST_GH.B_GEOTOBAKE, CONST_GH.B_GEOTOBAKE, CONST_GH.B_GEOTOBAKE, GH_ParamAccess.list);
            // Defaults to false, so nothing is written to the document until the toggle is set.
            pManager.AddBooleanParameter(CONST_GH.N_DEFINED, CONST_GH.S_DEFINED, CONST_GH.RHCAV_BAKEDEF, GH_ParamAccess.item, false);
            // The EMPTY default later makes the bake pick an unused definition name.
            pManager.AddTextParameter(CONST_GH.S_BLOCKNAME, CONST_GH.S_BLOCKNAME, CONST_GH.RHCAV_BLOCKNAME, GH_ParamAccess.item, CONST_GH.EMPTY);
            // Point3d.Unset fails IsValid, which triggers the bounding-box base point during the
            // bake.
            pManager.AddPointParameter(CONST_GH.PT_BASE, CONST_GH.PT_BASE, CONST_GH.RHCAV_BASEPT, GH_ParamAccess.item, Point3d.Unset);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(CONST_GH.B_BDEF, CONST_GH.B_BDEF, CONST_GH.RHCAV_BAKERESULT, GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool Execute = false;
            List<IGH_Goo> gooObjs = new List<IGH_Goo>();
            DA.GetDataList(0, gooObjs);
            DA.GetData(1, ref Execute);

            string definitionName = CONST_GH.EMPTY;
            Point3d basePt = Point3d.Unset;

            DA.GetData(2, ref definitionName);
            DA.GetData(3, ref basePt);

            var geoObjs = new List<GeometryBase>();
            foreach (IGH_Goo gooObj in gooObjs)
            {
                // Null items are skipped, and items that fit neither cast are silently dropped.
                if (gooObj == null) continue;
                if (gooObj.CastTo(out GeometryBase geoObj))
                    geoObjs.Add(geoObj);
                else if (gooObj.CastTo(out InstanceReferenceGeometry refGeo))
                {
                    geoObjs.Add(refGeo);
                }
            }

            // The lookup runs before the Execute check, so the name-clash warning shows even when
            // nothing is baked.
            InstanceDefinition existingDef = RhinoDoc.ActiveDoc.InstanceDefinitions.Find(definitionName);//block definition name

            //switch the message  
            Message = CONST_GH.EMPTY;
            if (existingDef != null) //is there already a block definition?
            {
                Message = Message + CONST_GH.S_BLOCKDEFINITION + definitionName + CONST_GH.S_EXISTS;
            }

            // Appended to any clash text rather than replacing it.
            if (!basePt.IsValid)
                Message += CONST_GH.S_BASEPTREQUIRED;

            if (Execute)
            {
                bakedStuff.Clear();
                if (geoObjs.Count > 0)
                {
                    // The fallback name is chosen only at bake time, so the status text above uses
                    // the raw input.
                    if (definitionName == CONST_GH.EMPTY)
                        definitionName = RhinoDoc.ActiveDoc.InstanceDefinitions.GetUnusedInstanceDefinitionName();
                    
                    int defIndex;

                    if (!basePt.IsValid)
                    {
                        BoundingBox baseBB = BoundingBox.Empty;
                        foreach (var goo in geoObjs)
                        {
                            // A block reference is boxed by the union of its definition's objects,
                            // then moved by the reference's own transform.
                            if (goo is InstanceReferenceGeometry refGeo)
                            {
                                InstanceDefinition block = RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(refGeo.ParentIdefId);
                                BoundingBox refBB = BoundingBox.Empty;
                                foreach (var rObj in block.GetObjects())
                                {
                                    refBB.Union(rObj.Geometry.GetBoundingBox(true));
                                }
                                refBB.Transform(refGeo.Xform);
                                baseBB.Union(refBB);
                            }
                            else baseBB.Union(goo.GetBoundingBox(true));
                        }
                        // Takes the centre of the XY extent at the bottom Z. A box from (0,0,2) to
                        // (10,4,6) gives (5,2,2).
                        basePt = baseBB.PointAt(0.5, 0.5, 0);
                    }
                    

                    if (existingDef != null) 
                    {
                        defIndex = existingDef.Index;
                        // Moves basePt to the origin, matching the base-point convention that Add
                        // receives explicitly in the other branch.
                        Transform xForm = Transform.Translation(Point3d.Origin - basePt);
                        for (int i = 0; i < geoObjs.Count; i++)
                        {
                            if (geoObjs[i] is InstanceReferenceGeometry refGeo)
                            {
                                // The translation is composed after the reference's own placement,
                                // so the result keeps its orientation and shifts with the rest.
                                geoObjs[i] = new InstanceReferenceGeometry(refGeo.ParentIdefId, xForm * refGeo.Xform);
                            }
                            else { geoObjs[i] = geoObjs[i].Duplicate(); geoObjs[i].Transform(xForm); }
                        }
                        // ModifyGeometry receives the moved copies, so the caller's input geometry
                        // is not transformed.
                        RhinoDoc.ActiveDoc.InstanceDefinitions.ModifyGeometry(defIndex, geoObjs); //this replaces the block definition with the new list of objects.  
                    }
                    else {
                        defIndex = RhinoDoc.ActiveDoc.InstanceDefinitions.Add(
                        definitionName, 
                        CONST_GH.EMPTY,
                        basePt,
                        geoObjs
                        );
                    }
                         
                    // Wraps the definition found at defIndex as goo, whether it was created or
                    // modified.
                    bakedStuff.Add(GH_Convert.ToGoo(RhinoDoc.ActiveDoc.InstanceDefinitions[defIndex]));

                    Message = Message + CONST_GH.S_BAKEDEF + definitionName;
                }
                else
                {
                    // Replaces the whole message, so the clash and base-point warnings are
                    // dropped.
                    Message = CONST_GH.S_NOGEOTOBAKE;
                }
            }

            // Written on every solve, so a non-executing solve re-emits the previous bake.
            DA.SetDataList(0, bakedStuff);
        }

        // for using with phicons
        protected override Bitmap Icon => UserDataOptionParser.GetBakeDefinitionBitmap();
        public override Guid ComponentGuid => new Guid(CONST_GH.GUID_BAKEDEF);
    }
}
