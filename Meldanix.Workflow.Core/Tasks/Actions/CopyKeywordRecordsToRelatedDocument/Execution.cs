/*
 * Copies keyword records of one configured type from the primary work item to each of its related
 * work items. Execute validates the record type IDs, picks the keyword mappings and gathers the
 * primary item's records of that type that pass the optional search criteria. It then walks the
 * related-item results, copying the gathered records into each related item and storing every item
 * the copy changed. Status is Success if at least one related item was changed and stored, and the
 * return value is None on every path that does not throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using KeywordMapping = Meldanix.Workflow.Tasks.KeywordMapping;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsToRelatedDocument;
using Meldanix.Workflow.WorkItemQuery.Results;

namespace Meldanix.Workflow.Core.Tasks.Actions.CopyKeywordRecordsToRelatedDocument
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords content, IQueue queue, TaskConfiguration config, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // This is the default outcome. It becomes Success only inside the related-item loop,
            // so having no matching records or no related items leaves Failure.
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // Only the ID's sign is validated here; the ID is never resolved to a type, so an ID
            // that no record carries yields an empty list and the warning below rather than an
            // exception.
            if (config.KeywordRecordTypeID <= 0)
            {
                throw new TaskTypeConfigurationException("Keyword record type has not been configured");
            }

            //The keyword mappings are only used if the destination key record source option
            //has been set to correspond to all key record type fields
            IEnumerable<KeywordMapping> keywordMappings = Enumerable.Empty<KeywordMapping>();
            // With any other destination source the mappings stay empty and the destination ID is
            // not validated, though it is still passed to Find further down.
            if (config.DestinationKeyRecordSource == DestinationKeywordRecordSource.UseSpecified)
            {
                if (config.DestinationKeyRecordID <= 0)
                {
                    throw new TaskTypeConfigurationException("Destination keyword record type has not been configured");
                }

                keywordMappings = config.KeywordMappings;
            }

            //Find Keyword records of the correct type in the primary work item
            var keywordRecordsToCopy = new List<IKeywordRecord>();
            // SearchCriteria.None takes every record of the configured type; otherwise each record
            // is tested against a freshly fetched property bag.
            foreach (var keywordRecord in content.KeywordRecords)
            {
                if (keywordRecord.KeywordRecordType.ID == config.KeywordRecordTypeID)
                {
                    bool conditionToCopy = false;
                    if (config.SearchCriteria == SearchCriteria.None)
                    {
                        conditionToCopy = true;
                    }
                    else
                    {
                        IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, content, args);
                        conditionToCopy = _taskExecutionUtils.KeywordRecords.DoesThisKeywordRecordMeetCondition(session, args.WorkflowTrace, content,
                            keywordRecord, propertyBag, config.SearchCriteria, config.KeywordValueSettings);
                    }

                    if (conditionToCopy == true)
                    {
                        keywordRecordsToCopy.Add(keywordRecord);
                    }
                }
            }

            if (keywordRecordsToCopy.Count > 0)
            {
                // The destination type is resolved once and reused for every related item, and it
                // comes from DestinationKeyRecordID whichever destination source is configured.
                IKeywordRecordType destinationKeywordRecord = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(config.DestinationKeyRecordID);

                // The using block disposes the related-item results when the loop ends, including
                // when a copy or store throws.
                using (IRelatedWorkItemResults relatedResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, content, false, args, config.RelatedConfiguration))
                {
                    while (relatedResults.MoveNext())
                    {
                        var otherWorkItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedResults.Current);

                        //Copy keyword record(s) to other work items
                        if (_taskExecutionUtils.KeywordRecords.CopyKeywordRecordsToOtherWorkItem(session, args.WorkflowTrace, keywordRecordsToCopy,
                            otherWorkItem, destinationKeywordRecord, keywordMappings))
                        {
                            // Each related item is stored on its own, right after its own copy
                            // succeeds. An item whose copy reports no change is left unstored and
                            // does not affect the status.
                            Meldanix.Core.WorkflowServerUtils.StoreDocument(session, otherWorkItem, StorageType.Document, StorageOptions.NoMarkup | StorageOptions.Keywords, true);
                            args.LastExecutionStatus = LastExecutionStatus.Success;
                        }
                    }
                }
            }
            else
            {
                // The trace names the configured record type ID and the primary item's ID. For
                // example, type 12 on item 345 gives "No keyword record of type #12 found on
                // primary work item #345 meets condition to copy".
                args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, String.Format("No keyword record of type #{0} found on primary work item #{1} meets condition to copy",
                    config.KeywordRecordTypeID, content.ID));
            }

            return ExecutionResult.None;
        }
    }
}
