/*
 * Creates a folder path in a ShareBase library from workflow task settings and, when configured,
 * registers that folder for document import monitoring. ExecuteAsync resolves the library, builds
 * and validates the path through CreateFullShareBasePath, creates the folder, and removes any
 * earlier monitor configuration for the same folder id. When MonitorNewDocuments is set, the
 * folder is tagged with a library-level "Monitored" tag type, which is created if the library has
 * none. Only after tagging succeeds are the monitoring options built and passed to the module;
 * these cover document type, scan queue, import flags and keyword values. Path, name and keyword
 * values can come from fixed settings or from workflow property bags, and the class keeps no state
 * between runs beyond its injected services and configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Meldanix.ShareBaseClient;
using Meldanix.ShareBaseClient.ShareBaseClasses;
using Meldanix.ShareBaseSdk;
using Meldanix.ShareBaseSdk.Models;
using Meldanix.ShareBaseSdk.Exceptions;
using Meldanix.Workflow;
using Meldanix.Workflow.Internal;
using Meldanix.Keywords;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Guard = Meldanix.Common.Guard;
using InvalidConfigurationException = Meldanix.Core.InvalidConfigurationException;

namespace Meldanix.ShareBaseClient.Workflow
{
    public class CreateShareBaseFolderTask
    {
        /// <summary>
        /// Value for tag type being monitored
        /// </summary>
        private const string MonitoredTagTypeName = "Monitored";
        /// <summary>
        /// Injected collaborators, assigned once in the constructor and never reassigned; the
        /// constructor does not null-check any of them.
        /// </summary>
        private IShareBaseClient _sbClient;
        private IShareBaseModule _sbModule;
        private IShareBaseProfile _sbProfile;
        private IShareBaseKeyword _sbKeyword;
        private ITaskConfiguration _taskConfiguration;
        /// <summary>
        /// Bag type used only to fetch the property bag for keyword values; the folder path and
        /// name lookups derive their bag type from the task configuration instead.
        /// </summary>
        private PropertyBagType _propertyBagType;
        private IWorkflowTrace _wfTrace;
        private ITaskExecutionUtils _taskExecutionUtils;
        private ILegacyWorkflow _legacyWorkflow;
        private IPropertyBagService _propertyBagService;

        public CreateShareBaseFolderTask(IShareBaseClient sbClient, IShareBaseModule sbModule, IShareBaseProfile sbProfile,
            IShareBaseKeyword sbKeyword, ITaskConfiguration taskConfiguration, PropertyBagType propertyBagType, 
            IWorkflowTrace wfTrace, ITaskExecutionUtils taskExecutionUtils, ILegacyWorkflow legacyWorkflow, IPropertyBagService propertyBagService)
        {
            _sbClient = sbClient;
            _sbModule = sbModule;
            _sbProfile = sbProfile;
            _sbKeyword = sbKeyword;
            _taskConfiguration = taskConfiguration;
            _propertyBagType = propertyBagType;
            _wfTrace = wfTrace;
            _taskExecutionUtils = taskExecutionUtils;
            _legacyWorkflow = legacyWorkflow;
            _propertyBagService = propertyBagService;
        }

        /// <summary>
        /// The steps run in a fixed order: the library is checked before any folder is created, and
        /// the old monitor configuration is deleted before a new one is registered, so a rerun on
        /// the same folder replaces it rather than adding a second one. A tagging failure ends in a
        /// ShareBaseException after the folder already exists.
        /// </summary>
        public async Task ExecuteAsync(ISession session, IWorkItem item, ITaskExecutionArgs args)
        {
            long libraryId;
            // The TryGetValue result is not checked; a missing or unusable id only shows up
            // through the GetLibraryAsync call below.
            _taskConfiguration.TryGetValue("ShareBaseLibrary", out libraryId);

            IShareBaseLibrary library;
            try
            {
                library = await _sbClient.GetLibraryAsync(libraryId).ConfigureAwait(false); 
            }
            catch (Exception)
            {
                // Any exception, whatever its cause, becomes this configuration error, and the
                // original exception is not kept as the inner exception.
                throw new TaskTypeConfigurationException("Invalid ShareBase library");
            }

            // allowEmptyName is false, so a missing FolderName setting throws unless the name is
            // taken from a property.
            var sbFullPath = CreateFullShareBasePath(args, item, false);

            if (StringUtils.IsNullOrEmpty(sbFullPath))
            {
                throw new TaskTypeConfigurationException("Invalid Folder Path");
            }

            // The class rejects / : * ? < > and |, but backslash is not in it. Backslash-separated
            // segments such as Clients\Acme therefore pass and are handed whole to
            // CreateFolderPathAsync, while a forward slash anywhere, including a trailing one on
            // the configured path, fails here.
            var invalidCharRegex = new Regex($@"([\/\:\*\?\<\||\>])");
            if (invalidCharRegex.IsMatch(sbFullPath))
            {
                throw new TaskTypeConfigurationException("Folder Path has invalid characters");
            }

            var sbFolder = await _sbClient.CreateFolderPathAsync(libraryId, sbFullPath).ConfigureAwait(false);
            // Looked up by folder id, so it also matches a folder that existed before this call; a
            // null result means no monitor is configured for it.
            var existingMonitorFolder = _sbModule.GetMonitoredFolderByFolderID(sbFolder.FolderId);
            if (existingMonitorFolder != null)
            {
                _wfTrace.Write("A monitored folder with the same path already exists. Deleting existing Monitor configuration.");
                // This deletion runs whether or not monitoring is enabled below, so with
                // MonitorNewDocuments off, a previously monitored folder ends up with no monitor.
                _sbModule.DeleteMonitoredShareBaseFolder(existingMonitorFolder.MonitorID);
            }

            if (ShouldMonitorFolder())
            {
                // Tagging must succeed before any options are built or registered, so a failed tag
                // leaves no module configuration for the folder, since the earlier one was already
                // deleted above.
                if (await SetupTheMonitoring(library, sbFolder).ConfigureAwait(false))
                {
                    // Can still throw when neither document type nor scan queue is configured,
                    // after the folder has been created and tagged.
                    var folderOptions = ConfigureFolderOptions(session, sbFolder.FolderId, args, item);

                    // set up the folder to be monitored from a module point of view
                    _sbModule.ConfigMonitoredShareBaseFolder(folderOptions);
                }
                else
                {
                    throw new ShareBaseException(string.Format("Could not monitor folder {0}", sbFolder.FolderName));
                }
            }
            else
            {
                _wfTrace.Write("Folder {0} not configured within OnBase to be monitored.", sbFolder.FolderName);
            }
        }

        /// <summary>
        /// Reads the MonitorNewDocuments flag; the TryGetValue result is ignored, so whatever value
        /// it writes out is returned as is.
        /// </summary>
        private bool ShouldMonitorFolder()
        {
            var monitorFolder = false;
            _taskConfiguration.TryGetValue("MonitorNewDocuments", out monitorFolder);
            return monitorFolder;
        }

        private async Task<bool> SetupTheMonitoring(IShareBaseLibrary library, IShareBaseFolder sbFolder)
        {
            // monitoring uses the legacy mechanism based on the "Monitored" tag, so
            // the global Monitored tag is added to the folder
            _wfTrace.Write("Monitoring the newly created folder, with ShareBase folder id '{0}', using a global {1} tag.", sbFolder.FolderId, MonitoredTagTypeName);

            return await MonitorFolderUsingTags(library, sbFolder).ConfigureAwait(false);
        }


        private async Task<bool> MonitorFolderUsingTags(IShareBaseLibrary library, IShareBaseFolder sbFolder)
        {
            var successful = true;
            // Null means the tag type could be neither found nor created.
            var monitorTagType = await GetShareBaseMonitoredTagTypeId(library.LibraryId).ConfigureAwait(false);

            if (monitorTagType != null)
            {
                // associate the Monitored to the folder
                if (!await AssociateMonitoredTagTypeToFolder(sbFolder.FolderId, monitorTagType).ConfigureAwait(false))
                {
                    _wfTrace.Write("Could not tag folder {0} for legacy monitoring.", sbFolder.FolderName);
                    successful = false;
                }
            }
            else
            {
                _wfTrace.Write("Could not get legacy {1} tag for library {0}.", library.LibraryId, MonitoredTagTypeName);
                successful = false;
            }

            return successful;
        }


        /// <summary>
        /// Get the id of the Monitored tag that is currently defined for a library.
        ///
        /// If there exists a tag type named Monitored then its id will be  
        /// returned. Otherwise, the method will create a tag type with that 
        /// name and return the id of that new type.
        /// 
        /// This method assumes that the Monitored tag type is stored as a library tag.
        /// </summary>
        /// <param name="forLibraryId">The id of the library for which to retrieve the global Monitored tag type</param>
        private async Task<long?> GetShareBaseMonitoredTagTypeId(long forLibraryId)
        {
            var existingMonitoringType = await _sbClient.GetLibraryTagTypesByTagTypeNameAsync(forLibraryId, MonitoredTagTypeName).ConfigureAwait(false);
            
            // SingleOrDefault throws InvalidOperationException if the library returns more than
            // one tag type with this name, so duplicates stop the run; zero results fall through
            // to creation.
            var monitoredType = existingMonitoringType.SingleOrDefault();

            if (monitoredType == null)
            {
                // the type does not exist for the library
                monitoredType = await CreateShareBaseMonitoredTagType(forLibraryId).ConfigureAwait(false);
            }
             
            // Null only when creation returned no tag type.
            return monitoredType?.TagTypeId;
        }


        /// <summary>
        /// Create a Tag Type in the provided Library named Monitored, with the
        /// TagTypeConstraints DefaultValue also set to Monitored, and return the new tag type.
        /// </summary>
        /// <param name="forLibraryId">The id of the library for which we need to create the type</param>
        private async Task<ShareBaseTagType> CreateShareBaseMonitoredTagType(long forLibraryId)
        {
            // Both the name and the default-value constraint are MonitoredTagTypeName, matching
            // the constraint used later when the tag is associated with the folder.
            var monitoredTagTypeInput = new ShareBaseTagTypeInput
            {
                TagTypeName = MonitoredTagTypeName,
                Inherits = true,
                Constraints = new TagTypeConstraints
                {
                    DefaultValue = MonitoredTagTypeName
                }
            };

            return await _sbClient.CreateLibraryTagTypeAsync(forLibraryId, monitoredTagTypeInput).ConfigureAwait(false); 
        }

        /// <summary>
        /// Associate the "Monitored" tag type to the folder passed in.
        /// </summary>
        /// <param name="folderId">the id of the folder to be monitored</param>
        /// <param name="monitoredTagTypeId">the tag type id for the Monitored</param>
        private async Task<bool> AssociateMonitoredTagTypeToFolder(long folderId, long? monitoredTagTypeId)
        {
            // The caller only passes a non-null id, but the guard keeps the .Value access below
            // from throwing InvalidOperationException.
            Guard.VerifyArgumentNotNull(monitoredTagTypeId, nameof(monitoredTagTypeId));

            var monitorTagAssociation = new TagTypeAssociation[]{new TagTypeAssociation{
                TagTypeId = monitoredTagTypeId.Value,
                Constraints = new TagTypeConstraints {
                    DefaultValue = MonitoredTagTypeName
                }}};

            try
            {
                // The association is sent as a single-element array holding only the Monitored tag
                // type.
                await _sbClient.AssociateTagTypesToFolderAsync(folderId, monitorTagAssociation).ConfigureAwait(false);
                return true;
            }
            catch
            {
                // Every exception is swallowed and written to the trace, and the false result
                // becomes a ShareBaseException in ExecuteAsync.
                _wfTrace.Write($"Monitored Tag Type Association to folder with Id {folderId} failed.");
                return false;
            }
        }
       
        /// <summary>
        /// Builds the module's monitoring options from the task configuration: target ids, import
        /// flags, the profile of this task and, when a document type is set, the keyword values.
        /// </summary>
        private ShareBaseFolderMonitoringOptions ConfigureFolderOptions(ISession session, long folderID, ITaskExecutionArgs args, IWorkItem content)
        {
            var options = new ShareBaseFolderMonitoringOptions();

            long docTypeID = 0;
            long scanQueueID = 0;

            ItemID docTypeItem = ItemID.None;
            ItemID scanQueueItem = ItemID.None;

            _taskConfiguration.TryGetValue("DocumentTypeID", out docTypeItem);
            _taskConfiguration.TryGetValue("ScanQueueID", out scanQueueItem);

            // A missing item or ItemID.None leaves the id at 0, the "not configured" value tested
            // below.
            if (!(docTypeItem is null) && !ItemID.None.Equals(docTypeItem))
            {
                docTypeID = docTypeItem.DatabaseID;
            }

            if (!(scanQueueItem is null) && !ItemID.None.Equals(scanQueueItem))
            {
                scanQueueID = scanQueueItem.DatabaseID;
            }

            // At least one id must be positive. For example, document type 12 with no scan queue
            // passes, and ScanQueue is sent as 0.
            if(docTypeID <= 0 && scanQueueID <= 0)
            {
                throw new TaskTypeConfigurationException("Create ShareBase Folder: Neither Document Type nor Scan Queue configured");
            }

            // set up the options for the monitored ShareBase folder
            options.IndexingInformation = new ShareBaseIndexingInformation();
            options.IndexingInformation.DocumentType = docTypeID;
            options.IndexingInformation.ScanQueue = scanQueueID;

            bool deleteAfterImport = false;
            _taskConfiguration.TryGetValue("DeleteFromSBAfterImport", out deleteAfterImport);
            bool addToWorkflow = false;
            _taskConfiguration.TryGetValue("AddToWorkflow", out addToWorkflow);
            bool createRevision = false;
            _taskConfiguration.TryGetValue("CreateRevision", out createRevision);

            options.DeleteAfterImport = deleteAfterImport;
            options.IndexingInformation.AddToWorkflow = addToWorkflow;
            options.IndexingInformation.CreateRevision = createRevision;

            options.FolderID = folderID;
            // The profile comes from the injected profile, not from the task configuration.
            options.ProfileID = _sbProfile.ID;

            // Keywords
            if (docTypeID > 0)
            {
                // Keywords are collected only when a document type is set, so a scan-queue-only
                // setup gets no keyword list; this bag uses the constructor's bag type.
                options.IndexingInformation.Keywords = GetKeywordsFromConfig(session, content, _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, _propertyBagType, content, args));
            }

            return options;
        }

        /// <summary>
        /// Turns each configured keyword setting into an import keyword, using its value source: a
        /// keyword already on the work item, a constant, or a workflow property.
        /// </summary>
        private ShareBaseImportKeywordList GetKeywordsFromConfig(ISession session, IWorkItem content, IPropertyBag wfPropBag)
        {
            var keywordList = new ShareBaseImportKeywordList();
            var keywordValueSettings = KeywordRecordActionsRulesConfigurationHelper.GetModificationKeywordValueSettings(_taskConfiguration);

            // Count() enumerates the settings once, and the foreach below enumerates them again.
            if (keywordValueSettings.Count() > 0)
            {
                foreach (KeywordValueSetting keywordValueSetting in keywordValueSettings)
                {
                    var kt = _sbKeyword.KeywordTypeFromID(keywordValueSetting.KeyTypeID);

                    ShareBaseImportKeyword keyword = null;

                    switch (keywordValueSetting.ValueSource)
                    {
                        case KeyValueSource.KeepValue:
                            // The mapped id names the work item keyword type whose value is copied
                            // into keyword type kt.
                            var existingSourceKt = _sbKeyword.KeywordTypeFromID(keywordValueSetting.MappedKeyTypeID);
                            if (existingSourceKt == null)
                            {
                                throw new InvalidConfigurationException($"Cannot find source keyword type #{keywordValueSetting.MappedKeyTypeID} for keyword type {kt.Name}(#{kt.ID})");
                            }
                            // Only the first keyword of that type is used, and none means no
                            // keyword is added; the cast requires a work item that carries
                            // keywords and throws InvalidCastException otherwise.
                            var existingSourceKeyword = ((IWorkItemWithKeywords)content).GetKeywordsOfType(existingSourceKt).FirstOrDefault();
                            if (existingSourceKeyword != null)
                            {
                                keyword = new ShareBaseImportKeyword();
                                keyword.KeywordNum = kt.ID;
                                keyword.Value = existingSourceKeyword.NormalizedValue;
                            }
                            break;
                        case KeyValueSource.ConstantValue:
                            // An empty or null constant is a configuration error rather than being
                            // skipped.
                            if (string.IsNullOrEmpty(keywordValueSetting.ConstantValue))
                            {
                                throw new InvalidConfigurationException($"Constant value is not configured for keyword type {kt.Name}(#{kt.ID})");
                            }
                            keyword = new ShareBaseImportKeyword();
                            keyword.KeywordNum = kt.ID;
                            keyword.Value = keywordValueSetting.ConstantValue;
                            break;
                        case KeyValueSource.WorkflowProperty:
                            object wfValue;
                            // A missing property throws, but a property that exists with a null
                            // value goes on to the conversion.
                            if (!wfPropBag.TryGetValue(keywordValueSetting.PropertyName, out wfValue))
                            {
                                throw new InvalidConfigurationException($"Failed to obtain value from workflow property bag for property {keywordValueSetting.PropertyName}");
                            }
                            // Arrays are reduced to their first element, so {"A","B"} gives "A";
                            // an empty array is passed on unchanged.
                            if (wfValue != null && wfValue.GetType().IsArray)
                            {
                                var enumerator = (System.Array)wfValue;
                                if (enumerator.Length > 0)
                                {
                                    wfValue = enumerator.GetValue(0);
                                }
                            }

                            // The value is converted against keyword type kt, and the keyword's
                            // normalized string is what gets imported.
                            var kw = _legacyWorkflow.WFUtility_CreateKeywordFromWFPropertyObjectValue(session, _wfTrace, kt, wfValue);
                            keyword = new ShareBaseImportKeyword();
                            keyword.KeywordNum = kt.ID;
                            keyword.Value = kw.GetNormalizedString();
                            break;
                        default:
                            throw new InvalidConfigurationException($"Invalid keyword value source for keyword type {kt.Name}(#{kt.ID})");
                    }
                    // A keyword whose value ends up null or empty is dropped without a trace
                    // entry, so an empty source keyword or property adds no record.
                    if (keyword != null && StringUtils.IsNotNullOrEmpty(keyword.Value))
                    {
                        keywordList.Add(keyword);
                    }
                }

            }
            else
            {
                _wfTrace.Write("Keyword values are not set. Therefore, no keyword record is added!");
            }
            return keywordList;
        }

        /// <summary>
        /// Joins path and name with a backslash only when both are non-empty and the path has no
        /// trailing separator. "Clients" and "Acme" give "Clients\Acme", "Clients\" and "Acme" give
        /// "Clients\Acme", an empty path and "Acme" give "Acme", and "Clients" with an empty name
        /// gives "Clients".
        /// </summary>
        public string CreateFullShareBasePath(ITaskExecutionArgs args, IWorkItem content, bool allowEmptyName)
        {
            var folderName = string.Empty;

            var path = GetShareBaseFolderPathFromConfig(args, content);
            var name = GetShareBaseFolderNameFromConfig(args, content, allowEmptyName);

            // if path is set, and doesn't end in slash, prepend a slash
            if (StringUtils.IsNullOrEmpty(path) || StringUtils.IsNullOrEmpty(name) || path.EndsWith(@"\") || path.EndsWith(@"/"))
            {
                folderName = $"{path}{name}";
            }
            else
            {
                folderName = $"{path}\\{name}";
            }

            return folderName;
        }

        /// <summary>
        /// Returns the folder path from our task configuration.
        /// 
        /// This will get the value from either a direct configuration value or a property from the OnBase workflow property bag.
        /// </summary>
        private string GetShareBaseFolderPathFromConfig(ITaskExecutionArgs args, IWorkItem content)
        {
            // The path is optional: a missing property or ShareBasePath setting is only traced as
            // an error, and whatever the lookup left in path is returned, so the name alone can
            // become the full path. Only a missing PathPropertyName in property mode throws.
            var path = string.Empty;

            var useProp = false;
            _taskConfiguration.TryGetValue("GetPathFromProperty", out useProp);

            if (useProp)
            {
                var propName = string.Empty;
                if (!_taskConfiguration.TryGetValue("PathPropertyName", out propName))
                {
                    throw new TaskTypeConfigurationException("ShareBase Action: Property not configured");
                }

                // The bag type comes from the task configuration, not from the constructor's bag
                // type used for keywords.
                var propertyBagType = WorkflowCommonUtils.GetWFPropertyBagType(_taskConfiguration);
                var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, content, args);

                if (!_propertyBagService.TryGetProperty(propertyBag, _wfTrace, propName, out path))
                {
                    _wfTrace.WriteAlways(WorkflowTraceLevel.Error, "ShareBase Action: No Property '{0}' found", propName);
                }
            }
            else if(!_taskConfiguration.TryGetValue("ShareBasePath", out path))
            {
                _wfTrace.WriteAlways(WorkflowTraceLevel.Error, "ShareBase Action: No folder path found.");
            }
            return path;

        }

        /// <summary>
        /// Returns the folder name from our task configuration.
        /// 
        /// This will get the value from either a direct configuration value or a property from the OnBase workflow property bag.
        /// </summary>
        private string GetShareBaseFolderNameFromConfig(ITaskExecutionArgs args, IWorkItem content, bool allowEmpty)
        {
            // Unlike the path, a missing FolderName setting throws unless allowEmpty is true. In
            // property mode a missing property is traced with Write rather than WriteAlways, and
            // the lookup's output is returned.
            var folderName = string.Empty;

            var useProp = false;
            _taskConfiguration.TryGetValue("GetFolderNameFromProperty", out useProp);

            if (useProp)
            {
                var propName = string.Empty;
                if (!_taskConfiguration.TryGetValue("FolderNamePropertyName", out propName))
                {
                    throw new TaskTypeConfigurationException("ShareBase Action: Property not configured");
                }

                var propertyBagType = WorkflowCommonUtils.GetWFPropertyBagType(_taskConfiguration);
                var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(args.Session, propertyBagType, content, args);

                if (!_propertyBagService.TryGetProperty(propertyBag, _wfTrace, propName, out folderName))
                {
                    _wfTrace.Write(WorkflowTraceLevel.Error, "ShareBase Action: No Property '{0}' found", propName);
                }
            }
            else if (!_taskConfiguration.TryGetValue("FolderName", out folderName) && !allowEmpty)
            {
                throw new TaskTypeConfigurationException("ShareBase Action: folder path was not configured");
            }
            return folderName;
        }
    }
}
