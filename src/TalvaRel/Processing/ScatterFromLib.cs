/*
 * Scatters library content from an external .3dm file onto a list of planes. Objects on one named
 * layer of that file become records, one per block definition or per loose geometry object. Each
 * plane is given a randomly chosen record and a transform. The result is either returned as
 * transformed geometry copies or, when the send-back flag is set, baked into the active Rhino
 * document as block instances, with layers recreated under the current layer. Progress and error
 * lines are gathered in a message list rebuilt on each solve, and a per-layer summary of the file
 * is output alongside.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.FileIO;
using Rhino.Geometry;
using Rhino.DocObjects;
using System.Windows.Forms;
namespace TalvaRel
{
    public partial class ScatterFromLib : GH_Component, ILicenseReminder
    {
        /// <summary>
        /// Holds the log lines for the first output. It is recreated in each SolveInstance and
        /// appended to by the helper methods, so those helpers must only run after it is set.
        /// </summary>
        private List<string> paramMessage;

        #region constructor
        public ScatterFromLib() : base(LangDict.CompName43, LangDict.CompNickName43, LangDict.CompDescription43,
            MainCategoryTab.StrName, MainCategoryTab.MUI)
        { }
        #endregion
        #region RegisterParam
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPlaneParameter(LangDict.ParamName48, LangDict.ParamName48, LangDict.ParamDescription53, GH_ParamAccess.list);
            pManager.AddBooleanParameter(LangDict.ParamName49, LangDict.ParamName49, LangDict.ParamDescription54, GH_ParamAccess.item, false);
            pManager.AddTextParameter(LangDict.ParamName08, LangDict.ParamName08, LangDict.ParamDescription61, GH_ParamAccess.item, NoneString.Value);
            pManager.AddIntegerParameter(LangDict.ParamName50, LangDict.ParamName50, LangDict.ParamDescription55, GH_ParamAccess.item, 0);
            pManager.AddIntegerParameter(LangDict.ParamName51, LangDict.ParamName52, LangDict.ParamDescription56, GH_ParamAccess.item, 0);
            pManager.AddNumberParameter(LangDict.ParamName53, LangDict.ParamName54, LangDict.ParamDescription57, GH_ParamAccess.item, 0);
            pManager.AddTextParameter(LangDict.ParamName45, LangDict.ParamName46, LangDict.ParamDescription58, GH_ParamAccess.item, NoneString.Value);
            pManager.AddBooleanParameter(LangDict.ParamName77, LangDict.ParamName77, LangDict.ParamDescription59, GH_ParamAccess.item, false);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter(LangDict.ParamName05, LangDict.ParamName05, LangDict.ParamDescription65, GH_ParamAccess.list);
            pManager.AddTextParameter(LangDict.ParamName47, LangDict.ParamName47, LangDict.ParamDescription60, GH_ParamAccess.list);
            pManager.AddGeometryParameter(LangDict.ParamName78, LangDict.ParamName79, LangDict.ParamName78, GH_ParamAccess.list);
        }
        #endregion
        #region Core calculation
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Message = LangDict.RunMessage06;

            List<Plane> placePlanes = new List<Plane>();
            bool sendback = false;
            string layerName = NoneString.Value;
            int maxCompNum = 0;
            int seed = 0;
            double scale = 0;
            string path = NoneString.Value;
            bool useFileLayer = false;

            // Every input must deliver a value, or the solve stops with no outputs.
            if (!DA.GetDataList(0, placePlanes)) return;
            if (!DA.GetData(1, ref sendback)) return;
            if (!DA.GetData(2, ref layerName)) return;
            if (!DA.GetData(3, ref maxCompNum)) return;
            if (!DA.GetData(4, ref seed)) return;
            if (!DA.GetData(5, ref scale)) return;
            if (!DA.GetData(6, ref path)) return;
            if (!DA.GetData(7, ref useFileLayer)) return;

            paramMessage = new List<string>();

            // A missing file yields only the error line on the message output.
            if (!File.Exists(path))
            {
                paramMessage.Add(ErrorMessageforPalcement03);
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ErrorMessageforPalcement03);
                DA.SetDataList(0, paramMessage);
                return;
            }

            // The model is disposed at the end of this block. Records hold duplicated geometry and
            // attributes, so they stay usable afterwards.
            using (File3dm modelFile = File3dm.Read(path))
            {
                // The layer summary is set before the layer lookup, so it is shown even when the
                // chosen layer turns out empty.
                DA.SetDataList(1, getModelMessage(modelFile));
                setScale(modelFile, ref scale);
                File3dmObject[] objs = modelFile.Objects.FindByLayer(layerName);

                if (objs.Length == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ErrorMessageforPalcement01);
                    paramMessage.Add(ErrorMessageforPalcement01);
                    DA.SetDataList(0, paramMessage);
                    return;
                }

                // A cap below 1 means no cap: it becomes the number of objects found on the layer.
                if (maxCompNum < 1) maxCompNum = objs.Length;
                List<EnlargeRecord> records = getEnlargeRecord(modelFile, objs, useFileLayer, maxCompNum, layerName, scale);

                if (records.Count == 0)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, ErrorMessageforPalcement02);
                    paramMessage.Add(ErrorMessageforPalcement02);
                    DA.SetDataList(0, paramMessage);
                    return;
                }

                setTransform(records, useFileLayer, seed, placePlanes);

                // In send-back mode, definitions are created or reused and instances are added to
                // the active document. The geometry output stays empty in this mode.
                if (sendback)
                {
                    addFromFile(records, modelFile);
                    addComponents(records);
                    DA.SetDataList(0, paramMessage);
                    return;
                }
                paramMessage.Add(string.Format(Message5, records.Count, layerName));

                DA.SetDataList(2, tryDuplicateGeometry(records));
                DA.SetDataList(0, paramMessage);

            }
            return;
        }
        #region helper
        /// <summary>
        /// A positive scale is kept as given. Otherwise it becomes the factor from the file's unit
        /// system to the active document's, for example 0.001 for a millimetre file in a metre
        /// document.
        /// </summary>
        private void setScale(File3dm model, ref double scale)
        {
            if (scale <= 0)
            {
                scale = RhinoMath.UnitScale(model.Settings.ModelUnitSystem, RhinoDoc.ActiveDoc.ModelUnitSystem);
            }
        }
        /// <summary>
        /// Clears every record's transform list first, so a record that no plane picks ends with an
        /// empty list rather than none.
        /// </summary>
        private void setTransform(List<EnlargeRecord> records, bool useFileLayer, int seed, List<Plane> placePlanes)
        {
            foreach (EnlargeRecord record in records)
            {
                record.tList = new List<Transform>();
            }
            // Seeding with seed plus plane count repeats the same picks for the same seed and
            // plane count. Adding or removing a plane reshuffles all of them.
            Random rnd = new Random(seed + placePlanes.Count);
            int rndMax = records.Count;
            foreach (Plane pl in placePlanes)
            {
                // Next(rndMax) returns 0 to Count - 1, so a record can be picked several times or
                // not at all.
                EnlargeRecord record = records[rnd.Next(rndMax)];
                Transform based;
                if (useFileLayer)
                {
                    // Only the mapping from world XY to the plane is used here. In this mode,
                    // block geometry was already scaled while the records were built.
                    based = Transform.PlaneToPlane(Plane.WorldXY, pl);
                }
                else
                {
                    Transform offset = record.m_originTransform;
                    // Transform products apply right to left: the record's own transform runs
                    // first, and the result is then mapped from world XY onto the plane.
                    based = Transform.PlaneToPlane(Plane.WorldXY, pl) * offset;
                }
                record.tList.Add(based);
            }
        }
        /// <summary>
        /// Relies on addFromFile having set defIndex. Adds one block instance per stored transform,
        /// using the record's attributes.
        /// </summary>
        private void addComponents(List<EnlargeRecord> records)
        {
            foreach (var record in records)
            {
                foreach (var transform in record.tList)
                {
                    RhinoDoc.ActiveDoc.Objects.AddInstanceObject(record.defIndex, transform, record.OAttribute);
                }
            }
        }
        /// <summary>
        /// Returns one copy per transform per geometry, so 3 planes on a record holding 2 objects
        /// give 6 items. The record's own geometry is left untransformed for reuse.
        /// </summary>
        private List<GeometryBase> tryDuplicateGeometry(List<EnlargeRecord> records)
        {
            List<GeometryBase> geoData = new List<GeometryBase>();
            foreach (var record in records)
            {
                foreach (Transform tran in record.tList)
                {
                    foreach (GeometryBase geo in record.geoList)
                    {
                        GeometryBase geoDup = geo.Duplicate();
                        geoDup.Transform(tran);
                        geoData.Add(geoDup);
                    }

                }
            }
            return geoData;
        }
        /// <summary>
        /// Records are keyed by definition name, or by layer name plus object index for loose
        /// geometry. Many references to one block therefore collapse into a single record.
        /// </summary>
        private List<EnlargeRecord> getEnlargeRecord(File3dm modelFile, File3dmObject[] objs, bool useFileLayer, int maxCompNum, string layerName, double scale)
        {
            Dictionary<string, EnlargeRecord> rawLib = new Dictionary<string, EnlargeRecord>();
            foreach (File3dmObject obj in objs)
            {
                if (obj.ComponentType != ModelComponentType.ModelGeometry) continue;
                ObjectAttributes arr = obj.Attributes.Duplicate();
                if (obj.Geometry.GetType() == typeof(InstanceReferenceGeometry))
                {
                    InstanceReferenceGeometry refGeo = (InstanceReferenceGeometry)obj.Geometry;
                    InstanceDefinitionGeometry idefGeo = modelFile.AllInstanceDefinitions.FindId(refGeo.ParentIdefId);
                    Transform tran = refGeo.Xform;
                    // The scale factor is the length of the unit Z segment after the reference's
                    // transform, times the unit scale. For example, a block inserted at size 2
                    // from a millimetre file into a metre document gives 0.002. The reference's
                    // rotation and position are dropped, leaving a uniform scale about the origin.
                    Line lin = new Line(0, 0, 0, 0, 0, 1);
                    lin.Transform(tran);
                    double len = lin.Length * scale;
                    tran = Transform.Scale(Point3d.Origin, len);

                    if (!rawLib.ContainsKey(idefGeo.Name))
                    {
                        List<GeometryBase> geoList = new List<GeometryBase>();
                        List<ObjectAttributes> attList = new List<ObjectAttributes>();
                        foreach (Guid id in idefGeo.GetObjectIds())
                        {
                            File3dmObject f3dObj = modelFile.Objects.FindId(id);
                            // Nested references inside a definition are reported and skipped, and
                            // only their sibling objects are kept.
                            if (f3dObj.Geometry.GetType() == typeof(InstanceReferenceGeometry))
                            {
                                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ErrorMessageforPalcement05);
                                paramMessage.Add(ErrorMessageforPalcement04);
                                continue;
                            }
                            GeometryBase geoBase = f3dObj.Geometry.Duplicate();
                            // In file-layer mode, the scale is baked into the geometry here.
                            if (useFileLayer) geoBase.Transform(tran);
                            geoList.Add(geoBase);

                            ObjectAttributes fOAtt = f3dObj.Attributes.Duplicate();

                            attList.Add(fOAtt);
                        }
                        // A definition with no usable objects produces no record.
                        if (geoList.Count > 0)
                        {
                            rawLib[idefGeo.Name] = new EnlargeRecord(
                              idefGeo.Name,
                              idefGeo.Description,
                              arr,
                              Point3d.Origin,
                              tran,
                              geoList,
                              attList);
                        }
                    }
                }
                else
                {
                    // Loose geometry is scaled directly and skipped when its bounding box has a
                    // zero diagonal. Its base point is the bottom centre of that box, at the
                    // lowest Z.
                    if (!obj.IsSystemComponent && !obj.Attributes.IsInstanceDefinitionObject)
                    {
                        GeometryBase geo = obj.Geometry.Duplicate();
                        geo.Transform(Transform.Scale(Point3d.Origin, scale));
                        BoundingBox bb = geo.GetBoundingBox(true);
                        if (bb.Diagonal.Length == 0) continue;
                        // Including the object index gives every loose object its own record.
                        string name = layerName + "_" + obj.Index;

                        if (!rawLib.ContainsKey(name))
                        {
                            ObjectAttributes att = obj.Attributes.Duplicate();

                            rawLib[name] = new EnlargeRecord(
                            name,
                            NoneString.Value,
                            arr,
                            bb.PointAt(0.5, 0.5, 0),
                            geo,
                            att);
                        }
                    }
                }

                // The cap is checked after each object, so the scan stops as soon as the cap is
                // reached and notes the cap in the messages.
                if (rawLib.Count >= maxCompNum)
                {
                    paramMessage.Add(string.Format(Message1, maxCompNum));
                    return rawLib.Values.ToList();
                }
            }

            paramMessage.Add(string.Format(Message2, rawLib.Values.Count));
            List<EnlargeRecord> records = rawLib.Values.ToList();
            rawLib.Clear();
            return records;
        }
        private void addFromFile(List<EnlargeRecord> records, File3dm modelFile)
        {
            foreach (EnlargeRecord record in records)
            {
                // Looks up the definition by record name. An existing definition with that name is
                // reused as is and is not updated from the file.
                InstanceDefinition instanceDefinition = RhinoDoc.ActiveDoc.InstanceDefinitions.Find(record.name);
                if (instanceDefinition == null)
                {
                    // Layers are remapped before the definition is added, so its objects and
                    // instances land on layers of the active document.
                    record.OAttribute = modifyLayer(record.OAttribute, modelFile);
                    for (int i = 0; i < record.attList.Count; i++)
                        record.attList[i] = modifyLayer(record.attList[i], modelFile);

                    var defIdx = RhinoDoc.ActiveDoc.InstanceDefinitions.Add(
                        record.name, record.description, record.m_originIndex, record.geoList, record.attList);
                    record.defIndex = defIdx;

                    paramMessage.Add(string.Format(Message3, record.name));
                }
                else
                {
                    record.OAttribute = modifyLayer(record.OAttribute, modelFile);
                    record.defIndex = instanceDefinition.Index;
                    paramMessage.Add(string.Format(Message4, instanceDefinition.Name));
                }
            }
        }
        /// <summary>
        /// Maps an attribute's file layer to a child of the active document's current layer that
        /// has exactly the same name. When no such child exists, the file's layer is re-parented
        /// under the current layer and added. The passed attributes object is changed and returned.
        /// </summary>
        private ObjectAttributes modifyLayer(ObjectAttributes att, File3dm modelFile)
        {
            Layer rawLayer = modelFile.AllLayers.FindIndex(att.LayerIndex);
            Layer[] currentLayerChildren = RhinoDoc.ActiveDoc.Layers.CurrentLayer.GetChildren();
            if (currentLayerChildren != null)
            {
                foreach (var layer in currentLayerChildren)
                {
                    if (rawLayer.Name == layer.Name)
                    {
                        att.LayerIndex = layer.Index;
                        return att;
                    }
                }
            }
            rawLayer.ParentLayerId = RhinoDoc.ActiveDoc.Layers.CurrentLayer.Id;
            int layerIdx = RhinoDoc.ActiveDoc.Layers.Add(rawLayer);
            att.LayerIndex = layerIdx;
            return att;
        }
        /// <summary>
        /// For each file layer that holds something, lists counts of block references, loose
        /// objects and definition objects. Each object is counted once, tested in that order.
        /// </summary>
        private List<string> getModelMessage(File3dm modelFile)
        {
            List<string> infos = new List<string>() { FileLibMessage1 };
            for (int i = 0; i < modelFile.AllLayers.Count; i++)
            {
                string layerName = modelFile.AllLayers.FindIndex(i).Name;
                File3dmObject[] objs = modelFile.Objects.FindByLayer(layerName);
                int imgIns = 0;
                int instanceNum = 0;
                int rawComp = 0;
                foreach (File3dmObject obj in objs)
                {
                    if (obj.Geometry.ObjectType == ObjectType.InstanceReference)
                        imgIns++;
                    else if (obj.Attributes.IsInstanceDefinitionObject)
                        instanceNum++;
                    else if (!obj.IsSystemComponent)
                        rawComp++;
                }
                if (imgIns + instanceNum + rawComp > 0)
                {
                    infos.Add(string.Format(FileLibMessage2, i, layerName, imgIns, rawComp, instanceNum));
                }
            }
            return infos;
        }
        #endregion
        #endregion

        #region Icon
        protected override System.Drawing.Bitmap Icon => IconProcess.ScatterFromLib();
        public override Guid ComponentGuid => new Guid(LangDict.CompGuid43);
        #endregion
        #region Region expose
        // 更改在电池中的位置 Categories(primary tabs) and Subcategories(secondary tabs
        public ushort CategoryIndex => 12;
        #endregion
    }
}
