/*
 * Builds three Grasshopper components for Rhino and a record type they share. ScatterFromLib_12
 * opens a 3dm file and gathers the block definitions and loose geometry on one layer into
 * LibraryItem records. It gives each input plane one randomly chosen record and placement
 * transform, then either bakes definitions and instances into the active document or outputs
 * transformed copies. ScreenSlider_13 draws a slider bar in the active viewport's overlay; its
 * nested mouse callback writes the knob fraction into fields that the overlay reads to re-solve
 * when the stepped value changes. SelectAndTag_4 pads tag and colour lists to the point count,
 * hands them to a TagDisplay, and picks the point nearest to the stored mouse ray within a radius.
 */
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using Rhino.Geometry.Collections;
using Rhino.FileIO;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel;
using Rhino;
using Rhino.DocObjects;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Threading;
using Rhino.Display;
using Rhino.UI;
using Grasshopper.GUI;
using RenreTor.Midi;

using RenreTor.Shared;

namespace RenreTor.Rh
{
    /// <summary>
    /// Component whose SolveInstance runs the pipeline in a fixed order: read the file, resolve the
    /// scale, read the library, shuffle, then bake or output geometry.
    /// </summary>
    public class ScatterFromLib_12 : GH_Component, ICategoryIndexed
    {
        /// <summary>
        /// The leading zeros do nothing in C#, so the index is plain decimal 12.
        /// </summary>
        public ushort CategoryIndex => 012;
        /// <summary>
        /// Rebuilt at the start of each solve; ReadLibrary and AddDefinitions append to it, so it
        /// must exist before either runs.
        /// </summary>
        private List<string> _messages;
        /// <summary>
        /// The base constructor gets name, nickname, description, category and subcategory, in that
        /// order.
        /// </summary>
        public ScatterFromLib_12() : base(Language.쵕쵦(),
            Language.쵕촓(),
            Language.쵕쵿(),
            Language.촤(),
            Language.촠촱())
        { }

        /// <summary>
        /// SolveInstance reads these eight inputs by position 0 to 7, so adding or reordering them
        /// means changing the index there too.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each plane in this list receives exactly one randomly chosen library item.
            pManager.AddPlaneParameter(Language.쵕쵩(),
                Language.쵕쵰(),
                Language.쵕촲(),
                GH_ParamAccess.list);
            // True bakes definitions and instances into the active document; false fills the
            // geometry output instead.
            pManager.AddBooleanParameter(Language.쵕쵔(),
                Language.쵕쵔(),
                Language.쵕쵃(),
                GH_ParamAccess.item,
                false);
            pManager.AddTextParameter(Language.쵕촡(),
                Language.쵕촡(),
                Language.쵕쵂(),
                GH_ParamAccess.item,
                Language.촞());
            // Values below 1 are replaced in SolveInstance by the number of objects found on the
            // layer.
            pManager.AddIntegerParameter(Language.쵕쵛(),
                Language.쵕쵛(),
                Language.쵕촏(),
                GH_ParamAccess.item,
                0);
            pManager.AddIntegerParameter(Language.쵕촧(),
                Language.쵕춄(),
                Language.쵕촩(),
                GH_ParamAccess.item,
                0);
            // Zero or a negative value makes SetUnitScale derive the factor from the file's units
            // and the active document's units.
            pManager.AddNumberParameter(Language.쵕쵆(),
                Language.쵕쵄(),
                Language.쵕촵(),
                GH_ParamAccess.item,
                0);
            pManager.AddTextParameter(Language.쵕쵤(),
                Language.쵕쵯(),
                Language.쵕촴(),
                GH_ParamAccess.item, Language.촞());
            // Controls whether the instance scale is baked into the block geometry or applied as
            // part of each placement transform.
            pManager.AddBooleanParameter(Language.쵕춍(),
                Language.쵕쵲(),
                Language.쵕쵢(),
                GH_ParamAccess.item,
                false);
        }

