/*
 * Rule that reports whether a work item carries a non-blank keyword record of one configured
 * record type, optionally one that also meets a configured condition. The record type is resolved
 * through the provider first, and a missing or unknown type is a configuration error. Each
 * matching record is then tested, either just for existence or through the task utilities against
 * a property bag and the configured keyword value settings. Testing stops at the first success.
 * The absence of such records and the final answer are both written to the workflow trace.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.Keywords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.KeywordRecordExists;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Rules.KeywordRecordExists {   
    // Inside the namespace, so that these interfaces win over the same names in namespace Meldanix.
    using Meldanix.Providers;

    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords> {
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IKeywordRecordTypeProvider _keywordRecordTypeProvider;

        public Execution(ITaskExecutionUtils taskExecutionUtils, IKeywordRecordTypeProvider keywordRecordTypeProvider)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(keywordRecordTypeProvider, nameof(keywordRecordTypeProvider));

            _taskExecutionUtils = taskExecutionUtils;
            _keywordRecordTypeProvider = keywordRecordTypeProvider;
        }
        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration config, ITaskExecutionArgs args) {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var result = ExecutionResult.False;
            IKeywordRecordType keywordRecordType = null;
            // A non-positive ID leaves the type null, so it ends in the same configuration
            // exception as an ID the provider does not know.
            if (config.SearchKeyRecordID > 0) {
                keywordRecordType = _keywordRecordTypeProvider.GetKeywordRecordType(session.DataSourceName, config.SearchKeyRecordID);
            }

            if (keywordRecordType == null) {
                throw new TaskTypeConfigurationException("Keyword record type has not been configured");
            }

            var bFoundAtLeastOne = false;
            var bExists = false;
            foreach (IKeywordRecord keywordRecord in item.KeywordRecords) {
                // Records of other types and blank records are ignored entirely: they neither
                // count as found nor get tested.
                if (keywordRecord.KeywordRecordType.ID == keywordRecordType.ID && !keywordRecord.IsBlank) {
                    if (!bFoundAtLeastOne) {
                        bFoundAtLeastOne = true;
                    }

                    // With the Exists criterion, the first matching record settles the answer
                    // without any condition check.
                    if (config.SearchCriteria == SearchCriteria.Exists) {
                        bExists = true;
                    }
                    else {
                        // The property bag is fetched again for every matching record that is
                        // tested against the condition.
                        IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);
                        bExists = _taskExecutionUtils.KeywordRecords.DoesThisKeywordRecordMeetCondition(session, args.WorkflowTrace, item,
                                                                           keywordRecord, propertyBag, config.SearchCriteria, config.KeywordValueSettings);
                    }

                    // Stops at the first record that passes, so later records of the type are
                    // never examined.
                    if (bExists) {
                        break;
                    }
                }
            }

            // The flag only separates "no such record" from "records present but none met the
            // condition" in the trace. It does not change the result.
            if (!bFoundAtLeastOne) {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Information, $"No keyword record of type {keywordRecordType.NameLocalized}(#{keywordRecordType.ID}) found on work item #{item.ID}");
            }

            args.WorkflowTrace.Write(WorkflowTraceLevel.Information,
                    $"Check if keyword record of type {keywordRecordType.NameLocalized}(#{keywordRecordType.ID}), that meets condition, exists on work item #{item.ID}: {bExists}");

            return bExists ? ExecutionResult.True : ExecutionResult.False;
        }
    }
}
