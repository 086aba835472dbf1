/*
 * Reads and writes GIS map configurations as a three-level tree: a configuration, its layers and,
 * for REST layers, geocoder document-type mappings. Writes convert each domain object with As into
 * its record type and hand the records to the context one at a time, parent before children. Reads
 * fetch the configuration record and convert it with ConvertTo, using the data source name and
 * session. They then attach its layers and, for user group 0 only, the document types of the REST
 * layers. The session and context are fixed at construction and shared by every call.
 */
using Meldanix.Core.GIS.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.GIS.Common.Models.Configuration;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    internal class GisMapConfigurationDataAccessAdapter : IGisMapConfigurationDataAccess
    {
        /// <summary>
        /// Taken from the session at construction; every ConvertTo call passes it together with
        /// _session.
        /// </summary>
        private string _dataSourceName;
        private Session _session;
        private IGisMapConfigurationContext _context;

        internal GisMapConfigurationDataAccessAdapter(Session session, IGisMapConfigurationContext context)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
        }

        public void InsertMapConfiguration(GisMapConfiguration mapConfig)
        {
            // Insert the map configuration
            gismapconfig addConfig = mapConfig.As<GisMapConfiguration, gismapconfig>();
            // The configuration is inserted before any layer so each layer can be stamped with
            // mapConfig.ID below; that ID is read from the domain object, not from addConfig.
            _context.InsertGisMapConfiguration(addConfig);

            // Insert the map config layers
            foreach (GisMapConfigLayer mapConfigLayer in mapConfig.MapConfigLayers)
            {
                // Sets the parent key on the domain layer before conversion, so the converted
                // record carries it.
                mapConfigLayer.gismapconfignum = mapConfig.ID;
                gismapconfiglayer addConfigLayer = mapConfigLayer.As<GisMapConfigLayer, gismapconfiglayer>();
                _context.InsertGisMapConfigLayer(addConfigLayer);

                // Mappings are written only when the configuration belongs to user group 0 and the
                // layer is REST; for any other group or service type, mappings on the layer are
                // skipped.
                if (mapConfig.userGroupId == 0 && mapConfigLayer.servicetype == EsriMapServiceData.EsriServiceType.Rest)
                {
                    // Insert the map config layer doc types
                    foreach (GisMapConfigLayer.GeolocationGeocoderDocumentType geocoderDocType in mapConfigLayer.GeocodeDocTypeMapping)
                    {
                        // Links each mapping to its layer using mapConfigLayer.ID as held on the
                        // domain object.
                        geocoderDocType.gismapcfglayernum = mapConfigLayer.ID;
                        geolocconfigdoctype addMapLayerDocType = geocoderDocType.As<GisMapConfigLayer.GeolocationGeocoderDocumentType, geolocconfigdoctype>();
                        _context.InsertGeolocationGeocoderDocumentType(addMapLayerDocType);
                    }    
                }
            }
        }

        public void DeleteMapConfiguration(GisMapConfiguration mapConfig)
        {
            // Deletes the configuration first, then each layer and its mappings, working from
            // records converted from the passed-in tree, so only children present in
            // mapConfig.MapConfigLayers are removed.
            gismapconfig deleteConfig = mapConfig.As<GisMapConfiguration, gismapconfig>();
            _context.DeleteGisMapConfiguration(deleteConfig);

            foreach (GisMapConfigLayer mapConfigLayer in mapConfig.MapConfigLayers)
            {
                gismapconfiglayer deleteConfigLayer = mapConfigLayer.As<GisMapConfigLayer, gismapconfiglayer>();
                _context.DeleteGisMapConfigLayer(deleteConfigLayer);

                // Unlike the insert path, this test ignores userGroupId: the mappings of every
                // REST layer in the tree are deleted.
                if (mapConfigLayer.servicetype == EsriMapServiceData.EsriServiceType.Rest)
                {
                    foreach (GisMapConfigLayer.GeolocationGeocoderDocumentType docType in mapConfigLayer.GeocodeDocTypeMapping)
                    {
                        geolocconfigdoctype deleteDocTypeMapping = docType.As<GisMapConfigLayer.GeolocationGeocoderDocumentType, geolocconfigdoctype>();
                        _context.DeleteGeolocationGeocoderDocumentType(deleteDocTypeMapping);
                    }
                }
            }
        }

        public GisMapConfiguration GetGisMapConfiguration(long userGroupId)
        {
            // When no configuration exists for the group this is null, the null-conditional yields
            // null, and the method returns null without loading layers.
            gismapconfig resultConfig = _context.GetGisMapConfiguration(userGroupId);

            GisMapConfiguration mapConfig = resultConfig?.ConvertTo<gismapconfig, GisMapConfiguration>(_dataSourceName, _session);
            if (mapConfig != null)
            {
                GisMapConfigLayerList mapConfigLayers = GetGisMapConfigLayerList(mapConfig.ID);
                // Example: a group-0 configuration with one REST layer and one other layer loads
                // mappings only for the REST layer; for group 5 neither layer gets mappings.
                if (userGroupId == 0)
                {
                    foreach (GisMapConfigLayer mapConfigLayer in mapConfigLayers)
                    {
                        if (mapConfigLayer.servicetype == EsriMapServiceData.EsriServiceType.Rest)
                        {
                            GisMapConfigLayer.GeolocationGeocoderDocumentTypeList geocodeDocTypes = GetGisMapConfigLayerGeocodeDocTypesList(mapConfigLayer.ID);
                            mapConfigLayer.GeocodeDocTypeMapping.AddRange(geocodeDocTypes);
                        }
                    }
                }
                // Layers are attached only after their mappings have been filled in.
                mapConfig.AddConfigLayers(mapConfigLayers);
            }

            return mapConfig;
        }

        public GisMapConfigurationList GetAllGisMapConfiguration()
        {
            // Same loading as GetGisMapConfiguration, but applied to each configuration, with the
            // group-0 test made on each configuration's own userGroupId; this runs one layer query
            // per configuration and one mapping query per REST layer in group 0.
            GisMapConfigurationList resultMapConfigList = _context.GetAllGisMapConfiguration().ConvertTo<gismapconfig, GisMapConfigurationList>(_dataSourceName, _session);
            foreach (GisMapConfiguration mapConfig in resultMapConfigList)
            {
                GisMapConfigLayerList mapConfigLayers = GetGisMapConfigLayerList(mapConfig.ID);
                if (mapConfig.userGroupId == 0)
                {
                    foreach(GisMapConfigLayer mapConfigLayer in mapConfigLayers)
                    {
                        if (mapConfigLayer.servicetype == EsriMapServiceData.EsriServiceType.Rest)
                        {
                            GisMapConfigLayer.GeolocationGeocoderDocumentTypeList geocodeDocTypes = GetGisMapConfigLayerGeocodeDocTypesList(mapConfigLayer.ID);
                            mapConfigLayer.GeocodeDocTypeMapping.AddRange(geocodeDocTypes);
                        }
                    }
                }
                mapConfig.AddConfigLayers(mapConfigLayers);
            }

            return resultMapConfigList;
        }

        // Helpers
        private GisMapConfigLayer.GeolocationGeocoderDocumentTypeList GetGisMapConfigLayerGeocodeDocTypesList(long gismapcfglayernum)
        {
            return _context.GetGisMapConfigLayerGeocodeDocTypesList(gismapcfglayernum)
                .ConvertTo<geolocconfigdoctype, GisMapConfigLayer.GeolocationGeocoderDocumentTypeList>(_dataSourceName, _session);
        }

        /// <summary>
        /// Callers pass the configuration's ID here, so this returns the layers of one
        /// configuration.
        /// </summary>
        private GisMapConfigLayerList GetGisMapConfigLayerList(long gismapcfglayernum)
        {
            return _context.GetGisMapConfigLayerList(gismapcfglayernum)
                .ConvertTo<gismapconfiglayer, GisMapConfigLayerList>(_dataSourceName, _session);
        }
    }
}
