using Meldanix.Workflow;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CompareAndCopyKeywordRecordForThisAndRel;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Keywords;

namespace Meldanix.Workflow.Core.Tasks.Actions.CompareAndCopyKeywordRecordForThisAndRel
{
    /// <summary>
    /// internal class to provide execution of CompareAndCopyKeywordRecord Task
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, "taskExecutionUtils");

            _taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>
        /// Execute the Compare and copy keyword record task
        /// </summary>
        /// <param name="session">User session that is executing workflow</param>
        /// <param name="item">IWorkItems to run through task</param>
        /// <param name="queue">Queue work item is on</param>
        /// <param name="config">TaskConfiguration for this task</param>
        /// <param name="args">Arguments for this execution instance</param>
        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration config, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(config, "config");
            Guard.VerifyArgumentNotNull(args, "args");

            // Start pessimistic: status becomes COMPLETED only when a copy was actually stored, so
            // an unknown copy mode, missing mappings or nothing to copy all leave ERROR.
            args.LastExecutionStatus = LastExecutionStatus.ERROR;
            bool hasDataBeenStored = false;

            // Any copy mode other than these two stores nothing and leaves the status at ERROR.
            if (config.CopyMode == KeyRecordCopyMode.KeyRecordsInThisItemNotFoundOnRelated)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Info, "Copying keyword records on the work item which are not found on related work items from one keyword record type to another");
                hasDataBeenStored = CopyKeyRecordsOnThisNotFoundOnRelatedItem(session, item, args, config);
            }
            else if (config.CopyMode == KeyRecordCopyMode.KeyRecordsInRelatedNotFoundOnThisItem)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Info, "Copying keyword records on related work item which are not found on primary work items from one keyword record type to another");
                hasDataBeenStored = CopyKeyRecordsOnRelNotFoundOnThisItem(session, item, args, config);
            }

            if (hasDataBeenStored)
            {
                args.LastExecutionStatus = LastExecutionStatus.COMPLETED;
            }

            // The outcome is reported through args.LastExecutionStatus; the returned value is
            // always None.
            return ExecutionResult.None;
        }

        /// <summary>
        /// Try to get the key record types for primary and rel Documents, as well as lists of comparison key types for primary and rel Documents
        /// </summary>
        /// <param name="session">Session to use.</param>
        /// <param name="args">Args for this execution.</param>
        /// <param name="config">Configuration for this task.</param>
        /// <param name="primaryKeyRecordType">KR type for primary work item.</param>
        /// <param name="relDocKeyRecordType">KR type for relation item(s).</param>
        /// <param name="primaryCompKeyTypes">Key types on primary item to use for comparison.</param>
        /// <param name="relDocCompKeyTypes">Key types on rel item to use for comparison.</param>
        private bool TryGetKeyRecordTypesAndComparisonKeyMappings(ISession session, ITaskExecutionArgs args, TaskConfiguration config,
            out IKeywordRecordType primaryKeyRecordType, out IKeywordRecordType relDocKeyRecordType,
            out IEnumerable<IKeywordType> primaryCompKeyTypes, out IEnumerable<IKeywordType> relDocCompKeyTypes)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(config, "config");

            primaryKeyRecordType = null;
            // An ID of zero or below counts as not configured and throws below, not a silent skip.
            if (config.SourceKeyRecordID > 0)
            {
                primaryKeyRecordType = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(config.SourceKeyRecordID);
            }
            if (primaryKeyRecordType == null)
            {
                throw new TaskTypeConfigurationException("Keyword record type on primary item has not been configured");
            }

            relDocKeyRecordType = null;
            if (config.DestinationKeyRecordID > 0)
            {
                relDocKeyRecordType = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(config.DestinationKeyRecordID);
            }
            if (relDocKeyRecordType == null)
            {
                throw new TaskTypeConfigurationException("Keyword record type on related items has not been configured");
            }

            // These Select projections are lazy: the key type lookup and its exception run on each
            // enumeration, including every Count() below and every comparison call, not here.
            primaryCompKeyTypes = config.KeywordMappings.Select(km =>
            {
                KeywordType primaryKeyType = KeywordType.FromID(session.DataSourceName, km.KeyTypeID);
                if (primaryKeyType == null)
                {
                    throw new TaskTypeConfigurationException($"Invalid key type: cannot find key type #{km.KeyTypeID}");
                }
                return primaryKeyType;
            });

            relDocCompKeyTypes = config.KeywordMappings.Select(km =>
            {
                KeywordType relDocKeyType = KeywordType.FromID(session.DataSourceName, km.MappedKeyTypeID);
                if (relDocKeyType == null)
                {
                    throw new TaskTypeConfigurationException($"Invalid key type: cannot find key type #{km.MappedKeyTypeID}");
                }
                return relDocKeyType;
            });

            // Missing comparison types or missing copy mappings end the task without throwing;
            // missing record types above throw instead.
            if (primaryCompKeyTypes.Count() == 0 ||
                relDocCompKeyTypes.Count() == 0 ||
                config.ModificationKeywordMappings.Count() == 0)
            {
                // Both checks are repeated so that each missing part gets its own trace line when
                // several are missing.
                if (primaryCompKeyTypes.Count() == 0 || relDocCompKeyTypes.Count() == 0)
                {
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Info, "Comparison keyword types on work item(s) are not configured");
                }

                if (config.ModificationKeywordMappings.Count() == 0)
                {
                    args.WorkflowTrace.Write(WorkflowTraceLevel.Info, "Keyword mapping for keyword copying is not configured");
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Get the key record types on the destination Documents
        /// </summary>
        /// <param name="session">Session to use.</param>
        /// <param name="args">Args for this execution.</param>
        /// <param name="config">Configuration for this task.</param>
        private IKeywordRecordType GetCopyDestinationKeyRecordType(ISession session, ITaskExecutionArgs args, TaskConfiguration config)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(config, "config");

            IKeywordRecordType destKeyRecordType = null;
            if (config.CopyModificationKeyRecordID > 0)
            {
                destKeyRecordType = KeywordRecordType.GetKeywordRecordTypes(session.DataSourceName).Find(config.CopyModificationKeyRecordID);
            }

            // Resolved only after the comparison setup succeeded, so a missing destination type
            // throws only when there is otherwise something to compare.
            if (destKeyRecordType == null)
            {
                throw new TaskTypeConfigurationException("Copy destination keyword record type has not been configured");
            }

            return destKeyRecordType;
        }
        
        /// <summary>
        /// Get a list of key records in content matching the given key record description
        /// </summary>
        /// <param name="content">The Document to pull the kevyords from.</param>
        /// <param name="targetKRT">A key record description to filter the list.</param>
        private IEnumerable<IKeywordRecord> GetTargetKeyRecords(IWorkItemWithKeywords content, IKeywordRecordType targetKRT)
        {
            Guard.VerifyArgumentNotNull(content, "content");
            Guard.VerifyArgumentNotNull(targetKRT, "targetKRT");

            // Lazy iterator: the filter runs again on every enumeration, and the item's current
            // KeywordRecords are read at that time.
            foreach (IKeywordRecord keyRec in content.KeywordRecords)
            {
                // Records are matched by record type ID, not by reference.
                if (keyRec.KeywordRecordType.ID == targetKRT.ID)
                {
                    yield return keyRec;
                }
            }
        }

        /// <summary>
        /// Determines if a key record with the provided keywords is in the provided list of key records without redundant keywords
        /// </summary>
        /// <param name="session">Session to use.</param>
        /// <param name="keyRecord">The key record.</param>
        /// <param name="krKeyTypes">Key types to use from the key record.</param>
        /// <param name="keyRecordList">The key record list.</param>
        /// <param name="krListKeyTypes">Key types to use from the key record list.</param>
        /// <returns>If a key record with the provided keywords is in the provided list</returns>
        private bool IsKeywordRecordFoundInTheListOfKeywordRecords(
            ISession session,
            IKeywordRecord keyRecord, IEnumerable<IKeywordType> krKeyTypes,
            IEnumerable<IKeywordRecord> keyRecordList, IEnumerable<IKeywordType> krListKeyTypes)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(keyRecord, "keyRecord");
            Guard.VerifyArgumentNotNull(krKeyTypes, "krKeyTypes");
            Guard.VerifyArgumentNotNull(keyRecordList, "keyRecordList");
            Guard.VerifyArgumentNotNull(krListKeyTypes, "krListKeyTypes");

            // Returns false for an empty list, so every record counts as unmatched when the other
            // side has none.
            bool foundKeywordRecord = false;

            foreach (IKeywordRecord keyRecInList in keyRecordList)
            {
                if (_taskExecutionUtils.KeywordRecords.AreKeywordRecordsTheSame(session, keyRecord, krKeyTypes, keyRecInList, krListKeyTypes))
                {
                    foundKeywordRecord = true;
                    break;
                }
            }
            return foundKeywordRecord;
        }
        
        /// <summary>
        /// copy key record on this document from specific keyword type to other keyword type from associated work items
        /// </summary>
        /// <param name="session">Session to use.</param>
        /// <param name="args">Args for this execution.</param>
        /// <param name="config">Configuration for this task.</param>
        private bool CopyKeyRecordsOnThisNotFoundOnRelatedItem(ISession session, IWorkItemWithKeywords workItem, ITaskExecutionArgs args, TaskConfiguration config)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(config, "config");

            bool dataHasBeenStored = false;

            IKeywordRecordType primaryKeyRecordType;
            IKeywordRecordType relDocKeyRecordType;
            IEnumerable<IKeywordType> primaryCompKeyTypes;
            IEnumerable<IKeywordType> relDocCompKeyTypes;
            if (!TryGetKeyRecordTypesAndComparisonKeyMappings(session, args, config, out primaryKeyRecordType, out relDocKeyRecordType, out primaryCompKeyTypes, out relDocCompKeyTypes))
            {
                return dataHasBeenStored;
            }

            IKeywordRecordType destRecordType = GetCopyDestinationKeyRecordType(session, args, config);
            // Lazy; evaluated in the loop below, before any copy is made into workItem.
            IEnumerable<IKeywordRecord> primaryKeyRecords = GetTargetKeyRecords(workItem, primaryKeyRecordType);

            // Records from all related items are pooled, so a primary record is kept back if it
            // matches a record on any related item.
            List<IKeywordRecord> relDocKeyRecords = new List<IKeywordRecord>();
            // Disposes the search results once every related item's records are gathered.
            using (IRelatedWorkItemResults searchResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, workItem, true, args, config.RelatedConfiguration))
            {
                    while (searchResults.MoveNext())
                    {
                    IEnumerable<IKeywordRecord> relRecords = GetTargetKeyRecords(_taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(searchResults.Current), relDocKeyRecordType);
                    relDocKeyRecords.AddRange(relRecords);
                    }
            }

            List<IKeywordRecord> primaryKeyRecordsToBeModified = new List<IKeywordRecord>();
            foreach (IKeywordRecord primaryKeyRecord in primaryKeyRecords)
            {
                // Comparison is one way: primary key types on the primary record against related
                // key types on each pooled record.
                if (!IsKeywordRecordFoundInTheListOfKeywordRecords(session, primaryKeyRecord, primaryCompKeyTypes, relDocKeyRecords, relDocCompKeyTypes))
                {
                    primaryKeyRecordsToBeModified.Add(primaryKeyRecord);
                }
            }

            if (primaryKeyRecordsToBeModified.Count > 0)
            {
                // Copies go onto the primary item itself, into the destination record type, and it
                // is stored only if the copy reports a change.
                if (_taskExecutionUtils.KeywordRecords.CopyKeywordRecordsToOtherWorkItem(session, args.WorkflowTrace, primaryKeyRecordsToBeModified, workItem, destRecordType, config.ModificationKeywordMappings))
                {
                    WorkflowServerUtils.StoreDocument(session, workItem, StorageType.UserData, StorageOptions.Temporary, true);
                    dataHasBeenStored = true;
                }
            }
            else
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Info, $"No any keyword record found to copy for primary work item(#{workItem.ID})");
            }

            return dataHasBeenStored;
        }

        /// <summary>
        /// copy key record on associated work items from specific keyword type to other keyword type from this document
        /// </summary>
        /// <param name="session">Session to use.</param>
        /// <param name="args">Args for this execution.</param>
        /// <param name="config">Configuration for this task.</param>
        private bool CopyKeyRecordsOnRelNotFoundOnThisItem(ISession session, IWorkItemWithKeywords content, ITaskExecutionArgs args, TaskConfiguration config)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(content, "content");
            Guard.VerifyArgumentNotNull(args, "args");
            Guard.VerifyArgumentNotNull(config, "config");

            bool dataHasBeenStored = false;

            IKeywordRecordType primaryKeyRecordType;
            IKeywordRecordType relDocKeyRecordType;
            IEnumerable<IKeywordType> primaryCompKeyTypes;
            IEnumerable<IKeywordType> relDocCompKeyTypes;
            if (!TryGetKeyRecordTypesAndComparisonKeyMappings(session, args, config, out primaryKeyRecordType, out relDocKeyRecordType, out primaryCompKeyTypes, out relDocCompKeyTypes))
            {
                return dataHasBeenStored;
            }

            IKeywordRecordType destRecordType = GetCopyDestinationKeyRecordType(session, args, config);
            IEnumerable<IKeywordRecord> primaryKeyRecords = GetTargetKeyRecords(content, primaryKeyRecordType);

            // Each related item is compared against the primary records and, when changed, stored
            // on its own.
            using (IRelatedWorkItemResults searchResults = _taskExecutionUtils.WorkItems.GetRelatedItems(session, content, true, args, config.RelatedConfiguration))
            {
                while (searchResults.MoveNext())
                {
                    IWorkItemWithKeywords relItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(searchResults.Current);

                    IEnumerable<IKeywordRecord> relDocKeyRecords = GetTargetKeyRecords(relItem, relDocKeyRecordType);
                    // Related items with no records of the configured type are skipped without a
                    // trace line.
                    if (relDocKeyRecords.Count() != 0)
                    {
                        List<IKeywordRecord> relDocKeyRecordsToBeModified = new List<IKeywordRecord>();
                        foreach (IKeywordRecord relDocKeyRecord in relDocKeyRecords)
                        {
                            // Argument order is the reverse of the other mode: the related record
                            // is matched against the primary records.
                            if (!IsKeywordRecordFoundInTheListOfKeywordRecords(session, relDocKeyRecord, relDocCompKeyTypes, primaryKeyRecords, primaryCompKeyTypes))
                            {
                                relDocKeyRecordsToBeModified.Add(relDocKeyRecord);
                            }
                        }

                        if (relDocKeyRecordsToBeModified.Count > 0)
                        {
                            if (_taskExecutionUtils.KeywordRecords.CopyKeywordRecordsToOtherWorkItem(session, args.WorkflowTrace, relDocKeyRecordsToBeModified, relItem, destRecordType, config.ModificationKeywordMappings))
                            {
                                // Stores the related item, not the primary one; one stored item is
                                // enough for the task to be COMPLETED.
                                WorkflowServerUtils.StoreDocument(session, relItem, StorageType.UserData, StorageOptions.Temporary, true);
                                dataHasBeenStored = true;
                            }
                        }
                        else
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Info, $"No any keyword record found to copy for current related work item(#{relItem.ID})");
                        }
                    }
                }
            }

            return dataHasBeenStored;
        }
    }
}
