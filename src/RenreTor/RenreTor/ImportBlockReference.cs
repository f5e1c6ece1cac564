/*
 * Captures the block references currently selected in the active Rhino document and replays them
 * as outputs. While ButtonDowning is true, the selection is recorded as a list of object ids, and
 * the solve returns without setting outputs. On later solutions, the ids are resolved to geometry
 * in the active document, and both the geometry and the ids are output. The recorded ids are saved
 * in the Grasshopper file through Write and restored through Read, so a capture survives reopening
 * the file.
 */
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace RenreTor
{
    public class ImportBlockReference : norsaDex.Component_AdditionButton , ICategorized
    {
        public override Guid ComponentGuid => new Guid(Strings.ImportBlockReferenceGuid());

        public ushort CategoryIndex => 7;

        /// <summary>
        /// This list is the only state the component keeps between solutions. Only a button press
        /// replaces it, and Read restores it.
        /// </summary>
        private List<Guid> recordedGeoIds = new List<Guid>();

        public ImportBlockReference() : base(Strings.ImportBlockReferenceName(), Strings.ImportBlockReferenceNickname(), Strings.ImportBlockReferenceDescription(), Strings.Category(), Strings.SubCategory())
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {

        }



        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter(Strings.BlockReferenceParam(), Strings.BlockReferenceParam(), Strings.BlockReferenceParam(), GH_ParamAccess.list);
            pManager.AddGenericParameter(Strings.IdsParam(), Strings.IdsParam(), Strings.IdsParam(), GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {


            if (ButtonDowning)
            {
                
                    // The previous capture is dropped, so each press replaces the recorded set
                    // instead of adding to it.
                    recordedGeoIds.Clear();
                    // The two false arguments exclude lights and grips from the selection.
                    Rhino.DocObjects.RhinoObject[] selobj = Rhino.RhinoDoc.ActiveDoc.Objects.GetSelectedObjects(false, false);
                    foreach (Rhino.DocObjects.RhinoObject obj in selobj)
                    {
                        if (obj.ObjectType == Rhino.DocObjects.ObjectType.InstanceReference)
                        {
                            recordedGeoIds.Add(obj.Id);
                        }
                    }
                    return;
               
            }


            if (recordedGeoIds.Count > 0)
            {
                Message = Strings.ImportCountPrefix() + recordedGeoIds.Count.ToString() + Strings.ImportCountSuffix();
                // The geometry is resolved from the ids on every solution, in recorded order, so
                // outputs 0 and 1 line up index by index.
                List<Rhino.Geometry.GeometryBase> outGeos = recordedGeoIds.Select(id => Rhino.RhinoDoc.ActiveDoc.Objects.FindGeometry(id)).ToList();
                if (outGeos == null || outGeos.Count == 0)
                {
                   
                    Message = recordedGeoIds.Count.ToString()+ Strings.ImportMissingSuffix();
                }


                DA.SetDataList(0, outGeos);
                DA.SetDataList(1, recordedGeoIds);
            }
            else
            {
                Message = Strings.ImportNothingSelected();
            }
        }

        protected override Bitmap Icon => IconTool.ImportBlockReference();






        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            int count = 0;
            // Write stores no keys when the list is empty, so a missing count means nothing was
            // recorded and the current list is left as it is.
            if (!reader.TryGetInt32(Strings.RecordCountKey(), ref count))
            {
                return base.Read(reader);
            }

            recordedGeoIds.Clear();
            for (int i = 0; i < count; i++)
            {
                // Each id is read from the same key at index i, mirroring the indexed SetGuid
                // calls in Write.
                recordedGeoIds.Add(reader.GetGuid(Strings.RecordIdKey(), i));
            }
            return base.Read(reader);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            if (recordedGeoIds.Count == 0)
            {
                return base.Write(writer);
            }
            // The count is written first so that Read knows how many indexed ids to fetch.
            writer.SetInt32(Strings.RecordCountKey(), recordedGeoIds.Count);
            for (int i = 0; i < recordedGeoIds.Count; i++)
            {
                writer.SetGuid(Strings.RecordIdKey(), i, recordedGeoIds[i]);
            }
            return base.Write(writer);
        }

    }
}
