/*
 * Ends an ongoing keyword record recording for a work item. The keyword record type is resolved
 * from the task configuration, either as a fixed ID or from a property bag value read through the
 * injected services. That type's ID locates the intermediate record in the list fetched for the
 * session. If the record holds values, it is added to the document, the document is stored
 * asynchronously and the record is dropped from the list. Results go to args.LastExecutionStatus
 * and the workflow trace, and an unresolved type throws TaskTypeConfigurationException.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.EndKeywordRecord;
using Meldanix.Keywords;
using Meldanix.Workflow.Services;
using Microsoft.Extensions.Logging;

namespace Meldanix.Workflow.Core.Tasks.Actions.EndKeywordRecord
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        /// <summary>
        /// Each helper is checked for null before being stored in the readonly fields that Execute
        /// and the type lookup rely on.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService, IIntermediateKeywordRecordListProvider intermediateKeywordRecordListProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));
            Guard.VerifyArgumentNotNull(intermediateKeywordRecordListProvider, nameof(intermediateKeywordRecordListProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
            _intermediateKeywordRecordListProvider = intermediateKeywordRecordListProvider;
        }

        /// <summary>
        /// Success is set whenever a recording of the type is found, even if it held no values and
        /// nothing was added; Failed is set only when no such recording exists.
        /// </summary>
        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItemWithKeywords content, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.DoNotVerify<IQueue>(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var keywordRecordType = GetKeywordRecordTypeFromConfig(session, content, configuration, args);
            // A null type covers both a configured ID that matched nothing and a property value
            // that matched nothing; in the property case the error has already been logged before
            // this throw.
            if(keywordRecordType == null)
            {
                throw new TaskTypeConfigurationException("Keyword record type has not been configured");
            }

            var list = _intermediateKeywordRecordListProvider.GetIntermediateKeywordRecordList(session);
            var intermediateKeywordRecord = list.Find(keywordRecordType.ID);

            if (intermediateKeywordRecord != null)
            {
                if (intermediateKeywordRecord.HasKeywordValues)
                {
                    intermediateKeywordRecord.AddKeywordRecordToDocument(session, content);
                    // The record is added to the content before the store call so that the stored
                    // document includes it.
                    Meldanix.Core.WorkflowServerUtils.StoreDocument(session, content, Meldanix.Core.StorageType.Async, Meldanix.Core.StorageOptions.CreateAsync | Meldanix.Core.StorageOptions.SetWorkStatus, false);
                    // Removal comes last, so a throw from the add or the store leaves the
                    // recording in the list.
                    list.Remove(intermediateKeywordRecord);
                }
                else
                {
                    // Recordings without values are not removed, so a later end for the same type
                    // finds them again.
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Detailed, string.Format("No any keyword value is recorded for keyword record of type #{0}, so no keyword record is added to work item #{1}", keywordRecordType.ID, content.ID));
                }

                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            else
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Detailed, string.Format("Failed to find ongoing recording for keyword record of type #{0}, so no keyword record recording can be ended", keywordRecordType.ID));
                args.LastExecutionStatus = LastExecutionStatus.Failed;
            }

            return ExecutionResult.None;
        }

        /// <summary>
        /// Returns null instead of throwing when nothing matches, leaving Execute to raise the
        /// configuration error.
        /// </summary>
        private IKeywordRecordType GetKeywordRecordTypeFromConfig(Meldanix.ISession session, IWorkItem content, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            KeywordRecordType result = null;

            if (!configuration.IsKwtRecordFromProp)
            {
                var list = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName);
                result = list.Find(configuration.KeywordRecordTypeID);
            }
            else
            {
                var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, configuration.PropertyBagType, content, args);

                // the property value can be a keyword record type ID or name
                if (_propertyBagService.TryGetProperty(propertyBag, args.WorkflowTrace, configuration.KwtRecordPropertyName, out string kwtRecordPropertyValue))
                {
                    result = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(kwtRecordPropertyValue);

                    // try the int version
                    if(result == null && long.TryParse(kwtRecordPropertyValue, out long kwtRecordTypeID))
                    {
                        result = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(kwtRecordTypeID);
                    }
                }

                // This also runs when the property could not be read, in which case the message
                // shows whatever TryGetProperty left in its out parameter.
                if (result == null)
                {
                    var errMsg = $"The value '{kwtRecordPropertyValue}' of property {configuration.KwtRecordPropertyName} does not contain a valid keyword name/id";
                    ErrorViewerWriter.Write(0, errMsg, LogLevel.Error);
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Detailed, errMsg);
                }
            }

            return result;
        }

        private readonly IPropertyBagService _propertyBagService;
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IIntermediateKeywordRecordListProvider _intermediateKeywordRecordListProvider;
    }
}
