/*
 * Caches and persists per-data-source GIS configuration: per-user-group map services, configured
 * layers and feature layers, the global settings kept on group 0, and the workview geolocation
 * settings keyed by class id. Reads go through GetDataSourceConfigCache; on an empty cache,
 * GetGisConfigDataDB rebuilds it from the database under _lockGISConfigObject. SaveGisConfigDataDB
 * writes every group, deletes rows for groups missing from the input, and empties the cache so the
 * next read reloads it. The workview settings sit in a separate concurrent cache that is filled on
 * demand and replaced on each save. StandardGISConfigLogItem writes the audit entry recorded after
 * each save.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Meldanix.Common.Core.GIS;
using Meldanix.Core;
using Meldanix.Core.Audit;
using Meldanix.Core.GIS.Data;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.GIS.Common.Models.FeatureBasedAccess;

namespace Meldanix.Integrations.GIS
{
    #region GIS Config methods

    internal class GisConfigModule
    {
        /// <summary>
        /// Composite-format text for log and error output; its {0} is filled with the session's
        /// data source name.
        /// </summary>
        private const string _MISSING_CACHE_MESSAGE = "No GIS Config data for any groups on data source '{0}'. Please run GIS Config.";

        /// <summary>
        /// Maps a data source name to a dictionary of group id to group configuration. A missing or
        /// empty entry is treated as "not loaded", which triggers a reload. The inner Dictionary is
        /// not thread-safe, so it is filled before being registered or changed only under
        /// _lockGISConfigObject.
        /// </summary>
        private static ConcurrentDictionary<string, Dictionary<long, GISConfigGroupObject>> _allGroupsConfigCachedDataSource = new ConcurrentDictionary<string, Dictionary<long, GISConfigGroupObject>>();
        /// <summary>
        /// Maps a data source name to a concurrent map of workview class id to its geolocation
        /// config. Entries are added as they are first read and replaced on save.
        /// </summary>
        private static ConcurrentDictionary<string, ConcurrentDictionary<long, GeocodeWorkViewConfig>> _allGeocodeWorkViewConfigCachedDataSource = new ConcurrentDictionary<string, ConcurrentDictionary<long, GeocodeWorkViewConfig>>();
        /// <summary>
        /// Serializes saving, the cache rebuild and the placeholder insert, so that only one thread
        /// at a time replaces a data source's group cache.
        /// </summary>
        private static object _lockGISConfigObject = new object();
        private static object _lockWorkviewCache = new object();

        /// <summary>
        /// Runs the whole save under the config lock. Returns true on every path that does not
        /// throw; failures come out as exceptions from the data calls.
        /// </summary>
        internal static bool SaveGisConfigDataDB(Session session, GISConfigGroupObjectList allGisConfigData)
        {
            bool result = true;

            lock (_lockGISConfigObject)
            {
                // Clears, in place, whatever dictionary is registered for the source. The same
                // emptied instance is registered again at the end, so the next read sees Count ==
                // 0 and rebuilds from the database.
                Dictionary<long, GISConfigGroupObject> groupConfigCache = GetDataSourceConfigCache(session.DataSourceName);
                groupConfigCache.Clear();

                // Existing map configs and layer groups are read before the loop below changes
                // anything. They are used afterwards only to find groups that are missing from the
                // input and must be deleted.
                GisMapConfigurationList mapConfigs = GisMapConfiguration.GetAllGisMapConfiguration(session);
                Dictionary<long, List<ConfiguredLayer>> configuredLayers = GetAllConfiguredLayers(session);

                List<long> configGroupIds = new List<long>();

                //Update new layer data and feature layer restrictions
                foreach (GISConfigGroupObject groupConfigObject in allGisConfigData)
                {
                    // Each group's layers and map service are replaced wholesale. A null
                    // GeoCodingServiceObject therefore leaves the group with no map configuration
                    // row.
                    SaveConfiguredLayersByGroupId(session, groupConfigObject.ConfiguredLayers, groupConfigObject.UserGroupId);
                    SaveMapConfigByGroupId(session, groupConfigObject.GeoCodingServiceObject, groupConfigObject.UserGroupId);

                    configGroupIds.Add(groupConfigObject.UserGroupId);

                    //Save these only once for everything since it is now part of global
                    if (groupConfigObject.UserGroupId == 0)
                    {
                        SaveEsriLayers(session, groupConfigObject.EsriLayers);
                        GisGlobalConfig.SetFromCommon(session, groupConfigObject.GlobalConfigSettings);
                    }                    
                }

                //Remove old map services
                foreach (GisMapConfiguration mapConfig in mapConfigs)
                {
                    // Example: if the database holds map configs for groups 0, 5 and 7 and the
                    // input has only 0 and 5, group 7's row is deleted here.
                    if (!configGroupIds.Contains(mapConfig.userGroupId))
                    {
                        mapConfig.Delete(session);
                    }
                }

                //Remove unused layers resrictions
                foreach (KeyValuePair<long, List<ConfiguredLayer>> groupConfig in configuredLayers)
                {
                    if (!configGroupIds.Contains(groupConfig.Key))
                    {
                        // The group's layers are re-read from the database and not taken from the
                        // cached ConfiguredLayer list, because deleting needs the data-access
                        // objects.
                        foreach (GisConfiguredLayer configuredLayer in GisConfiguredLayer.GetGisConfiguredLayerList(session, groupConfig.Key))
                        {
                            configuredLayer.Delete(session);
                        }
                    }
                }
                
                //Create history log entry
                StandardGISConfigLogItem.CreateLogEntry(StandardGISConfigLogItem.ActionType.Changed, session);

                SetDataSourceConfigCache(session.DataSourceName, groupConfigCache);
                // GeoUtility's own cache is cleared after the group cache is reset, so both reload
                // from the new configuration.
                GeoUtility.ClearCache();
            }

            return result;
        }

        /// <summary>
        /// Returns one GISConfigGroupObject for each group that has configured layers or a map
        /// configuration. The order follows the enumeration of the cache dictionary.
        /// </summary>
        internal static GISConfigGroupObjectList GetGisConfigDataDB(Session session)
        {
            GISConfigGroupObjectList result = new GISConfigGroupObjectList();
            
            Dictionary<long, GISConfigGroupObject> groupConfigCache = GetDataSourceConfigCache(session.DataSourceName);                            

            // An empty dictionary means the cache has not been loaded. The check is repeated
            // inside the lock, and the load fills a new dictionary that is registered when done.
            if (groupConfigCache.Count == 0)
            {
                lock (_lockGISConfigObject)
                {
                    groupConfigCache = GetDataSourceConfigCache(session.DataSourceName);
                    if (groupConfigCache.Count == 0)
                    {
                    // A fresh dictionary is filled so that readers holding the old instance never
                    // see a half-built cache. It is registered only once it is complete.
                    groupConfigCache = new Dictionary<long, GISConfigGroupObject>();
                    //Get group required data first
                    Dictionary<long, List<ConfiguredLayer>> configuredLayers = GetAllConfiguredLayers(session);

                    // The first pass covers groups that own configured layers. A group without a
                    // map configuration gets a null GeoCodingServiceObject.
                    foreach (KeyValuePair<long, List<ConfiguredLayer>> groupConfig in configuredLayers)
                    {
                        GeoCodingService geoData = null;
                        GisMapConfiguration mapConfig = GisMapConfiguration.GetGisMapConfiguration(session, groupConfig.Key);
                        if (mapConfig != null)
                        {
                            geoData = new GeoCodingService();
                            geoData.serviceConfig = mapConfig.ConvertCommon(session);
                        }
                        List<GISMapLayerJson> layers = null;
                        GlobalConfig globalConfig = null;

                        // For group 0 the Esri layers and global config are attached as well. The
                        // empty string passed to GetOrGenerateDefaultConfig and ConvertCommon is
                        // used as given.
                        if (groupConfig.Key == 0) //Base layers only get set on group 0
                        {
                            layers = GisEsriFeatureLayer.GetAllGisEsriFeatureLayerList(session).ConvertCommon(session);
                            globalConfig = GisGlobalConfig.GetOrGenerateDefaultConfig(session, "").ConvertCommon(session, "");
                        }                        

                        GISConfigGroupObject groupObject = new GISConfigGroupObject
                        {
                            UserGroupId = groupConfig.Key,
                            ConfiguredLayers = groupConfig.Value,
                            GeoCodingServiceObject = geoData,
                            EsriLayers = layers,
                            GlobalConfigSettings = globalConfig
                        };

                        groupConfigCache.Add(groupConfig.Key, groupObject);
                    }

                    GisMapConfigurationList mapConfigs = GisMapConfiguration.GetAllGisMapConfiguration(session);
                    // The second pass adds groups that have a map configuration but no configured
                    // layers, giving them an empty layer list. Groups already added in the first
                    // pass are skipped, which prevents a duplicate-key exception from Add.
                    foreach (GisMapConfiguration mapConfig in mapConfigs)
                    {
                        if (!groupConfigCache.ContainsKey(mapConfig.userGroupId))
                        {
                            GeoCodingService geoData = new GeoCodingService();
                            geoData.serviceConfig = mapConfig.ConvertCommon(session);

                            List<GISMapLayerJson> layers = null;
                            GlobalConfig globalConfig = null;

                            if (mapConfig.userGroupId == 0) //Base layers only get set on group 0
                            {
                                layers = GisEsriFeatureLayer.GetAllGisEsriFeatureLayerList(session).ConvertCommon(session);
                                globalConfig = GisGlobalConfig.GetOrGenerateDefaultConfig(session, "").ConvertCommon(session, "");
                            }

                            GISConfigGroupObject groupObject = new GISConfigGroupObject
                            {
                                UserGroupId = mapConfig.userGroupId,
                                ConfiguredLayers = new List<ConfiguredLayer>(),
                                GeoCodingServiceObject = geoData,
                                EsriLayers = layers,
                                GlobalConfigSettings = globalConfig
                            };

                            groupConfigCache.Add(mapConfig.userGroupId, groupObject);
                        }
                    }

                    // The newly filled dictionary is registered. If no
                    // group was found, it is stored empty, and the next call loads again.
                    SetDataSourceConfigCache(session.DataSourceName, groupConfigCache);
                    }
                }
            }
            else
            {
                // Reached only when the cache was already loaded; nothing is read from the
                // database on this path.
                TraceLogWriter.Write("Retrieved GIS Config Cache for all groups on data source '{0}'", session.DataSourceName);
            }

            // Copies references out of the cache. Callers therefore receive the cached group
            // objects themselves, not clones.
            foreach (KeyValuePair<long, GISConfigGroupObject> groupConfig in groupConfigCache)
            {
                result.Add(groupConfig.Value);
            }

            return result;
        }

        /// <summary>
        /// Returns the group's geocoding service, or null when the group is not cached or has no
        /// map configuration.
        /// </summary>
        internal static GeoCodingService GetGeoCodingServiceByGroup(Session session, long groupId)
        {
            GeoCodingService result = null;
            Dictionary<long, GISConfigGroupObject> groupConfigCache = GetDataSourceConfigCache(session.DataSourceName);

            // An empty cache first triggers a full reload through GetGisConfigDataDB. The cache is
            // then fetched again, because the reload registers a new dictionary instead of filling
            // the local one.
            if (groupConfigCache.Count == 0)
            {
                GetGisConfigDataDB(session);
                groupConfigCache = GetDataSourceConfigCache(session.DataSourceName); //We should re-check the cache since GetGisConfigDataDB(session); should have reloaded it
                if (groupConfigCache.Count == 0) //There still is no configured data, so fail now
                {
                    TraceLogWriter.Write(_MISSING_CACHE_MESSAGE, session.DataSourceName);
                    // If the database still yields no groups, a default group 0 with empty
                    // service, layers and settings is cached. Later reads then find a non-empty
                    // cache and stop hitting the database, until a save empties it again.
                    lock (_lockGISConfigObject)
                    {
                        GeoCodingService geoService = new GeoCodingService()
                        {
                            serviceConfig = new EsriServiceConfiguration()
                        };

                        GISConfigGroupObject groupObject = new GISConfigGroupObject
                        {
                            ConfiguredLayers = new List<ConfiguredLayer>(),
                            EsriLayers = new List<GISMapLayerJson>(),
                            UserGroupId = 0,
                            GeoCodingServiceObject = geoService,
                            GlobalConfigSettings = new GlobalConfig(),
                            ProxyConfigObject = new GisProxyConfig()
                        };

                        // The indexer is used, so a group 0 entry that was added concurrently is
                        // overwritten and no exception is thrown.
                        groupConfigCache[0] = groupObject;
                        SetDataSourceConfigCache(session.DataSourceName, groupConfigCache);
                    }
                }
            }

            if (groupConfigCache.ContainsKey(groupId))
            {
                result = groupConfigCache[groupId].GeoCodingServiceObject;
            }

            return result;
        }

        /// <summary>
        /// Unlike GetGeoCodingServiceByGroup, no placeholder is cached when the data is missing. An
        /// error message is written, and the method returns null for any group that is not present.
        /// </summary>
        internal static List<ConfiguredLayer> GetConfiguredLayersByGroup(Session session, long groupId)
        {
            List<ConfiguredLayer> result = null;
            Dictionary<long, GISConfigGroupObject> groupConfigCache = GetDataSourceConfigCache(session.DataSourceName);

            if (groupConfigCache.Count == 0)
            {
                GetGisConfigDataDB(session);
                groupConfigCache = GetDataSourceConfigCache(session.DataSourceName); //We should re-check the cache since GetGisConfigDataDB(session); should have reloaded it
                if (groupConfigCache.Count == 0) //There still is no configured data, so fail now
                {
                    ErrorViewerWriter.WriteMessage(_MISSING_CACHE_MESSAGE, session.DataSourceName);
                }
            }

            if (groupConfigCache.ContainsKey(groupId))
            {
                result = groupConfigCache[groupId].ConfiguredLayers;
            }

            return result;
        }

        /// <summary>
        /// Gets the configuration for the workview geolocation class 
        /// </summary>
        /// <param name="session"></param>
        /// <param name="classId"></param>
        /// <returns></returns>
        internal static GeocodeWorkViewConfig GetWorkviewGeolocationClass(Session session, long classId)
        {
            GeocodeWorkViewConfig res = null;

            // The per-source map is created on first use. TryAdd under the lock leaves an existing
            // map in place if another thread created it first.
            if (!_allGeocodeWorkViewConfigCachedDataSource.ContainsKey(session.DataSourceName))
            {
                lock (_lockWorkviewCache)
                {
                    _allGeocodeWorkViewConfigCachedDataSource.TryAdd(session.DataSourceName, new ConcurrentDictionary<long, GeocodeWorkViewConfig>());
                }
            }

            // The lookup and the read are two separate steps on the concurrent map. Entries are
            // only replaced, never removed, except inside the lock in SetWorkviewGeolocationClass.
            if (_allGeocodeWorkViewConfigCachedDataSource[session.DataSourceName].ContainsKey(classId))
            {
                res = _allGeocodeWorkViewConfigCachedDataSource[session.DataSourceName][classId];
            }
            else
            {
                // The database read happens outside the lock, so two threads that miss at the same
                // time may both load. The first one stored wins, and each caller still returns its
                // own loaded value.
                res = GeoAddressWorkviewAttributes.GetWorkViewConfig(session, classId);

                lock (_lockWorkviewCache)
                {
                    if (!_allGeocodeWorkViewConfigCachedDataSource[session.DataSourceName].ContainsKey(classId))
                    {
                        // A null result is also stored, because ConcurrentDictionary accepts null
                        // values. Later reads for that class then return null without querying the
                        // database again.
                        _allGeocodeWorkViewConfigCachedDataSource[session.DataSourceName].TryAdd(classId, res);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Persists the config first and caches only the object returned by the save. The cache
        /// therefore holds what was written, not the caller's input.
        /// </summary>
        internal static void SetWorkviewGeolocationClass(Session session, GeocodeWorkViewConfig wvGeolocationConfig)
        {
            GeocodeWorkViewConfig newOrUpdatedConfig = GeoAddressWorkviewAttributes.SetWorkViewConfig(session, wvGeolocationConfig);

            lock (_lockWorkviewCache)
            {
                if (_allGeocodeWorkViewConfigCachedDataSource.ContainsKey(session.DataSourceName) && _allGeocodeWorkViewConfigCachedDataSource[session.DataSourceName].ContainsKey(wvGeolocationConfig.ClassId))
                {
                    GeocodeWorkViewConfig oldWvGeolocationConfig = null;
                    // The entry is removed before the add, because TryAdd would leave an existing
                    // value for that class id unchanged.
                    _allGeocodeWorkViewConfigCachedDataSource[session.DataSourceName].TryRemove(wvGeolocationConfig.ClassId, out oldWvGeolocationConfig);
                }

                // GetOrAdd creates the per-source map if this is the first workview access for the
                // data source.
                _allGeocodeWorkViewConfigCachedDataSource.GetOrAdd(session.DataSourceName, key => new ConcurrentDictionary<long, GeocodeWorkViewConfig>()).TryAdd(newOrUpdatedConfig.ClassId, newOrUpdatedConfig);
            }
        }

        /// <summary>
        /// When nothing is registered, it returns a new empty dictionary that is not stored.
        /// Changes to it take effect only after SetDataSourceConfigCache registers it.
        /// </summary>
        private static Dictionary<long, GISConfigGroupObject> GetDataSourceConfigCache(string dataSourceName)
        {
            Dictionary<long, GISConfigGroupObject> groupConfigCache = null;
            if (_allGroupsConfigCachedDataSource.ContainsKey(dataSourceName))
            {
                groupConfigCache = _allGroupsConfigCachedDataSource[dataSourceName];
            }
            else
            {
                groupConfigCache = new Dictionary<long, GISConfigGroupObject>();
                TraceLogWriter.Write("No GIS Config Cache on data source '{0}'. Look for 'Adding-Updating GIS Config Cache' call.", dataSourceName);
            }

            return groupConfigCache;
        }

        private static void SetDataSourceConfigCache(string dataSourceName, Dictionary<long, GISConfigGroupObject> configCache)
        {
            // The entry is replaced by a remove followed by an add. A reader that runs in between
            // sees no entry, gets an empty dictionary from GetDataSourceConfigCache, and goes down
            // the reload path.
            if (_allGroupsConfigCachedDataSource.ContainsKey(dataSourceName))
            {
                Dictionary<long, GISConfigGroupObject> old = null;
                _allGroupsConfigCachedDataSource.TryRemove(dataSourceName, out old);
            }
            _allGroupsConfigCachedDataSource.TryAdd(dataSourceName, configCache);
            TraceLogWriter.Write("Adding-Updating GIS Config Cache for all groups on data source '{0}'", dataSourceName);
        }

        /// <summary>
        /// Groups every configured layer by its user group number. Example: layers for groups 0, 0
        /// and 4 give {0: [a, b], 4: [c]}. A null list from the data layer gives an empty
        /// dictionary.
        /// </summary>
        private static Dictionary<long, List<ConfiguredLayer>> GetAllConfiguredLayers(Session session)
        {
            Dictionary<long, List<ConfiguredLayer>> result = new Dictionary<long, List<ConfiguredLayer>>();

            GisConfiguredLayersList layerList = GisConfiguredLayer.GetAllGisConfiguredLayerList(session);

            if (layerList != null)
            {
                foreach (GisConfiguredLayer layer in layerList)
                {
                    if (result.ContainsKey(layer.usergroupnum))
                    {
                        result[layer.usergroupnum].Add(layer.ConvertCommon(session));
                    }
                    else
                    {
                        List<ConfiguredLayer> configuredLayerList = new List<ConfiguredLayer>();
                        configuredLayerList.Add(layer.ConvertCommon(session));
                        result.Add(layer.usergroupnum, configuredLayerList);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Replaces a group's layer rows. Existing rows are removed first, then every incoming
        /// layer is saved as a new GisConfiguredLayer.
        /// </summary>
        private static void SaveConfiguredLayersByGroupId(Session session, List<ConfiguredLayer> configuredLayers, long groupId)
        {
            List<long> grid = new List<long>();
            List<long> nongrid = new List<long>();
            foreach (ConfiguredLayer layer in configuredLayers)
            {
                // Layers are split by Id: for example Id 101 goes to grid and Id 100 or below goes
                // to nongrid. The split decides both how old rows are removed and whether
                // georeferences are copied.
                if (layer.Id > 100)
                {
                    grid.Add(layer.Id);
                }
                else
                {
                    nongrid.Add(layer.Id);
                }
            }

            GisConfiguredLayersList layersToProcess = GisConfiguredLayer.GetGisConfiguredLayerList(session, groupId);

            if (layersToProcess != null)
            {
                foreach (GisConfiguredLayer layer in layersToProcess)
                {
                    // An existing row whose ID matches an incoming grid Id only has its mappings
                    // removed. Any other existing row for the group is deleted.
                    if (grid.Contains(layer.ID))
                    {
                        layer.DeleteMappings(session); //This removes it from the esri referencer table and the layer referencer
                    }
                    else
                    {
                        layer.Delete(session); //DeleteGeoLayer
                    }
                }
            }

            foreach (ConfiguredLayer layer in configuredLayers)
            {
                // The new row gets its own ID (configLayer.ID), which can differ from the incoming
                // layer.Id. That is why georeferences are moved below.
                GisConfiguredLayer configLayer = new GisConfiguredLayer(session, layer, groupId);
                configLayer.Save(session);

                //Save the checked out layers for editing here when all arcobjects are finished and they arent already being set when the items are checked out.
                if (nongrid.Contains(layer.Id)) 
                {
                    // Georeferences found under the incoming layer's Id are copied to the new
                    // layer's ID with a fresh timestamp. These are new inserts; the existing rows
                    // are not updated.
                    Meldanix.Core.GIS.ESRI.Data.GeoReferenceList checkedOutLayersForEditing = Meldanix.Core.GIS.ESRI.Data.GeoReference.GetGeoReferenceListForLayer(session, layer.Id);
                    if (checkedOutLayersForEditing != null)
                    {
                        List<Meldanix.Core.GIS.ESRI.Data.GeoReference> newGeoreferences = new List<Meldanix.Core.GIS.ESRI.Data.GeoReference>();
                        foreach (Meldanix.Core.GIS.ESRI.Data.GeoReference georef in checkedOutLayersForEditing)
                        {
                            georef.layerId = configLayer.ID;
                            georef.dateStored = DateTime.Now;
                            newGeoreferences.Add(georef);
                        }

                        if (newGeoreferences.Count > 0)
                        {
                            Meldanix.Core.GIS.ESRI.Data.GeoReferenceDataAccess dao = new Meldanix.Core.GIS.ESRI.Data.GeoReferenceDataAccess(session);
                            dao.InsertGeoreferenceObjects(newGeoreferences);
                            TraceLogWriter.Write("Inserted static links for layer:{0} into new layer:{1}", layer.Id, configLayer.ID);
                        }
                    }
                }
                }
        }


        /// <summary>
        /// Runs for every group in the input, so a group whose service is null keeps no map
        /// configuration after a save.
        /// </summary>
        private static void SaveMapConfigByGroupId(Session session, GeoCodingService mapServices, long groupId)
        {
            // The group's map configuration is deleted and then recreated. If mapServices is null,
            // the old row is deleted and no new row is created.
            GisMapConfiguration mapConfig = GisMapConfiguration.GetGisMapConfiguration(session, groupId);
            if (mapConfig != null)
            {
                mapConfig.Delete(session);
            }

            if (mapServices != null)
            {
                GisMapConfiguration mc = new GisMapConfiguration(session, mapServices.serviceConfig, groupId);
                mc.Save(session);
            }
        }

        /// <summary>
        /// Existing Esri layers are matched by id and kept unchanged, even when the JSON for them
        /// differs. Only ids that are not found are inserted.
        /// </summary>
        private static void SaveEsriLayers(Session session, List<GISMapLayerJson> esriLayers)
        {
            // The old list is read before any inserts. Newly inserted layers are therefore not in
            // it and cannot be deleted by the cleanup loop, even though their ids are never added
            // to usedLayerIds.
            GisEsriFeatureLayerList oldEsriLayers = GisEsriFeatureLayer.GetAllGisEsriFeatureLayerList(session);
            List<long> usedLayerIds = new List<long>();
            foreach (GISMapLayerJson layerJson in esriLayers)
            {
                GisEsriFeatureLayer layer = GisEsriFeatureLayer.GetGisEsriFeatureLayer(session, layerJson.id);
                if (layer == null)
                {
                    GisEsriFeatureLayer insertLayer = new GisEsriFeatureLayer(session, layerJson);
                    insertLayer.Save(session);
                }
                else
                {
                    usedLayerIds.Add(layer.ID);
                }
            }

            // Stored layers whose id did not appear in the incoming list are deleted. An empty
            // esriLayers list deletes all of them.
            foreach (GisEsriFeatureLayer oldLayer in oldEsriLayers)
            {
                if (!usedLayerIds.Contains(oldLayer.ID))
                {
                    oldLayer.Delete(session);
                }
            }
        }

        [Obsolete("This is just a place marker for now")]
        private static void SaveProxyConfig(Meldanix.Core.Session session, GisProxyConfig proxy, long groupId)
        {

        }

        /// <summary>
        /// Returns the converted proxy settings for the group, or null when no proxy group row
        /// exists.
        /// </summary>
        [Obsolete("This is just a place marker for now")]
        private static GisProxyConfig GetProxyConfig(Meldanix.Core.Session session, long groupId)
        {
            GisProxyConfig config = null;

            GisProxyConfigGroup proxyGroup = GisProxyConfigGroup.GetGisProxyConfigGroup(session, groupId);           
            if (proxyGroup != null)
            {
                config = proxyGroup.ConvertCommon(session);
            }

            return config;
        }
    }
    #endregion

    #region Audit Logging
    /// <summary>
    /// Audit record written once per GIS configuration save. The message text is chosen when the
    /// base class saves it.
    /// </summary>
    public sealed class StandardGISConfigLogItem : ConfigLogItem
    {
        public enum ActionType
        {
            Changed = 0,
            Deleted = 1
        }

        private ActionType CurrentAction
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message
        {
            get;
            set;
        }

        /// <summary>
        /// The entry is created through AuditEntry.NewEntry before the action is checked. For
        /// Deleted, that entry is left unsaved and an InvalidOperationException is thrown.
        /// </summary>
        public static StandardGISConfigLogItem CreateLogEntry(ActionType action, Meldanix.Core.Session session)
        {
            StandardGISConfigLogItem logItem = AuditEntry.NewEntry<StandardGISConfigLogItem>(session);

            logItem.CurrentAction = action;

            if (logItem.CurrentAction == ActionType.Changed)
            {
                logItem.LogAction = ConfigLogEvent.AuditGISConfigChanged;
            }
            else
            {
                throw new InvalidOperationException("Action type not supported.");
            }

            logItem.Save();

            return logItem;
        }

        /// <summary>
        /// Perform necessary pre-processing to configure the DataObject prior to the commit process.
        /// </summary>
        protected override void OnBeforeSave()
        {
            // Message only chooses the branch. When it is empty, the text comes from
            // FormatMessage; otherwise CustomMessage is written, and Message itself is not stored
            // here.
            if (StringUtils.IsNullOrEmpty(this.Message))
            {
                this.DataObject.messagetext = this.FormatMessage();
            }
            else
            {
                this.DataObject.messagetext = this.CustomMessage;
            }

            base.OnBeforeSave();
        }

        /// <summary>
        /// Formats the message.
        /// </summary>
        /// <returns>Log Message.</returns>
        protected override string FormatMessage()
        {
            // Priority: a non-blank CustomMessage, then the localized save text for Changed. Any
            // other action gives an empty string.
            string message = string.Empty;

            if (!string.IsNullOrWhiteSpace(this.CustomMessage))
            {
                message = this.CustomMessage;
            }
            else if (this.CurrentAction == ActionType.Changed)
            {
                message = Meldanix.Localization.Strings.GetString("STR_RC_GIS_CONFIGLOG_SAVE");
            }

            return message;
        }
    }
    #endregion
}
