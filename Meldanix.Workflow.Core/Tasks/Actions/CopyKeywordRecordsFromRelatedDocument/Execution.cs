/*
 * Collects keyword records of one configured type from the work items related to the current item,
 * keeps those that pass a search condition, and copies them onto the current item. Execute first
 * validates the record type and, when a specified destination is configured, the destination
 * record type. It then gathers matching records across all related items before making a single
 * copy call. The item is stored and the task marked Succeeded only when that copy call returns
 * true.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using KeywordMapping = Meldanix.Workflow.Tasks.KeywordMapping;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsFromRelatedDocument;
using Meldanix.Workflow.WorkItemQuery.Results;
using WorkflowServerUtils = Meldanix.Core.WorkflowServerUtils;

namespace Meldanix.Workflow.Core.Tasks.Actions.CopyKeywordRecordsFromRelatedDocument
{
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(
                taskExecutionUtils,
                nameof(taskExecutionUtils));

            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(
            ISession session,
            IWorkItemWithKeywords item,
            IQueue queue,
            TaskConfiguration config,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue); // queue may be null
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Set before validation, so configuration exceptions and every path without a
            // successful copy leave the status Failed.
            args.LastExecutionStatus = LastExecutionStatus.Failed;
            if (config.KeywordRecordTypeID <= 0)
            {
                throw new TaskTypeConfigurationException("Keyword record type has not been configured");
            }

            // Mappings stay empty unless the destination is UseSpecified. In that case a positive
            // destination record type ID is required and the configured mappings are passed to the
            // copy.
            IEnumerable<KeywordMapping> keywordMappings = Enumerable.Empty<KeywordMapping>();
            if (config.DestinationKeyRecordSource == DestinationKeywordRecordSource.UseSpecified)
            {
                if (config.DestinationKeyRecordID <= 0)
                {
                    throw new TaskTypeConfigurationException(
                        "Destination keyword record type has not been configured");
                }

                keywordMappings = config.KeywordMappings;
            }

            // Read-only keywords on the item skip collecting and copying altogether, with the
            // status still Failed.
            if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                // Filled across all related items before any copy, so records from several items
                // are copied in one call.
                List<IKeywordRecord> keywordRecordsToCopy = new List<IKeywordRecord>();
                using (IRelatedWorkItemResults results = _taskExecutionUtils.WorkItems.GetRelatedItems(
                           session,
                           item,
                           true,
                           args,
                           config.RelatedConfiguration))
                {
                    while (results.MoveNext())
                    {
                        IWorkItemWithKeywords workitemToCheck =
                            _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(results.Current);

                        foreach (IKeywordRecord kr in workitemToCheck.KeywordRecords)
                        {
                            // Only records of the configured type are considered; records of other
                            // types are passed over without tracing.
                            if (kr.KeywordRecordType.ID == config.KeywordRecordTypeID)
                            {
                                bool doesKeywordRecordMeetCondition = false;
                                // FindAll accepts every record of the type. Any other criteria is
                                // evaluated against the related item and record, using the
                                // property bag resolved for the current item, and that bag is
                                // fetched again for each record reaching this branch.
                                if (config.SearchCriteria == SearchCriteria.FindAll)
                                {
                                    doesKeywordRecordMeetCondition = true;
                                }
                                else
                                {
                                    IPropertyBag propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                                        session,
                                        config.PropertyBagType,
                                        item,
                                        args);
                                    doesKeywordRecordMeetCondition =
                                        _taskExecutionUtils.KeywordRecords.DoesThisKeywordRecordMeetCondition(
                                            session,
                                            args.WorkflowTrace,
                                            workitemToCheck,
                                            kr,
                                            propertyBag,
                                            config.SearchCriteria,
                                            config.KeywordValueSettings);
                                }

                                if (doesKeywordRecordMeetCondition)
                                {
                                    keywordRecordsToCopy.Add(kr);
                                }
                            }
                        }
                    }
                }

                // With two related items each holding one matching record, both are copied in a
                // single call; no match at all is traced as an error instead.
                if (keywordRecordsToCopy.Count > 0)
                {
                    // The destination record type is looked up by ID among the keyword record
                    // types of the session's data source.
                    IKeywordRecordType destinationKeywordRecordType =
                        KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName)
                                         .Find(config.DestinationKeyRecordID);
                    // A false return from the copy leaves the item unstored and the status Failed.
                    if (_taskExecutionUtils.KeywordRecords.CopyKeywordRecordsToOtherWorkItem(
                            session,
                            args.WorkflowTrace,
                            keywordRecordsToCopy,
                            item,
                            destinationKeywordRecordType,
                            keywordMappings))
                    {
                        WorkflowServerUtils.StoreDocument(
                            session,
                            item,
                            Meldanix.Core.StorageType.Workflow,
                            Meldanix.Core.StorageOptions.PropertyListData, true);

                        args.LastExecutionStatus = LastExecutionStatus.Succeeded;
                    }
                }
                else
                {
                    args.WorkflowTrace.Write(
                        WorkflowTraceLevel.Error,
                        $"No keyword record of type #{config.KeywordRecordTypeID} found on related work items "
                        + "meets condition to copy");
                }
            }

            // No suspension is produced here; the outcome is reported only through
            // LastExecutionStatus.
            return ExecutionResult.None;
        }
    }
}
