/*
 * Bakes a list of geometry into a block definition in the active Rhino document when the toggle
 * input is true. It keeps only items that cast to Rhino geometry, so block references can be
 * nested inside the new definition. A new definition is added under the given name, or the
 * geometry of an existing one with that name is replaced. When no valid base point is given, one
 * is derived from the combined bounding box. The baked definition is held in outGoo between
 * solutions, so the output keeps showing it while the toggle is off.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenreTor.Midi;
using RenreTor.Localization;

namespace RenreTor
{
    public class BakeDefinition : GH_Component, ICategoryIndexed
    {
        public override Guid ComponentGuid => new Guid(Strings.BakeDefinitionGuid());

        public ushort CategoryIndex => 1;

        /// <summary>
        /// Holds the last baked definition. It is cleared only when a bake runs and is re-emitted
        /// on every solution, including those where needDo is false.
        /// </summary>
        private List<IGH_Goo> outGoo = new List<IGH_Goo>();

        public BakeDefinition() : base(Strings.BakeDefinitionName(), Strings.BakeDefinitionNickname(), Strings.BakeDefinitionDescription(), Strings.Category(), Strings.SubCategory())
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.GeometryParam(), Strings.GeometryParam(), Strings.GeometryParam(), GH_ParamAccess.list);
            pManager.AddBooleanParameter(Strings.BakeToggleName(), Strings.BakeToggleNickname(), Strings.BakeToggleDescription(), GH_ParamAccess.item, false);
            pManager.AddTextParameter(Strings.DefinitionNameParam(), Strings.DefinitionNameParam(), Strings.BakeNameDescription(), GH_ParamAccess.item, Strings.DefaultText());
            // The Unset default makes the base point invalid, which is the signal to compute it
            // from the geometry's bounding box.
            pManager.AddPointParameter(Strings.BasePointParam(), Strings.BasePointParam(), Strings.BasePointDescription(), GH_ParamAccess.item, Rhino.Geometry.Point3d.Unset);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.DefinitionParam(), Strings.DefinitionParam(), Strings.BakeOutputDescription(), GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool needDo = false;
            List<IGH_Goo> blockgeos = new List<IGH_Goo>();
            DA.GetDataList(0, blockgeos);

            DA.GetData(1, ref needDo);

            string defName = Strings.DefaultText();
            Rhino.Geometry.Point3d basePoint = Rhino.Geometry.Point3d.Unset;
            DA.GetData(2, ref defName);
            DA.GetData(3, ref basePoint);

            List< Rhino.Geometry.GeometryBase > gs = new List<Rhino.Geometry.GeometryBase>();
            foreach (var i in blockgeos)
            {
                if (i == null) continue;
                // Items that cast neither to GeometryBase nor to a block reference are dropped
                // without a message.
                if (i.CastTo<Rhino.Geometry.GeometryBase>(out Rhino.Geometry.GeometryBase geo))
                {
                    gs.Add(geo);
                    continue;
                }

                if (i.CastTo<Rhino.Geometry.InstanceReferenceGeometry>(out Rhino.Geometry.InstanceReferenceGeometry inref))
                {
                    gs.Add(inref);
                    continue;
                }
            }


            // The lookup runs on every solution, not only when baking. The message can therefore
            // warn that the name is already taken before the toggle is set.
            Rhino.DocObjects.InstanceDefinition idef = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.Find(defName);

            Message = Strings.DefaultText();
            if (idef != null)
            {
                Message = Message + Strings.BakeExistsPrefix()+defName+ Strings.BakeExistsSuffix();
            }

            if (!basePoint.IsValid) 
            {
                Message += Strings.BakeNoBasePoint();
            }

            if (needDo)
            {
                // When the toggle is on but no geometry survived the casts, the list stays empty
                // and the output becomes empty.
                outGoo.Clear();
                if (gs.Count>0)
                {
                    // A name still equal to the default text is replaced by an unused definition
                    // name generated by the document.
                    if (defName== Strings.DefaultText()) 
                    {
                        defName = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.GetUnusedInstanceDefinitionName();
                    }

                    int did;

                    // The base point is the centre in X and Y at the bottom in Z of the union box.
                    // For example, a box from (0,0,0) to (10,4,6) gives (5,2,0).
                    if (!basePoint.IsValid)  
                    {
                        Rhino.Geometry.BoundingBox   fullbb = Rhino.Geometry.BoundingBox.Empty;
                        foreach (var woc in gs)
                        {
                            // A block reference has no simple own box here. The objects of its
                            // parent definition are boxed, and that box is moved by the
                            // reference's transform before it joins the total.
                            if (woc is Rhino.Geometry.InstanceReferenceGeometry iwc)
                            {
                                Rhino.DocObjects.InstanceDefinition idef2 = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.FindId(iwc.ParentIdefId);
                                Rhino.Geometry.BoundingBox bb = Rhino.Geometry.BoundingBox.Empty;
                                foreach(var o2 in idef2.GetObjects()) 
                                {
                                    bb.Union(o2.Geometry.GetBoundingBox(true));
                                }
                                bb.Transform(iwc.Xform);
                                fullbb.Union(bb);
                            }
                            else
                            {
                                fullbb.Union(woc.GetBoundingBox(true));
                            }
                        }

                        basePoint = fullbb.PointAt(0.5, 0.5,0);
                    }

                    

                    // ModifyGeometry expects geometry relative to the definition origin, so
                    // everything is shifted by Origin minus basePoint. A base point of (5,2,0)
                    // gives a shift of (-5,-2,0).
                    if (idef != null)
                    {
                        did = idef.Index;
                        Rhino.Geometry.Transform xf = Rhino.Geometry.Transform.Translation(Rhino.Geometry.Point3d.Origin - basePoint);
                        for (int i = 0; i < gs.Count; i++)
                        {
                            if (gs[i] is Rhino.Geometry.InstanceReferenceGeometry iwc)
                            {
                                // The translation is multiplied on the left so it applies after
                                // the reference's own placement.
                                gs[i] = new Rhino.Geometry.InstanceReferenceGeometry(iwc.ParentIdefId, xf * iwc.Xform);
                            }
                            else
                            {
                                // The geometry is duplicated before it is transformed, so the
                                // input objects held by upstream components are not moved.
                                gs[i] = gs[i].Duplicate();
                                gs[i].Transform(xf);
                            }
                        }
                        Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.ModifyGeometry(did, gs);

                    }
                    else
                    {
                        // Add is given the base point and the untranslated world geometry, so no
                        // manual shift is done on this path.
                        did = Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions.Add(defName, Strings.DefaultText(), basePoint, gs);
                    }

                    // Both paths leave the definition index in did, and the definition is read
                    // back from the table by that index.
                    this.outGoo.Add(GH_Convert.ToGoo(Rhino.RhinoDoc.ActiveDoc.InstanceDefinitions[did]));
                    Message = Message + Strings.BakeDone() + defName;
                }
                else 
                {
                    // This assignment replaces the message rather than appending to it, so the
                    // earlier warnings are not shown.
                    Message = Strings.BakeNoGeometry();
                }
               
            }

            DA.SetDataList(0, outGoo);
        }

        protected override Bitmap Icon => IconTool.BakeDefinition();
    }
}
