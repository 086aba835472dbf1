/*
 * Creates or updates autofill keyword set records from the keywords on a workflow item, or on its
 * related items when a related configuration is set. Execute resolves the configured Keyset and
 * passes each item to InternalExecute. InternalExecute groups the item's keywords into candidate
 * sets in one of two ways: by index when the primary keyword type is stored on a sheet, or one set
 * per matching keyword record otherwise. InsertAutofillKeySetRecord looks up existing data rows by
 * the single primary keyword and compares each row with CompareKeysetDataAndKeywordList and
 * CompareKeywordLists. It then updates a row that the keywords extend, leaves rows that already
 * cover them, or inserts a new row. Any successful store sets the task's last execution status to
 * Yes.
 */
using System;
using Meldanix.Common.Core.Keywords;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Keywords;
using Meldanix.Expressions;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CreateAutoFillRecord;
using Meldanix.Workflow.WorkItemQuery.Results;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

#pragma warning disable 1591

namespace Meldanix.Workflow.Core.Tasks.Actions.CreateAutofillKeySetRecord
{
    /// <summary>
    /// Task execution for the autofill keyword set action; its only state is the injected utilities
    /// used to enumerate and load related work items.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItemWithKeywords>
    {
        #region Classes
        /// <summary>
        /// Immutable result of comparing one stored keyset data row with a candidate keyword list,
        /// carrying the row itself so the caller can update it in place.
        /// </summary>
        internal class CompareResult
        {
            private readonly ResultType _result;
            private readonly KeysetData _keysetData;
            private readonly List<Common.Core.Keywords.Keyword> _keysToBeInserted;

            public CompareResult(ResultType result, KeysetData keysetData, List<Common.Core.Keywords.Keyword> keysToBeInserted)
            {
                Guard.VerifyArgumentNotNull(keysetData, nameof(keysetData));
                // Null is allowed here: CompareKeywordLists fills this list only when the result
                // is KeywordListContainsKeysetData.
                Guard.DoNotVerify(keysToBeInserted);

                _result = result;
                _keysetData = keysetData;
                _keysToBeInserted = keysToBeInserted;
            }

            public ResultType Result
            {
                get { return _result; }
            }

            public KeysetData KSData
            {
                get { return _keysetData; }
            }

            public List<Common.Core.Keywords.Keyword> KeysToBeInserted
            {
                get { return _keysToBeInserted; }
            }
        }
        #endregion Classes

        #region Enums
        /// <summary>
        /// Outcome of CompareKeywordLists, read from the keyset data row's point of view against
        /// the candidate keyword list.
        /// </summary>
        internal enum ResultType
        {
            /// <summary>
            /// Starting value in CompareKeywordLists; every branch there overwrites it, so it is
            /// never returned.
            /// </summary>
            Invalid,
            Equal,
            NotEqual,
            /// <summary>
            /// Every non-blank row value matched and the list has no extra keywords, but some row
            /// types were absent from the list, so the row already covers the list.
            /// </summary>
            KeysetDataContainsKeywordList,
            /// <summary>
            /// Every non-blank row value matched and the list holds extra keywords; those extras
            /// are the ones copied into the row on update.
            /// </summary>
            KeywordListContainsKeysetData
        }
        #endregion Enums

        #region Fields
        /// <summary>
        /// Supplies GetRelatedItems and GetWorkItemAs, which are used only when a related
        /// configuration is present.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        #endregion Fields

        #region Constructor
        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));

            _taskExecutionUtils = taskExecutionUtils;
        }
        #endregion Constructor

        #region Methods
        /// <summary>
        /// Always returns ExecutionResult.None; the outcome is reported through
        /// args.LastExecutionStatus. That status is Yes if any record was stored, or if at least
        /// one related item existed, and OnCondition otherwise. Configuration errors throw
        /// TaskTypeConfigurationException before any item is processed.
        /// </summary>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItemWithKeywords item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // InternalExecute and the keyset calls need the concrete Session, so a different
            // ISession implementation fails here with an invalid cast.
            var session = (Session)sessionIn;

            var result = ExecutionResult.None;

            // Set before any work so that a run which stores nothing, or throws later, leaves the
            // status at OnCondition.
            args.LastExecutionStatus = LastExecutionStatus.OnCondition;

            if (configuration.KeySetID <= 0)
            {
                throw new TaskTypeConfigurationException(@"Keyword set has not been configured");
            }

            // The keyset is resolved by ID from the session's data source; an ID that is positive
            // but not found is reported as an invalid set.
            var keySet = Keyset.GetKeysets(session.DataSourceName).Find(configuration.KeySetID);

            if (keySet == null)
            {
                throw new TaskTypeConfigurationException(@"Invalid Autofill Set");
            }

            var foundKeywordSets = false;

            // With no related configuration only the current item is used; otherwise only the
            // related items are used and the current item's own keywords are ignored.
            if (configuration.RelatedConfiguration is null)
            {
                // Use the current item
                if (InternalExecute(session, item, keySet, args.WorkflowTrace))
                {
                    foundKeywordSets = true;
                }
            }
            else
            {
                // Process related items
                using (IRelatedWorkItemResults relatedItems = _taskExecutionUtils.WorkItems.GetRelatedItems(
                    session,
                    item,
                    false,
                    args,
                    configuration.RelatedConfiguration))
                {
                    // Tracks whether the enumeration produced anything, because the status becomes
                    // Yes for any related item even when no record is stored.
                    var hasRelated = false;
                    while (relatedItems.MoveNext())
                    {
                        hasRelated = true;
                        // Related results are loaded as keyword-bearing work items so they go
                        // through the same InternalExecute path as the current item.
                        var relatedItem = _taskExecutionUtils.WorkItems.GetWorkItemAs<IWorkItemWithKeywords>(relatedItems.Current);
                        if (InternalExecute(session, relatedItem, keySet, args.WorkflowTrace)
                            && !foundKeywordSets)
                        {
                            foundKeywordSets = true;
                        }
                    }
                    if (hasRelated)
                    {
                        args.LastExecutionStatus = LastExecutionStatus.Yes;
                    }
                }
            }

            if (foundKeywordSets)
            {
                args.LastExecutionStatus = LastExecutionStatus.Yes;
            }

            return result;
        }

        /// <summary>
        /// Returns true if at least one candidate keyword set from this item was stored. It returns
        /// false with no trace output when the item has no keyword record type for the keyset's
        /// primary keyword type, or when that type's storage is None.
        /// </summary>
        private bool InternalExecute(Session session, IWorkItemWithKeywords item, Keyset keySet, IWorkflowTrace trace)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(keySet, nameof(keySet));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));

            var result = false;

            var primaryKeywordType = KeywordType.FromID(session.DataSourceName, keySet.PrimaryKeywordTypeID);

            IKeywordRecordType keywordRecordType = null;
            // The record type is chosen from the item's own keyword record types by the keyset's
            // primary keyword type, which decides between the sheet and per-record paths below.
            Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypeForKeywordType(item.KeywordRecordTypes, primaryKeywordType, out keywordRecordType);

            if (keywordRecordType != null && keywordRecordType.Type != KeywordStorageType.None)
            {
                if (keywordRecordType.Type == KeywordStorageType.Sheet)
                {
                    // Sheet path: keywords are taken from the first sheet-type keyword record on
                    // the item only; later sheet records are skipped by the break.
                    var keywordsMultiplied = new List<Common.Core.Keywords.Keyword>();

                    // Get the keywords in the MKR
                    foreach (var keywordRecord in item.KeywordRecords.Cast<Common.Core.Keywords.KeywordRecord>())
                    {
                        if (keywordRecord.KeywordRecordType.Type == KeywordStorageType.Sheet)
                        {
                            keywordsMultiplied.AddRange(keywordRecord.Keywords);
                            break;
                        }
                    }

                    var maxKeywordTypeCount = 0;
                    // Maps keyword type ID to the non-blank keywords of that type in sheet order,
                    // and only for types the keyset defines. maxKeywordTypeCount becomes the
                    // length of the longest list, which is the number of row indexes to build.
                    var keywordsMultipliedByType = new Dictionary<long, List<Common.Core.Keywords.Keyword>>(); // These are the keywords from the MKR that are also in the autofill keyset

                    // Find all the keywords that are in both the keyword set and the MKR
                    foreach (var keyword in keywordsMultiplied)
                    {
                        // Blank keywords and types outside the keyset are dropped here, so they
                        // never affect the index pairing below.
                        if (keyword.IsBlank == false && keySet.KeywordTypes.Find(keyword.KeywordType.ID) != null)
                        {
                            List<Common.Core.Keywords.Keyword> tempKeywordList = null;

                            if (keywordsMultipliedByType.ContainsKey(keyword.KeywordType.ID))
                            {
                                tempKeywordList = keywordsMultipliedByType[keyword.KeywordType.ID];
                            }
                            else
                            {
                                tempKeywordList = new List<Common.Core.Keywords.Keyword>();
                                keywordsMultipliedByType[keyword.KeywordType.ID] = tempKeywordList;
                            }

                            tempKeywordList.Add(keyword);

                            if (tempKeywordList.Count > maxKeywordTypeCount)
                            {
                                maxKeywordTypeCount = tempKeywordList.Count;
                            }
                        }
                    }

                    // Create a keyword set for each group of mulitplied keywords where the index is the same
                    for (var keywordIndex = 0; keywordIndex < maxKeywordTypeCount; keywordIndex++)
                    {
                        // Builds one set per row index from the index-th keyword of each type. For
                        // example, type A with [a1, a2] and type B with [b1] give max 2, then {a1,
                        // b1} for index 0 and {a2} for index 1.
                        var singleKeywordSet = new KeywordList();

                        foreach (var keywordList in keywordsMultipliedByType.Values)
                        {
                            if (keywordList.Count > keywordIndex)
                            {
                                singleKeywordSet.Add(keywordList[keywordIndex]);
                            }
                        }

                        if (singleKeywordSet.Count > 0)
                        {
                            // A short set still goes on to InsertAutofillKeySetRecord after the
                            // warnings; that method stores nothing unless the set holds exactly
                            // one primary keyword.
                            if (singleKeywordSet.Count != keySet.KeywordTypes.Count)
                            {
                                // The current item does not have all of the keywords that are needed
                                // to populate autofill keyset data
                                // Since we can't use this singleKeywordSet, let's report what keywords
                                // are missing
                                foreach (var kwt in keySet.KeywordTypes)
                                {
                                    if (singleKeywordSet.Find(k => k.KeywordType.ID == kwt.ID) == null)
                                    {
                                        trace.Write(WorkflowTraceLevel.Warning, string.Format("Keyword type [{0}] in Keyset [{1}] is not present on document {2}", kwt.ID, keySet.ID, item.Name));
                                    }
                                }
                            }

                            // result only moves from false to true, so one successful store for
                            // any index makes the whole item count as found.
                            if (InsertAutofillKeySetRecord(session, keySet, singleKeywordSet, trace))
                            {
                                if (!result)
                                {
                                    result = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Loop over the existing MKR's that match the KeywordRecordType of our primary keyword type
                    foreach (IKeywordRecord keywordRecord in item.KeywordRecords)
                    {
                        // Non-sheet path: each keyword record of the primary type's record type
                        // becomes its own candidate set, and no index pairing is done.
                        if (keywordRecord.KeywordRecordType.ID == keywordRecordType.ID)
                        {
                            var keywordList = new KeywordList();

                            // Find all the keywords in this MKR that are in our autofill keyset
                            foreach (Common.Core.Keywords.Keyword keyword in keywordRecord.Keywords)
                            {
                                // Same filter as the sheet path: non-blank keywords whose type
                                // belongs to the keyset.
                                if (keyword.IsBlank == false && keySet.KeywordTypes.Find(keyword.KeywordType.ID) != null)
                                {
                                    keywordList.Add(keyword);
                                }
                            }

                            // Records with no keyset keywords are skipped, so they produce no
                            // trace line from InsertAutofillKeySetRecord.
                            if (keywordList.Count > 0)
                            {
                                if (InsertAutofillKeySetRecord(session, keySet, keywordList, trace))
                                {
                                    if (!result)
                                    {
                                        result = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true when a matching row was updated or a new row was inserted. It always writes
        /// one trace line: the stored keyword values on success, or a not-added message otherwise,
        /// including when the primary keyword count is not exactly one.
        /// </summary>
        private bool InsertAutofillKeySetRecord(Session session, Keyset keySet, KeywordList keywords, IWorkflowTrace trace)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(keySet, nameof(keySet));
            Guard.VerifyArgumentNotNull(keywords, nameof(keywords));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));

            var result = false;

            var primaryKeywordType = KeywordType.FromID(session.DataSourceName, keySet.PrimaryKeywordTypeID);
            var primaryKeywords = keywords.GetKeywordsOfType(primaryKeywordType.ID);

            // Zero or several primary keywords leave result false, so nothing is looked up or
            // stored.
            if (primaryKeywords.Count == 1) // Should only have one instance of the primary keyword type in the list
            {
                var primaryKeyword = (Common.Core.Keywords.Keyword)primaryKeywords[0];

                // Existing rows are found only by the primary keyword value; the other keyword
                // values are compared row by row below.
                using (var keysetDataResults = keySet.FindData(session, primaryKeyword))
                {
                    if (keysetDataResults != null)
                    {
                        bool keywordSetFound = false, keysetDataFound = false;

                        while (keysetDataResults.MoveNext())
                        {
                            var currentKSData = keysetDataResults.Current;
                            // Each row is classified independently, so several rows sharing the
                            // primary value can each be updated in the same call.
                            var compareResult = CompareKeysetDataAndKeywordList(session, currentKSData, keywords);

                            // Superset case: the list has every non-blank value of the row plus
                            // extra keywords, so the row is extended with the extras instead of a
                            // new row being inserted.
                            if (compareResult.Result == ResultType.KeywordListContainsKeysetData)
                            {
                                bool anyDataUpdated = false;

                                foreach (var keysetValue in compareResult.KSData.KeysetValues)
                                {
                                    // Only the extras are searched here, so row values already
                                    // matched are not in this list and take the IsDirty = false
                                    // branch.
                                    var tempKeywords = compareResult.KeysToBeInserted.GetKeywordsOfType(keysetValue.KeywordType.ID);
                                    IKeyword tempKeyword = null;

                                    if (tempKeywords.Count > 0)
                                    {
                                        tempKeyword = tempKeywords[0];
                                    }

                                    if (tempKeyword != null)
                                    {
                                        keysetValue.CopyValueFromKeyword((Meldanix.Common.Core.Keywords.Keyword)tempKeyword);

                                        if (!anyDataUpdated)
                                        {
                                            anyDataUpdated = true;
                                        }
                                    }
                                    else
                                    {
                                        // Clearing the dirty flag keeps values that were not taken
                                        // from the keywords out of the update written by
                                        // StoreData.
                                        keysetValue.IsDirty = false;
                                    }
                                }

                                if (anyDataUpdated)
                                {
                                    // keywordSetFound is set only when the update succeeds, so a
                                    // failed update still lets the insert below run.
                                    if (keySet.StoreData(session, compareResult.KSData, Keyset.StoreDataType.Update))
                                    {
                                        if (!result)
                                        {
                                            result = true;
                                        }

                                        if (!keywordSetFound)
                                        {
                                            keywordSetFound = true;
                                        }
                                    }
                                }
                            }
                            else if (compareResult.Result == ResultType.Equal || compareResult.Result == ResultType.KeysetDataContainsKeywordList)
                            {
                                // Equal or covering rows already hold these keywords; noting them
                                // stops a duplicate insert after the loop.
                                if (keysetDataFound == false)
                                {
                                    keysetDataFound = true;
                                }
                            }
                        }

                        // A new row is inserted only if no row was updated and none already
                        // covered the list. Rows whose result is NotEqual, such as a different
                        // value for a shared type, do not block the insert.
                        if (keywordSetFound == false && keysetDataFound == false)
                        {
                            var keysetData = keySet.CreateKeysetData(session);

                            // The insert is skipped if SetKeysetValuesFromKeywords reports
                            // failure, which leaves result false.
                            if (keysetData.SetKeysetValuesFromKeywords(keywords))
                            {
                                result = keySet.StoreData(session, keysetData, Keyset.StoreDataType.Insert);
                            }
                        }
                    }
                }
            }

            if (result == true)
            {
                var keywordInfo = string.Empty;
                var firstPass = true;
                var sbKeywordInfo = new StringBuilder();
                // Joins each keyword's masked localized string with ", " for the trace, so secured
                // values are not written out in plain text.
                foreach (IKeyword k in keywords)
                {
                    if (firstPass)
                    {
                        firstPass = false;
                    }
                    else
                    {
                        sbKeywordInfo.Append(", ");
                    }

                    sbKeywordInfo.Append(k.LocalizedStringWithSecurityMasking);
                }

                keywordInfo = sbKeywordInfo.ToString();

                trace.Write(string.Format("Added/updated autofill keyword set record of type {0}(#{1}) with values: {2}", keySet.NameLocalized, keySet.ID, keywordInfo));
            }
            else
            {
                trace.Write(string.Format("No autofill keyword set record added/updated of type {0}(#{1})", keySet.NameLocalized, keySet.ID));
            }

            return result;
        }

        /// <summary>
        /// Converts the row's non-blank keyset values into keywords so the row can be compared with
        /// the candidate list by CompareKeywordLists. Blank row values take no part in the
        /// comparison.
        /// </summary>
        private CompareResult CompareKeysetDataAndKeywordList(Session session, KeysetData keysetData, IEnumerable<Common.Core.Keywords.Keyword> keywords)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(keysetData, nameof(keysetData));
            Guard.VerifyArgumentNotNull(keywords, nameof(keywords));

            var keysetDataKeywords = new List<Common.Core.Keywords.Keyword>();

            foreach (var kv in keysetData.KeysetValues)
            {
                if (!kv.IsBlank)
                {
                    // The list built here is consumed and emptied by CompareKeywordLists, which is
                    // why a new list is created per row.
                    keysetDataKeywords.Add(kv.CreateKeyword(false));
                }
            }

            return new CompareResult(
                CompareKeywordLists(session, keysetDataKeywords, keywords, out List<Common.Core.Keywords.Keyword> keysToBeInserted),
                                                                                keysetData,
                                                                                keysToBeInserted);
        }

        /// <summary>
        /// Pairs each row keyword with the first remaining list keyword of the same type and counts
        /// row types missing from the list and pairs whose values differ. Example: row {P=1, A=x}
        /// against list {P=1, A=x, B=y} gives no missing and no mismatches with B left over, so the
        /// result is KeywordListContainsKeysetData with keysToBeInserted = [B=y].
        /// </summary>
        private ResultType CompareKeywordLists(ISession session, List<Common.Core.Keywords.Keyword> keysetKeys, IEnumerable<IKeyword> keywords, out List<Common.Core.Keywords.Keyword> keysToBeInserted)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(keysetKeys, nameof(keysetKeys));
            Guard.VerifyArgumentNotNull(keywords, nameof(keywords));

            var clonedKeywords = new List<Common.Core.Keywords.Keyword>();

            // Working on non-blank clones lets matched keywords be removed below without changing
            // the caller's list.
            foreach (Common.Core.Keywords.Keyword keyword in keywords)
            {
                if (keyword.IsBlank == false)
                {
                    clonedKeywords.Add((Common.Core.Keywords.Keyword)keyword.Clone());
                }
            }

            keysToBeInserted = null;

            // Default result to Invalid ensures that at least one test fails
            var result = ResultType.Invalid;
            var totalConstKeywordsMissing = 0;
            var totalKeywordsNotMatching = 0;

            // keysetKeys is emptied as it is walked, so the caller's list is consumed by this
            // method.
            while (keysetKeys.Count > 0)
            {
                var keysetKey = keysetKeys[0];
                var acKeywordsOfType = clonedKeywords.GetKeywordsOfType(keysetKey.KeywordType.ID);
                // With duplicate types in the list only the first is paired; any others stay in
                // clonedKeywords and count as leftovers.
                var acKeyword = acKeywordsOfType.HasItems() ? acKeywordsOfType.Cast<Common.Core.Keywords.Keyword>().First() : null;

                keysetKeys.RemoveAt(0); // Once assigned to var key, remove from other list

                if (acKeyword == null)
                {
                    totalConstKeywordsMissing++;
                    continue; // If autofill keyword does not exist, skip to next
                }

                // Removing the paired keyword leaves clonedKeywords holding only keywords the row
                // lacks, which decides between Equal and the superset result.
                clonedKeywords.Remove(acKeyword); // Remove from the other list so that we can compare what's left

                // Values are compared with the Equal operator through WorkflowUtils. Each
                // differing pair adds one mismatch, and any mismatch makes the result NotEqual.
                if (WorkflowUtils.CompareKeyword(
                    session,
                    keysetKey,
                    OperatorType.Equal,
                    acKeyword,
                    false) == false)
                {
                    totalKeywordsNotMatching++;
                }
            }

            if (totalKeywordsNotMatching == 0)
            {
                if (totalConstKeywordsMissing > 0)
                {
                    // Keywords missing on both sides mean the row and the list each hold something
                    // the other lacks, so they are treated as unrelated.
                    if (clonedKeywords.Count > 0)
                    {
                        result = ResultType.NotEqual;
                    }
                    else
                    {
                        result = ResultType.KeysetDataContainsKeywordList;
                    }
                }
                else
                {
                    // All row values were found and matched, so leftovers mean the list extends
                    // the row.
                    if (clonedKeywords.Count > 0)
                    {
                        result = ResultType.KeywordListContainsKeysetData;

                        keysToBeInserted = new List<Common.Core.Keywords.Keyword>();

                        foreach (var keyword in clonedKeywords)
                        {
                            keysToBeInserted.Add(keyword);
                        }
                    }
                    else
                    {
                        result = ResultType.Equal;
                    }
                }
            }
            else
            {
                // For example, row {P=1, A=x} against list {P=1, A=z} has one mismatch and is
                // NotEqual, whatever is left over.
                result = ResultType.NotEqual;
            }

            return result;
        }
        #endregion Methods
    }
}
