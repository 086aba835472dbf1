namespace Meldanix.Workflow.Core.Tasks.Rules.CompareKeyRecordsForThisAndRelItem
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using Meldanix.Keywords;
    using Meldanix.Providers;
    using Meldanix.Workflow;
    using Meldanix.Workflow.Shared;
    using Meldanix.Workflow.Tasks;
    using Meldanix.Workflow.Tasks.Rules.CompareKeyRecordsForThisAndRelItem;

    using TaskConfiguration = Meldanix.Workflow.Tasks.Rules.CompareKeyRecordsForThisAndRelItem.TaskConfiguration;

    /// <summary>
    /// Execution class containing all of logic for doing what the task is supposed to do.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        /// <summary>
        /// Holds the task execution utilities service.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// The keyword record type provider instance to be used for lookups of keyword record types.
        /// </summary>
        private readonly IKeywordRecordTypeProvider _keywordRecordTypeProvider;

        /// <summary>
        /// The keyword type provider instance that can be used for getting types based on patterns.
        /// </summary>
        private readonly IKeywordTypeProvider _keywordTypeProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="Execution" /> class.
        /// </summary>
        /// <param name="taskExecutionUtils">Task execution utilities service.</param>
        /// <param name="keywordRecordTypeProvider">The keyword record type provider.</param>
        /// <param name="keywordTypeProvider">The keyword type provider.</param>
        /// <requires name="taskExecutionUtils" type="ITaskExecutionUtils">not null</requires>
        /// <requires name="keywordRecordTypeProvider" type="IKeywordRecordTypeProvider">not null</requires>
        /// <requires name="keywordTypeProvider" type="IKeywordTypeProvider">not null</requires>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IKeywordRecordTypeProvider keywordRecordTypeProvider, IKeywordTypeProvider keywordTypeProvider)
        {
            // Validate the args
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(keywordRecordTypeProvider, nameof(keywordRecordTypeProvider));
            Guard.VerifyArgumentNotNull(keywordTypeProvider, nameof(keywordTypeProvider));

            // Save off variables
            this._taskExecutionUtils = taskExecutionUtils;
            this._keywordRecordTypeProvider = keywordRecordTypeProvider;
            this._keywordTypeProvider = keywordTypeProvider;
        }

        /// <summary>
        /// Execute the task.
        /// </summary>
        /// <param name="session">The ISession to be used for the execution and querying of data.</param>
        /// <param name="content">The work item to execute the task on.</param>
        /// <param name="queue">The queue the work item was routed to.</param>
        /// <param name="config">Task configuration for this task.</param>
        /// <param name="args">The task execution arguments.</param>
        /// <requires name="session" type="ISession">not null</requires>
        /// <requires name="content" type="IWorkItemWithKeywords">not null</requires>
        /// <ensures>Execution completes</ensures>
        public override ExecutionResult Execute(ISession session, IWorkItemWithKeywords content, IQueue queue, TaskConfiguration config, ITaskExecutionArgs args)
        {
            // Validate input arguments
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(config, nameof(config));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            ExecutionResult executionResult = ExecutionResult.False;

            // A comparison mode outside the two handled cases leaves the result False without any
            // trace.
            switch (config.ComparisonMode)
            {
                case KeyRecordComparisonMode.CompareTo:
                    // CompareTo requires each related item's records to match the primary records
                    // in both directions.
                    executionResult = this.AreKeyRecordsOnThisIdenticalAsRelatedItem(session, content, args, config);
                    break;

                case KeyRecordComparisonMode.ExistOn:
                    // ExistOn only requires each primary record to be found somewhere among the
                    // records of all related items together.
                    executionResult = this.DoKeyRecordsOnThisExistOnRelatedItems(session, content, args, config);
                    break;
            }

            return executionResult;
        }

        /// <summary>
        /// Gets only keyword records of a given keyword record type
        /// </summary>
        /// <param name="content">The base work item</param>
        /// <param name="targetKRT">The keyword record type to look for</param>
        /// <returns>Enumerable collection of the keyword record type on the content</returns>
        /// <requires name="content">not null</requires>
        /// <requires name="targetKRT">not null</requires>
        private IEnumerable<IKeywordRecord> GetTargetKeyRecords(IWorkItemWithKeywords content, IKeywordRecordType targetKRT)
        {
            // Validate input arguments
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentNotNull(targetKRT, nameof(targetKRT));

            var krs = content.KeywordRecords;
            foreach (var kr in krs)
            {
                // Records are matched by record type id, not by reference, so types from different
                // lookups still compare equal.
                if (kr.KeywordRecordType.ID == targetKRT.ID)
                {
                    // Lazily evaluated: the item's records are scanned again each time the result
                    // is enumerated.
                    yield return kr;
                }
            }
        }

        /// <summary>
        /// Try to get the source and destination key record types and the whole key mapping tables and return them all.
        /// </summary>
        /// <param name="session">The ISession to be used for the execution and querying of data.</param>
        /// <param name="args">Holds the trace.</param>
        /// <param name="config">Holds the configuration</param>
        /// <param name="primaryKeyRecordType">The key record type that the workflow item have</param>
        /// <param name="relDocKeyRecordType">The key record type on other related work items that the base item will compare against</param>
        /// <param name="primaryKeyTypes">All the keyword types on primary.</param>
        /// <param name="relDocKeyTypes">All the keyword types on relate document.</param>
        /// <returns>true if success.</returns>
        /// <requires name="session">not null</requires>
        /// <requires name="args">not null</requires>
        /// <requires name="config">not null</requires>
        private bool TryGetKeyRecordTypeAndKeyMappings(ISession session, ITaskExecutionArgs args, TaskConfiguration config,
            out IKeywordRecordType primaryKeyRecordType, out IKeywordRecordType relDocKeyRecordType,
            out IEnumerable<IKeywordType> primaryKeyTypes, out IEnumerable<IKeywordType> relDocKeyTypes)
        {
            // Validate input arguments
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(config, nameof(config));

            // Get the primary key record type from config
            primaryKeyRecordType = null;
            // Ids of zero or less skip the lookup, so they fall through to the not-configured
            // exception below.
            if (config.SourceKeyRecordID > 0)
            {
                primaryKeyRecordType = this._keywordRecordTypeProvider.GetKeywordRecordType(session.DataSourceName, config.SourceKeyRecordID);
            }

            if (primaryKeyRecordType == null)
            {
                throw new TaskTypeConfigurationException("Source keyword record type has not been configured");
            }

            // Get the related keyword record type from config
            relDocKeyRecordType = null;
            if (config.DestinationKeyRecordID > 0)
            {
                relDocKeyRecordType = this._keywordRecordTypeProvider.GetKeywordRecordType(session.DataSourceName, config.DestinationKeyRecordID);
            }

            if (relDocKeyRecordType == null)
            {
                throw new TaskTypeConfigurationException("Destination keyword record type has not been configured");
            }

            // Get the configured key type mappings
            primaryKeyTypes = config.KeywordMappings.Select(km =>
            {
                IKeywordType keyType = this._keywordTypeProvider.GetKeywordType(session.DataSourceName, km.KeyTypeID);
                if (keyType == null)
                {
                    throw new TaskTypeConfigurationException($"Invalid key type: cannot find key type #{km.KeyTypeID}");
                }

                return keyType;
            });

            // The mapped ids are taken from the same mapping list in the same order, so the
            // primary and related key types pair up by position.
            relDocKeyTypes = config.KeywordMappings.Select(km =>
            {
                IKeywordType keyType = this._keywordTypeProvider.GetKeywordType(session.DataSourceName, km.MappedKeyTypeID);
                if (keyType == null)
                {
                    throw new TaskTypeConfigurationException($"Invalid key type: cannot find key type #{km.MappedKeyTypeID}");
                }

                return keyType;
            });

            // Check if either of the keyword type lists are null or empty
            if (primaryKeyTypes.Count() == 0 || relDocKeyTypes.Count() == 0)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Standard, "Keyword types on work item(s) are not configured");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks if all the key records passed in as left enumerable are all exist in the right array.
        /// </summary>
        /// <param name="session">The ISession to be used for the execution and querying of data.</param>
        /// <param name="args">Holds the trace.</param>
        /// <param name="leftKRs">Enumerable collections of keyword records on the left hand side</param>
        /// <param name="leftKTs">Enumerable collections of keyword types on the left hand key record</param>
        /// <param name="rightKRs">Enumerable collections of keyword records on the right hand side</param>
        /// <param name="rightKTs">Enumerable collections of keyword types on the right hand key records</param>
        /// <returns>true if all left key records are exist on the right side</returns>
        /// <requires name="session">not null</requires>
        /// <requires name="args">not null</requires>
        /// <requires name="leftKRs">not null</requires>
        /// <requires name="leftKTs">not null</requires>
        /// <requires name="rightKRs">not null</requires>
        /// <requires name="rightKTs">not null</requires>
        private bool AreAllKeyRecordsOnLeftOnRight(ISession session, ITaskExecutionArgs args, IEnumerable<IKeywordRecord> leftKRs, IEnumerable<IKeywordType> leftKTs,
            IEnumerable<IKeywordRecord> rightKRs, IEnumerable<IKeywordType> rightKTs)
        {
            // Validate input arguments
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(leftKRs, nameof(leftKRs));
            Guard.VerifyArgumentNotNull(leftKTs, nameof(leftKTs));
            Guard.VerifyArgumentNotNull(rightKRs, nameof(rightKRs));
            Guard.VerifyArgumentNotNull(rightKTs, nameof(rightKTs));

            // An empty left collection leaves this false, so an empty record list on the left
            // never counts as contained.
            bool match = false;
            foreach (var left in leftKRs)
            {
                match = false;

                foreach (var right in rightKRs)
                {
                    // Stops at the first right record that matches, so duplicates on the right do
                    // not change the result.
                    if (this._taskExecutionUtils.KeywordRecords.AreKeywordRecordsTheSame(session, left, leftKTs, right, rightKTs))
                    {
                        match = true;
                        break;
                    }
                }

                // If there was a keyword mismatch, including if all further keyword record comparisons are skipped due to a lack of configured primary/related
                // key types, then stop comparing
                if (!match)
                {
                    var leftValues = new StringBuilder();
                    var prependComma = false;

                    // Show all key following the Keyword type id
                    foreach (var keyType in leftKTs)
                    {
                        if (!prependComma)
                        {
                            prependComma = true;
                        }
                        else
                        {
                            leftValues.Append(", ");
                        }

                        // Only the first keyword of each type is shown; a record without that type
                        // appears with an empty value after the name.
                        var keyLeft = left.Keywords.GetKeywordsOfType(keyType.ID).FirstOrDefault();

                        leftValues.Append($"[(#{keyType.ID}){keyType.NameLocalized}] {keyLeft?.LocalizedStringWithSecurityMasking}");
                    }

                    args.WorkflowTrace.Write(WorkflowTraceLevel.Standard, $"Keyword record value not found on the other work item: {leftValues}");
                    break;
                }
            }

            return match;
        }

        /// <summary>
        /// KR Mode - Comparison of the keyword record on this work item to all of the related work items
        /// </summary>
        /// <param name="session">The ISession to be used for the execution and querying of data.</param>
        /// <param name="content">Holds the content of this work item.</param>
        /// <param name="args">Holds the trace.</param>
        /// <param name="config">Holds the configuration</param>
        /// <returns>the execution results</returns>
        /// <requires name="session">not null</requires>
        /// <requires name="content">not null</requires>
        /// <requires name="args">not null</requires>
        /// <requires name="config">not null</requires>
        private ExecutionResult AreKeyRecordsOnThisIdenticalAsRelatedItem(ISession session, IWorkItemWithKeywords content, ITaskExecutionArgs args, TaskConfiguration config)
        {
            // Validate input arguments
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(config, nameof(config));

            // Starts as True and only turns False on a failed comparison, so the empty related
            // item case has to be handled on its own after the loop.
            ExecutionResult executionResult = ExecutionResult.True;

            // The keyword key mappings
            bool success = this.TryGetKeyRecordTypeAndKeyMappings(session, args, config, out IKeywordRecordType primaryKeyRecordType, out IKeywordRecordType relDocKeyRecordType, out IEnumerable<IKeywordType> primaryKeyTypes, out IEnumerable<IKeywordType> relDocKeyTypes);
            if (!success)
            {
                executionResult = ExecutionResult.False;
                return executionResult;
            }

            // Check if the base work item does have the specified keyword record to compare against
            IEnumerable<IKeywordRecord> primaryKRs = this.GetTargetKeyRecords(content, primaryKeyRecordType);
            // Count enumerates the lazy record query; with no primary records the rule fails
            // before any related item is fetched.
            if (primaryKRs.Count() == 0)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Standard, "Keyword record does not exist on primary work item");
                executionResult = ExecutionResult.False;
                return executionResult;
            }

            // Get all of the related work items to compare
            bool found = false;

            // Start comparing.
            using (var relatedItems = this._taskExecutionUtils.WorkItems.GetRelatedItems(session, content, true, args, config.RelatedConfiguration))
            {
                while (relatedItems.MoveNext())
                {
                    // Marks that at least one related item was seen, because a loop that never
                    // runs would otherwise leave the result True.
                    found = true;
                    IWorkItemWithKeywords relWI = this._taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedItems.Current);

                    // A related item with none of these records makes the forward check below
                    // fail, since the primary list is known not to be empty.
                    IEnumerable<IKeywordRecord> relDocKRs = this.GetTargetKeyRecords(relWI, relDocKeyRecordType);

                    // Finally do the comparison on both sides
                    if (this.AreAllKeyRecordsOnLeftOnRight(session, args, primaryKRs, primaryKeyTypes, relDocKRs, relDocKeyTypes))
                    {
                        // reverse key record mappings
                        if (!this.AreAllKeyRecordsOnLeftOnRight(session, args, relDocKRs, relDocKeyTypes, primaryKRs, primaryKeyTypes))
                        {
                            args.WorkflowTrace.Write(WorkflowTraceLevel.Standard, "Either some keyword record on primary work item is not found on any related work item or some on related items not found on primary item");
                            executionResult = ExecutionResult.False;
                            // The first related item that does not match ends the loop, so the
                            // others are not read.
                            break;
                        }
                    }
                    else
                    {
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Standard, "Either some keyword record on primary work item is not found on any related work item or some on related items not found on primary item");
                        executionResult = ExecutionResult.False;
                        break;
                    }
                }
            }

            // Check if we're looking at anything at all
            if (!found)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Standard, "No related work item found");
                return ExecutionResult.False;
            }

            return executionResult;
        }

        /// <summary>
        /// KE Mode - Verify that all of key record on this work item exist on all of the related work items
        /// </summary>
        /// <param name="session">The ISession to be used for the execution and querying of data.</param>
        /// <param name="content">Holds the content of this work item.</param>
        /// <param name="args">Holds the trace.</param>
        /// <param name="config">Holds the configuration</param>
        /// <returns>the execution results</returns>
        /// <requires name="session">not null</requires>
        /// <requires name="content">not null</requires>
        /// <requires name="args">not null</requires>
        /// <requires name="config">not null</requires>
        private ExecutionResult DoKeyRecordsOnThisExistOnRelatedItems(ISession session, IWorkItemWithKeywords content, ITaskExecutionArgs args, TaskConfiguration config)
        {
            // Validate input arguments
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(content, nameof(content));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(config, nameof(config));

            ExecutionResult executionResult = ExecutionResult.True;

            // The keyword key mappings
            bool success = this.TryGetKeyRecordTypeAndKeyMappings(
                session,
                args,
                config,
                out IKeywordRecordType primaryKeyRecordType,
                out IKeywordRecordType relDocKeyRecordType,
                out IEnumerable<IKeywordType> primaryKeyTypes,
                out IEnumerable<IKeywordType> relDocKeyTypes);

            if (!success)
            {
                executionResult = ExecutionResult.False;
                return executionResult;
            }

            // Check if the base work item does have the specified keyword record to compare against
            IEnumerable<IKeywordRecord> primaryKRs = this.GetTargetKeyRecords(content, primaryKeyRecordType);
            // An empty primary list fails here; AreAllKeyRecordsOnLeftOnRight would also return
            // False for it, but without this trace message.
            if (primaryKRs.Count() == 0)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Standard, "Keyword record does not exist on primary work item");
                executionResult = ExecutionResult.False;
                return executionResult;
            }

            // Get all of the related work items to compare
            // This holds all of the related keyword records to be compared against the base work item
            List<IKeywordRecord> allRelDocKeyRecords = new List<IKeywordRecord>();

            using (var relatedItems = this._taskExecutionUtils.WorkItems.GetRelatedItems(session, content, true, args, config.RelatedConfiguration))
            {
                while (relatedItems.MoveNext())
                {
                    IWorkItemWithKeywords relWI = this._taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedItems.Current);
                    IEnumerable<IKeywordRecord> relDocKRs = this.GetTargetKeyRecords(relWI, relDocKeyRecordType);
                    // AddRange enumerates the lazy query now, while the current related item is
                    // still the one being read.
                    allRelDocKeyRecords.AddRange(relDocKRs);
                }
            }

            // Finally do the comparison on both sides
            if (!this.AreAllKeyRecordsOnLeftOnRight(session, args, primaryKRs, primaryKeyTypes, allRelDocKeyRecords, relDocKeyTypes))
            {
                // Uh oh...no match found
                args.WorkflowTrace.Write(WorkflowTraceLevel.Standard, "A keyword record on primary work item does not exist on any related work items");
                executionResult = ExecutionResult.False;
            }

            return executionResult;
        }
    }
}
