/*
 * Starts a keyword record for the current work item by resolving a keyword record type, then
 * checking the session's intermediate keyword record list for a pending record of that type. The
 * type comes either from a fixed ID in the configuration or from a property bag value holding a
 * type name or ID. If no record of the type is pending, one is added for the item and the task
 * reports Successful. If one is already pending, its keyword values are cleared and the task
 * reports Failed. An unresolved type aborts with a configuration exception; every path that
 * returns gives ExecutionResult.None.
 */
using Meldanix.Logging;
using Meldanix.Providers;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.BeginKeywordRecord;
using ConfigurationException = Meldanix.Workflow.Tasks.TaskTypeConfigurationException;

namespace Meldanix.Workflow.Core.Tasks.Actions.BeginKeywordRecord
{
    /// <summary>
    /// Executes Begin Keyword Record task.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;
        /// <summary>
        /// Types are looked up per data source, using the session's DataSourceName, either by name,
        /// by numeric ID, or directly by the configured ID.
        /// </summary>
        private readonly Meldanix.Providers.IKeywordRecordTypeProvider _keywordRecordTypeProvider;
        private readonly IIntermediateKeywordRecordListProvider _intermediateKeywordRecordListProvider;

        public Execution(
            ITaskExecutionUtils taskExecutionUtils,
            IPropertyBagService propertyBagService,
            Meldanix.Providers.IKeywordRecordTypeProvider keywordRecordTypeProvider,
            IIntermediateKeywordRecordListProvider intermediateKeywordRecordListProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Guard.VerifyArgumentNotNull(keywordRecordTypeProvider, nameof(keywordRecordTypeProvider));
            Guard.VerifyArgumentNotNull(intermediateKeywordRecordListProvider, nameof(intermediateKeywordRecordListProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _keywordRecordTypeProvider = keywordRecordTypeProvider;
            _intermediateKeywordRecordListProvider = intermediateKeywordRecordListProvider;
        }

        public override ExecutionResult Execute(
            Meldanix.ISession session,
            IWorkItemWithKeywords item,
            IQueue queue,
            TaskConfiguration configuration,
            Meldanix.Workflow.Tasks.ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, "args");

            // GetKeywordRecordTypeFromConfig logs and returns null when it cannot resolve a type,
            // so both a bad property value and an empty lookup end in the exception below.
            var keywordRecordType = GetKeywordRecordTypeFromConfig(session, item, configuration, args);
            if (keywordRecordType == null)
            {
                throw new ConfigurationException("Keyword record type has not been configured");
            }

            var intermediateKeywordsRecordList = _intermediateKeywordRecordListProvider.GetIntermediateKeywordRecordList(session);
            // Find is keyed by type ID, so at most one pending record per type is considered here.
            var intermediateKeywordsRecord = intermediateKeywordsRecordList.Find(keywordRecordType.ID);

            // A null result means nothing of this type is pending, so a new record can be started
            // for the item.
            if (intermediateKeywordsRecord == null)
            {
                // Add the keyword record to item's list.
                intermediateKeywordsRecordList.Add(item, keywordRecordType.ID);
                args.WorkflowTrace.Write(WorkflowTraceLevel.Info, $"Begin record keyword record of type #{keywordRecordType.ID}");
                args.LastExecutionStatus = LastExecutionStatus.Successful;
            }
            else
            {
                // clear the keywords within the type
                intermediateKeywordsRecord.ClearAllKeywordValues();
                // A second begin for a type already in the list does not start a new record: it
                // wipes the values gathered so far and reports Failed.
                args.WorkflowTrace.Write(WorkflowTraceLevel.Info, $"There is stale keyword record of type #{keywordRecordType.ID}, so cannot begin record keyword record");
                args.LastExecutionStatus = LastExecutionStatus.Failed;
            }
            return Meldanix.Workflow.Tasks.ExecutionResult.None;
        }

        /// <summary>
        /// Picks the source of the type from IsKwtRecordFromProp: either a property bag value read
        /// from the item, or the fixed KeywordRecordTypeID in the configuration.
        /// </summary>
        private Meldanix.Keywords.IKeywordRecordType GetKeywordRecordTypeFromConfig(Meldanix.ISession session, IWorkItem content, TaskConfiguration configuration, Meldanix.Workflow.Tasks.ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, "args");

            Meldanix.Keywords.IKeywordRecordType kwtToReturn = null;
            if (configuration.IsKwtRecordFromProp)
            {
                var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, content, args);
                if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, configuration.KwtRecordPropertyName, out string value))
                {
                    // We allow the property to contain either the KWT name or the KWT id. 
                    kwtToReturn = _keywordRecordTypeProvider.GetKeywordRecordTypes(session.DataSourceName).Find(value);
                    if (kwtToReturn == null && long.TryParse(value, out long kwtId))
                    {
                        kwtToReturn = _keywordRecordTypeProvider.GetKeywordRecordTypes(session.DataSourceName).Find(kwtId);
                    }
                }

                // This covers both a property that could not be read and a value that matches
                // neither a name nor an ID; the message goes to the error viewer and the workflow
                // trace.
                if (kwtToReturn == null)
                {
                    string message = "The value '" + value + "' of property " + configuration.KwtRecordPropertyName + " does not contain a valid keyword name/id";
                    ErrorViewerWriter.Write(0, message, Microsoft.Extensions.Logging.LogLevel.Error);
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Info, message);
                }
            }
            else
            {
                // A null return from this lookup is also handled by Execute, which raises the
                // configuration exception.
                kwtToReturn = _keywordRecordTypeProvider.GetKeywordRecordType(session.DataSourceName, configuration.KeywordRecordTypeID);
            }

            return kwtToReturn;
        }
    }
}
