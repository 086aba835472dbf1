/*
 * Represents one configured GIS layer for a user group, together with four kinds of child
 * configuration: related document types, related classes, a folder type set and a web page set.
 * Each child carries its own attribute mappings. The model constructor builds these children in
 * memory from a common model and uses the model id to decide whether the layer is an insert or an
 * update; Save then writes the layer row through the data access. ConvertCommon goes the other way
 * but reloads every child from storage by the layer's ID instead of using the in-memory lists.
 * Delete first removes every child and its attribute mappings, then the layer row itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Data.Legacy;
using Meldanix.Logging;
using FenteLor;

using RelatedDocumentTypes = Meldanix.GIS.Common.Models.FeatureBasedAccess.RelatedDocumentTypes;
using ConfiguredLayer = Meldanix.GIS.Common.Models.FeatureBasedAccess.ConfiguredLayer;

namespace Meldanix.Core.GIS.Data
{
    /// <summary>
    /// Holds a GIS configured layer and its related configuration
    /// </summary>
    public class GisConfiguredLayer : CoreDataObjectContainerSessionBased<gisconfiguredlayer>, IEquatable<GisConfiguredLayer>, IConvertGISCommon<ConfiguredLayer>
    {
        /// <summary>
        /// Resource key for the text shown in place of a name whose type id no longer resolves; the
        /// attribute mapping conversion also uses it.
        /// </summary>
        internal static readonly string STR_RC_GIS_INVALID_DATA_TYPE = "STR_RC_GIS_INVALID_DATA_TYPE";

        /// <summary>
        /// Initializes a new instance of the <see cref="GisConfiguredLayer"/> class.
        /// </summary>
        public GisConfiguredLayer()
        {
        }

        /// <summary>
        /// Initializes a new instance of the GisConfiguredLayer
        /// </summary>
        /// <param name="session">Session object for newly created configured layer</param>
        /// <param name="configLayer">A common ConfiguredLayer object</param>
        /// <param name="userGroupId">User Group ID</param>
        public GisConfiguredLayer(Session session, ConfiguredLayer configLayer, long userGroupId)
        {
            // Scalar fields are copied first; the user group comes from the caller's argument
            // rather than from the model.
            this.layername = configLayer.Name;
            this.layerclassid = configLayer.ClassId;
            this.geostaticlinkattr = configLayer.StaticLinkAttribute;
            this.usergroupnum = userGroupId;

            this.relatedDocTypes = new List<GisRelatedDocumentTypes>();
            foreach (RelatedDocumentTypes item in configLayer.LayerDocumentTypes)
            {
                // Each child gets configLayer.Id as its layer id, the same value tested against
                // 100 below to choose insert or update.
                GisRelatedDocumentTypes gisRelDocTypes = new GisRelatedDocumentTypes(session, configLayer.Id, item);
                this.relatedDocTypes.Add(gisRelDocTypes);
            }

            this.relatedWorkviewClasses = new List<GisRelatedWorkviewClass>();
            foreach (Meldanix.GIS.Common.Models.FeatureBasedAccess.RelatedWorkviewClass item in configLayer.LayerClassTypes)
            {
                GisRelatedWorkviewClass gisRelWvClasses = new GisRelatedWorkviewClass(session, configLayer.Id, item);
                this.relatedWorkviewClasses.Add(gisRelWvClasses);
            }

            // Folder types and web pages are optional: when the model has none, the field stays
            // null and no child is built.
            if (configLayer.LayerFolderTypes != null)
            {
                GisFolderTypes gisFolderTypes = new GisFolderTypes(session, configLayer.Id, configLayer.LayerFolderTypes);
                this.folderType = gisFolderTypes;
            }

            if (configLayer.LayerWebPages != null)
            {
                GisWebPageConfig gisWebPageConfig = new GisWebPageConfig(session, configLayer.Id, configLayer.LayerWebPages);
                this.webPage = gisWebPageConfig;
            }

            // Example: a model id of 150 marks the layer dirty with ID 150, so Save updates it. An
            // id of 0 or 42 leaves it new and does not copy the id, so Save inserts it.
            if (configLayer.Id > 100)
            {
                this.IsDirty = true;
                this.ID = configLayer.Id;
                this.IsNew = false;
            }
            else
            {
                this.IsNew = true;
            }
        }

        /// <summary>
        /// Layer row number; its setter is private, and only the model constructor assigns it, and
        /// only for ids above 100.
        /// </summary>
        internal long ID
        {
            get { return this.dataObject.gisconfiglayernum; }
            private set { this.dataObject.gisconfiglayernum = value; }
        }

        internal string layername
        {
            get { return this.dataObject.layername; }
            private set { this.dataObject.layername = value; }
        }

        internal string layerclassid
        {
            get { return this.dataObject.layerclassid; }
            private set { this.dataObject.layerclassid = value; }
        }

        internal string geostaticlinkattr
        {
            get { return this.dataObject.geostaticlinkattr; }
            private set { this.dataObject.geostaticlinkattr = value; }
        }

        internal long usergroupnum
        {
            get { return this.dataObject.usergroupnum; }
            private set { this.dataObject.usergroupnum = value; }
        }

        /// <summary>
        /// Children built by the model constructor; they are null after the parameterless
        /// constructor, and ConvertCommon and DeleteMappings do not read them.
        /// </summary>
        internal List<GisRelatedDocumentTypes> relatedDocTypes { get; private set; }

        internal List<GisRelatedWorkviewClass> relatedWorkviewClasses { get; private set; }

        internal GisFolderTypes folderType { get; private set; }

        internal GisWebPageConfig webPage { get; private set; }

        /// <summary>
        /// Returns whether this instance is equal to another GisConfiguredLayer
        /// </summary>
        /// <param name="other">The other GisConfiguredLayer</param>
        /// <returns>
        /// true if this instance is equal to another GisConfiguredLayer;
        /// false otherwise
        /// </returns>
        public bool Equals(GisConfiguredLayer other)
        {
            // Equality compares ID only: name, class and children are ignored, and a null other
            // gives false.
            return !ReferenceEquals(other, null) && ID.Equals(other.ID);
        }

        /// <summary>
        /// Create a GIS.Common.Models.FeatureBasedAccess.ConfiguredLayer from this GisConfiguredLayer
        /// </summary>
        /// <param name="session"> The session </param>
        /// <returns> A GIS.Common.Models.FeatureBasedAccess.ConfiguredLayer </returns>
        public ConfiguredLayer ConvertCommon(Session session)
        {
            // Each child collection is fetched fresh from storage by ID, once per child kind, so
            // the result reflects saved data rather than this object's in-memory lists.
            return new ConfiguredLayer
            {
                Id = this.ID,
                Name = this.layername,
                ClassId = this.layerclassid,
                StaticLinkAttribute = this.geostaticlinkattr,
                LayerDocumentTypes = GetRelatedDocuments(session, this),
                LayerFolderTypes = GetFolderTypes(session, this),
                LayerWebPages = GetWebPageConfig(session, this),
                LayerClassTypes = GetRelatedClassTypes(session, this)
            };
        }

        /// <summary>
        /// Creates a list of related workview class types from a GIS configured layer object
        /// </summary>
        /// <param name="session">current OnBase session</param>
        /// <param name="cfgData">the configured layer online data object</param>
        /// <returns>
        /// A list of related workview class types
        /// </returns>
        private List<Meldanix.GIS.Common.Models.FeatureBasedAccess.RelatedWorkviewClass> GetRelatedClassTypes(Session session, GisConfiguredLayer cfgData)
        {
            List<Meldanix.GIS.Common.Models.FeatureBasedAccess.RelatedWorkviewClass> relatedWvClassesCommon =
                new List<Meldanix.GIS.Common.Models.FeatureBasedAccess.RelatedWorkviewClass>();

            // Each related class comes back with its attribute mappings already attached by
            // GetLayerDataObjects, so it can be converted directly.
            GisRelatedWorkviewClassList relatedWvClasses = GisRelatedWorkviewClass.GetLayerDataObjects(
                session,
                cfgData);

            foreach (GisRelatedWorkviewClass iterWvClass in relatedWvClasses)
            {
                relatedWvClassesCommon.Add(iterWvClass.ConvertCommon(session));
            }

            return relatedWvClassesCommon;
        }

        /// <summary>
        /// Get a list of related document types for a configured layer
        /// </summary>
        /// <param name="session">Corrent onbase session object</param>
        /// <param name="cfgData">The configured layer</param>
        /// <returns>A list of RelatedDocumentType</returns>
        private List<RelatedDocumentTypes> GetRelatedDocuments(Session session, GisConfiguredLayer cfgData)
        { 
            List<RelatedDocumentTypes> relatedDocTypesCommon =
                new List<RelatedDocumentTypes>();

            // Same pattern as the class types: load the entries by layer, then convert each one
            // with the same session.
            GisRelatedDocumentTypesList relatedDocTypes = GisRelatedDocumentTypes.GetLayerDataObjects(
                session,
                cfgData);

            foreach (GisRelatedDocumentTypes iterDocType in relatedDocTypes)
            {
                relatedDocTypesCommon.Add(
                    iterDocType.ConvertCommon(session));
            }

            return relatedDocTypesCommon;
        }

        /// <summary>
        /// Gets the configured folder types for a gis configured layer
        /// </summary>
        /// <param name="session">OnBase session</param>
        /// <param name="cfgData">Configured layer</param>
        /// <returns>FolderTypesConfigured model bject</returns>
        private Meldanix.GIS.Common.Models.FeatureBasedAccess.FolderTypesConfigured GetFolderTypes(
            Session session, GisConfiguredLayer cfgData)
        {
            // Stays null when the layer has no folder type row, so the model's LayerFolderTypes is
            // null rather than empty.
            Meldanix.GIS.Common.Models.FeatureBasedAccess.FolderTypesConfigured commonFolderTypes = null;
            GisFolderTypes ft = GisFolderTypes.GetLayerDataObject(session, cfgData);
            if (ft != null)
            {
                commonFolderTypes = ft.ConvertCommon(session);
            }
            return commonFolderTypes;
        }

        private Meldanix.GIS.Common.Models.FeatureBasedAccess.WebPageConfigured GetWebPageConfig(Session session,
            GisConfiguredLayer cfgData)
        {
            // As with folder types, this is null when no web page row exists for the layer.
            Meldanix.GIS.Common.Models.FeatureBasedAccess.WebPageConfigured commonWebConfig = null;
            GisWebPageConfig wp = GisWebPageConfig.GetLayerDataObject(session, cfgData);
            if (wp != null)
            {
                commonWebConfig = wp.ConvertCommon(session);
            }
            return commonWebConfig;
        }

        /// <summary>
        /// Unlike the next method, this passes no user group to the data access.
        /// </summary>
        internal static GisConfiguredLayersList GetAllGisConfiguredLayerList(Session sessionObject)
        {
            GisConfiguredLayerDataAccess da = new GisConfiguredLayerDataAccess(sessionObject);
            return da.GetAllGisConfiguredLayersList();
        }

        /// <summary>
        /// Loads the layers for the given user group through the data access.
        /// </summary>
        internal static GisConfiguredLayersList GetGisConfiguredLayerList(Session sessionObject, long userGroupId)
        {
            GisConfiguredLayerDataAccess da = new GisConfiguredLayerDataAccess(sessionObject);
            return da.GetGisConfiguredLayersList(userGroupId);
        }

        /// <summary>
        /// Logs the exception at error level, then writes a second message naming the kind and id,
        /// for example keyword and 12, so the bad id can be found in the configuration.
        /// </summary>
        internal static void LogInValidTypeException(ArgumentNullException ex, long typeId, string typeName)
        {
            ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            ErrorViewerWriter.WriteMessage("Remove the invalid {0} type ID: '{1}' from GIS Configuraiton.",
                    typeName, typeId);
        }

        /// <summary>
        /// Insert takes precedence over update when IsNew is set; a layer that is neither new nor
        /// dirty throws instead of being saved.
        /// </summary>
        internal void Save(Session session)
        {
            GisConfiguredLayerDataAccess da = new GisConfiguredLayerDataAccess(session);
            if (this.IsNew)
            {
                da.InsertConfiguredLayer(this);
            }
            else if (this.IsDirty)
            {
                da.UpdateConfiguredLayer(this);
            }
            else
            {
                throw new InvalidOperationException("Save currently only supports insert. " +
                    "Use a non-empty constructor.");
            }
        }

        /// <summary>
        /// Children are removed first so that no attribute mapping or child row is left referring
        /// to a removed layer; the result is whatever the layer delete returns.
        /// </summary>
        internal bool Delete(Session session)
        {
            GisConfiguredLayerDataAccess da = new GisConfiguredLayerDataAccess(session);
            DeleteMappings(session);
            return da.DeleteConfiguredLayer(ID);
        }

        /// <summary>
        /// Walks the four child kinds as loaded from storage. For each child it deletes the
        /// attribute mappings first and then the child row, since the mappings are looked up by the
        /// child's ID.
        /// </summary>
        internal void DeleteMappings(Session session)
        {
            GisConfiguredLayerDataAccess da = new GisConfiguredLayerDataAccess(session);

            var relDocTypes = GisRelatedDocumentTypes.GetLayerDataObjects(session, this);
            foreach (GisRelatedDocumentTypes relDocType in relDocTypes)
            {
                var mappings = da.GetGisRelatedDocumentTypesAttributes(relDocType.ID);
                foreach (GisAttributeMapping mapping in mappings)
                {
                    da.Delete(mapping);
                }
                relDocType.Delete(session);
            }

            var relEntList = GisRelatedWorkviewClass.GetLayerDataObjects(session, this);
            foreach (var mapping in relEntList)
            {
                var attrMaps = da.GetGisRelatedWorkviewClassAttributes(mapping.ID);
                foreach (GisAttributeMapping mapping1 in attrMaps)
                {
                    da.Delete(mapping1);
                }
                mapping.Delete(session);
            }

            // Only one folder type set and one web page set are fetched per layer, and each is
            // skipped when absent.
            var entList = GisFolderTypes.GetLayerDataObject(session, this);
            if (entList != null)
            {
                var mappings = da.GetGisFolderTypeAttributes(entList.ID);
                foreach (GisAttributeMapping mapping in mappings)
                {
                    da.Delete(mapping);
                }
                entList.Delete(session);
            }

            var webConfig = GisWebPageConfig.GetLayerDataObject(session, this);
            if (webConfig != null)
            {
                var mappings = da.GetWebPageAttributes(webConfig.ID);
                foreach (GisAttributeMapping mapping in mappings)
                {
                    da.Delete(mapping);
                }
                webConfig.Delete(session);
            }
        }
    }
}
