/*
 * Copies keyword records of one configured type within a single work item, re-creating them under
 * a second configured record type through the configured keyword mappings. Execute resolves both
 * record types from the session's data source and collects the item's records of the source type
 * that pass the optional search criteria. It hands them to the shared keyword-record utilities for
 * the copy, then stores the item when that copy reports a change. The outcome is reported through
 * args.LastExecutionStatus, while the returned result stays None.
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
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecord;

namespace Meldanix.Workflow.Core.Tasks.Actions.CopyKeywordRecord
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration config, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            ExecutionResult result = ExecutionResult.None;

            // Failure is the default outcome, and only a successful copy and store below switches
            // it to Success, so every early return or skipped branch reports Failure.
            args.LastExecutionStatus = LastExecutionStatus.Failure;

            // Read-only keywords end the task before any configuration is checked, so a
            // misconfigured task on such an item returns quietly instead of throwing.
            if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                return result;
            }

            IKeywordRecordType sourceKeywordRecordType = null;
            IKeywordRecordType destinationKeywordRecordType = null;

            // An ID of zero or less skips the lookup and leaves the type null, so the check below
            // throws; an ID that Find does not resolve throws the same way.
            if (config.SourceKeyRecordID > 0)
            {
                sourceKeywordRecordType = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(config.SourceKeyRecordID);
            }
            if (sourceKeywordRecordType == null)
            {
                throw new TaskTypeConfigurationException("Source keyword record type has not been configured");
            }

            if (config.DestinationKeyRecordID > 0)
            {
                destinationKeywordRecordType = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(config.DestinationKeyRecordID);
            }
            if (destinationKeywordRecordType == null)
            {
                throw new TaskTypeConfigurationException("Destination keyword record type has not been configured");
            }

            //Get the keyword record to copy
            if (config.KeywordMappings.Count() > 0 &&
                item.KeywordRecordTypes.Contains(sourceKeywordRecordType) && item.KeywordRecordTypes.Contains(destinationKeywordRecordType))
            {
                // Reaching here requires at least one mapping and both record types among the
                // item's record types; otherwise nothing is copied and the status stays Failure.
                var keywordRecordsToCopy = new List<IKeywordRecord>();
                foreach (var keywordRecord in item.KeywordRecords)
                {
                    // Records are matched by type ID. With SearchCriteria.None every record of the
                    // source type is taken; otherwise each one is tested on its own.
                    if (keywordRecord.KeywordRecordType.ID == sourceKeywordRecordType.ID)
                    {
                        bool conditionToCopy = false;
                        if (config.SearchCriteria == SearchCriteria.None)
                        {
                            conditionToCopy = true;
                        }
                        else
                        {
                            // The property bag is fetched again for each matching record, so each
                            // condition check sees the bag as it is at that moment.
                            IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);
                            conditionToCopy = _taskExecutionUtils.KeywordRecords.DoesThisKeywordRecordMeetCondition(session, args.WorkflowTrace,
                                item, keywordRecord, propertyBag, config.SearchCriteria, config.KeywordValueSettings);
                        }

                        if (conditionToCopy == true)
                        {
                            keywordRecordsToCopy.Add(keywordRecord);
                        }
                    }
                }

                //We copy the keyword records and then store the document
                if (keywordRecordsToCopy.Count > 0 &&
                    _taskExecutionUtils.KeywordRecords.CopyKeywordRecordsToOtherWorkItem(session, args.WorkflowTrace, keywordRecordsToCopy, item,
                    destinationKeywordRecordType, config.KeywordMappings))
                {
                    // The copy target is the same item the records came from, so this item is
                    // stored, with keyword storage options, and only after the copy reports a
                    // change.
                    Meldanix.Core.WorkflowServerUtils.StoreDocument(session, item, StorageType.Document, StorageOptions.NoMarkup | StorageOptions.Keywords, true);
                    args.LastExecutionStatus = LastExecutionStatus.Success;
                }
            }

            return result;
        }
    }
}