        /// <summary>
        /// Output 0 carries the message log, output 1 the per-layer statistics, and output 2 the
        /// scattered geometry.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(Language.쵕쵀(),
                Language.쵕쵾(),
                Language.쵕쵍(),
                GH_ParamAccess.list);
            pManager.AddTextParameter(Language.쵕총(),
                Language.쵕쵅(),
                Language.쵕촥(),
            GH_ParamAccess.list);
            // Filled only in the non-verbose branch of SolveInstance; in verbose mode it stays
            // empty.
            pManager.AddGeometryParameter(Language.쵕촙(), Language.쵕춈(), Language.쵕촙(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Message = Language.쵕최();
            // input data
            List<Plane> scatterPlanes = new List<Plane>();
            bool verbose = false;
            string layerName = Language.촞();
            int maxCopies = 0;
            int seed = 0;
            double inputUnitScale = 0;
            string path = Language.촞();
            bool keepOriginal = false;
            // Any missing input ends the solve before a message list is built, so every output
            // stays empty.
            if (!DA.GetDataList(0, scatterPlanes)) return;
            if (!DA.GetData(1, ref verbose)) return;
            if (!DA.GetData(2, ref layerName)) return;
            if (!DA.GetData(3, ref maxCopies)) return;
            if (!DA.GetData(4, ref seed)) return;
            if (!DA.GetData(5, ref inputUnitScale)) return;
            if (!DA.GetData(6, ref path)) return;
            if (!DA.GetData(7, ref keepOriginal)) return;

            // A new list each solve keeps messages from earlier runs from piling up.
            _messages = new List<string>();
            // read the file
            if (!File.Exists(path))
            {
                // A missing file produces only the warning and the message output; the file is
                // never opened.
                _messages.Add(Language.쵕촎());
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Language.쵕촎());
                DA.SetDataList(0, _messages);
                return;
            }

            // The model is disposed when the block ends. The statistics output is written before
            // the layer is checked, so it shows up even when the layer turns out to be empty.
            using (File3dm model = File3dm.Read(path))
            {
                // debug
                DA.SetDataList(1, LayerStatistics(model));

                // unit scale
                SetUnitScale(model, ref inputUnitScale);

                // The lookup is by layer name; by now inputUnitScale holds a positive factor
                // unless the derived one is zero.
                File3dmObject[] objects = model.Objects.FindByLayer(layerName);
                if (objects.Length == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Language.쵕촻());
                    _messages.Add(Language.쵕촻());
                    DA.SetDataList(0, _messages);
                    return;
                }

                // Example: maxCopies 0 with 25 objects on the layer becomes 25, which lifts the
                // item limit in ReadLibrary.
                if (maxCopies < 1) maxCopies = objects.Length;

                List<LibraryItem> refList = ReadLibrary(model, objects, keepOriginal, maxCopies, layerName, inputUnitScale);
                // Empty results happen when every object is an empty block, a zero-size geometry,
                // a system component or a block member.
                if (refList.Count == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, Language.쵕쵟());
                    _messages.Add(Language.쵕쵟());
                    DA.SetDataList(0, _messages);
                    return;
                }

                // shuffle the definitions
                // plus compute the transform for all instances
                ShuffleInstances(refList, keepOriginal, seed, scatterPlanes);

                // In the verbose branch, AddDefinitions must run before AddInstances because it
                // sets the DefinitionIndex that each instance refers to.
                if (verbose)
                {
                    // add new defintions
                    // add instances
                    AddDefinitions(refList, model);
                    AddInstances(refList);
                }
                else
                {
                    // The format gets the item count and the layer name as arguments 0 and 1.
                    _messages.Add(string.Format(Language.쵕쵗(), refList.Count, layerName));
                    DA.SetDataList(2, CreateGeometries(refList));
                }
                // Set last so the list holds the messages from every earlier step.
                DA.SetDataList(0, _messages);
            }
        }

        #region lib

        /// <summary>
        /// calc unit scale if not defined
        /// </summary>
        /// <param name="model"></param>
        /// <param name="inputUnitScale"></param>
        private void SetUnitScale(File3dm model, ref double inputUnitScale)
        {
            // RhinoMath.UnitScale returns the factor that converts from the file's units into the
            // active document's units; for example, a metre file in a millimetre document gives
            // 1000. A positive input skips this and is used as given.
            if (inputUnitScale <= 0)
                inputUnitScale = RhinoMath.UnitScale(model.Settings.ModelUnitSystem, RhinoDoc.ActiveDoc.ModelUnitSystem);
        }

        /// <summary>
        /// shuffle them instances
        /// </summary>
        /// <param name="list"></param>
        /// <param name="keepOriginal"></param>
        /// <param name="seed"></param>
        /// <param name="scatterPlanes"></param>
        private void ShuffleInstances(List<LibraryItem> list, bool keepOriginal, int seed, List<Plane> scatterPlanes)
        {
            // reset
            foreach (LibraryItem item in list)
                item.Transforms = new List<Transform>();

            // Adding the plane count to the seed makes the same seed give a different sequence
            // when the number of planes changes. Example: seed 5 with 10 planes seeds Random with
            // 15, and the same pair always repeats the same picks.
            Random rnd = new Random(seed + scatterPlanes.Count);
            // Next(n) returns 0 to n-1, so any item can be chosen; items that are never picked
            // keep an empty Transforms list.
            int n = list.Count;
            foreach (Plane p in scatterPlanes)
            {
                // random item
                LibraryItem item = list[rnd.Next(n)];

                // transforms
                Transform move;
                // With keepOriginal the scale is already baked into the block geometry by
                // ReadLibrary, so only the world-to-plane placement is needed.
                if (keepOriginal)
                    move = Transform.PlaneToPlane(Plane.WorldXY, p);
                else
                {
                    Transform n2w = item.BaseTransform;
                    // In a Transform product the right-hand operand is applied first, so the
                    // item's base scale acts about the origin before the geometry moves onto the
                    // plane. Loose geometry has an identity BaseTransform.
                    move = Transform.PlaneToPlane(Plane.WorldXY, p) * n2w;
                }

                item.Transforms.Add(move);
            }
        }

        /// <summary>
        /// create a copy of all instances
        /// </summary>
        /// <param name="list"></param>
        private void AddInstances(List<LibraryItem> list)
        {
            // Every stored transform becomes one instance object in the active document, using the
            // definition index from AddDefinitions and the remapped instance attributes.
            foreach (LibraryItem item in list)
            {
                foreach (Transform transform in item.Transforms)
                {
                    var richtig = RhinoDoc.ActiveDoc.Objects;
                    richtig.AddInstanceObject(item.DefinitionIndex, transform, item.InstanceAttributes);
                }
            }
        }

        /// <summary>
        /// create instances from the reference list
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        private List<GeometryBase> CreateGeometries(List<LibraryItem> list)
        {
            // Each geometry is duplicated once per transform. The translation first moves
            // BasePoint to the origin, then t places it; for loose geometry BasePoint is the
            // bottom centre of its box, so the copy sits on the plane. Example: a BasePoint of
            // (5,5,0) shifts the copy by (-5,-5,0) before t. For blocks BasePoint is the origin,
            // so this shift is zero.
            List<GeometryBase> res = new List<GeometryBase>();
            foreach (LibraryItem item in list)
            {
                foreach (Transform t in item.Transforms)
                {
                    foreach (GeometryBase g in item.Geometries)
                    {
                        GeometryBase dupl = g.Duplicate();
                        dupl.Transform(t * Transform.Translation(Point3d.Origin - item.BasePoint));
                        res.Add(dupl);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Collects items into a dictionary keyed by name, so duplicates collapse. Blocks are keyed
        /// by definition name, and loose objects by the showed name plus a separator and the object
        /// index. Reading stops as soon as the number of distinct items reaches maxCopies.
        /// </summary>
        private List<LibraryItem> ReadLibrary(File3dm model, File3dmObject[] objects, bool keepOriginal, int maxCopies, string showedName, double unitScale)
        {
            // add each instance definition and its objects to the document

            Dictionary<string, LibraryItem> tmp = new Dictionary<string, LibraryItem>();
            // get all instances
            foreach (File3dmObject obj in objects)
            {
                // Only model geometry is considered; other component types skip both branches and
                // the copy limit check.
                if (obj.ComponentType == ModelComponentType.ModelGeometry)
                {
                    // which type
                    ObjectAttributes oa = obj.Attributes.Duplicate();
                    // The exact type check routes block references to the definition branch;
                    // everything else is treated as loose geometry.
                    if (obj.Geometry.GetType() == typeof(InstanceReferenceGeometry))
                    {
                        InstanceReferenceGeometry instObj = (InstanceReferenceGeometry)obj.Geometry;
                        InstanceDefinitionGeometry instDef = model.AllInstanceDefinitions.FindId(instObj.ParentIdefId);

                        // current scale
                        Transform t = instObj.Xform;
                        // A unit Z segment run through the instance transform measures its scale
                        // along Z, multiplied by the unit factor. Example: an instance scaled by 2
                        // in a metre file inside a millimetre document gives 2 × 1000 = 2000.
                        // Rotation and translation of the instance are dropped because t is
                        // rebuilt as a pure scale.
                        Line test = new Line(0, 0, 0, 0, 0, 1);
                        test.Transform(t);
                        double scaleFactor = (test.Length) * unitScale;
                        t = Transform.Scale(Point3d.Origin, scaleFactor);

                        // add to library if not exist
                        if (!tmp.ContainsKey(instDef.Name))
                        {
                            // Only the first reference to a definition builds the item, so later
                            // references to the same block, and their scales, are ignored.
                            List<GeometryBase> locgz = new List<GeometryBase>();
                            List<ObjectAttributes> locha = new List<ObjectAttributes>();
                            foreach (Guid id in instDef.GetObjectIds())
                            {
                                // look for the object with this guid
                                File3dmObject futureChild = model.Objects.FindId(id);

                                // Nested block references inside the definition are skipped, and
                                // only a warning and a message are recorded for them.
                                if (futureChild.Geometry.GetType() == typeof(InstanceReferenceGeometry))
                                {
                                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, Language.쵕촰());
                                    _messages.Add(Language.쵕쵹());
                                }
                                else
                                {
                                    // With keepOriginal the measured scale is applied here, and
                                    // ShuffleInstances then leaves out BaseTransform; otherwise
                                    // the scale stays in BaseTransform.
                                    GeometryBase newGeo = futureChild.Geometry.Duplicate();

                                    // scale
                                    if (keepOriginal) newGeo.Transform(t);

                                    locgz.Add(newGeo);

                                    // The attributes are appended in step with the geometry, so
                                    // both lists stay index-aligned for InstanceDefinitions.Add.
                                    ObjectAttributes newAtt = futureChild.Attributes.Duplicate();
                                    locha.Add(newAtt);
                                }
                            }

                            // only add if it has objects. ignore empty instances
                            if (locgz.Count > 0)
                                tmp[instDef.Name] = new LibraryItem(instDef.Name, instDef.Description, oa, Point3d.Origin, t, locgz, locha);
                        }
                    }
                    else
                    {
                        // System components and objects that belong to a block definition are left
                        // out, so only free-standing layer objects become loose items.
                        if (!obj.IsSystemComponent && !obj.Attributes.IsInstanceDefinitionObject)
                        {
                            GeometryBase geo = obj.Geometry.Duplicate();

                            // Loose geometry is converted to document units directly, since it has
                            // no instance transform to carry the factor.
                            geo.Transform(Rhino.Geometry.Transform.Scale(Point3d.Origin, unitScale));

                            // bbox of geo
                            BoundingBox bbox = geo.GetBoundingBox(true);
                            // Geometry with a zero-length box diagonal, such as a single point, is
                            // dropped.
                            if (bbox.Diagonal.Length != 0)
                            {
                                string tmpDef = showedName + Language.촠촼() + obj.Index;
                                if (!tmp.ContainsKey(tmpDef))
                                {
                                    // attributes
                                    ObjectAttributes geoAttributes = obj.Attributes.Duplicate();

                                    // add to library
                                    tmp[tmpDef] = new LibraryItem(tmpDef, Language.촞(), oa, bbox.PointAt(0.5, 0.5, 0), geo, geoAttributes);
                                }
                            }
                        }
                    }



                    // query the number of copies
                    if (tmp.Count >= maxCopies)
                    {
                        // Example: with maxCopies 3, reading stops after the third distinct item
                        // even when more objects remain on the layer.
                        _messages.Add(string.Format(Language.쵕촸(), maxCopies));
                        List<LibraryItem> whut = tmp.Values.ToList();
                        return whut;
                    }
                }
            }

            // return result
            _messages.Add(string.Format(Language.쵕춉(), tmp.Values.Count));
            // The list is built before the dictionary is cleared, so clearing does not affect the
            // returned items.
            List<LibraryItem> result = tmp.Values.ToList();
            tmp.Clear();
            return result;
        }

        /// <summary>
        /// add new geometries and instances to the document
        /// </summary>
        /// <param name="references"></param>
        /// <param name="model"></param>
        private void AddDefinitions(List<LibraryItem> references, File3dm model)
        {
            // Definitions are matched by name in the active document. A new name gets remapped
            // layers and a fresh definition; an existing one is reused as it is, and only the
            // instance attributes are remapped.
            foreach (LibraryItem reference in references)
            {    // Update ObjectAttributes for new active document
                // check if the def already add
                InstanceDefinition exist = RhinoDoc.ActiveDoc.InstanceDefinitions.Find(reference.Name);
                if (exist == null)
                {
                    // adapt attributes to the new file
                    reference.InstanceAttributes = UpdateLayer(reference.InstanceAttributes, model);

                    // Each geometry's layer is moved to a layer in the active document before the
                    // definition is created from these attributes.
                    for (int n = 0; n < reference.GeometryAttributes.Count; n++)
                        reference.GeometryAttributes[n] = UpdateLayer(reference.GeometryAttributes[n], model);

                    // The definition's base point is the item's BasePoint, so instances placed by
                    // AddInstances line up with the transforms from ShuffleInstances.
                    int i = RhinoDoc.ActiveDoc.InstanceDefinitions.Add(
                        reference.Name,
                        reference.Description,
                        reference.BasePoint,
                        reference.Geometries,
                        reference.GeometryAttributes);
                    reference.DefinitionIndex = i;
                    _messages.Add(string.Format(Language.쵕촼(), reference.Name));
                }
                else
                {
                    // The existing definition's geometry is kept; the geometry read from the file
                    // is not used for it.
                    reference.InstanceAttributes = UpdateLayer(reference.InstanceAttributes, model);
                    reference.DefinitionIndex = exist.Index;
                    _messages.Add(string.Format(Language.쵕쵵(), exist.Name));
                }
            }
        }

        /// <summary>
        /// update an ObjectAttributes to the new layer file
        /// </summary>
        /// <param name="oa"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        private ObjectAttributes UpdateLayer(ObjectAttributes oa, File3dm model)
        {
            // Maps a file layer to the active document by name, searching only the children of the
            // current layer. A match reuses that layer's index; otherwise the file layer is
            // re-parented under the current layer and added. A second call for the same layer then
            // finds the added child by name, so the layer is not added twice. The attributes are
            // changed in place and returned.
            Layer oldLayer = model.AllLayers.FindIndex(oa.LayerIndex);

            // exist?
            Layer[] children = RhinoDoc.ActiveDoc.Layers.CurrentLayer.GetChildren();
            // A null result is handled as a current layer with no children.
            if (children != null)
            {
                foreach (Layer child in children)
                {
                    // a layer with this name exist
                    if (oldLayer.Name == child.Name)
                    {
                        oa.LayerIndex = child.Index;
                        return oa;
                    }
                }
            }

            // copy the lalyer and add it to the current active layer
            oldLayer.ParentLayerId = RhinoDoc.ActiveDoc.Layers.CurrentLayer.Id;
            // The returned index of the newly added layer goes straight into the attributes.
            int newIndex = RhinoDoc.ActiveDoc.Layers.Add(oldLayer);
            oa.LayerIndex = newIndex;
            return oa;
        }

        /// <summary>
        /// for help
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        private List<string> LayerStatistics(File3dm model)
        {
            // Produces a header line followed by one line per layer that holds at least one
            // counted object, for the debug output.
            List<string> res = new List<string>
            {
                Language.쵕쵮()
            };
            for (int i = 0; i < model.AllLayers.Count; i++)
            {
                // layer ID
                string layerName = model.AllLayers.FindIndex(i).Name;

                File3dmObject[] objs = model.Objects.FindByLayer(layerName);

                // stats
                int linkedBlocks = 0;
                int embededBlocks = 0;
                int nonBlocks = 0;
                foreach (File3dmObject o in objs)
                {
                    // The order of checks means each object is counted once: instance references
                    // first, then definition members, then other non-system objects.
                    if (o.Geometry.ObjectType == Rhino.DocObjects.ObjectType.InstanceReference)
                        linkedBlocks++;
                    else if (o.Attributes.IsInstanceDefinitionObject)
                        embededBlocks++;
                    else if (!o.IsSystemComponent)
                        nonBlocks++;
                }
                int totalItems = linkedBlocks + embededBlocks + nonBlocks;
                // Layers where every object is a system component, or that have no objects,
                // produce no line.
                if (totalItems > 0)
                {
                    // Arguments are the index, name, reference count, loose count and
                    // definition-member count; the loose count comes before the member count.
                    res.Add(string.Format(Language.쵕쵊(),
                        i, layerName, linkedBlocks, nonBlocks, embededBlocks));
                }
            }
            return res;
        }

        #endregion

        protected override System.Drawing.Bitmap Icon => global::RenreTor.Shared.Resources.ScatterFromLib();
        /// <summary>
        /// Grasshopper identifies a component type by this Guid, so the string must stay constant
        /// for saved definitions to load.
        /// </summary>
        public override Guid ComponentGuid => new Guid(Language.쵕촖());
    }

    /// <summary>
    /// Slider component; the overlay handler draws the bar and re-solves, the mouse callback moves
    /// the knob, and SolveInstance turns the knob fraction into a stepped value.
    /// </summary>
    public class ScreenSlider_13 : GH_Component, ICategoryIndexed
    {
        /// <summary>
        /// Step size of the output; SolveInstance forces nonpositive input to 1.
        /// </summary>
        private double _increment = 1;
        /// <summary>
        /// Stays Unset until SolveInstance accepts a valid, non-singleton interval.
        /// </summary>
        private Rhino.Geometry.Interval _dom = Interval.Unset;
        private readonly ScreenSliderClick _thisMouse;
        /// <summary>
        /// Bar height in pixels, measured up from the bottom of the viewport.
        /// </summary>
        private readonly int _height = 20;
        readonly Color _blurColor = Color.FromArgb(100, Color.DarkSlateGray);
        readonly Color _inColor = Color.FromArgb(200, Color.DarkSeaGreen);
        readonly Color _activeColor = Color.DarkSeaGreen;
        /// <summary>
        /// Knob width in pixels; it is taken off the usable width and half of it centres the knob
        /// on the pointer.
        /// </summary>
        internal int buttonWidth = 10;
        /// <summary>
        /// Knob position as a fraction from 0 to 1, written by the mouse callback and read by
        /// drawing and solving.
        /// </summary>
        internal double perpective = 0.5;
        /// <summary>
        /// Knob rectangle, recomputed at each overlay draw and hit-tested on mouse down.
        /// </summary>
        internal Rectangle beam;
        /// <summary>
        /// Full-width bar rectangle; a click inside it outside the knob jumps the knob to the
        /// pointer.
        /// </summary>
        internal Rectangle dummyBeam;
        internal bool _selected = false;
        /// <summary>
        /// Viewport width minus the knob width, so a fraction of 1 keeps the knob inside the view.
        /// </summary>
        internal int viewWidth = 100;
        /// <summary>
        /// Last output value; the overlay compares against it so the component re-solves only when
        /// the stepped value changes.
        /// </summary>
        private double _oldTime;
        public ushort CategoryIndex => 013;
        /// <summary>
        /// Initializes a new instance of the ScreenSlider_13 class.
        /// </summary>
        public ScreenSlider_13()
          : base(Language.쵕쵌(),
                Language.쵕쵌(),
                Language.쵕쵌(),
                Language.촤(),
                Language.촠촱())
        {

            _thisMouse = new ScreenSliderClick(this);
        }

        public override void AddedToDocument(GH_Document document)
        {

            // Subscribing here is paired with the unsubscribe in RemovedFromDocument, which stops
            // a removed component from still drawing.
            DisplayPipeline.DrawOverlay += DrawOverlayEvent;
        }

        public override void RemovedFromDocument(GH_Document document)
        {
            // Disabling the callback also stops mouse input from changing the fields of a removed
            // component.
            _thisMouse.Enabled = false;
            DisplayPipeline.DrawOverlay -= DrawOverlayEvent;
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddIntervalParameter(Language.쵕춋(),
                Language.쵕춋(),
                Language.쵕춋(),
                GH_ParamAccess.item,
                new Interval(0, 1));

            pManager.AddNumberParameter(Language.쵕촒(),
                Language.쵕촒(),
                Language.쵕촒(),
                GH_ParamAccess.item,
                0.01);
        }



        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddNumberParameter(Language.쵕춃(),
                Language.쵕춃(),
                Language.쵕춃(),
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The domain is reset before reading, so failed or invalid input does not leave the
            // previous domain in place. A singleton such as (3,3) is rejected.
            var tmp = Interval.Unset;
            _dom = tmp;
            if (!DA.GetData(0, ref tmp)) return;
            if (!tmp.IsValid || tmp.IsSingleton) return;

            _dom = tmp;
            double inc = 1;
            // The read result is ignored: a missing increment keeps the default of 1.
            DA.GetData(1, ref inc);
            if (inc <= 0) inc = 1;
            _increment = inc;
            // Storing the value here lets the next overlay draw see no change and not expire the
            // solution again.
            _oldTime = inputBeamToParam(perpective);
            DA.SetData(0, _oldTime);

            // The output is still set when locked or hidden; only mouse input is turned off.
            if (Locked || Hidden)
            {
                _thisMouse.Enabled = false;
                return;
            }

            _thisMouse.Enabled = true;
        }

        public override Boolean IsPreviewCapable
        {
            get { return true; }
        }

        /// <summary>
        /// Maps the fraction into the domain and rounds the offset down to whole steps for a
        /// positive domain, since the int cast truncates. Example: domain 0 to 10, step 3, fraction
        /// 0.5 gives 5, then 5/3 = 1.67, then 1 step, so 3. A fraction of 1 gives 10/3 = 3 steps,
        /// so 9.
        /// </summary>
        private double inputBeamToParam(double perspective)
        {
            int i = (int)((_dom.ParameterAt(perspective) - _dom.T0) / _increment);
            return (_dom.T0 + (i * _increment));
        }

        private void DrawOverlayEvent(object sender, DrawEventArgs e)
        {
            // Drawing happens only in the active viewport, which is also the only viewport the
            // mouse callback accepts.
            if (Locked || Hidden || e.Viewport.Id != RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewportID) return;
            var viewBox = e.Display.Viewport.Bounds;
            // The knob width is subtracted so that at fraction 1 the knob's right edge meets the
            // view edge.
            viewWidth = viewBox.Width - buttonWidth;

            // Layer background
            dummyBeam = new Rectangle(
                0, viewBox.Height - _height,
                viewBox.Width, _height);
            // The semi-transparent bar spans the full width at the bottom of the viewport.
            e.Display.Draw2dRectangle(dummyBeam, _blurColor, 0, _blurColor);

            // Example: a view width of 810 and a knob of 10 give viewWidth 800, so a fraction of
            // 0.25 puts the knob's left edge at 200.
            int px = (int)(viewWidth * perpective);
            beam = new Rectangle(
                px, dummyBeam.Y + 1,
                buttonWidth, dummyBeam.Height - 2);
            // Colours show whether the knob is being dragged.
            if (_selected)
                e.Display.Draw2dRectangle(beam, Color.Black, 2, _activeColor);
            else
                e.Display.Draw2dRectangle(beam, Color.White, 2, _inColor);

            var newTime = inputBeamToParam(perpective);

            // Dragging within one step only redraws; a new solve starts only when the stepped
            // value changes.
            if (newTime != _oldTime)
            {
                _oldTime = newTime;
                ExpireSolution(true);
            }
        }

        #region sub

        /// <summary>
        /// Mouse handler that writes the knob fraction and selection flag into the owning component
        /// and asks for redraws, which trigger any re-solve.
        /// </summary>
        public class ScreenSliderClick : MouseCallback
        {
            public ScreenSlider_13 instance;
            /// <summary>
            /// True from a press on the bar or knob until the button is released; mouse moves do
            /// nothing otherwise.
            /// </summary>
            private bool _click = false;
            /// <summary>
            /// One-shot flag set on mouse down so the first move of a drag triggers refresh once.
            /// </summary>
            private bool inc;
            public ScreenSliderClick(ScreenSlider_13 ins)
            {
                instance = ins;
            }

            protected override void OnMouseMove(MouseCallbackEventArgs args)
            {
                // Moves only count while dragging in the active viewport, matching where the
                // overlay is drawn.
                if (_click && args.View.ActiveViewportID == RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewportID)
                {
                    InputSlider(args.ViewportPoint);
                    if (inc)
                    {
                        inc = false;
                        refresh();
                    }
                    // Expiring the preview redraws the overlay, and the overlay is where a changed
                    // value expires the solution.
                    instance.ExpirePreview(true);
                }

            }

            /// <summary>
            /// Releasing the button ends any drag and restores the idle knob colour.
            /// </summary>
            protected override void OnMouseUp(MouseCallbackEventArgs args)
            {
                if (_click)
                {
                    _click = false;
                    instance._selected = false;
                    instance.ExpirePreview(true);
                }
            }

            /// <summary>
            /// A press on the knob starts dragging without moving it; a press elsewhere on the bar
            /// moves the knob to the pointer first; a press outside both only redraws. Hidden or
            /// locked components ignore presses.
            /// </summary>
            protected override void OnMouseDown(MouseCallbackEventArgs args)
            {
                if (args.MouseButton == MouseButton.Left && !instance.Hidden && !instance.Locked)
                {
                    if (instance.beam.Contains(args.ViewportPoint))
                    {
                        _click = true;
                        inc = true;
                        instance._selected = true;
                    }
                    else if (instance.dummyBeam.Contains(args.ViewportPoint))
                    {
                        instance._selected = true;
                        _click = true;
                        inc = true;
                        InputSlider(args.ViewportPoint);
                    }
                    else
                    {
                        instance.ExpirePreview(true);
                    }
                }
            }

            private void InputSlider(System.Drawing.Point mouseX)
            {
                // Subtracting half the knob width centres the knob on the pointer. Example: X 405,
                // knob 10 and viewWidth 800 give 400/800 = 0.5; the clamp keeps results inside 0
                // to 1.
                double inputPerspective = (mouseX.X - instance.buttonWidth * 0.5) / instance.viewWidth;

                instance.perpective = Math.Min(1, Math.Max(0, inputPerspective));
            }


            /// <summary>
            /// The wait and the key send run on a separate thread so the mouse handler returns at
            /// once.
            /// </summary>
            private void refresh()
            {
                Thread t = new Thread(refreshThread);
                t.Start();
            }

            private void refreshThread()
            {
                // After 100 ms the keys from the Language string are sent with SendWait.
                Thread.Sleep(100);
                System.Windows.Forms.SendKeys.SendWait(Language.쵣쵖());
            }
        }

        #endregion

        protected override System.Drawing.Bitmap Icon => global::RenreTor.Shared.Resources.ScreenSlider();
        public override Guid ComponentGuid => new Guid(Language.쵕쵬());
    }

    /// <summary>
    /// Tag picking component; SolveInstance feeds the TagDisplay and resolves a pick against the
    /// ray set by UpdateMousePointer.
    /// </summary>
    public class SelectAndTag_4 : GH_Component, ICategoryIndexed
    {
        public ushort CategoryIndex => 004;

        /// <summary>
        /// Pick radius in world units, edited through the menu text box; a new value takes effect
        /// at the next solve.
        /// </summary>
        private double _radius = 30;
        private readonly RenreTor.Shared.TagDisplay display;
        private readonly MouseCallback_SelectAndTag instance;
        /// <summary>
        /// Pick ray in world space; it stays invalid until UpdateMousePointer runs, and picking is
        /// skipped while it is invalid.
        /// </summary>
        internal Line _mouse = Line.Unset;

        /// <summary>
        /// Initializes a new instance of the SelectAndTag_4 class.
        /// </summary>
        public SelectAndTag_4()
          : base(Language.쵕촽(),
                Language.쵕촦(),
                Language.쵕촽(),
                Language.촤(),
                Language.촠촱())
        {
            // The callback and the display start enabled or shown according to the lock state,
            // just as the Locked setter keeps them later.
            instance = new MouseCallback_SelectAndTag(this);
            instance.Enabled = !Locked;

            // delegate class
            display = new RenreTor.Shared.TagDisplay(_radius);
            display.Show(!Locked);
        }

        public override void RemovedFromDocument(GH_Document document)
        {
            instance.Enabled = false;
            display.Show(false);
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter(Language.쵕촬(),
                Language.쵕촬(),
                Language.쵕촬(),
                GH_ParamAccess.list);
            // Tag names and colours default to one entry each and are padded with their last entry
            // to match the points.
            pManager.AddTextParameter(Language.쵕쵶(),
                Language.쵕쵶(),
                Language.쵕쵶(),
                GH_ParamAccess.list,
                Language.촞());
            pManager.AddTextParameter(Language.쵕쵳(),
                Language.쵕쵳(),
                Language.쵕쵳(),
                GH_ParamAccess.list,
                Language.촞());
        }

        // add a dropdown to control the radius when using the mouse
        protected override void AppendAdditionalComponentMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            // Adds a label and a text box holding the current radius to the component's context
            // menu.
            GH_MenuTextBox.KeyDownEventHandler kdevent = new GH_MenuTextBox.KeyDownEventHandler(RadiusText_KeyDown);
            GH_MenuTextBox.TextChangedEventHandler tcEvent = new GH_MenuTextBox.TextChangedEventHandler(RadiusText_TextChanged);
            GH_DocumentObject.Menu_AppendItem(menu, Language.쵕촐());
            GH_DocumentObject.Menu_AppendTextItem(menu, _radius.ToString(), kdevent, tcEvent, false);
        }

        private void RadiusText_KeyDown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Overriding Locked keeps the mouse callback and the tag display switched on and off with
        /// the lock.
        /// </summary>
        public override bool Locked
        {
            get => base.Locked;
            set
            {
                base.Locked = value;
                instance.Enabled = !base.Locked;
                display.Show(!base.Locked);
            }
        }
        /// <summary>
        /// Text that does not parse as a double is ignored, so the radius keeps its last valid
        /// value.
        /// </summary>
        private void RadiusText_TextChanged(GH_MenuTextBox sender, String text)
        {
            if (double.TryParse(text, out double radius))
                _radius = radius;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddPointParameter(Language.쵕촣(), Language.쵕촣(), Language.쵕촣(), GH_ParamAccess.item);
            pManager.AddIntegerParameter(Language.쵕촿(), Language.쵕촿(), Language.쵕촿(), GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // list of pointes
            List<Point3d> points = new List<Point3d>();
            if (!DA.GetDataList(0, points)) return;

            // list of tags
            List<string> tagNames = new List<string>();
            if (!DA.GetDataList(1, tagNames)) return;
            // list of the colour of the tags
            List<string> tagColours = new List<string>();
            if (!DA.GetDataList(2, tagColours)) return;

            // Pads with the last name. Example: five points and tags [a,b] become [a,b,b,b,b];
            // tags beyond the point count are dropped by the copy loop below.
            if (tagNames.Count <= points.Count)
            {
                string lastName = tagNames.Last();
                int diff = points.Count - tagNames.Count;
                for (int i = 0; i < diff; i++)
                    tagNames.Add(lastName);
            }
            List<string> tagged = new List<string>();
            for (int i = 0; i < points.Count; i++)
            {
                string n = tagNames[i];
                tagged.Add(n);
            }

            // Colours are padded and trimmed the same way as tags.
            if (tagColours.Count <= points.Count)
            {
                string lastCol = tagColours.Last();
                int diff = points.Count - tagColours.Count;
                for (int i = 0; i < diff; i++)
                    tagColours.Add(lastCol);
            }
            List<string> coloured = new List<string>();
            for (int i = 0; i < points.Count; i++)
            {
                string c = tagColours[i];
                coloured.Add(c);
            }

            // The display receives arrays of equal length, one tag and one colour per point.
            display.Colours = coloured.ToArray();
            display.Tags = tagged.ToArray();
            display.Points = points.ToArray();
            display.Radius = _radius;

            // Without a ray the display is updated but both outputs stay empty.
            if (!_mouse.IsValid) return;

            // find the closest one
            double min = double.PositiveInfinity;
            Point3d choose = Point3d.Unset;
            int where = -1;
            // Squared distances are compared so no square root is needed; a radius of 30 becomes
            // 900.
            double r = _radius * _radius;
            for (int counter = 0; counter < points.Count; counter++)
            {
                Point3d p = points[counter];
                // With false, the projection is not limited to the line's segment, so this is the
                // distance from the point to the infinite ray line.
                double dist = _mouse.ClosestPoint(p, false).DistanceToSquared(p);
                // The strict comparison keeps the earlier index when two points are equally close.
                if (dist < r && dist < min)
                {
                    min = dist;
                    choose = p;
                    where = counter;
                }
            }
            // The display gets -1 when no point lies within the radius.
            display.PickedIndex = where;

            if (!choose.IsValid) return;

            DA.SetData(0, choose);
            DA.SetData(1, where);
        }

        /// <summary>
        /// The display is cleared before each solve, and SolveInstance then refills it.
        /// </summary>
        protected override void BeforeSolveInstance()
        {
            display.Clear();
        }

        /// <summary>
        /// Converts a viewport pixel into a world line through the active viewport and re-solves so
        /// the pick follows the pointer.
        /// </summary>
        internal void UpdateMousePointer(System.Drawing.Point system)
        {
            _mouse = RhinoDoc.ActiveDoc.Views.ActiveView.ActiveViewport.ClientToWorld(system);
            ExpireSolution(true);
        }

        protected override System.Drawing.Bitmap Icon => global::RenreTor.Shared.Resources.SelectAndTag();

        public override Guid ComponentGuid => new Guid(Language.쵕쵇());
    }
}

namespace RenreTor.Shared
{
    /// <summary>
    /// Library record shared by the scatter steps: ReadLibrary fills its shape data,
    /// ShuffleInstances fills Transforms, and AddDefinitions sets DefinitionIndex and remaps
    /// attributes.
    /// </summary>
    internal class LibraryItem
    {
        public string Name;
        public string Description;
        public Point3d BasePoint;
        /// <summary>
        /// Geometries and GeometryAttributes are parallel lists, matched by index.
        /// </summary>
        public List<GeometryBase> Geometries;
        public List<ObjectAttributes> GeometryAttributes;
        /// <summary>
        /// Attributes of the block reference or loose object the item came from, used for baked
        /// instances.
        /// </summary>
        public ObjectAttributes InstanceAttributes;
        public int DefinitionIndex;
        /// <summary>
        /// Null until ShuffleInstances assigns a new list to each item.
        /// </summary>
        public List<Transform> Transforms;
        /// <summary>
        /// Uniform scale about the origin for block items and identity for loose items; used only
        /// when keepOriginal is false.
        /// </summary>
        public Transform BaseTransform;

        /// <summary>
        /// Block constructor: takes the geometry lists as they are and leaves Transforms and
        /// DefinitionIndex unset.
        /// </summary>
        public LibraryItem(string name, string description, ObjectAttributes instanceAttributes, Point3d basePoint, Transform baseTransform, List<GeometryBase> geometries, List<ObjectAttributes> geometryAttributes)
        {
            Name = name;
            Description = description;
            BasePoint = basePoint;
            Geometries = geometries;
            GeometryAttributes = geometryAttributes;
            InstanceAttributes = instanceAttributes;
            BaseTransform = baseTransform;
        }

        /// <summary>
        /// Loose-geometry constructor: wraps one geometry and its attributes in single-entry lists
        /// and uses an identity base transform.
        /// </summary>
        public LibraryItem(string name, string description, ObjectAttributes instanceAttributes, Point3d basePoint, GeometryBase geometry, ObjectAttributes geometryAttributes)
        {
            Name = name;
            Description = description;
            BasePoint = basePoint;
            Geometries = new List<GeometryBase> { geometry };
            GeometryAttributes = new List<ObjectAttributes> { geometryAttributes };
            InstanceAttributes = instanceAttributes;
            BaseTransform = Transform.Identity;
        }
    }
}
