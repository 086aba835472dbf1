/*
 * Fills a document's keywords from an Autofill keyword set: Execute loads the keyset named by the
 * task configuration and reads the document's values of the set's first keyword type, plus an
 * optional secondary type. It then finds the keyset data rows that match those values and expands
 * one or all of them onto the document before storing it. When a multi-instance keyword record
 * type holds both types, values are paired per record (GetAllPossibleMatches, then
 * GetMIKGMatches); otherwise document-wide values are matched (GetNonMIKGMatches). If several rows
 * match and the user should choose, Execute returns a suspended task from CreateSuspendedTask, and
 * Resume expands the rows picked. Each expansion runs through ExpandKeyset, each successful path
 * ends in StoreDocument, and args.LastExecutionStatus becomes Success only after that store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core;
using Meldanix.Core.Keysets;
using Meldanix.Core.Unity;
using Meldanix.Keywords;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.SuspendedTasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AutofillKeywordSet;


namespace Meldanix.Workflow.Core.Tasks.Actions.AutofillKeywordSet
{
    /// <summary>
    /// Task action executed against a single work item, with the outcome reported through
    /// args.LastExecutionStatus and, for the prompting case, a suspended task in the returned
    /// ExecutionResult.
    /// </summary>
    class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// Gives access to the work item conversion and keyword read-only check used by Execute and
        /// Resume.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(
            ISession sessionIn,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            // The concrete session type is required by the keyset lookups and expansion calls
            // below; any other ISession implementation throws InvalidCastException here.
            var session = (Meldanix.Core.Session)sessionIn;

            var result = ExecutionResult.None;
            // Failure is the default, so every path that returns without expanding and storing,
            // including silent ones, reports Failure.
            args.LastExecutionStatus = LastExecutionStatus.Failure;
            // Zero or negative IDs mean no Autofill set was chosen, which is treated as a
            // configuration error rather than a runtime failure.
            if (configuration.KeySetID <= 0)
            {
                throw new TaskTypeConfigurationException("No Autofill set configured");
            }

            var ketsetCol = Keyset.GetKeysets(session.DataSourceName);
            var curKeyset = ketsetCol.Find(configuration.KeySetID);
            if (curKeyset == null)
            {
                throw new TaskTypeConfigurationException("Invalido Autofill set");
            }

            // The first keyword type of the set is the primary key, so a set without any types
            // cannot be matched at all.
            if (!curKeyset.KeywordTypes.HasItems())
            {
                throw new InvalidOperationException("Autofill set has no Keyword Types");
            }

            // Execute needs the concrete Document because GetAllPossibleMatches reads its keyword
            // records directly.
            var currentDocument = _taskExecutionUtils.WorkItems.GetWorkItemAs<Document>(item);

            // Check to see if the keywords are readonly
            if (!_taskExecutionUtils.Keywords.CheckIfKeywordsAreReadOnly(item, args))
            {
                // Check if the first key type is in the document.
                var keywordType = curKeyset.KeywordTypes[0];

                // Check to see if there is a second keyword, if so we need to find all matching pairs
                IEnumerable<Keyword> keywords;
                // Stays empty unless a secondary key type is configured and belongs to this
                // keyset.
                IEnumerable<Keyword> secondaryKeywords;

                // Keep record of all possible matches for MIKG keysets later
                var keywordPairs = new List<Tuple<Keyword, Keyword>>();

                // Becomes true when some multi-instance record type on the document holds both the
                // primary and the secondary type, which switches matching to per-record pairs.
                bool bothKWsInMIKG = false;
                long numMatches = 0;

                // A SecondaryKey of 0 means no secondary key; a nonzero ID that is not among the
                // keyset's types also yields null, so that case falls through to the primary-only
                // path.
                var secondaryKeyType = configuration.SecondaryKey == 0L
                    ? null
                    : curKeyset.KeywordTypes.Find(configuration.SecondaryKey);

                if (secondaryKeyType != null)
                {
                    GetAllPossibleMatches(currentDocument, keywordType, secondaryKeyType, out keywords,
                        out secondaryKeywords, keywordPairs, out bothKWsInMIKG, out numMatches);
                }
                else
                {
                    // Without a secondary type, every value of the primary type on the document is
                    // a candidate.
                    keywords = currentDocument.GetKeywordsOfType(keywordType);
                    secondaryKeywords = Enumerable.Empty<Keyword>();
                }

                // Create a list of all Keyword Set instances possible.
                var keySetInstances = new List<KeywordSetInstance>();
                // In the paired path, documents without any complete pair still reach here with an
                // empty pair list, so they end in the trace below.
                if (bothKWsInMIKG)
                {
                    // Pass the created list of pairs to find any matching keywords within a MIKG instance for the Autofill set being applied
                    GetMIKGMatches(session, curKeyset, keywordPairs, keySetInstances);
                    if (!keySetInstances.HasItems())
                    {
                        args.WorkflowTrace.Write("The document does not have any values of " +
                                                 keywordType.ToIDNameString() + " and " +
                                                 secondaryKeyType.ToIDNameString() +
                                                 " in the same MIKG Instance. Nothing to expand.");
                        args.LastExecutionStatus = LastExecutionStatus.Failure;
                        return result;
                    }
                }
                else
                {
                    // The single-record path needs at least one primary value; the secondary check
                    // only applies when a secondary type was resolved.
                    if (keywords.HasItems())
                    {
                        if (secondaryKeyType != null && !secondaryKeywords.HasItems())
                        {
                            args.WorkflowTrace.Write("The document does not have any values of " +
                                                     secondaryKeyType.ToIDNameString() + ". Nothing to expand.");
                            args.LastExecutionStatus = LastExecutionStatus.Failure;
                            return result;
                        }

                        // configuration.SecondaryKey is passed rather than secondaryKeyType, so an
                        // ID that is not in the keyset still reaches the filter, where the empty
                        // secondary list disables it.
                        GetNonMIKGMatches(session, curKeyset, configuration.SecondaryKey, keywords,
                            secondaryKeywords, keySetInstances);
                    }
                    else
                    {
                        args.WorkflowTrace.Write("The document does not have any values of " +
                                                 keywordType.ToIDNameString() + ". Nothing to expand.");
                        args.LastExecutionStatus = LastExecutionStatus.Failure;
                        return result;
                    }
                }

                // A prompt is needed only when the user may choose (PromptUser), the set would not
                // expand every match anyway, and there is a real choice of more than one instance.
                if (configuration.PromptUser && !curKeyset.ExpandAllMatches && keySetInstances.Count > 1)
                {
                    // Only prompt user if necessary
                    if (args.IsSuspendedTaskTypeSupportedByClient(SuspendedTaskType.SelectKeyset))
                    {
                        // Execution stops here and the document is not stored; the selection comes
                        // back through Resume with this task.
                        return new ExecutionResult(CreateSuspendedTask(session, item, curKeyset, keySetInstances));
                    }

                    // Without client support nothing is expanded and the status stays Failure,
                    // because the else-if branch below is skipped.
                    args.WorkflowTrace.Write("Client does not support the prompt for selecting keyset.");
                }
                // If ExpandAllMatches is set then we need to apply each Keyset Instance to the document, else only the first
                else if (curKeyset.ExpandAllMatches || keySetInstances.Count <= 1 || configuration.SecondaryKey <= 0)
                {
                    // Only the first instance needs to be applied unless : ExpandAllMatches is true
                    if (curKeyset.ExpandAllMatches && keySetInstances.Count > 0 && configuration.SecondaryKey > 0)
                    {
                        // With ExpandAllMatches, ExpandKeyset uses SingleInstanceEdit, so each
                        // instance is applied in turn before a single store.
                        foreach (var keySetInstance in keySetInstances)
                            ExpandKeyset(session, curKeyset, configuration, currentDocument, keySetInstance.InstanceID,
                                false, args.WorkflowTrace);
                        StoreDocument(session, currentDocument);
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }

                    // Matches found without a second keyword
                    else if(keySetInstances.HasItems() && configuration.SecondaryKey <= 0)
                    {
                        // With no secondary key, the instance IDs found are not used; one
                        // expansion with instance "0" is made however many rows matched.
                        ExpandKeyset(session, curKeyset, configuration, currentDocument,
                            "0", false, args.WorkflowTrace);
                        StoreDocument(session, currentDocument);
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }

                    // otherwise just use the single match
                    else if (keySetInstances.Count == 1)
                    {
                        // Reached with a secondary key and exactly one instance; zero instances
                        // with a secondary key leave the document untouched and the status at
                        // Failure.
                        ExpandKeyset(session, curKeyset, configuration, currentDocument,
                            keySetInstances[0].InstanceID, false, args.WorkflowTrace);
                        StoreDocument(session, currentDocument);
                        args.LastExecutionStatus = LastExecutionStatus.Success;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Continues after the keyset selection prompt created by Execute; the suspended task must
        /// be a SelectKeysetSuspendedTask or the cast throws.
        /// </summary>
        public override ExecutionResult Resume(
            ISession session,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            ITaskExecutionArgs args,
            ISuspendedTask genResumedTask)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));
            Guard.VerifyArgumentNotNull(genResumedTask, nameof(genResumedTask));

            var currentDocument = _taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            var resumedSuspendedTask = (SelectKeysetSuspendedTask)genResumedTask;
            // Any result other than Continue, such as the user backing out, leaves the document
            // unchanged and reports Failure.
            if (resumedSuspendedTask.Result == SuspendedTaskResult.Continue)
            {
                // The keyset is looked up again from configuration.KeySetID; ExpandKeyset's null
                // guard throws if it no longer exists.
                var ketsetCol = Keyset.GetKeysets(session.DataSourceName);
                var curKeyset = ketsetCol.Find(configuration.KeySetID);

                for (var i = 0; i < resumedSuspendedTask.KeysetInstanceIDs.Count(); i++)
                {
                    var id = resumedSuspendedTask.KeysetInstanceIDs.ElementAt(i);
                    // Only the first selected instance may overwrite; passing i > 0 makes later
                    // ones keep values, so with three picks the second and third add to what the
                    // first wrote.
                    ExpandKeyset(session, curKeyset, configuration, currentDocument, id, i > 0,
                        args.WorkflowTrace);
                }

                StoreDocument(session, currentDocument);
                args.LastExecutionStatus = LastExecutionStatus.Success;
            }
            else
            {
                args.LastExecutionStatus = LastExecutionStatus.Failure;
            }

            return ExecutionResult.None;
        }

        /// <summary>
        /// Builds the prompt data: every candidate instance, the keyset's keyword types as display
        /// columns, and whether several rows may be picked.
        /// </summary>
        private SelectKeysetSuspendedTask CreateSuspendedTask(ISession session, IWorkItem item, IKeyset keyset, IEnumerable<KeywordSetInstance> keySetInstances)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(keyset, nameof(keyset));
            Guard.VerifyArgumentNotNull(keySetInstances, nameof(keySetInstances));

            var resultTask = new SelectKeysetSuspendedTask(item);
            var keywordValue = string.Empty;
            // Execute only calls this with more than one instance, but the empty string still
            // covers an instance with no keywords.
            if (keySetInstances.HasItems() && keySetInstances.First().Keywords.HasItems())
                keywordValue = keySetInstances.First().Keywords.First().GetLocalizedString();

            resultTask.KeysetID = keyset.ID;
            resultTask.PrimaryKeywordValue = keywordValue;
            resultTask.KeysetInstances = keySetInstances;
            resultTask.DisplayColumns = keyset.KeywordTypes;
            resultTask.AllowMultipleSelect = keyset.AllowMultipleSelect;

            return resultTask;
        }

        /// <summary>
        /// Applies one keyset data instance to the document; the options decide whether existing
        /// values survive.
        /// </summary>
        private void ExpandKeyset(ISession session, IKeyset keySet, TaskConfiguration configuration, IDocument document, string keysetDataInstance, bool forceKeepValues, IWorkflowTrace wfTrace)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(keySet, nameof(keySet));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.StringIsNotNullOrWhitespace(keysetDataInstance, nameof(keysetDataInstance));
            Guard.VerifyArgumentNotNull(wfTrace, nameof(wfTrace));

            // Sets that expand all matches edit a single instance at a time; otherwise the target
            // keywords are backed up and cleared first.
            KeysetExpansionOptions opts = keySet.ExpandAllMatches
                ? KeysetExpansionOptions.SingleInstanceEdit
                : KeysetExpansionOptions.Backup|KeysetExpansionOptions.Clear;

            // Keep values wins over overwrite when the configuration adds new secondary values or
            // the caller forces it, as Resume does for every pick after the first.
            KeysetExpansionOptions behavior = configuration.AddNewSecondaryValues||forceKeepValues ? KeysetExpansionOptions.KeepValues|opts : KeysetExpansionOptions.Overwrite|opts;
            var processedDocument = new KeysetExpansionProperties(keySet.ID, true, -1, keysetDataInstance, behavior );
            Keyset.ExpandKeysets(
                (Meldanix.Core.Session)session,
                (Document)document,
                processedDocument
            );   
            wfTrace.Write($"Expanded keyword set {keySet.NameLocalized}(#{keySet.ID}) on document with key set instance #{keysetDataInstance}");
        }

        private void StoreDocument(ISession session, IDocument document)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));

            // Called once after all expansions so several instances are written in a single store
            // of the latest revision.
            WorkflowServerUtils.StoreDocument(session, (IWorkItem)document, StorageType.Latest, StorageOptions.Backup | StorageOptions.Clear, true);
        }

        /// <summary>
        /// Returns true when any document secondary value equals a keyset value of that type, e.g.
        /// document values {A, B} against a row holding B gives true.
        /// </summary>
        private bool KeysetHasMatchingSecondaryValues(KeysetValueList keysetValues,
            IEnumerable<Keyword> secondaryKeywords, long secondaryKeyTypeID)
        {
            Guard.VerifyArgumentNotNull(keysetValues, nameof(keysetValues));
            Guard.VerifyArgumentNotNull(secondaryKeywords, nameof(secondaryKeywords));
            // A type ID of zero or less is rejected, so callers only reach this when a secondary
            // key is configured.
            Guard.VerifyArgumentGreaterThanZero(secondaryKeyTypeID, nameof(secondaryKeyTypeID));

            foreach (var secKW in secondaryKeywords)
            {
                var match = keysetValues
                    .Where(v => v.KeywordType.ID == secondaryKeyTypeID &&
                                v.CompareToKeyword(secKW) == 0)
                    .HasItems();
                if (match)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Decides between paired and document-wide matching and fills the matching outputs;
        /// keywordPairs is appended to, not cleared.
        /// </summary>
        private void GetAllPossibleMatches(Document document, IKeywordType primaryKeyType,
            IKeywordType secondaryKeyType, out IEnumerable<Keyword> primaryKeywords,
            out IEnumerable<Keyword> secondaryKeywords,
            List<Tuple<Keyword, Keyword>> keywordPairs, out bool bothKWsInMIKG, out long numMatches)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));
            Guard.VerifyArgumentNotNull(primaryKeyType, nameof(primaryKeyType));
            Guard.VerifyArgumentNotNull(secondaryKeyType, nameof(secondaryKeyType));
            Guard.VerifyArgumentNotNull(keywordPairs, nameof(keywordPairs));

            // Set true as soon as a qualifying record type is seen, even when none of its records
            // yields a complete pair.
            bothKWsInMIKG = false;
            foreach (var keywordRecord in document.KeywordRecords)
            {
                // Both types must belong to the same multi-instance record type; only then can a
                // value of each be tied to one record.
                if (keywordRecord.KeywordRecordType.IsMultiInstance() &&
                    keywordRecord.KeywordRecordType.KeywordTypes.Find(primaryKeyType.ID) != null &&
                    keywordRecord.KeywordRecordType.KeywordTypes.Find(secondaryKeyType.ID) != null)
                {
                    bothKWsInMIKG = true;
                    // Only the first keyword of each type in a record is used, and blank values
                    // drop the record from the pairs.
                    var primaryKW = keywordRecord.Keywords.Cast<Keyword>()
                        .Where(k => k.KeywordType.ID == primaryKeyType.ID)
                        .FirstOrDefault();
                    if (primaryKW != null && !primaryKW.IsBlank)
                    {
                        var secondaryKW = keywordRecord.Keywords.Cast<Keyword>()
                            .Where(k => k.KeywordType.ID == secondaryKeyType.ID)
                            .FirstOrDefault();
                        if (secondaryKW != null && !secondaryKW.IsBlank)
                        {
                            keywordPairs.Add(Tuple.Create(primaryKW, secondaryKW));
                        }
                    }
                }
            }

            // In paired mode the document-wide lists are left empty and numMatches counts pairs;
            // otherwise it counts primary values.
            if (bothKWsInMIKG)
            {
                primaryKeywords = Enumerable.Empty<Keyword>();
                secondaryKeywords = Enumerable.Empty<Keyword>();
                numMatches = keywordPairs.Count();
            }
            else
            {
                primaryKeywords = document.GetKeywordsOfType(primaryKeyType);
                secondaryKeywords = document.GetKeywordsOfType(secondaryKeyType);
                numMatches = primaryKeywords.Count();
            }
        }

        /// <summary>
        /// Appends one instance per keyset data row whose secondary value equals the pair's
        /// secondary keyword.
        /// </summary>
        private void GetMIKGMatches(Meldanix.Core.Session session, Keyset keySet, IEnumerable<Tuple<Keyword, Keyword>> keywordPairs, List<KeywordSetInstance> keySetInstances)
        {
            // Input validation
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(keySet, nameof(keySet));
            Guard.VerifyArgumentNotNull(keywordPairs, nameof(keywordPairs));
            Guard.VerifyArgumentNotNull(keySetInstances, nameof(keySetInstances));

            foreach (var keywordPair in keywordPairs)
            {
                var primaryKeyword = keywordPair.Item1;
                var secondaryKeyword = keywordPair.Item2;
                var nameKW = primaryKeyword.GetLocalizedString();
                // Rows are looked up by the primary keyword's localized text, unlike
                // GetNonMIKGMatches, which passes the keyword itself.
                var dataCol = keySet.FindData(session, nameKW);
                while (dataCol.MoveNext())
                {
                    var curKeysetValues = dataCol.Current;
                    var match = curKeysetValues.KeysetValues
                        .Where(v => v.KeywordType.ID == secondaryKeyword.KeywordType.ID &&
                                    v.CompareToKeyword(secondaryKeyword) == 0)
                        .HasItems();
                    if (match)
                    {
                        // The instance carries a keyword for every value in the row, not only the
                        // two matched types, so the prompt can show all columns.
                        var kwInstance = new KeywordSetInstance(GetKeysetRecordInstanceID(curKeysetValues));
                        foreach (var value in curKeysetValues.KeysetValues)
                        {
                            var kw = value.CreateKeyword(true);
                            kwInstance.Keywords.Add(kw);
                        }

                        // No de-duplication happens: a row reached by two pairs is added once for
                        // each.
                        keySetInstances.Add(kwInstance);
                    }
                }
            }
        }

        /// <summary>
        /// Appends one instance per keyset data row found for each primary value, optionally
        /// filtered by the secondary values.
        /// </summary>
        private void GetNonMIKGMatches(Meldanix.Core.Session session, Keyset keySet, long secondaryKeyTypeID, IEnumerable<IKeyword> primaryKeywords, IEnumerable<Keyword> secondaryKeywords, List<KeywordSetInstance> keySetInstances)
        {
            // Input validation
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(keySet, nameof(keySet));
            Guard.DoNotVerify(secondaryKeyTypeID);
            Guard.VerifyArgumentNotNull(primaryKeywords, nameof(primaryKeywords));
            Guard.VerifyArgumentNotNull(secondaryKeywords, nameof(secondaryKeywords));
            Guard.VerifyArgumentNotNull(keySetInstances, nameof(keySetInstances));

            foreach (Keyword keyword in primaryKeywords)
            {
                // The row enumerator is disposed after each primary keyword is processed.
                using (var dataCol = keySet.FindData(session, keyword))
                {
                    while (dataCol.MoveNext())
                    {
                        var curKeysetValues = dataCol.Current;
                        // The filter applies only when a secondary key ID is set and the document
                        // has secondary values; otherwise every row found is kept.
                        if (secondaryKeyTypeID > 0 && secondaryKeywords.HasItems() && !KeysetHasMatchingSecondaryValues(curKeysetValues.KeysetValues, secondaryKeywords, secondaryKeyTypeID))
                        {
                            continue;
                        }
                        var kwInstance = new KeywordSetInstance(GetKeysetRecordInstanceID(curKeysetValues));
                        foreach (var value in curKeysetValues.KeysetValues)
                        {
                            var kw = value.CreateKeyword(true);
                            kwInstance.Keywords.Add(kw);
                        }

                        keySetInstances.Add(kwInstance);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the row's own ID when positive; otherwise KeysetUtility derives the instance ID
        /// from the row.
        /// </summary>
        private string GetKeysetRecordInstanceID(KeysetData keySetData)
        {
            Guard.VerifyArgumentNotNull(keySetData, nameof(keySetData));
            return keySetData.ID > 0
                ? keySetData.ID.ToString()
                : KeysetUtility.GetKeysetRecordInstanceID(keySetData);
        }

    }
}
