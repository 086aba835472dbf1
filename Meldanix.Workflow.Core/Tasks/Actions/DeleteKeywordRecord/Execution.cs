/*
 * Removes the keyword records of one configured record type from a work item and stores the item
 * if any were removed. Execute returns early when the item's keywords are read-only, then resolves
 * the record type from SearchKeyRecordID. Under SearchCriteria.Any it collects every record of
 * that type; otherwise it collects only those that DoesThisKeywordRecordMeetCondition accepts
 * against a property bag and the configured keyword value settings. Collected records are removed
 * one at a time. The status starts at Error and becomes Success only after a store that follows at
 * least one removal. The method always returns None.
 */
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Tasks.Actions.DeleteKeywordRecord;

namespace Meldanix.Workflow.Core.Tasks.Actions.DeleteKeywordRecord
{
    /// <summary>
    /// Task execution for this action, bound to its TaskConfiguration and to work items that expose
    /// keywords.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration config, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(config, "config");
            Guard.VerifyArgumentNotNull(args, "args");

            ExecutionResult executionResult = ExecutionResult.None;
            // Error covers the read-only exit, the case where nothing matches, and the case where
            // every removal fails.
            args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Error;
            if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                return executionResult;
            }

            IKeywordRecordType keyRecType = null;
            // An ID of zero or less is not looked up, so it fails the null check below, as an
            // unknown ID does.
            if (config.SearchKeyRecordID > 0)
                keyRecType = Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName)
                    .Find(config.SearchKeyRecordID);

            if (keyRecType == null)
            {
                throw new TaskTypeConfigurationException("Keyword record type has not been configured");
            }

            // Matches are collected first and removed afterwards, so item.KeywordRecords is not
            // changed while it is being enumerated.
            var krToDelete = new List<IKeywordRecord>();

            foreach (IKeywordRecord kr in item.KeywordRecords)
                if (kr.KeywordRecordType.ID == keyRecType.ID)
                {
                    bool deleteKR = false;

                    if (config.SearchCriteria == SearchCriteria.Any)
                        deleteKR = true;
                    else
                    {
                        // Outside Any, the property bag is fetched again for each record of the
                        // type before its condition is tested.
                        var pb = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);
                        deleteKR = _taskExecutionUtils.KeywordRecords.DoesThisKeywordRecordMeetCondition(session, args.WorkflowTrace, item, kr, pb, config.SearchCriteria, config.KeywordValueSettings);
                    }

                    if (deleteKR)
                        krToDelete.Add(kr);
                }

            // With no matches the status stays Error, and only a warning is traced.
            if (krToDelete.Count > 0)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, $"Attempting to delete {krToDelete.Count} keyword records of type '{keyRecType.NameLocalized}'");

                bool storeRequired = false;

                // The lambda captures storeRequired, so one successful removal is enough to
                // trigger the store.
                krToDelete.Action(kr =>
                {
                    if (_taskExecutionUtils.KeywordRecords.TryRemoveKeywordRecordFromWorkItem(args.WorkflowTrace, item, kr))
                    {
                        if (!storeRequired)
                            storeRequired = true;
                    }
                });

                if (storeRequired)
                {
                    // A single store runs after all removals, rather than one per record.
                    WorkflowServerUtils.StoreDocument(session, item, StorageType.Single, Meldanix.Core.StorageOptions.NoSegments | Meldanix.Core.StorageOptions.DontChangeCheckedOutStatus, true);

                    args.LastExecutionStatus = Workflow.Tasks.LastExecutionStatus.Success;
                }
            }
            else
                args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, $"No keyword record of type '{keyRecType.NameLocalized}' has been deleted");

            return executionResult;
        }
    }
}
