/*
 * Modifies keyword records of one configured type on a work item and then saves the item's
 * metadata. Execute resolves the source record type from the configuration and gathers the item's
 * records of that type that pass the search criteria. It computes the modification values once
 * from the property bag and hands the matching records and values to the keyword-record utilities.
 * When that call reports a change, each distinct record on the item goes through
 * TryRemoveKeywordRecordFromWorkItem, the item is stored and the status is set to completed. Every
 * other path leaves args.LastExecutionStatus at ExecutionFailed.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Unity;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ModifyKeywordRecord;
using KeywordRecordList = Meldanix.Common.Core.Keywords.KeywordRecordList;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;
using KeywordRecordType = Meldanix.Common.Core.Keywords.KeywordRecordType;

namespace Meldanix.Workflow.Core.Tasks.Actions.ModifyKeywordRecord;

internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
{
    /// <summary>
    /// Shared helpers for keywords, property bags and keyword records; the constructor rejects null
    /// for it.
    /// </summary>
    private readonly ITaskExecutionUtils _taskExecutionUtils;

    public Execution(ITaskExecutionUtils taskExecutionUtils)
    {
        Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
        _taskExecutionUtils = taskExecutionUtils;
    }

    #region ExecutionBase

    public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration config, ITaskExecutionArgs args)
    {
        Guard.VerifyArgumentNotNull(session, nameof(session));
        Guard.VerifyArgumentNotNull(item, nameof(item));
        Guard.DoNotVerify(queue); // OK if null
        Guard.VerifyArgumentNotNull(config, nameof(config));
        Guard.VerifyArgumentNotNull(args, nameof(args));

        // retVal is never reassigned, so Execute returns ExecutionResult.None on every path that
        // returns; the outcome is reported only through args.LastExecutionStatus.
        var retVal = ExecutionResult.None;
        // Failed is set up front so that every early exit leaves it, including the read-only check
        // and an empty modification list; only the successful store at the end sets it to
        // completed.
        args.LastExecutionStatus = LastExecutionStatus.ExecutionFailed;

        // Read-only keywords end the task before any lookup, so an unconfigured source type is not
        // reported for such items.
        if (_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
        {
            return retVal;
        }

        IKeywordRecordType? sourceKtr = null;
        // An ID of zero or below counts as unconfigured, as does an ID not found for the session's
        // data source; both cases throw below.
        if (config.SearchKeyRecordID > 0)
        {
            sourceKtr = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(config.SearchKeyRecordID);
        }

        if (sourceKtr == null)
        {
            throw new TaskTypeConfigurationException("Source keyword record type has not been configured");
        }

        // With no modification settings nothing is searched or changed, and the status stays
        // failed.
        if (config.ModificationKeywordValueSettings.Count() > 0)
        {
            // Items that do not carry the source record type are skipped without a trace message.
            if (item.KeywordRecordTypes.Contains(sourceKtr))
            {
                var keywordRecordsThatMeetCondition = new List<IKeywordRecord>();
                // The property bag is fetched once and shared by the condition checks and by the
                // modification value lookup.
                var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(session, config.PropertyBagType, item, args);
                foreach (IKeywordRecord currentRecord in item.KeywordRecords)
                {
                    // Types are compared by ID here, while the containment check above uses the
                    // type object itself.
                    if (currentRecord.KeywordRecordType.ID == sourceKtr.ID)
                    {
                        bool meetsCriteria = false;
                        // SearchCriteria.All accepts every record of the type without evaluating
                        // KeywordValueSettings.
                        if (config.SearchCriteria == SearchCriteria.All)
                        {
                            meetsCriteria = true;
                        }
                        else
                        {
                            meetsCriteria = _taskExecutionUtils.KeywordRecords.DoesThisKeywordRecordMeetCondition(session, args.WorkflowTrace, item, currentRecord, propertyBag, config.SearchCriteria, config.KeywordValueSettings);
                        }
                        if (meetsCriteria)
                        {
                            keywordRecordsThatMeetCondition.Add(currentRecord);
                        }
                    }
                }

                if (keywordRecordsThatMeetCondition.Count > 0)
                {
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Warn, $"{keywordRecordsThatMeetCondition.Count} keyword records of type {sourceKtr.NameLocalized}(#{sourceKtr.ID}) meet condition for modification");
                    // The values are computed once and applied to all matching records; for
                    // example, three matching records all receive the same modification values.
                    var modifications = _taskExecutionUtils.KeywordRecords.GetKeywordModificationValues(session, item, args.WorkflowTrace, propertyBag, config.ModificationKeywordValueSettings);
                    if (_taskExecutionUtils.KeywordRecords.ModifyKeywordRecords(session, args.WorkflowTrace, keywordRecordsThatMeetCondition, modifications, config.ModificationKeywordValueSettings))
                    {
                        // Make sure that the keyword record is a distinct list
                        // Example: If a keyword record has two instances of the same keyword then when retrieving it
                        // via item.KeywordRecords we only retrieve one of those two keywords instead of both.
                        // When then removing the keyword record the IPP API removes both keywords instead of just
                        // one. So we need to do a RemoveDuplicates here. This is a limitation of IPP.
                        var distinctKeywordRecords = new KeywordRecordList(item.KeywordRecords.Cast<KeywordRecord>());
                        distinctKeywordRecords.RemoveDuplicates();
                        distinctKeywordRecords.Action<IKeywordRecord>(dkr =>
                        {
                            _taskExecutionUtils.KeywordRecords.TryRemoveKeywordRecordFromWorkItem(args.WorkflowTrace, item, dkr);
                        });
                        // The metadata is stored only after the removals above, and only on the
                        // path where ModifyKeywordRecords returned true.
                        Meldanix.Core.WorkflowServerUtils.StoreDocument(session, item as IWorkItem, Meldanix.Core.StorageType.MetaData, Meldanix.Core.StorageOptions.Default, true);
                        args.LastExecutionStatus = LastExecutionStatus.ExecutionCompleted;
                    }
                    else
                    {
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warn, $"No keyword record of type {sourceKtr.NameLocalized}(#{sourceKtr.ID}) is modified");
                    }
                }
                else
                {
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Warn, $"No keyword record of type {sourceKtr.NameLocalized}(#{sourceKtr.ID}) found to meet condition for modification");
                }
            }
        }

        return retVal;
    }
    #endregion ExecutionBase
}
