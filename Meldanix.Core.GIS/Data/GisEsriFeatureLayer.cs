/*
 * Maps a GIS feature layer and its fields between the JSON models (GISMapLayerJson,
 * GISMapLayerFieldsJson) and stored data objects. The layer's JSON constructor builds a new,
 * unsaved layer with one field object per JSON field. Save inserts that layer through a data
 * access that GisEsriFeatureLayerDataAccessRegistry creates for the session, and the static
 * getters load stored layers through the same registry. ConvertCommon goes the other way: each
 * list converts its members in order, and a layer nests the output of its field list. All layer
 * and field values are kept in the underlying data object, and the layer's visibility is a bit
 * inside its flags value.
 */
using Meldanix.Common.Core.GIS;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// esri layer feature has multiple fields.
    /// Example: Image layer definition url contains metadata for Parcel 
    /// </summary>
    public class GisEsriFeatureLayer : CoreDataObjectContainerSessionBased<gisesrifeaturelayer>, IConvertGISCommon<GISMapLayerJson>
    {
        /// <summary>
        /// Leaves features unassigned, so a caller must set it before ConvertCommon, which calls
        /// features.ConvertCommon.
        /// </summary>
        public GisEsriFeatureLayer()
        {

        }

        /// <summary>
        /// Builds an unsaved layer from its JSON model; the field list is created first so the loop
        /// below can add to it.
        /// </summary>
        public GisEsriFeatureLayer(Session session, GISMapLayerJson featureLayer)
        {
            this.features = new GisEsriFeatureLayerFldList();
            this.layername = featureLayer.name;
            this.layerclassid = featureLayer.classId;
            // The test is an ordinal, case-sensitive substring match. For example, a type of
            // "Feature Layer" gives FeatureLayer (0), while "Raster Layer" or "feature layer"
            // gives XmlImport (1).
            this.layertypesource = featureLayer.type.Contains("Feature") ? LayerSource.FeatureLayer : LayerSource.XmlImport;
            this.featurelayerurl = featureLayer.layerURL;
            this.IsVisible = featureLayer.defaultVisibility;
            // A JSON layer with no fields array keeps an empty features list. It is logged and
            // still built and marked new, so it can be saved without fields.
            if (featureLayer.fields != null)
            {
                foreach (GISMapLayerFieldsJson fld in featureLayer.fields)
                {
                    this.features.Add(new GisEsriFeatureLayerFld(fld));
                }
            }
            else
            {
                ErrorViewerWriter.WriteMessage("Esri Layer '{0}' has an invalid configuration - missing feature layer fields.", this.layername);
            }
            // Marking the object new is what lets Save insert it; without this flag, Save throws.
            this.IsNew = true;
        }

        #region static methods for getting data objects
        /// <summary>
        /// A new data access is created from the registry's current factory on every call, so a
        /// factory registered later is used by later calls.
        /// </summary>
        internal static GisEsriFeatureLayer GetGisEsriFeatureLayer(Session session, long featureLayerId)
        {
            return GisEsriFeatureLayerDataAccessRegistry.Instance.GetService().Create(session).GetGisEsriFeatureLayer(featureLayerId);
        }

        internal static GisEsriFeatureLayerList GetAllGisEsriFeatureLayerList(Session session)
        {
            return GisEsriFeatureLayerDataAccessRegistry.Instance.GetService().Create(session).GetAllGisEsriFeatureLayer();
        }
        #endregion
        /// <summary>
        /// Both mapName and name come from layername, and id is the stored layer number, so a layer
        /// that has not been saved yet reports whatever that column holds.
        /// </summary>
        public GISMapLayerJson ConvertCommon(Session session)
        {
            return new GISMapLayerJson()
            {
                id = this.ID,
                classId = this.layerclassid,
                defaultVisibility = this.IsVisible,
                fields = features.ConvertCommon(session),
                mapName = this.layername,
                name = this.layername,
                layerURL = this.featurelayerurl
            };
        }

        /// <summary>
        /// Only an object with IsNew set, which the JSON constructor sets, is inserted; any other
        /// object gets an InvalidOperationException and nothing is written.
        /// </summary>
        internal void Save(Session session)
        {
            var _dataAccess = GisEsriFeatureLayerDataAccessRegistry.Instance.GetService().Create(session);
            if (this.IsNew)
            {
                _dataAccess.InsertFeatureLayer(this);
            }
            else
            {
                throw new InvalidOperationException("Save currently only supports insert/update. Use a non-empty constructor.");
            }
            return;
        }

        /// <summary>
        /// Returns the data access result unchanged, so the meaning of false is decided by
        /// DeleteFeatureLayer.
        /// </summary>
        internal bool Delete(Session session)
        {
            var _dataAccess = GisEsriFeatureLayerDataAccessRegistry.Instance.GetService().Create(session);
            return _dataAccess.DeleteFeatureLayer(this);
        }

        #region ESRI Layer enums
        /// <summary>
        /// Bit values kept in the flags column; Visible (0x0001) is the only bit defined here and
        /// backs IsVisible.
        /// </summary>
        internal enum FlagsType : long
        {
            Visible = 0x0001
        }

        /// <summary>
        /// These numbers are what is written to layertypesource, so renumbering them would change
        /// the meaning of rows that are already stored.
        /// </summary>
        internal enum LayerSource : long
        {
            FeatureLayer = 0,
            XmlImport = 1
        }
        #endregion

        #region Data Object Properties
        /// <summary>
        /// Hides the base ID and reads the layer number from the data object; the private setter
        /// means only this class can assign it.
        /// </summary>
        new public long ID
        {
            get
            {
                return base.dataObject.gisesriftrlayrnum;
            }

            private set
            {
                base.dataObject.gisesriftrlayrnum = value;
            }
        }
        #endregion

        #region Hybrid Properties

        internal string layername
        {
            get
            {
                return base.dataObject.layername;
            }

            private set
            {
                base.dataObject.layername = value;
            }
        }

        internal string layerclassid
        {
            get
            {
                return base.dataObject.layerclassid;
            }

            private set
            {
                base.dataObject.layerclassid = value;
            }
        }

        /// <summary>
        /// Stored as a long through Convert.ToInt64 and read back with
        /// Enum&lt;LayerSource&gt;.Parse, so a stored 1 reads as XmlImport.
        /// </summary>
        internal LayerSource layertypesource
        {
            get
            {
                return Enum<LayerSource>.Parse(base.dataObject.layertypesource);
            }

            private set
            {
                base.dataObject.layertypesource = Convert.ToInt64(value);
            }
        }

        //URL of the feature layer metadata
        internal string featurelayerurl
        {
            get
            {
                return base.dataObject.featurelayerurl;
            }

            private set
            {
                base.dataObject.featurelayerurl = value;
            }
        }
        private long flags
        {
            get
            {
                return base.dataObject.flags;
            }

            set
            {
                base.dataObject.flags = value;
            }
        }

        /// <summary>
        /// Reads and writes only the Visible bit of flags through FlagUtility; the constructor sets
        /// it from defaultVisibility.
        /// </summary>
        internal bool IsVisible
        {
            get
            {
                return FlagUtility.IsFlagSet(flags, GisEsriFeatureLayer.FlagsType.Visible);
            }

            set
            {
                flags = FlagUtility.SetFlag(flags, GisEsriFeatureLayer.FlagsType.Visible, value);
            }
        }
        #endregion

        /// <summary>
        /// Filled by the JSON constructor and read by ConvertCommon; a layer loaded by another path
        /// gets it from whoever builds it.
        /// </summary>
        public GisEsriFeatureLayerFldList features { get; set; } //Esri layer may have multiple fields
    }

    /// <summary>
    /// Converts every loaded layer in list order; an empty list gives an empty JSON list, not null.
    /// </summary>
    public class GisEsriFeatureLayerList :
        DataObjectList<GisEsriFeatureLayer>,
        IConvertGISCommon<List<GISMapLayerJson>>
    {
        public List<GISMapLayerJson> ConvertCommon(Session session)
        {
            var gisFeatureLayers = new List<GISMapLayerJson>();
            foreach (var feature in this)
            {
                gisFeatureLayers.Add(feature.ConvertCommon(session));
            }

            return gisFeatureLayers;
        }
    }

    /// <summary>
    /// A single layer field with name, alias and type, all kept in its own data object, which links
    /// to its parent layer through layerID.
    /// </summary>
    public class GisEsriFeatureLayerFld : CoreDataObjectContainerSessionBased<gisesrifeaturelayerfld>, IConvertGISCommon<GISMapLayerFieldsJson>
    {
        #region enums
        // Refer to https://developers.arcgis.com/documentation/mapping-apis-and-services/reference/field-types/,
        // which is complicated by differences between the ArcGIS Server UI, the Enterprise REST API, and the ArcGIS Runtime SDK.
        public enum FieldTypes : long
        {
            /// <summary>
            /// These numbers are what is stored in gisesrifeaturelayrtype, and the member names are
            /// the strings exchanged with JSON, so neither the numbers nor the names can change
            /// without affecting stored rows and JSON round trips.
            /// </summary>
            esriFieldTypeSmallInteger = 0,
            esriFieldTypeInteger = 1,
            esriFieldTypeSingle = 2,
            esriFieldTypeDouble = 3,
            esriFieldTypeString = 4,
            esriFieldTypeDate = 5,
            esriFieldTypeOID = 6,
            esriFieldTypeGeometry = 7,
            esriFieldTypeBlob = 8,
            esriFieldTypeRaster = 9,
            esriFieldTypeGUID = 10,
            esriFieldTypeGlobalID = 11,
            esriFieldTypeXML = 12
        }
        #endregion

        #region data object properties

        new internal long ID
        {
            get
            {
                return base.dataObject.gisesrilayrfldnum;
            }

            private set
            {
                base.dataObject.gisesrilayrfldnum = value;
            }
        }

        /// <summary>
        /// Holds the parent layer's number, in the same column name (gisesriftrlayrnum) that the
        /// layer uses for its own ID.
        /// </summary>
        public long layerID
        {
            get
            {
                return base.dataObject.gisesriftrlayrnum;
            }

            set
            {
                base.dataObject.gisesriftrlayrnum = value;
            }
        }

        /// <summary>
        /// An auto-property that is not backed by the data object, so its value lives only on this
        /// instance.
        /// </summary>
        internal long esriLayerID
        {
            get; set;
        }

        #endregion

        #region Hybrid Properties
        internal string gisesrilayrfldname
        {
            get
            {
                return base.dataObject.gisesrilayrfldname;
            }
            private set
            {
                base.dataObject.gisesrilayrfldname = value;
            }
        }

        internal string gisesrifeaturelayralias
        {
            get
            {
                return base.dataObject.gisesrifeaturelayralias;
            }
            private set
            {
                base.dataObject.gisesrifeaturelayralias = value;
            }
        }

        /// <summary>
        /// Kept as a long and parsed back with Enum&lt;FieldTypes&gt;.Parse; the JSON constructor
        /// is the only place in this class that sets it.
        /// </summary>
        internal FieldTypes gisesrifeaturelayrtype
        {
            get
            {
                return Enum<FieldTypes>.Parse(base.dataObject.gisesrifeaturelayrtype);
            }
            private set
            {
                base.dataObject.gisesrifeaturelayrtype = Convert.ToInt64(value);
            }
        }

        #endregion

        public GisEsriFeatureLayerFld()
        {

        }
        /// <summary>
        /// Wraps a data object that already exists, such as a loaded row; IsNew is not set here.
        /// </summary>
        public GisEsriFeatureLayerFld(gisesrifeaturelayerfld field) : base(field)
        {

        }
        public GisEsriFeatureLayerFld(GISMapLayerFieldsJson fld)
        {
            // An unrecognised type name leaves the field typed as String; a failed TryParse sets
            // its out value to default (0), so the String type is restored afterwards.
            FieldTypes fType = FieldTypes.esriFieldTypeString;
            // Parsing here is by member name and is case-sensitive. For example,
            // "esriFieldTypeDate" gives 5, while "date" or a null type falls back to String (4).
            if (!System.Enum.TryParse(fld.type, out fType))
            {
                fType = FieldTypes.esriFieldTypeString;
            }

            this.gisesrifeaturelayrtype = fType;
            this.gisesrilayrfldname = fld.name;
            this.gisesrifeaturelayralias = fld.alias;
            this.IsNew = true;
        }

        /// <summary>
        /// The type is written back as the enum member name, so a stored 3 becomes
        /// "esriFieldTypeDouble", the same spelling the JSON constructor accepts.
        /// </summary>
        public GISMapLayerFieldsJson ConvertCommon(Session session)
        {
            return new GISMapLayerFieldsJson()
            {
                alias = this.gisesrifeaturelayralias,
                name = this.gisesrilayrfldname,
                type = this.gisesrifeaturelayrtype.ToString()
            };
        }
    }

    /// <summary>
    /// represents collection of feature layer fields
    /// </summary>
    public class GisEsriFeatureLayerFldList 
        : DataObjectList<GisEsriFeatureLayerFld>,
        IConvertGISCommon<List<GISMapLayerFieldsJson>>
    {
        public GisEsriFeatureLayerFldList()
        {
        }

        /// <summary>
        /// Copies the sequence into a new list before passing it to the base list.
        /// </summary>
        public GisEsriFeatureLayerFldList(IEnumerable<GisEsriFeatureLayerFld> enumerator) : base(enumerator.ToList())
        {
        }

        public GisEsriFeatureLayerFldList(List<GisEsriFeatureLayerFld> list) : base(list)
        {
        }

        /// <summary>
        /// Converts each field in list order, so the JSON fields keep the order in which they were
        /// added.
        /// </summary>
        public List<GISMapLayerFieldsJson> ConvertCommon(Session session)
        {
            var gisFeatureLayerFls = new List<GISMapLayerFieldsJson>();
            foreach (var feature in this)
            {
                gisFeatureLayerFls.Add(feature.ConvertCommon(session));
            }

            return gisFeatureLayerFls;
        }
    }
}
