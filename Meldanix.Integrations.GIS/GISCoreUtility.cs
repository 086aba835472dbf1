/*
 * Connects map feature selections to stored documents and class objects. It checks licences and
 * privileges, reads per-group layer and geocoding configuration, builds keyword and filter queries
 * from the attributes of selected features, and manages static links between documents and map
 * features. RetrieveDocumentsFromLayers turns each selected layer's features into
 * per-document-type keyword queries, may add static-link lookups, and runs everything as one
 * compound query through RetrieveDocumentResults. RetrieveWorkviewObjectsFromLayers follows the
 * same pattern for classes: it runs one filter query per class entry and caps the running total.
 * AttachDocuments, GetStaticObjectsForDeletion and DeleteStaticLinks read or write static-link
 * records through GeoReferenceDataAccess, keyed by layer ID and feature attribute value. The only
 * static state is the per-data-source global configuration cache, which lives until ClearCache
 * empties it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml;
using System.Xml.XPath;
using Meldanix;
using Meldanix.Core;
using Meldanix.Core.Compatibility;
using Meldanix.Core.GIS.Data;
using Meldanix.Core.GIS.ESRI.Data;
using Meldanix.Core.GIS.ESRI.QueryElements;
using Meldanix.Core.License;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using Meldanix.GIS.Common.Models;
using Meldanix.GIS.Common.Models.Configuration;
using Meldanix.GIS.Common.Models.FeatureBasedAccess;
using Meldanix.Integrations.GIS.Models;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Microsoft.Extensions.Logging;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;

namespace Meldanix.Integrations.GIS
{
    /// <summary>
    /// Static utility class for GIS.
    /// </summary>
    public static class GISCoreUtility
    {
        /// <summary>
        /// Cache of global configurations by data source name.
        /// </summary>
        private static ConcurrentDictionary<string, GlobalConfig> _globalConfigurationsCache = new ();

        #region Document Workflow

        /// <summary>
        /// Appends workflow queue data onto serviceDocuments.
        /// </summary>
        /// <param name="serviceDocuments">Service documents.</param>
        /// <param name="session">Session.</param>
        /// <param name="documentTypeIdLimiter">Document type id limiter.</param>
        public static void AppendWorkFlowQueueInfo(
            List<ServiceDocument> serviceDocuments,
            Core.Session session,
            long documentTypeIdLimiter = -1)
        {
            // Nothing is appended unless the session passes HasWorkflowAccess. Without it the
            // documents are left untouched and no lifecycle is even loaded.
            if (HasWorkflowAccess(session))
            {
                // Maps each lifecycle ID to the IDs of its queues. Only lifecycles in this map can
                // contribute queue entries to a document below, and Add throws if the provider
                // yields the same lifecycle ID twice.
                var lifecycleQueueIDs = new Dictionary<long, List<long>>();

            // The lifecycles are whatever the provider returns for this session, so the set
            // depends on the current user's session.
            List<ILifeCycle> lifeCycles = ServiceProvider.GetRequiredService<ILifeCycleProvider>().GetLifeCycles(session).ToList();

                foreach (ILifeCycle lifecycle in lifeCycles)
                {
                    bool isAdd = true;

                    // A limiter of -1, the default, keeps every lifecycle. Any other value keeps
                    // only lifecycles whose associated item types include that document type ID;
                    // for example, limiter 42 drops a lifecycle associated only with item types 10
                    // and 11.
                    if (documentTypeIdLimiter != -1)
                    {
                        var docTypeIds = lifecycle.AssociatedItemTypeIDs
                            .Select(o => o.ItemTypeID);

                        if (!docTypeIds.Contains(documentTypeIdLimiter))
                        {
                            isAdd = false;
                        }
                    }

                    if (isAdd)
                    {
                        var queueIDs = new List<long>();

                        // Queue IDs are collected into a plain list once per lifecycle, so the
                        // membership test in the document loop reads this map instead of asking
                        // the lifecycle again for each document.
                        lifecycle
                            .GetQueues(session)
                            .ToList()
                            .ForEach(delegate(IQueue q)
                            {
                                queueIDs.Add(q.ID);
                            });

                        lifecycleQueueIDs.Add(lifecycle.ID, queueIDs);
                    }
                }

                // Both checks guard the per-document loop. If no lifecycle survived the filter, or
                // every surviving lifecycle has zero queues, no document is loaded at all and the
                // service documents keep their existing queue lists.
                if (lifecycleQueueIDs.Count > 0)
                {
                    int queueCount = lifecycleQueueIDs
                        .Where(lc => lc.Value.Count > 0)
                        .Count();

                    if (queueCount > 0)
                    {
                        // Both providers are resolved once, before the loop, and reused for every
                        // document and queue.
                        var lifecycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
                        var queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();

                        foreach (var serviceDocument in serviceDocuments)
                        {
                            // Each service document is reloaded by its ID. An ID that yields no
                            // document is skipped rather than failing the whole batch.
                            var document = Document.FromID(session, serviceDocument.Id);

                            if (document != null)
                            {
                                // Asks which queues the document currently sits in, then keeps
                                // only those whose lifecycle ID and queue ID were collected above.
                                // A queue from a lifecycle excluded by the limiter therefore never
                                // appears on the document.
                                foreach (IQueue queue in queueProvider.GetQueuesForItem(session.DataSourceName, document))
                                {
                                    if (lifecycleQueueIDs.ContainsKey(queue.LifeCycleID))
                                    {
                                        List<long> queueIDs = lifecycleQueueIDs[queue.LifeCycleID];

                                        if (queueIDs.Count > 0 && queueIDs.Contains(queue.ID))
                                        {
                                            // The lifecycle name is looked up again for every
                                            // matching queue. The new entry carries the queue
                                            // name, queue ID, lifecycle name and lifecycle ID, and
                                            // is appended without checking for an entry already
                                            // present.
                                            string lifecycleName = lifecycleProvider.GetLifeCycle(session.DataSourceName, queue.LifeCycleID).NameLocalized;
                                            serviceDocument.Queues.Add(new ServiceWorkflowQueue(queue.NameLocalized, queue.ID, lifecycleName, queue.LifeCycleID));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }            
        }

        #endregion

        #region Date Constraints
        /// <summary>
        /// Gets the date constraints.
        /// </summary>
        /// <param name="fromDateText">From date text.</param>
        /// <param name="toDateText">To date text.</param>
        /// <param name="fromDate">From date.</param>
        /// <param name="toDate">To date.</param>
        /// <returns>Success.</returns>
        public static bool GetDateConstraints(string fromDateText, string toDateText, out DateTime fromDate, out DateTime toDate)
        {
            // Public entry to the private parser, so outside callers get the same accepted formats
            // and the same rejection of a from date later than the to date; see getDateConstraints
            // for how each text is treated.
            return getDateConstraints(fromDateText, toDateText, out fromDate, out toDate);
        }

        #endregion

        #region Workflow and Workview Licensing
        /// <summary>
        /// Checks workflow access.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <returns>True or False.</returns>
        public static bool HasWorkflowAccess(Core.Session session)
        {
            // The licence check runs on every call, before either privilege is evaluated.
            bool workflowLicensed = LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicenseAccessible(session, ClientProductCode.Workflow);

            // Access needs the licence plus at least one of the two privileges. For example, a
            // user with the GIS privilege but no licence gets false, and a licensed user with
            // neither privilege also gets false.
            return (User.AccessPermissions(session, ClientPrivilege.WORKFLOW_ADD) ||
                User.AccessPermissions(session, ClientPrivilege.GIS_WORKFLOW)) && 
                workflowLicensed;
        }

        /// <summary>
        /// Extracts a master list of common Workview classes combining all common class ids.
        /// </summary>
        /// <param name="layerClasses">Layer list of classes.</param>
        /// <returns>New class list.</returns>
        public static List<RelatedWorkviewClass> CombineCommonClasses(List<RelatedWorkviewClass> layerClasses)
        {
            // Collects one representative per group of classes that the comparer treats as equal.
            // The first occurrence in input order becomes the representative, and later equal
            // items only add their class ID to it.
            var masterClasses = new List<RelatedWorkviewClass>();
            var comparer = new RelatedWorkviewClassComparer();

            foreach (var lwv in layerClasses)
            {
                RelatedWorkviewClass match = masterClasses.Find(delegate(RelatedWorkviewClass m)
                {
                    return comparer.Equals(m, lwv);
                });

                // Every input item's CommonClassIDs is replaced, so the caller's objects are
                // changed. Resetting here cannot clear a representative's list, because a match is
                // always an earlier item that is already in masterClasses.
                lwv.CommonClassIDs = new List<long>();

                // Example: inputs A (ClassId 5), B (ClassId 7) and C (ClassId 9), where A and B
                // compare equal, give two results: A with CommonClassIDs [5, 7] and C with [9].
                // B's own list is left empty.
                if (match != null)
                {
                    match.CommonClassIDs.Add(lwv.ClassId);
                }
                else
                {
                    lwv.CommonClassIDs.Add(lwv.ClassId);
                    masterClasses.Add(lwv);
                }
            }

            return masterClasses;
        }
       
        /// <summary>
        /// Checks to see if the selection of layers is actually configured as workview enabled.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="featureSelections">Selected map features.</param>
        /// <returns>True/false.</returns>
        public static bool HasAtLeastOneWorkviewLayerSelected(Core.Session session, IEnumerable<SelectedFeaturesLayer> featureSelections)
        {
            bool isSelectedLayerConfiguredForWorkviewIntegration = false;

            // Only configured layers with at least one class type count as enabled. The layer
            // configuration is resolved per user group by GetConfiguredLayersFromConfig, with a
            // fallback to group 0.
            var workviewEnabledLayers = GetConfiguredLayersFromConfig(session).Where(l => l.LayerClassTypes.Count > 0);

            if (workviewEnabledLayers.Count() > 0)
            {
                // Names are uppercased on both sides, so the match with selected layer names
                // ignores case.
                var cfgLayerNamesUppercase = new List<string>();

                EnumerableUtils.SafeForEach(workviewEnabledLayers, fl => cfgLayerNamesUppercase.Add(fl.Name.ToUpper()));

                // Stops at the first selected layer whose name matches, so the result is true if
                // any one selected layer is enabled.
                foreach (var selectedFeatureLayer in featureSelections)
                {
                    if (cfgLayerNamesUppercase.Contains(selectedFeatureLayer.LayerName.ToUpper()))
                    {
                        isSelectedLayerConfiguredForWorkviewIntegration = true;
                        break;
                    }
                }
            }
            else
            {
                // When no layer is enabled, the message is logged and false is returned, whatever
                // was selected.
                ErrorViewerWriter.WriteMessage("No layers configured for Workview.");
            }

            return isSelectedLayerConfiguredForWorkviewIntegration;
        }

        /// <summary>
        /// Checks to see if there is a Workview license.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="isUseCache">Boolean to use globally shared cache between GIS sessions.</param>
        /// <returns>True or False.</returns>
        public static bool HasWorkviewLicenses(Core.Session session, bool isUseCache = false)
        {
            bool hasLicense = false;
            bool isCacheHit = false;
            bool isReady = false;
            CacheMap workviewCache = null;
            string key = "HasWorkviewLicense";

            // The cached path is used only when the caller asks for it and the session already
            // holds the shared cache map. isReady records that the map exists, so it is not
            // recreated below.
            if (isUseCache && session.Cache.TryGetItem(CacheKeys.GisApplicationCacheMap, out workviewCache) && workviewCache != null)
            {
                isReady = true;
                if (workviewCache.TryGetValue(key, out hasLicense))
                {
                    isCacheHit = true;
                }
            }

            // Reaching here means there is no cached answer. The product checks run in a fixed
            // order and stop at the first licensed product. Only the first check passes the
            // session; the rest ask the licence manager without it.
            if (!hasLicense && !isCacheHit)
            {
                LicenseManager licenseMgr = LicenseManager.GetLicenseManager(session.DataSourceName);
                hasLicense = licenseMgr.IsProductLicensed(session, ProductType.WorkView_For_GIS2);

                if (!hasLicense)
                {
                    hasLicense = licenseMgr.IsProductLicensed(ProductType.WorkView_For_GIS);

                    if (!hasLicense)
                    {
                        hasLicense = licenseMgr.IsProductLicensed(ProductType.WorkView_For_WorkDocs);

                        if (!hasLicense)
                        {
                            hasLicense = licenseMgr.IsProductLicensed(ProductType.WorkView_For_WorkDocs_Express);

                            if (!hasLicense)
                            {
                                hasLicense = licenseMgr.IsProductLicensed(ProductType.WorkView_For_WorkDocs_Enterprise);
                            }
                        }

                        if (!hasLicense)
                        {
                            hasLicense = licenseMgr.IsProductLicensed(ProductType.WorkView_Agent);

                            if (!hasLicense)
                            {
                                hasLicense = licenseMgr.IsProductLicensed(ProductType.WorkView_Agent_Express);

                                if (!hasLicense)
                                {
                                    hasLicense = licenseMgr.IsProductLicensed(ProductType.WorkView_Interface_Agent);
                                }
                            }
                        }
                    }
                }
            }

            // A freshly computed answer, true or false, is stored under the fixed key, so later
            // calls with isUseCache skip the product checks. Nothing is stored when isUseCache is
            // false.
            if (!isCacheHit && isUseCache)
            {
                if (!isReady)
                {
                    workviewCache = new CacheMap();
                    session.Cache.TryAddItem(CacheKeys.GisApplicationCacheMap, () => new CacheMap(), out workviewCache);
                }

                // TryAdd leaves an existing value in place, so if another caller stored the key
                // first, its entry is kept.
                workviewCache.TryAdd(key, hasLicense);
            }

            // The enabled or disabled trace line is written only when the logger runs at exactly
            // Trace level.
            if (Logger.MinimumLevel == LogLevel.Trace)
            {
                if (!hasLicense)
                {
                    TraceLogWriter.Write(LogLevel.Trace, "GIS WorkView disabled. No WorkView license.");
                }
                else
                {
                    TraceLogWriter.Write(LogLevel.Trace, "GIS WorkView enabled via a WorkView license.");
                }
            }

            return hasLicense;
        }

        #endregion Workflow and Workview Licensing

        #region Workview Methods

        /// <summary>
        /// Gets the GIS module filter.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="filterId">Filter ID.</param>
        /// <param name="isLogError">True to log an error if not found, default false.</param>
        /// <returns>Module association or null if no match found for filter ID for a GIS module.</returns>
        public static IModuleAssociation GetGISModuleFilter(Core.Session session, long filterId, bool isLogError = false)
        {
            // Lists the filter associations of the GIS module for this data source and picks the
            // first whose object key equals the filter ID. The object type is checked again in the
            // predicate as well as in the provider call.
            IModuleAssociation filter = ServiceProvider.GetRequiredService<IModuleAssociationProvider>().GetModuleAssociations(session.DataSourceName, ModuleType.GIS, WorkView.ObjectType.Filter)
                .Where(f => f.ObjectKey == filterId && f.ObjectType == WorkView.ObjectType.Filter)
                .FirstOrDefault();

            // A missing filter returns null either way. isLogError only controls whether the miss
            // is also written to the error viewer.
            if (filter == null && isLogError)
            {
                ErrorViewerWriter.WriteMessage("Invalid GIS module Filter Id {0} or access denied.", filterId);
            }

            return filter;
        }

        #endregion

        #region Document Retrieval

        /// <summary>
        /// From a file extension determine the file type id.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="fileName">File name.</param>
        /// <returns>File type id.  Defaults to 2 - Image (JPEG)</returns>
        public static long DetermineFileTypeForImport(Core.Session session, string fileName)
        {
            // Default to image
            long returnFileType = 2;
            // The extension is the text after the last dot. "plan.v2.pdf" gives "pdf", while
            // "README" (a single part) and "file." (an empty last part) give no extension and fall
            // through to the default, with an error logged.
            bool isFileTypeFound = false;
            string[] fileNameParts = fileName.Split(".".ToCharArray());

            string fileExtension = string.Empty;
            if (fileNameParts.Length > 1)
            {
                fileExtension = fileNameParts[fileNameParts.Length - 1];
            }

            if (!string.IsNullOrEmpty(fileExtension))
            {
                // common hardcoded types
                switch (fileExtension.ToLower())
                {
                    // Five extensions map to fixed IDs without any lookup. Matching uses the
                    // lowercased extension, so "PDF" and "pdf" give the same ID.
                    case "txt":
                        returnFileType = 1;
                        isFileTypeFound = true;
                        break;
                    case "pdf":
                        returnFileType = 16;
                        isFileTypeFound = true;
                        break;
                    case "docx":
                        returnFileType = 12;
                        isFileTypeFound = true;
                        break;
                    case "pptx":
                        returnFileType = 14;
                        isFileTypeFound = true;
                        break;
                    case "xlsx":
                        returnFileType = 13;
                        isFileTypeFound = true;
                        break;
                    default:
                        // Any other extension is compared, ignoring case, with the file types
                        // defined for the data source, and the first match wins.
                        foreach (FileType fileType in FileType.GetFileTypesForSystem(session.DataSourceName))
                        {
                            if (string.Equals(fileType.Extension, fileExtension, StringComparison.OrdinalIgnoreCase))
                            {
                                returnFileType = fileType.ID;
                                isFileTypeFound = true;
                                break;
                            }
                        }
                        break;
                }
            }

            // The miss is logged as an error, but the call still returns the default type, so an
            // import with an unknown extension is not rejected here.
            if (!isFileTypeFound)
            {
                ErrorViewerWriter.Write(-1, string.Format("File type not found during import. File extension sent '{0}'. Defaulting to image file type.", fileExtension), LogLevel.Error);
            }

            return returnFileType;
        }

        /// <summary>
        /// Gets a user's primary group. Or if there is only one group, use it. Else zero.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <returns>Primary group ID that is greater than -1.</returns>
        public static long GetUserPrimaryGroupId(Core.Session session)
        {
            // The user's configured primary group is the starting point for every per-group
            // configuration lookup in this class.
            long userGroupId = session.User.PrimaryUserGroupID;

            // Example: a primary ID of -1 becomes 0. A user with exactly one group [17] then gets
            // 17, while a user with groups [17, 18] gets 0. A primary ID of 9 is returned
            // unchanged, so the result is never negative.
            if (userGroupId < 0)
            {
                userGroupId = 0;
            }

            // 0 typically means no primary group assigned, so if the user only has one group, use it
            if (userGroupId == 0 && session.User.GetUserGroups().Count == 1)
            {
                userGroupId = session.User.GetUserGroups().First().ID;
            }

            // A result of 0 is also the group ID that the layer and geocoding lookups fall back
            // to.
            return userGroupId;            
        }

        /// <summary>
        /// Gets a base 64 string icon representation (PNG being the only extension supported by Esri) from doc type id.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="documentTypeId">Document type Id.</param>
        /// <returns>B64 string icon.</returns>
        public static string GetDocumentTypeIconB64(Core.Session session, long documentTypeId)
        {
            var base64Icon = string.Empty;
            // An unknown or inaccessible document type is logged and yields an empty string.
            var documentType = DocumentType.FromID(session, documentTypeId);

            if (documentType == null)
            {
                ErrorViewerWriter.WriteMessage("Invalid document type id {0} or access denied.", documentTypeId);
            }
            else
            {
                var iconImageId = documentType.IconID;

                // Types without an icon (IconID 0 or negative) also yield an empty string, and no
                // icon lookup is made.
                if (iconImageId > 0)
                {
                    TraceLogWriter.Write("Getting document type '{0}' icon id '{1}'.", documentType.Name, iconImageId);
                    // The icon ID is passed on and loaded as a document ID by GetBase64IconAsPng.
                    base64Icon = GetBase64IconAsPng(session, iconImageId);
                }
            }

            return base64Icon;
        }

        #endregion

        #region GIS Configuration

        /// <summary>
        /// Gets the configured layers.
        /// </summary>
        /// <param name="sess">Sess.</param>
        /// <returns>List of configured layers.</returns>
        public static List<ConfiguredLayer> GetConfiguredLayersFromConfig(Core.Session sess)
        {
            List<ConfiguredLayer> configuredLayers = null;
            // Layers are looked up for the user's effective group first, then for group 0 if that
            // gives null or an empty list.
            var primaryGroupId = GetUserPrimaryGroupId(sess);

            configuredLayers = GeoUtility.GetConfiguredLayersByGroupId(sess, primaryGroupId);

            // if configuration was not found for current user group, use the default configuration
            if (configuredLayers == null || configuredLayers.Count == 0)
            {
                configuredLayers = GeoUtility.GetConfiguredLayersByGroupId(sess, 0);
            }

            // Only null is reported. An empty list from both lookups is returned as it is, without
            // a message.
            if (configuredLayers == null)
            {
                ErrorViewerWriter.WriteMessage("No GIS configured layers in the system. Please run the GIS config tool.");
            }

            return configuredLayers;
        }

        /// <summary>
        /// Gets the esri map configuration.
        /// </summary>
        /// <param name="sess">Sess.</param>
        /// <returns>EsriServiceConfiguration.</returns>
        public static EsriServiceConfiguration GetMapConfiguration(Core.Session sess)
        {
            EsriServiceConfiguration config = null;
            // A null geocoding service gives a new empty configuration, so this method itself
            // never returns null for a missing service.
            var geocodingService = GetGeocodingServiceFromConfig(sess);

            if (geocodingService == null)
            {
                config = new EsriServiceConfiguration();
            }
            else
            {
                config = geocodingService.serviceConfig;
            }

            return config;
        }

        /// <summary>
        /// Gets the global configuration.
        /// </summary>
        /// <param name="session">The sess.</param>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns>GlobalConfig.</returns>
        public static GlobalConfig GetGlobalConfiguration(Core.Session? session, string dataSourceName = "")
        {
            GlobalConfig config = null;
            // The cache key is the session's data source when a session is given; otherwise it is
            // the dataSourceName argument.
            var dataSource = session != null ? session.DataSourceName : dataSourceName;
            if (_globalConfigurationsCache.ContainsKey(dataSource))
            {
                config = _globalConfigurationsCache[dataSource];
            }
            else
            {
                // On a miss the configuration is loaded or generated, converted, and cached until
                // ClearCache runs. Concurrent first calls may each build one: TryAdd keeps the
                // first stored, and each caller returns the instance it built.
                config = Meldanix.Core.GIS.Data.GisGlobalConfig.GetOrGenerateDefaultConfig(session, dataSourceName).ConvertCommon(session, dataSourceName);
                _globalConfigurationsCache.TryAdd(dataSource, config);
            }

            return config;
        }

        /// <summary>
        /// Clears the cache.
        /// </summary>
        public static void ClearCache()
        {
            // Empties the cache for every data source, so the next GetGlobalConfiguration call for
            // each one rebuilds its configuration.
            _globalConfigurationsCache.Clear();
        }

        #endregion

        #region Geocoding Configuration

        /// <summary>
        /// Gets the geocoding service.
        /// </summary>
        /// <param name="sess">Sess.</param>
        /// <returns>GeoCodingService.</returns>
        public static GeoCodingService GetGeocodingServiceFromConfig(Core.Session sess)
        {
            // Uses the same group fallback as the layer lookup: the user's effective group first,
            // then group 0. The result can still be null, which GetMapConfiguration handles.
            var primaryGroupId = GetUserPrimaryGroupId(sess);
            GeoCodingService geocodingService = GeoUtility.GetGeocodingServiceConfig(sess, primaryGroupId);

            // if configuration was not found for current user group, use the default configuration
            if (geocodingService == null)
            {
                geocodingService = GeoUtility.GetGeocodingServiceConfig(sess, 0);
            }

            return geocodingService;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Converts to base 64 string.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <returns>String.</returns>
        public static string Base64StringFromXml(string xml)
        {
            // The text is encoded as UTF-16 little-endian bytes before Base64, so "A" becomes
            // "QQA=". GetStringfromBase64 reverses this.
            return Convert.ToBase64String(Encoding.Unicode.GetBytes(xml));
        }

        /// <summary>
        /// Converts the base64 string to a normal string. Utility function provided.
        /// </summary>
        /// <param name="base64String">Base 64 string.</param>
        /// <returns>String.</returns>
        public static string GetStringfromBase64(string base64String)
        {
            // Throws FormatException on text that is not valid Base64. The bytes are read back as
            // UTF-16 to mirror Base64StringFromXml.
            var encodedBytes = Convert.FromBase64String(base64String);
            string decodedString = Encoding.Unicode.GetString(encodedBytes);

            // remove junk character if exists
            if (decodedString.StartsWith("?"))
            {
                // Exactly one leading '?' is dropped, whether or not it belonged to the original
                // text, so "??x" becomes "?x".
                decodedString = decodedString.Substring(1);
            }

            return decodedString;
        }

        /// <summary>
        /// Converts Selected Features to XML, caller must call to base 64 if nessecary.
        /// </summary>
        /// <param name="featureSelections">Selected feature data.</param>
        /// <returns>String - XML.</returns>
        public static string ConvertSelectedFeaturesToXml(List<SelectedFeaturesLayer> featureSelections)
        {
            // Builds the XML as text: one LayerFeatures_{LayerId} element per layer, one element
            // per feature named after the layer, and one child per attribute whose value is
            // wrapped in CDATA.
            var sbFeaturesCollection = new System.Text.StringBuilder("<LayerFeaturesCollection>");

            foreach (var featureSelection in featureSelections)
            {
                sbFeaturesCollection.AppendFormat("<LayerFeatures_{0}>", featureSelection.LayerId);

                // Wrap layer name in a valid XML name/tag
                string layerNameAsValidXmlName = XmlConvert.EncodeName(featureSelection.LayerName);

                // XmlConvert.EncodeName escapes characters not allowed in XML names. For example,
                // a layer named "Water Mains" becomes the element name Water_x0020_Mains, and
                // attribute keys below are escaped the same way.
                foreach (var feature in featureSelection.Features)
                {
                    sbFeaturesCollection.AppendFormat("<{0}>", layerNameAsValidXmlName);

                    foreach (var attr in feature.FeatureProperties)
                    {
                        // Wrap attribute name in a valid XML name/tag
                        sbFeaturesCollection.AppendFormat("<{0}><![CDATA[{1}]]></{0}>", XmlConvert.EncodeName(attr.Key), attr.Value);
                    }

                    sbFeaturesCollection.AppendFormat("</{0}>", layerNameAsValidXmlName);
                }

                sbFeaturesCollection.AppendFormat("</LayerFeatures_{0}>", featureSelection.LayerId);
            }

            // Example output for layer 3, "Parcels", with one feature {APN: 12}:
            // <LayerFeaturesCollection><LayerFeatures_3><Parcels><APN><![CDATA[12]]></APN></Parcels></LayerFeatures_3></LayerFeaturesCollection>.
            sbFeaturesCollection.Append("</LayerFeaturesCollection>");

            // The full XML goes to the trace log only when the logger runs at exactly Trace level.
            if (Logger.MinimumLevel == LogLevel.Trace)
            {
                TraceLogWriter.Write(LogLevel.Trace, string.Format("featureSelectionXML: {0}", sbFeaturesCollection.ToString()));
            }

            return sbFeaturesCollection.ToString();
        }

        /// <summary>
        /// Imports a document.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="keywordXML">Keyword XML.</param>
        /// <param name="importDocument">Import document.</param>
        /// <param name="isFromWorkflow">From workflow.</param>
        /// <param name="fileStream">File stream.</param>
        /// <returns>Document ID.</returns>
        public static long ImportData(
            Core.Session session,
            string keywordXML,
            ImportDocument importDocument,
            bool isFromWorkflow,
            Stream fileStream)
        {
            // Records whether the document type had to be loaded outside the session's own list.
            // That later turns on the store-privilege override around StoreNewDocument.
            bool docTypeFromSystemUser = false;

            // Looks first among the document types the session can see. For workflow imports, a
            // miss falls back to loading the type by data source and ID.
            DocumentType docType = DocumentType.GetDocumentTypes(session).Find(importDocument.DocumentTypeID);
            if (docType == null && isFromWorkflow)
            {
                docTypeFromSystemUser = true;
                docType = DocumentType.FromID(session.DataSourceName, importDocument.DocumentTypeID);
            }

            DocumentStorageProperties docStoreProps = new DocumentStorageProperties();
            docStoreProps.DocumentProperties.DocumentType = docType;
            // The file type is found by the request's file type ID among the data source's file
            // types, and its extension is read on the next line.
            docStoreProps.SystemProperties.FileType = FileType.GetFileTypesForSystem(session.DataSourceName).Find(importDocument.FileType.ID);

            bool resourceOnly = docStoreProps.SystemProperties.FileType.Extension.Equals("pdf", StringComparison.OrdinalIgnoreCase);

            // Keywords are parsed from the XML for the requested document type and attached to the
            // storage properties before the required-keyword check reads them.
            KeywordRecordList keywords = KeywordUtility.GetDocumentKeywordRecordListFromXml(session, keywordXML, importDocument.DocumentTypeID);
            docStoreProps.KeywordProperties.KeywordRecords = keywords;

            // Check for required keywords...
            DocumentType docMainType = docStoreProps.DocumentProperties.DocumentType;
            StringBuilder sbMissingKeywords = new StringBuilder();
            // A required keyword type counts as present if any keyword record holds any keyword of
            // that type, whatever its value.
            foreach (KeywordType kt in docMainType.KeywordTypes)
            {
                if (kt.RequiredForArchival(docMainType))
                {
                    // For each required keyword type ensure a value exists.
                    if (!keywords.Any<Meldanix.Common.Core.Keywords.KeywordRecord>(kr => kr.Keywords.Any<Meldanix.Common.Core.Keywords.Keyword>(kw => kw.KeywordType.ID == kt.ID)))
                    {
                        if (sbMissingKeywords.Length == 0)
                        {
                            sbMissingKeywords.Append("Missing required keywords for archival:");
                        }

                        // All missing names are collected before throwing. For example, two
                        // missing types produce "Missing required keywords for archival: 'Parcel'
                        // 'Owner'".
                        sbMissingKeywords.AppendFormat(" '{0}'", kt.Name);
                    }
                }
            }

            // if any required keywords were missing, throw the exception...
            if (sbMissingKeywords.Length > 0)
            {
                // Nothing has been stored when this throws, so the import leaves no document
                // behind.
                throw new Exception(sbMissingKeywords.ToString());
            }

            // set file path name               
            docStoreProps.SystemProperties.FilePaths.Add(importDocument.FileName);
            // The import file name is recorded as the file path and also supplies the extension
            // passed to the page data below.
            docStoreProps.SystemProperties.DocumentDate = importDocument.DocumentDate;

            Document newDoc = null;
            // Declared outside the try blocks so each finally can dispose it. It stays null unless
            // the type came from the fallback lookup.
            IDisposable systemUserOverride = null;

            if (fileStream != null)
            {
                // create page data from stream only call create page data on file name if a temp file is being imported.
                TraceLogWriter.Write(LogLevel.Trace, "START - CreatePageDataOnStream.");

                // The page data reads from the caller's stream, with the extension taken from the
                // import file name. Both the page data and its list are disposed when their using
                // blocks end.
                using (PageData pd = PageData.CreatePageDataOnStream(fileStream, FilePathUtils.GetExtension(importDocument.FileName)))
                {
                    var provider = new Meldanix.Core.StorageProvider(session);
                    TraceLogWriter.Write(LogLevel.Trace, "START - PageDataList.");

                    using (PageDataList pdList = new PageDataList(pd))
                    {
                        TraceLogWriter.Write(LogLevel.Trace, "END - PageDataList.");
                        TraceLogWriter.Write(LogLevel.Trace, "START - StoreNewDocument.");

                        try
                        {
                            // The privilege override is taken immediately before storing and
                            // disposed in finally, so it covers only StoreNewDocument and is
                            // released even when storing throws.
                            if (docTypeFromSystemUser)
                            {
                                systemUserOverride = session.Security.OverrideDocumentTypePrivilegeChecks(
                                                                 DocumentPrivilege.STORE_DOCUMENT);
                            }

                            newDoc = provider.StoreNewDocument(pdList, docStoreProps);
                        }
                        finally
                        {
                            if (systemUserOverride != null)
                            {
                                systemUserOverride.Dispose();
                            }
                        }

                        TraceLogWriter.Write(LogLevel.Trace, "END - StoreNewDocument.");
                    }
                }

                TraceLogWriter.Write(LogLevel.Trace, "END - CreatePageDataOnStream.");
            }
            else
            {
                // This branch builds the page data from a byte array instead of a stream. The
                // store call and the override handling mirror the branch above.
                using (PageData pd = Meldanix.Core.PageData.CreatePageDataOnBytes(StreamUtils.CopyStreamToByteArray(fileStream), FilePathUtils.GetExtension(importDocument.FileName)))
                {
                    var provider = new Meldanix.Core.StorageProvider(session);

                    using (PageDataList pdList = new PageDataList(pd))
                    {
                        try
                        {
                            if (docTypeFromSystemUser)
                            {
                                systemUserOverride = session.Security.OverrideDocumentTypePrivilegeChecks(
                                                                 DocumentPrivilege.STORE_DOCUMENT);
                            }

                            newDoc = provider.StoreNewDocument(pdList, docStoreProps);
                        }
                        finally
                        {
                            if (systemUserOverride != null)
                            {
                                systemUserOverride.Dispose();
                            }
                        }
                    }
                }
            }

            // Returns the ID of the newly stored document.
            return newDoc.ID;
        }

        /// <summary>
        /// Retrieves the documents from layers.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="selectedLayers">Selected layers.</param>
        /// <param name="configuredLayers">Configured layers.</param>
        /// <param name="featureSelections">Selected feature data.</param>
        /// <param name="fromDateText">From date text.</param>
        /// <param name="toDateText">To date text.</param>
        /// <param name="isIgnoreStaticLink">If set to <c>true</c> [is ignore static link].</param>
        /// <param name="maxResults">Max results.</param>
        /// <param name="isMaxResults">Out is max reached.</param>
        /// <returns>List of documents.</returns>
        public static List<Document> RetrieveDocumentsFromLayers(
            Core.Session session,
            List<SelectedLayer> selectedLayers,
            List<ConfiguredLayer> configuredLayers,
            List<SelectedFeaturesLayer> featureSelections,
            string fromDateText,
            string toDateText,
            bool isIgnoreStaticLink,
            long maxResults,
            out bool isMaxResults)
        {
            // Each selected layer is matched by name, ignoring case, to its configured layer and
            // to its feature selection; the first match wins. Each group of equal document types
            // on the layer becomes one DynamicQueryDocTypes entry holding its type IDs and
            // conditions.
            var documents = new List<Document>();
            var docTypeAndKeywordValuesCollection = new List<DynamicQueryDocTypes>();

            // Set once any range, filter or per-feature keyword condition is added. Without it no
            // query runs and an empty list is returned.
            bool isFoundRetrieveCriteria = false;
            isMaxResults = false;

            foreach (var selectedLayer in selectedLayers)
            {
                var targetConfiguredLayer = configuredLayers.Where(l => l.Name.Equals(selectedLayer.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                var targetSelectedFeatureLayer = featureSelections.Where(fsl => fsl.LayerName.Equals(selectedLayer.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                if (targetConfiguredLayer != null)
                {
                    // Document types that the comparer treats as equal are merged, so one query
                    // entry covers all their IDs.
                    foreach (RelatedDocumentTypes docTypes in CombineCommonDocumentTypes(targetConfiguredLayer.LayerDocumentTypes))
                    {
                        // Only mappings marked Retrieve are taken from features. A document-type
                        // group without any is skipped entirely, including its range and filter
                        // settings.
                        var keywords = docTypes.AttributeMappings.Where(a => a.Retrieve).ToList();
                        if (keywords.Count > 0)
                        {
                            var docTypeQuery = new DynamicQueryDocTypes();

                            // add doc types
                            foreach (long docTypeId in docTypes.CommonDocumentTypeIDs)
                            {
                                docTypeQuery.IDList.Add(docTypeId);
                            }

                            // if the layer/doc type has a numeric range defined then keywords with min/max range should be set
                            if (docTypes.HasRangeKeywordTypes)
                            {
                                // The greater-or-equal range mapping is the minimum and the
                                // less-or-equal one is the maximum. Both must exist and be range
                                // type; otherwise the range is reported and skipped, while the
                                // rest of the group is still built.
                                long operatorGreaterEqual = Convert.ToInt64(KeywordOperator.GreaterEqual);
                                long operatorLessThanEqual = Convert.ToInt64(KeywordOperator.LessEqual);

                                AttributeMapping minRangeAttr = docTypes.AttributeMappings.Where(a => a.KeywordOperator == operatorGreaterEqual && a.IsRangeTypeKeyword()).FirstOrDefault();
                                AttributeMapping maxRangeAttr = docTypes.AttributeMappings.Where(a => a.KeywordOperator == operatorLessThanEqual && a.IsRangeTypeKeyword()).FirstOrDefault();

                                if (minRangeAttr == null || maxRangeAttr == null)
                                {
                                    ErrorViewerWriter.WriteMessage("Invalid range configuration for document type '{0}' on layer '{1}'.", docTypes.DocumentTypeName, selectedLayer.Name);
                                }
                                else
                                {
                                    // parse out and round keyword values, from the feature based on what is configured
                                    var minRangeValues = new List<string>();
                                    var maxRangeValues = new List<string>();

                                    // Collects numeric minimum and maximum attribute values across
                                    // all selected features. Non-numeric values and features
                                    // without the attribute are skipped.
                                    foreach (var featureAttr in targetSelectedFeatureLayer.Features)
                                    {
                                        if (featureAttr.ContainsKey(minRangeAttr.MapAttribute))
                                        {
                                            var numericValue = featureAttr[minRangeAttr.MapAttribute];
                                            if (IsDoubleOrNumeric(numericValue))
                                            {
                                                minRangeValues.Add(numericValue);
                                            }
                                        }

                                        if (featureAttr.ContainsKey(maxRangeAttr.MapAttribute))
                                        {
                                            var numericValue = featureAttr[maxRangeAttr.MapAttribute];
                                            if (IsDoubleOrNumeric(numericValue))
                                            {
                                                maxRangeValues.Add(numericValue);
                                            }
                                        }
                                    }

                                    // If no feature gave a numeric value for either end, the range
                                    // is skipped with a message and the other conditions still
                                    // apply.
                                    if (minRangeValues.Count == 0 || maxRangeValues.Count == 0)
                                    {
                                        ErrorViewerWriter.WriteMessage("Missing required range data for document type '{0}' on layer '{1}'.", docTypes.DocumentTypeName, selectedLayer.Name);
                                    }
                                    else
                                    {
                                        // set the value range on the query itself, ignore attr mapping, other attr mapping will still apply for compound conditions
                                        var minKeywordValue = KeywordType.FromID(session.DataSourceName, minRangeAttr.OnBaseKeywordTypeId);
                                        // The smallest minimum and the largest maximum become the
                                        // bounds, rounded by the group's RangeBuffer according to
                                        // each keyword's data type; see ConvertListToSingleValue.
                                        var minValue = ConvertListToSingleValue(minRangeValues, docTypes.RangeBuffer, minKeywordValue.DataType);

                                        var maxKeywordValue = KeywordType.FromID(session.DataSourceName, maxRangeAttr.OnBaseKeywordTypeId);
                                        var maxValue = ConvertListToSingleValue(maxRangeValues, docTypes.RangeBuffer, maxKeywordValue.DataType, isMax: true);

                                        // Six range conditions follow in three pairs, each joined
                                        // And then Or. The first two bound the minimum keyword by
                                        // minValue and maxValue, the next two bound the maximum
                                        // keyword the same way, and the last two test the minimum
                                        // keyword at or below minValue against the maximum keyword
                                        // at or above maxValue.
                                        docTypeQuery.KeyList.Add(new DynamicQueryKeyword(minRangeAttr.OnBaseKeywordTypeId, minRangeAttr.OnBaseKeywordType, minValue, KeywordOperator.GreaterEqual, KeywordRelation.And, true, false));
                                        docTypeQuery.KeyList.Add(new DynamicQueryKeyword(minRangeAttr.OnBaseKeywordTypeId, minRangeAttr.OnBaseKeywordType, maxValue, KeywordOperator.LessEqual, KeywordRelation.Or, true, false));

                                        docTypeQuery.KeyList.Add(new DynamicQueryKeyword(maxRangeAttr.OnBaseKeywordTypeId, maxRangeAttr.OnBaseKeywordType, minValue, KeywordOperator.GreaterEqual, KeywordRelation.And, true, false));
                                        docTypeQuery.KeyList.Add(new DynamicQueryKeyword(maxRangeAttr.OnBaseKeywordTypeId, maxRangeAttr.OnBaseKeywordType, maxValue, KeywordOperator.LessEqual, KeywordRelation.Or, true, false));

                                        docTypeQuery.KeyList.Add(new DynamicQueryKeyword(minRangeAttr.OnBaseKeywordTypeId, minRangeAttr.OnBaseKeywordType, minValue, KeywordOperator.LessEqual, KeywordRelation.And, true, false));
                                        docTypeQuery.KeyList.Add(new DynamicQueryKeyword(maxRangeAttr.OnBaseKeywordTypeId, maxRangeAttr.OnBaseKeywordType, maxValue, KeywordOperator.GreaterEqual, KeywordRelation.Or, true, false));

                                        // The range is also summarised as text for audit logging,
                                        // because the trace output below leaves range conditions
                                        // out.
                                        string queryLog = string.Format("one or more keywords fall on the range {0} ('{1}') AND {2} ('{3}') ", minValue, minRangeAttr.OnBaseKeywordType, maxValue, maxRangeAttr.OnBaseKeywordType);
                                        docTypeQuery.RangeQueryInfo = queryLog; // used for audit logging

                                        isFoundRetrieveCriteria = true;
                                    }
                                }
                            }

                            // Once numeric ranges set, add in other filter attributes (essentially weak link value lookup / range keywords now need to be 'anded' with 'wild cared' contains keywords).
                            var filterKeywords = docTypes.AttributeMappings.Where(attr => attr.IsFilterKeyword && StringUtils.IsNotNullOrEmpty(attr.KeywordFilterValue));

                            // Filter mappings with a non-empty filter value become contains-style
                            // conditions. Every one except the last is joined with And and the
                            // last with Or; for example, three filters give And, And, Or.
                            var numFilterKeywords = filterKeywords.Count();
                            var currentLoopIndex = 1;

                            foreach (var filter in filterKeywords)
                            {
                                // AND keywords together, except for last one.
                                KeywordType keyType = KeywordType.FromID(session.DataSourceName, filter.OnBaseKeywordTypeId);
                                KeywordRelation keyRel = KeywordRelation.And;

                                if (currentLoopIndex == numFilterKeywords)
                                {
                                    keyRel = KeywordRelation.Or;
                                }

                                // Ensure wild cards are present to act like a contains.
                                var wildCardKeywordValue = "*" + filter.KeywordFilterValue + "*";

                                // The value is wrapped as *value* and then trimmed by the system
                                // wildcard settings. For example, "main" becomes "*main*", or
                                // "main" when both leading and trailing wildcards are prevented.
                                var adjustedKeywordValue = ConvertWildCardKeyword(session.DataSourceName, keyType, wildCardKeywordValue, KeywordOperator.Equals);

                                docTypeQuery.KeyList.Add(new DynamicQueryKeyword(filter.OnBaseKeywordTypeId, filter.OnBaseKeywordType, adjustedKeywordValue, KeywordOperator.Equals, keyRel, false, true));

                                currentLoopIndex++;
                            }

                            // If we have some filters, we've found some retrieval info
                            if (numFilterKeywords > 0)
                            {
                                isFoundRetrieveCriteria = true;
                            }

                            // Every selected feature adds its own condition for each Retrieve
                            // mapping, so three selected parcels with one mapping add three
                            // conditions of that keyword type.
                            foreach (var selectedFeature in targetSelectedFeatureLayer.Features)
                            {
                                foreach (var attrMap in keywords)
                                {
                                    // A feature without a mapped attribute aborts the whole
                                    // retrieval with an exception, unlike empty values, which are
                                    // only logged.
                                    if (!selectedFeature.ContainsKey(attrMap.MapAttribute))
                                    {
                                        throw new ApplicationException(string.Format("Cannot find retrieval MapAttribute '{0}' for document type '{1}' on layer '{2}'.", attrMap.MapAttribute, docTypes.DocumentTypeName, selectedLayer.Name));
                                    }

                                    string keywordValue = selectedFeature[attrMap.MapAttribute]?.Trim();
                                   
                                    // A null or empty value, or the literal text null in any case,
                                    // is logged as an error and left out of the query. Range-type
                                    // mappings are also left out here, because their bounds were
                                    // added above.
                                    if (StringUtils.IsNotNullOrEmpty(keywordValue) && !keywordValue.Equals("null", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // if not a range keyword, add it to query
                                        if (!attrMap.IsRangeTypeKeyword())
                                        {
                                            docTypeQuery.KeyList.Add(new DynamicQueryKeyword(attrMap.OnBaseKeywordTypeId, attrMap.OnBaseKeywordType, keywordValue)); // use default operator to DynamicQueryKeyword
                                            isFoundRetrieveCriteria = true;
                                        }
                                    }
                                    else
                                    {
                                        ErrorViewerWriter.Write(-1, string.Format("Empty value sent on retrieval MapAttribute '{0}' for document type '{1}' on layer '{2}'. Keyword not applied in query, and you may get unexpected results !", attrMap.MapAttribute, docTypes.DocumentTypeName, selectedLayer.Name), LogLevel.Error);
                                    }
                                }
                            }

                            // only add it, if it has keywords
                            if (docTypeQuery.KeyList.Count > 0)
                            {
                                // Groups that produced no conditions are dropped, so a group whose
                                // features all sent empty values adds nothing to the compound
                                // query.
                                docTypeAndKeywordValuesCollection.Add(docTypeQuery);
                            }
                        }
                    }
                }
                else
                {
                    TraceLogWriter.Write("Layer '{0}' is not configured or is being ignored by filtering.", selectedLayer.Name);
                }
            }

            // With no criteria, static links are not consulted either; the method returns the
            // empty list with isMaxResults false.
            if (!isFoundRetrieveCriteria)
            {
                // this is for scenarios where a layer is sent back, for example the user hides a configured layer via the toc, add checkbox's or double clicks a layer to stop it from rendering.
                ErrorViewerWriter.WriteMessage("No mapped keyword values could be applied.  Query aborted.");
            }
            else
            {
                var layerIdAndStaticLinkAttr = new List<KeyValuePair<long, string>>();

                // Unless static links are ignored, each selection first gets its static-link
                // attribute name from its configured layer by layer ID, then each feature's value
                // for that attribute is collected as a (layer ID, value) pair. The order matters,
                // because the second step throws when a name is missing.
                if (!isIgnoreStaticLink)
                {
                    // Adds static link property ( i.e. "LayerNumUserDef1" - field name of field in base layer that contains doc type - keyword value ) to each layer in featureSelections
                    AddStaticLinkPropertyToFeatureLayers(featureSelections, configuredLayers);

                    // Retrieves static link property and value for each layer static attributes, adds it to layerIdAndStaticLinkAttr
                    AddStaticLinkAttributes(featureSelections, layerIdAndStaticLinkAttr);
                }

                // The trace dump repeats each group once per document type ID. It lists filter
                // conditions as ValueContains entries and other non-range conditions as KeyType
                // entries, and lists the static-link pairs separately.
                if (Logger.MinimumLevel == LogLevel.Trace)
                {
                    var sbDocTypeAndKeywords = new StringBuilder("<DocumentTypes>");

                    foreach (var docType in docTypeAndKeywordValuesCollection)
                    {                       
                        foreach (long docTypeId in docType.IDList)
                        {
                            sbDocTypeAndKeywords.Append("<DocumentType>");
                            sbDocTypeAndKeywords.AppendFormat("<ID>{0}</ID>", docTypeId);

                            if (StringUtils.IsNotNullOrEmpty(docType.RangeQueryInfo))
                            {
                                sbDocTypeAndKeywords.AppendFormat("<RangeQuery><Value><![CDATA[{0}]]></Value></RangeQuery>", docType.RangeQueryInfo);
                            }

                            sbDocTypeAndKeywords.Append("<Keywords>");

                            foreach (var keyword in docType.KeyList)
                            {
                                // range keywords are logged as part of range query property because it is too difficult to display them right in
                                // xml as name, value pairs.
                                if (!keyword.IsRangeKeyword)
                                {
                                    if (keyword.IsFilterKeyword)
                                    {
                                        sbDocTypeAndKeywords.AppendFormat("<Attribute><Name><![CDATA[{0}]]></Name><ValueContains><![CDATA[{1}]]></ValueContains></Attribute>", keyword.Name, keyword.KeyValue);
                                    }
                                    else
                                    {
                                        sbDocTypeAndKeywords.AppendFormat("<KeyType><Name><![CDATA[{0}]]></Name><Value><![CDATA[{1}]]></Value></KeyType>", keyword.Name, keyword.KeyValue);
                                    }
                                }
                            }

                            sbDocTypeAndKeywords.Append("</Keywords>");
                            sbDocTypeAndKeywords.Append("</DocumentType>");
                        }
                    }

                    sbDocTypeAndKeywords.Append("</DocumentTypes>");

                    var sbLayerIdAndStaticLinkProp = new StringBuilder("<StaticLinks>");

                    foreach (var attr in layerIdAndStaticLinkAttr)
                    {
                        sbLayerIdAndStaticLinkProp.AppendFormat("<{0} ID='{1}'><![CDATA[{2}]]></{0}>", "Layer", attr.Key, attr.Value);
                    }

                    sbLayerIdAndStaticLinkProp.Append("</StaticLinks>");

                    TraceLogWriter.Write(LogLevel.Trace, string.Format("DocTypesAndKeyword for RetrieveDocumentResults: {0}", sbDocTypeAndKeywords.ToString()));
                    TraceLogWriter.Write(LogLevel.Trace, string.Format("LayerIdAndStaticLinkProp for RetrieveDocumentResults: {0}", sbLayerIdAndStaticLinkProp.ToString()));
                }

                // Retrieve documents ..
                using (DocumentResults docResults = RetrieveDocumentResults(session, layerIdAndStaticLinkAttr, docTypeAndKeywordValuesCollection, fromDateText, toDateText, maxResults, out isMaxResults))
                {
                    // docResults is null when the count exceeded the limit. The using statement
                    // accepts null, and in that case the results are never enumerated.
                    if (!isMaxResults)
                    {
                        // Results are copied into the list before the results object is disposed
                        // at the end of the using block.
                        foreach (Document doc in docResults)
                        {
                            documents.Add(doc);
                        }
                    }
                    else
                    {
                        isMaxResults = true;
                        TraceLogWriter.Write("Max documents {0} reached. RetrieveDocumentsFromLayers aborted.", maxResults);
                    }
                }
            }

            return documents;
        }

        /// <summary>
        /// Gets the static link documents.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="geoRefList">The geo reference list.</param>
        /// <returns>Geo reference information.</returns>
        public static GeoRefDocumentList GetStaticLinkDocuments(Core.Session session, GeoReferenceList geoRefList)
        {
            GeoRefDocumentList geoRefCollection = new GeoRefDocumentList();
            // Keyword and document-query security checks are overridden for the whole lookup, so
            // documents are returned regardless of those checks. Both overrides end when the using
            // blocks exit.
            using (session.Security.OverrideKeywordSecurityChecks())
            {
                using (session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    // An empty reference list returns an empty result without running a query.
                    if (geoRefList.Count > 0)
                    {
                        var docQuery = new DocumentQuery(session);
                        foreach (GeoReference geoRef in geoRefList)
                        {
                            // Each reference adds a single-ID range to one shared query, so one
                            // execution covers every referenced document.
                            docQuery.AddIDRange(geoRef.itemNum, geoRef.itemNum);
                        }

                        using (var docResults = docQuery.Execute())
                        {
                            foreach (Document doc in docResults)
                            {
                                // A document referenced by several features yields one entry per
                                // reference, each with that reference's layer, object, link value,
                                // user and stored date plus the document name. References whose
                                // document was not returned produce nothing.
                                foreach (var geoRef in geoRefList.FindAll(g => g.itemNum == doc.ID))
                                {
                                    var geoRefDoc = new GeoRefDocument(geoRef.itemNum, geoRef.layerId, geoRef.objectId, geoRef.staticLinkAttributeValue, doc.NameLocalized, geoRef.userNum, geoRef.dateStored);
                                    geoRefCollection.Add(geoRefDoc);
                                }
                            }
                        }
                    }
                }
            }

            return geoRefCollection;
        }

        /// <summary>
        /// Attach documents.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="featureSelections">Selected feature data.</param>
        /// <param name="docIDsToAttach">Document ids to attach.</param>
        /// <returns>Success.</returns>
        public static bool AttachDocuments(Core.Session session, List<SelectedFeaturesLayer> featureSelections, string docIDsToAttach)
        {
            bool isGeoRefUpdated = false;
            var staticLinkAttrs = new List<KeyValuePair<long, string>>();

            // Static-link pairs are read using the SLFeatAttrName already set on each selection.
            // This method does not fill the name from configuration, so a selection without one
            // throws.
            AddStaticLinkAttributes(featureSelections, staticLinkAttrs);

            var docIDs = new List<long>();
            // Document IDs come from a semicolon-separated string, and parts that are not numbers
            // are ignored.
            parseDocumentIdString(docIDsToAttach, docIDs);

            var geoRefList = new List<GeoReference>();
            // Every document is paired with every static-link value, so two documents and three
            // selected features give up to six references.
            foreach (var docId in docIDs)
            {
                foreach (KeyValuePair<long, string> attr in staticLinkAttrs)
                {
                    if (!string.IsNullOrWhiteSpace(attr.Value))
                    {
                        var geoRef = new GeoReference();
                        // New references carry object ID 0, the current user and the current local
                        // time.
                        geoRef.objectId = 0;
                        geoRef.layerId = attr.Key;
                        geoRef.itemNum = docId;
                        geoRef.staticLinkAttributeValue = attr.Value;
                        geoRef.userNum = session.User.ID;
                        geoRef.dateStored = DateTime.Now;

                        // An existing attachment is not duplicated; its stored date is refreshed
                        // instead. The update's result becomes the return value unless a later
                        // batch insert sets it to true.
                        if (!isDocumentAlreadyAttached(session, geoRef))
                        {
                            geoRefList.Add(geoRef);
                        }
                        else
                        {
                            isGeoRefUpdated = UpdateGeoReferenceDateForDocument(session, geoRef);
                        }
                    }
                    else
                    {
                        ErrorViewerWriter.WriteMessage("A feature on layer id '{0}' is missing an attribute value and was not attached.", attr.Key);
                    }
                }
            }

            // New references are inserted in one batch after every pair has been checked.
            if (geoRefList.Count > 0)
            {
                var dataAccess = new GeoReferenceDataAccess(session);
                dataAccess.InsertGeoreferenceObjects(geoRefList);
                isGeoRefUpdated = true;
            }
            else if (staticLinkAttrs.Count == 0 && !isGeoRefUpdated)  // an update is ok, its just that the docs had been previously linked and dates were updated to today
            {
                // This message appears only when no static-link pairs were found at all and no
                // date was refreshed.
                ErrorViewerWriter.WriteMessage("No static link attributes found for selected features. Documents not attached.");
            }
            
            return isGeoRefUpdated;
        }

        /// <summary>
        /// Gets the static objects for deletion.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="featureSelections">Feature selections.</param>
        /// <returns>Georeference list.</returns>
        public static GeoReferenceList GetStaticObjectsForDeletion(Core.Session session, List<SelectedFeaturesLayer> featureSelections)
        {
            // Looks up static links only: the dynamic list is passed empty, and the static pairs
            // come from the selections' SLFeatAttrName values, which must already be set.
            var dynamicObjects = new List<KeyValuePair<long, long>>();
            var staticLinkAttrs = new List<KeyValuePair<long, string>>();

            AddStaticLinkAttributes(featureSelections, staticLinkAttrs);

            var dataAccess = new GeoReferenceDataAccess(session);
            return dataAccess.StaticLinkedDocuments(dynamicObjects, staticLinkAttrs);
        }

        /// <summary>
        /// Deletes the static links.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="staticLinksToBeDeletedXML">Static links to be deleted xml.</param>
        /// <returns>True / False.</returns>
        public static bool DeleteStaticLinks(Core.Session session, string staticLinksToBeDeletedXML)
        {
            // Parses the XML into references and deletes them in one call. Expected shape:
            // <STATICLINKS><Link><Itemnum>101</Itemnum><LayerId>3</LayerId><ObjectId>0</ObjectId><StaticLinkAttr>P-7</StaticLinkAttr></Link></STATICLINKS>.
            // The name of each entry element is not checked.
            var geoRefList = new GeoReferenceList();

            using (var stringReader = new StringReader(staticLinksToBeDeletedXML))
            {
                var settings = new XmlReaderSettings();
                // DTDs in the input are ignored rather than processed.
                settings.DtdProcessing = DtdProcessing.Ignore;

                using (var xmlReader = XmlReader.Create(stringReader, settings))
                {
                    var xp = new XPathDocument(xmlReader);
                    var navigator = xp.CreateNavigator();
                    var iterator = navigator.Select("/STATICLINKS/*");

                    while (iterator.MoveNext())
                    {
                        // Entries without children are skipped and add no reference.
                        if (iterator.Current.HasChildren)
                        {
                            var geoRef = new GeoReference();
                            long layerId = 0;
                            long docId = 0;
                            long objectId = 0;
                            string staticLinkAttr = string.Empty;

                            // the children order of the StaticLink should be the same as below
                            if (iterator.Current.MoveToChild("Itemnum", string.Empty))
                            {
                                // Itemnum and LayerId are converted with Convert.ToInt64, so a
                                // value that is not a number throws before anything is deleted.
                                // ObjectId uses TryParse and becomes 0 when it cannot be parsed.
                                docId = Convert.ToInt64(iterator.Current.Value);
                            }

                            // Each later field is searched for only among the siblings after the
                            // last field found. When Itemnum is missing, the navigator stays on
                            // the entry itself, so no later field is found and all keep their
                            // defaults.
                            if (iterator.Current.MoveToNext("LayerId", string.Empty))
                            {
                                layerId = Convert.ToInt64(iterator.Current.Value);
                            }

                            if (iterator.Current.MoveToNext("ObjectId", string.Empty))
                            {
                                long.TryParse(iterator.Current.Value, out objectId);
                            }

                            if (iterator.Current.MoveToNext("StaticLinkAttr", string.Empty) && iterator.Current.Value != null)
                            {
                                staticLinkAttr = iterator.Current.Value;
                            }

                            geoRef.itemNum = docId;
                            geoRef.objectId = objectId;
                            geoRef.staticLinkAttributeValue = staticLinkAttr;
                            geoRef.layerId = layerId;

                            geoRefList.Add(geoRef);
                        }
                    }
                }
            }

            // A new data-access object performs the delete, and its result is returned unchanged.
            var dataAccess = new GeoReferenceDataAccess(session);
            return dataAccess.DeleteStaticLinks(geoRefList);
        }

        /// <summary>
        /// Retrieves the workview objects from layers.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="selectedLayers">Selected layers.</param>
        /// <param name="configuredLayers">Configured layers.</param>
        /// <param name="featureSelections">Selected feature data.</param>
        /// <param name="fromDateText">From date text.</param>
        /// <param name="toDateText">To date text.</param>
        /// <param name="maxResults">Max results.</param>
        /// <param name="isMaxResults">Out a max result flag.</param>
        /// <returns>List of objects.</returns>
        public static ServiceWorkviewObjectList RetrieveWorkviewObjectsFromLayers(
            Core.Session session,
            List<SelectedLayer> selectedLayers,
            IEnumerable<ConfiguredLayer> configuredLayers,
            List<SelectedFeaturesLayer> featureSelections,
            string fromDateText,
            string toDateText,
            long maxResults,
            out bool isMaxResults)
        {
            isMaxResults = false;
            bool isFoundRetrieveCriteria = false;
            var objects = new ServiceWorkviewObjectList();
            var queryClassList = new List<WorkViewClassQueryType>();

            // Licensing is checked here without the shared session cache.
            bool isWorkviewLicensed = HasWorkviewLicenses(session);

            // Both the licence and at least one selected layer with configured class types are
            // needed. Otherwise an empty list is returned and the reason is traced.
            if (isWorkviewLicensed && HasAtLeastOneWorkviewLayerSelected(session, featureSelections))
            {
                DateTime fromDate = DateTime.MinValue;
                DateTime toDate = DateTime.MaxValue;
                bool isDateConstEnabled = false;

                // Date limits are enabled only if at least one text is present and
                // getDateConstraints accepts them. The constraints added later pass the original
                // texts, not the parsed dates.
                if (StringUtils.IsNotNullOrEmpty(fromDateText) || StringUtils.IsNotNullOrEmpty(toDateText))
                {
                    isDateConstEnabled = GetDateConstraints(fromDateText, toDateText, out fromDate, out toDate);
                }

                // A running count of objects across all class queries, compared with maxResults
                // after each query.
                long totalFound = 0;

                foreach (var selectedLayer in selectedLayers)
                {
                    var lyr = configuredLayers.Where(l => l.Name.Equals(selectedLayer.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                    var targetSelectedFeatureLayer = featureSelections.Where(fsl => fsl.LayerName.Equals(selectedLayer.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                    // Layers without configured classes are skipped silently, unlike the document
                    // path, which traces unconfigured layers.
                    if (lyr != null && lyr.LayerClassTypes.Count > 0)
                    {
                        foreach (RelatedWorkviewClass workviewClass in lyr.LayerClassTypes)
                        {
                            // One query entry is created for each configured class on the layer,
                            // carrying its class ID and filter ID.
                            WorkViewClassQueryType queryClass = new WorkViewClassQueryType();
                            queryClass.FilterId = workviewClass.FilterId;
                            queryClass.ClassId = workviewClass.ClassId;

                            // As with documents, every selected feature adds a condition for each
                            // mapping. A missing attribute throws, while an empty or "null" value
                            // is logged and skipped.
                            foreach (SelectedFeature feat in targetSelectedFeatureLayer.Features)
                            {
                                foreach (AttributeMapping mapAttr in workviewClass.AttributeMappings)
                                {
                                    if (!feat.ContainsKey(mapAttr.MapAttribute))
                                    {
                                        throw new ApplicationException(string.Format("Cannot find retrieval MapAttribute '{0}' for class type '{1}' on layer '{2}'.", mapAttr.MapAttribute, workviewClass.ClassName, selectedLayer.Name));
                                    }

                                    string keywordValue = feat[mapAttr.MapAttribute].Trim();
                                    if (StringUtils.IsNotNullOrEmpty(keywordValue) && !keywordValue.Equals("null", StringComparison.OrdinalIgnoreCase))
                                    {
                                        // if not a range keyword, add it to query
                                        if (!mapAttr.IsRangeTypeKeyword())
                                        {
                                            queryClass.KeyList.Add(new DynamicQueryKeyword(mapAttr.ClassAttributeId, mapAttr.ClassAttributeName, keywordValue)); // use default operator to DynamicQueryKeyword
                                            isFoundRetrieveCriteria = true;
                                        }
                                    }
                                    else
                                    {
                                        ErrorViewerWriter.WriteMessage(string.Format("Empty value sent on retrieval MapAttribute '{0}' for class type '{1}' on layer '{2}'. Attribute not applied in query, and you may get unexpected results !", mapAttr.MapAttribute, workviewClass.ClassName, selectedLayer.Name));
                                    }
                                }
                            }

                            // only add it, if it has attributes
                            if (queryClass.KeyList.Count > 0)
                            {
                                // Entries without any condition are dropped and never reach the
                                // query loop.
                                queryClassList.Add(queryClass);
                            }
                        }
                    }
                }

                // Without any condition, no class query runs and the empty list is returned.
                if (!isFoundRetrieveCriteria)
                {
                    // this is for scenarios where a layer is sent back, for example the user hides a configured layer via the toc, add checkbox's or double clicks a layer to stop it from rendering.
                    ErrorViewerWriter.WriteMessage("No mapped workview attribute values could be applied.  Query aborted.");
                }
                else
                {
                    // logging
                    if (Logger.MinimumLevel == LogLevel.Trace)
                    {
                        // The trace dump lists each class with its filter ID and its non-range
                        // attribute conditions.
                        var sbClassQueryList = new StringBuilder("<ClassList>");

                        foreach (var queryClass in queryClassList)
                        {
                            sbClassQueryList.Append("<Class>");
                            sbClassQueryList.AppendFormat("<ID>{0}</ID>", queryClass.ClassId);
                            sbClassQueryList.AppendFormat("<FilterID>{0}</FilterID>", queryClass.FilterId);
                            sbClassQueryList.Append("<AttributeList>");

                            foreach (var attribute in queryClass.KeyList)
                            {
                                // range keywords are logged as part of range query property because it is too difficult to display them right in
                                // xml as name, value pairs.
                                if (!attribute.IsRangeKeyword)
                                {
                                    sbClassQueryList.AppendFormat("<Attribute><Name><![CDATA[{0}]]></Name><Value><![CDATA[{1}]]></Value></Attribute>", attribute.Name, attribute.KeyValue);
                                }
                            }

                            sbClassQueryList.Append("</AttributeList>");
                            sbClassQueryList.Append("</Class>");
                        }

                        sbClassQueryList.Append("</ClassList>");

                        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "WorkviewClassesAndAttibutes for RetrieveWorkviewObjectsFromLayers: {0}", sbClassQueryList.ToString());
                    }

                    // execute query
                    ServiceProvider.GetRequiredService<IClassProvider>().GetClasses(session.DataSourceName);
                    // Class IDs that failed to load are remembered, so later entries for the same
                    // class are skipped without another lookup.
                    List<long> invalidClassIds = new List<long>();

                    foreach (var queryClassType in queryClassList)
                    {
                        if (!isMaxResults)
                        {
                            long classId = queryClassType.ClassId;
                            long filterId = queryClassType.FilterId;
                            IFilterQuery filterQueryClass = null;
                            IClass workviewClass = null;

                            if (!invalidClassIds.Contains(classId))
                            {
                                workviewClass = ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, classId);

                                if (workviewClass != null)
                                {
                                    // A class must have at least one filter, and the entry's
                                    // filter ID must be associated with the GIS module, before a
                                    // filter query is created for it.
                                    if (workviewClass.GetFilters(session).Count > 0)
                                    {
                                        // GIS module filter - must look to verify the filter exists in the gis module list - if admin / user groups set up filter in data sets, etc. then it will appear in the list.
                                        var modFilter = GetGISModuleFilter(session, filterId, isLogError: true);

                                        if (modFilter != null)
                                        {
                                            // The filter is then loaded by the association's key,
                                            // which equals the requested filter ID.
                                            var filter = ServiceProvider.GetRequiredService<IFilterProvider>().FromID(session.DataSourceName, modFilter.ObjectKey);

                                            if (filter == null)
                                            {
                                                ErrorViewerWriter.WriteMessage("Filter Id '{0}' not found on Class '{1}' in GIS module or access denied. Class filter query will be ignored.", filterId, workviewClass.Name);
                                            }
                                            else
                                            {
                                                filterQueryClass = ServiceProvider.GetRequiredService<IFilterQueryService>().CreateFilterQuery(new CreateFilterQueryProps(session, filter));

                                                // Each condition's data address comes from the
                                                // filter view attribute whose ID matches the
                                                // condition's ID. The view attribute list is fetched
                                                // again for every condition.
                                                int numKeys = queryClassType.KeyList.Count;
                                                int currKey = 0;
                                                var attrViewProvider = ServiceProvider.GetRequiredService<IFilterViewAttributeProvider>();

                                                foreach (var key in queryClassType.KeyList)
                                                {
                                                    // Operators and relations are converted into the
                                                    // filter query's own terms; operators without a
                                                    // mapping become Equals.
                                                    wvOperator wvOp = ConvertKeyOperator(key.KeyOp);
                                                    wvConnector wvConnect = ConvertKeyRelation(key.KeyRel);

                                                    var viewData1 = attrViewProvider.GetFilterViewAttributes(session.DataSourceName);
                                                    var viewDatax = viewData1.Find(key.ID);

                                                    var dataAddress = viewDatax.DataAddress;

                                                    currKey++;

                                                    // Grouping and connectors depend on position. A lone
                                                    // condition gets no connector and no grouping. With
                                                    // several, the first opens a group, the last closes
                                                    // it with no connector, and the middle ones keep
                                                    // their converted connector; three conditions give
                                                    // Begin, plain, End.
                                                    if (numKeys == 1)
                                                    {
                                                        wvConnect = wvConnector.None;
                                                        filterQueryClass.AddConstraint(new FilterQueryConstraintProps(dataAddress, wvOp, key.KeyValue, wvConnect, wvGrouping.None));
                                                    }
                                                    else if (currKey == 1)
                                                    {
                                                        filterQueryClass.AddConstraint(new FilterQueryConstraintProps(dataAddress, wvOp, key.KeyValue, wvConnect, wvGrouping.Begin));
                                                    }
                                                    else if (currKey == numKeys)
                                                    {
                                                        wvConnect = wvConnector.None;
                                                        filterQueryClass.AddConstraint(new FilterQueryConstraintProps(dataAddress, wvOp, key.KeyValue, wvConnect, wvGrouping.End));
                                                    }
                                                    else
                                                    {
                                                        filterQueryClass.AddConstraint(new FilterQueryConstraintProps(dataAddress, wvOp, key.KeyValue, wvConnect));
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ErrorViewerWriter.WriteMessage("Filter Id '{0}' not found on Class '{1}' for GIS module or access denied. Be sure the filter is part of a dataset, view, filterbar, doc type, default filter, etc. See MRG.", filterId, workviewClass.Name);
                                        }
                                    }
                                    else
                                    {
                                        ErrorViewerWriter.WriteMessage("Class '{0}' has no filters or access denied. Class query will be ignored.", workviewClass.Name);
                                    }
                                }
                                else
                                {
                                    ErrorViewerWriter.WriteMessage("Invalid class id '{0}' or access denied.  Class query will be ignored.", classId);
                                    invalidClassIds.Add(classId); // skip searching for this class id since it is not valid
                                }
                            }

                            // filterQueryClass stays null after any failed step above (invalid
                            // class, no filters, filter not in the module, or filter not found),
                            // so that entry contributes nothing.
                            if (filterQueryClass != null)
                            {
                                // add date constraints to filterQueryClass via create date which has DataType of date serial time..
                                if (isDateConstEnabled)
                                {
                                    // Dates are constrained on the stock create-date attribute,
                                    // using the original date texts.
                                    var dataAddress = ((int)StockAttributeID.Create_Date).ToString("D");

                                    // When both texts are given, they form a grouped >= / <= pair;
                                    // otherwise only the side that was provided is added, without
                                    // grouping.
                                    if (StringUtils.IsNotNullOrEmpty(fromDateText) && StringUtils.IsNotNullOrEmpty(toDateText))
                                    {
                                        filterQueryClass.AddConstraint(new FilterQueryConstraintProps(dataAddress, wvOperator.GreaterEqual, fromDateText, wvConnector.None, wvGrouping.Begin));
                                        filterQueryClass.AddConstraint(new FilterQueryConstraintProps(dataAddress, wvOperator.LessEqual, toDateText, wvConnector.None, wvGrouping.End));
                                    }
                                    else
                                    {
                                        if (StringUtils.IsNotNullOrEmpty(toDateText))
                                        {
                                            FilterQueryConstraintProps toDateConstraint = new FilterQueryConstraintProps(dataAddress, wvOperator.LessEqual, toDateText, wvConnector.None, wvGrouping.None);
                                            filterQueryClass.AddConstraint(toDateConstraint);
                                        }
                                        else
                                        {
                                            FilterQueryConstraintProps fromDateConstraint = new FilterQueryConstraintProps(dataAddress, wvOperator.GreaterEqual, fromDateText, wvConnector.None, wvGrouping.None);
                                            filterQueryClass.AddConstraint(fromDateConstraint);
                                        }
                                    }
                                }

                                // Object name and create date are added as view attributes, so
                                // each result can be read by those addresses below.
                                filterQueryClass.AddViewAttribute(((int)StockAttributeID.Object_Name).ToString(), "RMObjectName", true);
                                filterQueryClass.AddViewAttribute(((int)StockAttributeID.Create_Date).ToString(), "CreateDate", true);

                                // Each class query is itself capped at maxResults.
                                IQueryResults objectResults = filterQueryClass.Execute(maxResults);

                                // Counts accumulate across classes. With maxResults 100, classes
                                // returning 60 and then 50 keep the first 60 objects, drop the
                                // second class's results, set isMaxResults and stop.
                                totalFound += objectResults.Count;

                                if (totalFound <= maxResults)
                                {
                                    foreach (var obj in objectResults)
                                    {
                                        string objectName = Convert.ToString(obj.GetFieldValueBy(((int)StockAttributeID.Object_Name).ToString()));
                                        // The create date falls back to the current time when the
                                        // field is missing or null.
                                        var docDate = GetWorkviewClassResultDate(obj, filterQueryClass);

                                        // An empty object name is replaced by the class name and
                                        // object ID, for example "Permit (42)".
                                        var wvObj = new ServiceWorkviewObject()
                                        {
                                            ClassId = obj.DisplayClassID,
                                            Id = obj.DisplayObjectID,
                                            ClassName = workviewClass.Name,
                                            ObjectDate = docDate,
                                            Name = StringUtils.IsNullOrEmpty(objectName) ? string.Format("{0} ({1})", workviewClass.Name, obj.ID) : objectName
                                        };

                                        // An object already in the list is not added again; this
                                        // relies on ServiceWorkviewObject's equality as used by
                                        // Contains.
                                        if (!objects.Contains(wvObj))
                                        {
                                            objects.Add(wvObj);
                                        }
                                    }
                                }
                                else
                                {
                                    isMaxResults = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (!isWorkviewLicensed)
                {
                    TraceLogWriter.Write("User does not have Workview licensed. GIS Workview Query aborted.");
                }
                else
                {
                    TraceLogWriter.Write("No selected feature layers for Workview. GIS Workview Query aborted.");
                }
            }

            return objects;
        }

        /// <summary>
        /// Workviews the class result sorted date.
        /// </summary>
        /// <param name="objViewData">Object data.</param>
        /// <param name="filterQueryClass">Filter query class.</param>
        /// <returns>DateTime.</returns>
        private static DateTime GetWorkviewClassResultDate(IViewData objViewData, IFilterQuery filterQueryClass)
        {
            // Defaults to the current local time, so a result without a create date gets the time
            // of this call.
            DateTime createDate = DateTime.Now;

            var temp = (object)null;
            var attributeAddress = ((int)StockAttributeID.Create_Date).ToString("D");

            if (objViewData.TryGetFieldValueBy(attributeAddress, out temp) && temp != null)
            {
                // Convert.ToDateTime accepts DateTime values or text it can parse; other types
                // throw.
                createDate = Convert.ToDateTime(temp);
            }

            return createDate;
        }

        /// <summary>
        /// Converts from OnBase key operator to WorkView operator.
        /// </summary>
        /// <param name="keyOp">Key operator.</param>
        /// <returns>wvOperator.</returns>
        private static wvOperator ConvertKeyOperator(KeywordOperator keyOp)
        {
            // Operators without a case, including any not listed below, fall back to Equals.
            wvOperator op = wvOperator.Equals;

            switch (keyOp)
            {
                case KeywordOperator.Equals:
                    op = wvOperator.Equals;
                    break;
                case KeywordOperator.Greater:
                    op = wvOperator.Greater;
                    break;
                case KeywordOperator.GreaterEqual:
                    op = wvOperator.GreaterEqual;
                    break;
                case KeywordOperator.Beginning:
                    op = wvOperator.Begins;
                    break;
                case KeywordOperator.End:
                    op = wvOperator.Ends;
                    break;
                case KeywordOperator.Less:
                    op = wvOperator.Less;
                    break;
                case KeywordOperator.LessEqual:
                    op = wvOperator.LessEqual;
                    break;
                case KeywordOperator.Substring:
                    op = wvOperator.Includes;
                    break;
                case KeywordOperator.NotEqual:
                    op = wvOperator.NotEqual;
                    break;
            }

            return op;
        }

        /// <summary>
        /// Convert from OnBase keyword relation to WorkView connector.
        /// </summary>
        /// <param name="keyRel">Key relation.</param>
        /// <returns>wvConnector.</returns>
        private static wvConnector ConvertKeyRelation(KeywordRelation keyRel)
        {
            // KeywordRelation.And maps to wvConnector.None, and every other relation maps to
            // wvConnector.And. The caller forces the connector of a lone condition, and of the
            // last one, to None.
            wvConnector connector = wvConnector.And;

            // we have And, or nothing as options
            if (keyRel == KeywordRelation.And)
            {
                connector = wvConnector.None;
            }

            return connector;
        }

        /// <summary>
        /// Determines whether [is double or numeric] [the specified tap value check]. Using long as source of truth because it will always convert double back 
        /// AND double is longer than long so - for sake of simplicity ok to only check if long before performing range min/max checks.
        /// </summary>
        /// <param name="valueCheck">The tap value check.</param>
        /// <returns>If return true - >  <c>true</c> [is double or numeric] [the specified tap value check]; otherwise, <c>false</c>.</returns>
        private static bool IsDoubleOrNumeric(string valueCheck)
        {
            bool isDoubleOrInt = false;
            long parsedLong = 0;
            double parsedDouble = 0;
            bool isDbl = false;

            if (StringUtils.IsNotNullOrEmpty(valueCheck))
            {
                // Tries long first and double only if that fails, both with the current culture.
                // "12" and "12.5" pass, while "", null and "abc" fail.
                bool isInt = long.TryParse(valueCheck, out parsedLong);

                if (!isInt)
                {
                    isDbl = double.TryParse(valueCheck, out parsedDouble);
                }

                if (isInt || isDbl)
                {
                    isDoubleOrInt = true;
                }
            }

            return isDoubleOrInt;
        }

        /// <summary>
        /// Generates a single attr map for a given layer of common doc types.
        /// </summary>
        /// <param name="layerDocumentTypes">Layer doc type list.</param>
        /// <returns>list of master related doc types.</returns>
        private static List<RelatedDocumentTypes> CombineCommonDocumentTypes(List<RelatedDocumentTypes> layerDocumentTypes)
        {
            // Uses the same grouping as CombineCommonClasses. The first of each group of equal
            // document types is kept and collects every member's DocumentTypeId in
            // CommonDocumentTypeIDs, and every input item's list is replaced.
            List<RelatedDocumentTypes> masterDocTypes = new List<RelatedDocumentTypes>();
            var comparer = new RelatedDocumentTypesComparer();

            foreach (var lDT in layerDocumentTypes)
            {
                RelatedDocumentTypes match = masterDocTypes.Find(delegate(RelatedDocumentTypes m)
                {
                    return comparer.Equals(m, lDT);
                });

                lDT.CommonDocumentTypeIDs = new List<long>();

                if (match != null)
                {
                    match.CommonDocumentTypeIDs.Add(lDT.DocumentTypeId);
                }
                else
                {
                    lDT.CommonDocumentTypeIDs.Add(lDT.DocumentTypeId);
                    masterDocTypes.Add(lDT);
                }
            }

            return masterDocTypes;
        }

        /// <summary>
        /// Retrieves the document results.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="layerIdAndStaticLinkAttr">Layer id and static link attribute.</param>
        /// <param name="docTypeAndKeywordValuesCollection">Doc type and keyword values collection.</param>
        /// <param name="fromDateText">The from date text.</param>
        /// <param name="toDateText">The to date text.</param>
        /// <param name="maxResults">The max results.</param>
        /// <param name="isMaxResults">if set to <c>true</c> [is max results].</param>
        /// <returns>Document results.</returns>
        private static DocumentResults RetrieveDocumentResults(
            Core.Session session,
            List<KeyValuePair<long, string>> layerIdAndStaticLinkAttr,
            List<DynamicQueryDocTypes> docTypeAndKeywordValuesCollection,
            string fromDateText,
            string toDateText,
            long maxResults,
            out bool isMaxResults)
        {
            DocumentQuery staticquery = null;
            isMaxResults = false;

            // Static-link pairs become one query with a static-link element and the same date
            // limits. It is added to the compound query so that documents from both kinds of link
            // come back together.
            if (layerIdAndStaticLinkAttr.Count > 0)
            {
                var staticIDs = new List<KeyValuePair<long, long>>();
                staticquery = new DocumentQuery(session);
                // The static ID list passed to the element is empty; only the layer-and-value
                // pairs drive it.
                var staticlinkQe = new StaticLinkedQueryElement(session, staticIDs, layerIdAndStaticLinkAttr);

                staticquery.AddQueryElement(staticlinkQe);
                addDateConstraints(staticquery, fromDateText, toDateText);
            }

            var dynamicQuery = getDynamicallyLinkedDocuments(session, docTypeAndKeywordValuesCollection, fromDateText, toDateText);

            if (staticquery != null)
            {
                dynamicQuery.AddQuery(staticquery);
            }

            // Results are ordered newest document date first.
            dynamicQuery.AddSortAttribute(DisplayItemAttribute.DOC_DATE, DisplayItemOrder.DESCENDING);

            DocumentResults retrieveddocuments = null;

            // With maxResults above zero, matches are counted first and nothing runs when the
            // count exceeds it. Zero skips the count and returns every match, and a negative value
            // always reports the limit as reached with null results. For example, maxResults 50
            // with 51 matches gives isMaxResults true.
            if ((maxResults > 0 ? dynamicQuery.ExecuteCount() : 0) > maxResults)
            {
                isMaxResults = true;
            }
            else
            {
                // execute the compound query
                retrieveddocuments = dynamicQuery.Execute();
                // Distinct results are forced, because one document can match both the static and
                // the dynamic parts of the compound query.
                retrieveddocuments.ForceDistinctResults = true;
            }

            return retrieveddocuments;
        }

        /// <summary>
        /// Adds the static link attributes.
        /// </summary>
        /// <param name="featureSelections">Feature selections.</param>
        /// <param name="layerIdAndStaticlinkAttr">Layer id and static link attributes.</param>
        private static void AddStaticLinkAttributes(List<SelectedFeaturesLayer> featureSelections, List<KeyValuePair<long, string>> layerIdAndStaticlinkAttr)
        {
            // Appends one (layer ID, value) pair for each feature that has the layer's static-link
            // attribute. Features without it are skipped, duplicates are kept, and values may be
            // empty.
            foreach (var layer in featureSelections)
            {
                // A selection without a static-link attribute name throws before any of its
                // features are read, leaving pairs from earlier layers already appended.
                if (StringUtils.IsNullOrEmpty(layer.SLFeatAttrName))
                {
                    throw new ApplicationException(string.Format("Missing static link property (SLFeatAttrName) for layer Id '{0}' with layer name '{1}'.", layer.LayerId, layer.LayerName));
                }

                foreach (var feature in layer.Features)
                {
                    if (feature.ContainsKey(layer.SLFeatAttrName))
                    {
                        string staticLinkValue = feature[layer.SLFeatAttrName];
                        layerIdAndStaticlinkAttr.Add(new KeyValuePair<long, string>(layer.LayerId, staticLinkValue));
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the static link attribute field for each feature layer based serviceGisSvr configuration.
        /// </summary>
        /// <param name="featureSelections">Selected feature data.</param>
        /// <param name="configuredLayers">List of configured layers.</param>
        private static void AddStaticLinkPropertyToFeatureLayers(List<SelectedFeaturesLayer> featureSelections, List<ConfiguredLayer> configuredLayers)
        {
            // Matches each selection to a configured layer by numeric layer ID, not by name, and
            // overwrites its SLFeatAttrName. An unmatched ID throws InvalidDataException, leaving
            // earlier selections already updated.
            foreach (var selectedLayer in featureSelections)
            {
                var cfgLayerID = selectedLayer.LayerId;

                var cfgLayer = configuredLayers.Find(delegate(ConfiguredLayer cfg)
                {
                    return cfg.Id == cfgLayerID;
                });

                if (cfgLayer == null)
                {
                    throw new InvalidDataException(string.Format("Invalid layerID '{0}' on SelectedFeaturesLayer.", cfgLayerID));
                }

                selectedLayer.SLFeatAttrName = cfgLayer.StaticLinkAttribute;
            }
        }        

        /// <summary>
        /// Gets the dynamically linked documents.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="docTypeAndKeywordValuesCollection">Doc type and keyword values collection.</param>
        /// <param name="fromDateText">From date text.</param>
        /// <param name="toDateText">To date text.</param>
        /// <returns>Compound document query.</returns>
        private static CompoundDocumentQuery getDynamicallyLinkedDocuments(Core.Session session, List<DynamicQueryDocTypes> docTypeAndKeywordValuesCollection, string fromDateText, string toDateText)
        {
            // Get the types.
            var compoundQuery = new CompoundDocumentQuery(session);
            // The session's document types are loaded once and used to resolve keyword types for
            // every group.
            var desiredDocTypes = DocumentType.GetDocumentTypes(session);

            // Build up the compoundQuery.
            foreach (var docTypeValues in docTypeAndKeywordValuesCollection)
            {
                // One document query is built per group. Groups without conditions are not added
                // to the compound query.
                var query = new DocumentQuery(session);

                if (docTypeValues.KeyList != null && docTypeValues.KeyList.Count > 0)
                {
                    long queryCountForDocType = 0;

                    // All of the group's type IDs are added to the same query; a false result from
                    // AddDocumentType skips that ID.
                    foreach (long docId in docTypeValues.IDList)
                    {
                        // document types are shared and CM routes can prevent presence of some info
                        if (query.AddDocumentType(docId))
                        {
                            // Conditions are added only once, for the first type ID the query
                            // accepts, and keyword types are resolved against that type; the other
                            // types in the group share those conditions.
                            if (queryCountForDocType == 0)
                            {
                                queryCountForDocType++;

                                // Get the document type the user is looking to retrieve.
                                DocumentType docType = desiredDocTypes.Find(docId);

                                // prevent duplicate keyword per doc type..   
                                System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<string>> addedKeywords = new System.Collections.Generic.Dictionary<long, System.Collections.Generic.List<string>>();

                                // For each keyword, add it to the doc type query...
                                foreach (var mapAttr in docTypeValues.KeyList)
                                {
                                    // A keyword type is found by ID when the condition has one,
                                    // otherwise by name. A type not found on the document type
                                    // throws ArgumentException, which aborts the whole retrieval.
                                    KeywordType keyType = mapAttr.ID > 0 ? docType.KeywordTypes.Find(mapAttr.ID) : docType.KeywordTypes.Find(mapAttr.Name);
                                    if (keyType != null)
                                    {
                                        if (!mapAttr.IsRangeKeyword && !addedKeywords.ContainsKey(keyType.ID))
                                        {
                                            addedKeywords.Add(keyType.ID, new List<string>());
                                        }

                                        if (mapAttr.IsRangeKeyword || !addedKeywords[keyType.ID].Contains(mapAttr.KeyValue))
                                        {
                                            // We have a valid keyType object, use it.
                                            Keyword kwd = keyType.CreateKeyword(session);
                                            // Each condition's value is set as text on a new
                                            // keyword of the resolved type, which is added with
                                            // that condition's own operator and relation.
                                            kwd.SetLocalizedString(mapAttr.KeyValue);
                                            query.AddKeyword(kwd, mapAttr.KeyOp, mapAttr.KeyRel); // logging done onto the query elsewhere
                                        }
                                        else
                                        {
                                            TraceLogWriter.Write(LogLevel.Trace, "Gis Document Retrieval duplicate keyword value '{0}' on type '{1}' ignored.", mapAttr.KeyValue, mapAttr.Name);
                                        }
                                    }
                                    else
                                    {
                                        throw new ArgumentException("Invalid keyword type specified with Name( " + mapAttr.Name + " )", " keywordType");
                                    }
                                }
                            }
                        }
                    }

                    // date constraints..otherwise QueryElement throws Date OS not Support
                    addDateConstraints(query, fromDateText, toDateText);
                    compoundQuery.AddQuery(query);
                }
            }

            return compoundQuery;
        }

        /// <summary>
        /// Adds date constraints - FROM CreatedDate towards CreatedDate greater
        /// </summary>
        /// <param name="docQuery">Document query.</param>
        /// <param name="fromDateText">From date text.</param>
        /// <param name="toDateText">To date text.</param>
        private static void addDateConstraints(DocumentQuery docQuery, string fromDateText, string toDateText)
        {
            DateTime fromDate = DateTime.MinValue;
            DateTime toDate = DateTime.MaxValue;

            // A range is added only when getDateConstraints accepts the texts. A missing side
            // stays at DateTime.MinValue or MaxValue, so a single date gives an open-ended range.
            if (getDateConstraints(fromDateText, toDateText, out fromDate, out toDate))
            {
                docQuery.AddDateRange(fromDate, toDate);
                // The trace shows both ends in MM/dd/yyyy form, including an end left at MinValue
                // or MaxValue.
                TraceLogWriter.Write("Applied date constraints {0} - {1}", fromDate.ToString("MM/dd/yyyy"), toDate.ToString("MM/dd/yyyy"));
            }
        }

        /// <summary>
        /// Gets the date constraints.
        /// </summary>
        /// <param name="fromDateText">From date.</param>
        /// <param name="toDateText">To date.</param>
        /// <param name="fromDate">Casted from DateTime.</param>
        /// <param name="toDate">Casted to DateTime.</param>
        /// <returns>success.</returns>
        private static bool getDateConstraints(string fromDateText, string toDateText, out DateTime fromDate, out DateTime toDate)
        {
            bool isDateApplied = false;
            fromDate = DateTime.MinValue;
            toDate = DateTime.MaxValue;

            // When both texts are null or empty, nothing is parsed and false is returned.
            if (!string.IsNullOrEmpty(fromDateText) || !string.IsNullOrEmpty(toDateText))
            {
                // In these formats '/' stands for the current culture's date separator, so in a
                // culture that uses '.' the first two formats expect dots; the '-' formats always
                // expect hyphens.
                var formatsToTry = new[] { "MM/dd/yyyy", "M/d/yyyy", "MM-dd-yyyy", "M-d-yyyy" };
                var styles = DateTimeStyles.None;
                DateTime tryFromDate;
                DateTime tryToDate;

                // Each side is parsed independently. A side that fails keeps its MinValue or
                // MaxValue output, and TryParseExact leaves its try variable at DateTime.MinValue.
                if (DateTime.TryParseExact(fromDateText,
                    formatsToTry,
                    CultureInfo.CurrentCulture.DateTimeFormat,
                    styles,
                    out tryFromDate))
                {
                    fromDate = tryFromDate;
                    isDateApplied = true;
                }

                if (DateTime.TryParseExact(toDateText,
                    formatsToTry,
                    CultureInfo.CurrentCulture.DateTimeFormat,
                    styles,
                    out tryToDate))
                {
                    toDate = tryToDate;
                    isDateApplied = true;
                }

                // When both texts are given, a from date later than the to date cancels the
                // constraint. Because a failed parse leaves DateTime.MinValue, a valid from with
                // an unparseable to also returns false, while an unparseable from with a valid to
                // still applies.
                if (isDateApplied && !string.IsNullOrEmpty(fromDateText) && !string.IsNullOrEmpty(toDateText) && tryFromDate > tryToDate)
                {
                    isDateApplied = false;
                }
            }
            
            return isDateApplied;
        }
        #endregion

        #region HTTP Private Methods
        /// <summary>
        /// Determines whether the document is already attached.
        /// </summary>
        /// <param name="session">Session information.</param>
        /// <param name="georef">The geo reference.</param>
        /// <returns>True / False.</returns>
        private static bool isDocumentAlreadyAttached(Core.Session session, GeoReference georef)
        {
            // Each call creates its own data-access object; AttachDocuments calls this once per
            // pair of document and link value.
            var dataAccess = new GeoReferenceDataAccess(session);
            return dataAccess.IsDocumentAttached(georef);
        }

        /// <summary>
        /// Updates the geo reference date for document.
        /// </summary>
        /// <param name="session">Session information.</param>
        /// <param name="georef">The geo reference.</param>
        /// <returns>Boolean.</returns>
        private static bool UpdateGeoReferenceDateForDocument(Core.Session session, GeoReference georef)
        {
            // Sets the matching reference's stored date to the current local time and returns the
            // data layer's result.
            var dataAccess = new GeoReferenceDataAccess(session);
            return dataAccess.UpdateGeoreferenceDates(georef, DateTime.Now);
        }

        /// <summary>
        /// Parse document Id's attempting each value to a long.
        /// </summary>
        /// <param name="docIDsToAttach">Document Ids.</param>
        /// <param name="docIDs">Document Id List or string item converted.</param>
        private static void parseDocumentIdString(string docIDsToAttach, List<long> docIDs)
        {
            // Splits on ';' and appends each part that parses as a 64-bit integer, so "12;abc;;15"
            // adds 12 and 15. The list is appended to, not cleared.
            foreach (var strId in docIDsToAttach.Split(';'))
            {
                long id = 0;

                if (Int64.TryParse(strId, out id))
                {
                    docIDs.Add(Convert.ToInt64(strId));
                }
            }
        }

        /// <summary>
        ///  Converts list of string numeric values to a single value based on configured keyword type and rounding.
        /// </summary>
        /// <param name="numericData">Numeric data to convert to single value.</param>
        /// <param name="rounding">Rounding value.</param>
        /// <param name="keyType">Key type.</param>
        /// <param name="isMax">Is maximum flag.</param>
        /// <returns>Single value for keyword use..</returns>
        private static string ConvertListToSingleValue(List<string> numericData, RelatedDocumentTypes.FloatingPointAccuracy rounding, KeywordDataType keyType, bool isMax = false)
        {
            string valueFromList = string.Empty;
            List<long> numericValues;
            List<double> doubleValues;

            // Double keyword types reduce the list to its minimum or maximum as a double and may
            // round it; every other type is reduced to whole numbers.
            if (keyType == KeywordDataType.DoubleFloatingPoint)
            {
                // Convert list values to doubles
                doubleValues = new List<double>();
                // Double.Parse uses the current culture and throws on text it cannot read. Values
                // reach here only after IsDoubleOrNumeric accepted them under the same culture.
                numericData.ForEach(v => doubleValues.Add(Double.Parse(v)));

                // Sort list for min value or max value for a given max or min configured value
                var toCast = isMax ? doubleValues.Max() : doubleValues.Min();

                // if rounding is set, apply rounding
                if (rounding != RelatedDocumentTypes.FloatingPointAccuracy.None)
                {
                    // Accuracy values other than the four listed keep one decimal place.
                    var decimals = 1;

                    switch (rounding)
                    {
                        case RelatedDocumentTypes.FloatingPointAccuracy.One:
                            decimals = 1;
                            break;

                        case RelatedDocumentTypes.FloatingPointAccuracy.Two:
                            decimals = 2;
                            break;

                        case RelatedDocumentTypes.FloatingPointAccuracy.Three:
                            decimals = 3;
                            break;

                        case RelatedDocumentTypes.FloatingPointAccuracy.Four:
                            decimals = 4;
                            break;
                    }

                    // Minimums round half to even and maximums round half away from zero. With one
                    // decimal, 2.25 gives 2.2 as a minimum and 2.3 as a maximum.
                    var mr = isMax ? MidpointRounding.AwayFromZero : MidpointRounding.ToEven;
                    toCast = Math.Round(toCast, decimals, mr);
                }

                // Convert.ToString formats the double with the current culture.
                valueFromList = Convert.ToString(toCast);
            }
            else
            {
                // Whole-number text is used as it is; fractional text is floored for a minimum and
                // ceiled for a maximum. ["5", "12.7"] gives "5" as a minimum and "13" as a
                // maximum.
                numericValues = new List<long>();

                // Convert list values to longs
                numericData.ForEach(v => numericValues.Add(long.TryParse(v, out var parsedLong) ? parsedLong : (long)(isMax ? Math.Ceiling(double.Parse(v)) : Math.Floor(double.Parse(v)))));

                // Sort list for min value or max value for a given max or min configured value
                valueFromList = Convert.ToString((isMax) ? numericValues.Max() : numericValues.Min());
            }

            return valueFromList;
        }

        /// <summary>
        /// Gets a base 64 string icon representation (PNG being the only extension supported by Esri) from icon Id.
        /// </summary>
        /// <param name="session">Session.</param>
        /// <param name="iconId">Icon Id.</param>
        /// <returns>B64 string icon.</returns>
        private static string GetBase64IconAsPng(Core.Session session, long iconId)
        {
            var base64Icon = string.Empty;

            try
            {
                // Document-query security checks are overridden while the icon document is loaded,
                // so the icon is read whatever the user's access to it.
                using (session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    var docProvider = new DocumentDataProvider(session);

                    // The icon ID is loaded as a document, and the default rendition of its latest
                    // revision is used.
                    var doc = Document.FromID(session, iconId);
                    var rendition = doc.DefaultRenditionOfLatestRevision;

                    // A single-page rendition whose page extension contains "png" is returned as
                    // its original bytes. Anything else requests an ad hoc conversion of the first
                    // page instead.
                    if (rendition.Pages.Count == 1 && StringUtils.Contains(rendition.Pages[0].Extension, "png", StringComparison.OrdinalIgnoreCase))
                    {
                        // Android only takes PNG files
                        using (PageData pg = docProvider.GetDocument(rendition, ContentType.Original))
                        {
                            using (Stream stream = pg.Stream)
                            {
                                byte[] sourceByteArrary;
                                // The whole stream is read into a buffer sized to the stream's
                                // length and then Base64-encoded.
                                sourceByteArrary = new byte[stream.Length];
                                stream.Read(sourceByteArrary, 0, (int)stream.Length);
                                base64Icon = Convert.ToBase64String(sourceByteArrary);
                            }
                        }
                    }
                    else
                    {
                        // Query the converted adhoc document from OnBase.
                        var reqProps = new GetPageProperties();
                        // The format of the converted page is decided by the ad hoc conversion;
                        // this code does not check that the result is PNG.
                        reqProps.GeneralProperties.ContentType = ContentType.Adhoc_Convert;

                        using (PageData pg = docProvider.GetPage(rendition, 0, reqProps))
                        {
                            using (Stream stream = pg.Stream)
                            {
                                byte[] sourceByteArrary;
                                sourceByteArrary = new byte[stream.Length];
                                stream.Read(sourceByteArrary, 0, (int)stream.Length);
                                base64Icon = Convert.ToBase64String(sourceByteArrary);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a missing icon document, is logged and the empty string
                // is returned, so icon problems never stop the caller.
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
            }

            return base64Icon;
        }
        #endregion
        /// <summary>
        /// Convert wild cards for string fields to and from XML.
        /// </summary>
        /// <param name="dataSourceName">Data source name.</param>
        /// <param name="keyType">Desirable keyword type.</param>
        /// <param name="keywordValue">Keyword value.</param>
        /// <param name="keyOp">Keyword operator.</param>
        /// <returns>Updated keyword value.</returns>
        private static string ConvertWildCardKeyword(string dataSourceName, KeywordType keyType, string keywordValue, KeywordOperator keyOp)
        {
            var newKeywordValue = keywordValue;

            // automatically strip '*' if they are not allowed by system settings to present in their queries
            if (newKeywordValue.Contains("*") && keyOp != KeywordOperator.Auto) // auto expects the wildcard character in the OnBase Keyword !
            {
                // System settings are read only when the value contains '*' and the operator is
                // not Auto; otherwise the value is returned unchanged.
                var systemProperties = SystemProperties.GetSystemProperties(dataSourceName);

                bool preventTrailingWildCards = systemProperties.PreventTrailingWildcardsInKeywordQueries;
                bool preventLeadingWildCards = systemProperties.PreventLeadingWildcardsInKeywordQueries;
                bool preventedLeading = false;
                bool preventedTrailing = false;

                // At most one leading and one trailing '*' are stripped, as the settings require.
                // For example, "*main*" with only leading wildcards prevented gives "main*".
                if (newKeywordValue.StartsWith("*") & preventLeadingWildCards)
                {
                    newKeywordValue = newKeywordValue.Remove(0, 1); // slide off the leading '*'
                    preventedLeading = true;
                }

                if (newKeywordValue.EndsWith("*") & preventTrailingWildCards)
                {
                    newKeywordValue = newKeywordValue.Remove(newKeywordValue.Length - 1, 1); // slide off the trailing '*'
                    preventedTrailing = true;
                }

                // When both ends were stripped, any '*' left inside is removed too and a message
                // names the keyword type; "*ma*in*" becomes "main".
                if (preventedLeading & preventedTrailing)
                {
                    ErrorViewerWriter.WriteMessage("Wildcards ignored for '{0}' due to system settings.", keyType.Name);
                    newKeywordValue = newKeywordValue.Replace("*", ""); // can't have *beginning of keyword where wild cards are not allowed, nor end, nor wild cards inside word.
                }
            }

            return newKeywordValue;
        }
    }
}
