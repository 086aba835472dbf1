/*
 * Works with keyword records on workflow work items: it adds, removes, copies and compares them,
 * checks them against configured filter criteria, and rewrites their keyword values.
 * GetKeywordModificationValues turns each modification setting into a value, and
 * ModifyKeywordRecords then reads that dictionary by keyword type ID, so callers run them in that
 * order with the same settings. TryAddKeywordRecordToWorkItem relies on IsKeywordRecordPresent,
 * which may add blank keywords to the record before checking for duplicates.
 * CopyKeywordRecordsToOtherWorkItem sends every record it builds through
 * TryAddKeywordRecordToWorkItem. The class holds no fields, so all state lives in the items,
 * records and sessions passed in, and each outcome is reported through the workflow trace.
 */
using Meldanix.Common.Core.Keywords;
using Meldanix.Keywords;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using KeywordMapping = Meldanix.Workflow.Tasks.KeywordMapping;
using Meldanix.Workflow.Tasks.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Meldanix.Workflow.Core.Tasks.Utilities
{
    /// <summary>
    /// Registered as a singleton for ITaskExecutionKeywordRecordUtils; because the class keeps no
    /// fields, the one shared instance carries no state between callers or calls.
    /// </summary>
    [DependencyInjected(Microsoft.Extensions.DependencyInjection.ServiceLifetime.Singleton, typeof(ITaskExecutionKeywordRecordUtils))]
    internal class TaskExecutionKeywordRecordUtils : ITaskExecutionKeywordRecordUtils
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public TaskExecutionKeywordRecordUtils()
        {
        }

        #region Keyword Record Helpers

        /// <summary>
        /// Attempts to add a keyword record to a work item
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="trace">Trace used to output messages to the diagnostics window</param>
        /// <param name="item">Work item to which the keyword record will be added</param>
        /// <param name="keyRecord">Keyword record to add</param>
        /// <returns>true if the keyword record was added</returns>
        public bool TryAddKeywordRecordToWorkItem(Meldanix.ISession session, IWorkflowTrace trace, IWorkItemWithKeywords item, Meldanix.Keywords.IKeywordRecord keyRecord)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(trace, "trace");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(keyRecord, "keyRecord");

            // Stays false when an equal record is already on the item, so a duplicate is reported
            // through the failure message below rather than added a second time.
            bool result = false;
            // This call can change keyRecord: when no match is found it adds a blank keyword for
            // each keyword type the record lacks, so the record that is added, and the values
            // logged below, include those blanks.
            if (!IsKeywordRecordPresent(session, item.KeywordRecords, keyRecord))
            {
                // Written only when no equal record was found, just before the add is attempted.
                trace.Write("Attempting to add keyword record of type '" + keyRecord.KeywordRecordType.NameLocalized + "'");

                // The work item decides whether the add succeeds, and its answer is returned
                // unchanged to the caller.
                result = item.TryAddKeywordRecord(keyRecord);
            }

            string recordIDString = string.Empty;
            bool firstItem = true;
            // Builds a comma-separated list of the record's keyword values for the trace, using
            // the masked localized string so secured values are not written out; for keywords
            // showing A and B the result is "A, B".
            System.Text.StringBuilder idBuilder = new System.Text.StringBuilder();
            foreach (IKeyword keyword in keyRecord.Keywords)
            {
                // The flag suppresses the separator before the first value, so no leading comma
                // appears; a record with no keywords yields an empty string.
                if (firstItem)
                {
                    firstItem = false;
                }
                else
                {
                    idBuilder.Append(", ");
                }

                idBuilder.AppendFormat("{0}", keyword.LocalizedStringWithSecurityMasking);
            }

            recordIDString = idBuilder.ToString();

            // Both outcomes are logged with the same value list, so the trace shows which record
            // was or was not added.
            if (result == true)
            {
                trace.Write(string.Format("Added keyword record to work item #{0} with values: {1}", item.ID, recordIDString));
            }
            else
            {
                trace.Write(string.Format("Failed to add keyword record to work item #{0} with values: {1}", item.ID, recordIDString));
            }

            return result;
        }

        /// <summary>
        /// returns whether or not a key rec of a certain type is present in a target item
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="keyRecords">Collection of keyword records to check for the presence of the record</param>
        /// <param name="keyRecord">Keyword record to check for if it is present in the collection</param>
        /// <returns>Boolean true if record found</returns>
        public bool IsKeywordRecordPresent(Meldanix.ISession session, Meldanix.ICoreObjectList<IKeywordRecord> keyRecords, IKeywordRecord keyRecord)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(keyRecords, "keyRecords");
            Guard.VerifyArgumentNotNull(keyRecord, "keyRecord");

            bool result = false;

            // Check the existing keyword records to see if we can find the keyword record. If not found, any missing
            // keywords are scaffolded on the record and the check is repeated
            if (WorkflowUtils.IsKeywordRecordPresent(keyRecords, keyRecord, true))
            {
                result = true;
            }
            else // Failed to find keyword record, ensure keywords added
            {
                // Only keyword types defined by the record's type are considered; for each one
                // with no keyword on keyRecord, a new keyword from keyType.CreateKeyword is added.
                // Types that already hold a keyword, blank or not, are left untouched.
                foreach (IKeywordType keyType in keyRecord.KeywordRecordType.KeywordTypes)
                {
                    IKeyword keyword = keyRecord.Keywords.GetKeywordsOfType(keyType.ID).FirstOrDefault();
                    if (keyword == null)
                    {
                        IKeyword newKeyword = keyType.CreateKeyword(session);
                        // keyRecord is modified in place here and stays modified even when the
                        // second check below also fails.
                        keyRecord.AddKeyword(newKeyword);
                    }
                }

                // The second check runs on the padded record and its answer is the method's
                // result, so a record still unmatched after scaffolding returns false.
                result = WorkflowUtils.IsKeywordRecordPresent(keyRecords, keyRecord, true);
            }

            return result;
        }

        /// <summary>
        /// Checks properties and keywords on target work item and returns true if the keyword record provided is present satisfying the IO criteria
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="trace">Trace used to output messages to the diagnostics window</param>
        /// <param name="content">The current work item</param>
        /// <param name="keyRecord">Keyword record to check for in the work item</param>
        /// <param name="props">Work item properties</param>
        /// <param name="searchCriteria">Determines if the search should be based on keyword or properties</param>
        /// <param name="keyValueSettings">Keyword comparison criteria for search</param>
        /// <returns>true if the keyword record provided meets the property bag criteria or keyword matching criteria</returns>
        public bool DoesThisKeywordRecordMeetCondition(Meldanix.ISession session, IWorkflowTrace trace, IWorkItemWithKeywords content, Meldanix.Keywords.IKeywordRecord keyRecord, IPropertyBag props,
                                            SearchCriteria searchCriteria, IEnumerable<KeywordValueSetting> keyValueSettings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(trace, "trace");
            Guard.VerifyArgumentNotNull(content, "content");
            Guard.VerifyArgumentNotNull(keyRecord, "keyRecord");
            // props is exempt from the null check; it is only dereferenced in the
            // WorkflowItemProperty case below, so callers with no property-sourced settings may
            // pass null.
            Guard.DoNotVerify(props);
            Guard.VerifyArgumentNotNull(keyValueSettings, "keyValueSettings");

            // Remains false when keyValueSettings is empty, so a condition with no settings never
            // matches.
            bool searchCriteriaMet = false;
            if (keyValueSettings.Count() > 0)
            {
                // Every setting must match (logical AND); the loop stops at the first setting that
                // fails or that names an unknown keyword type.
                bool result = true;
                foreach (KeywordValueSetting filterKey in keyValueSettings)
                {
                    // The setting's keyword type is resolved in the session's data source; an
                    // unknown ID fails the whole condition with a warning instead of skipping that
                    // one setting.
                    IKeywordType keyType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, filterKey.KeyTypeID);

                    if (keyType == null) 
                    {
                        result = false;
                        trace.Write(WorkflowTraceLevel.Warning, string.Format("Invalid keyword record search criteria: cannot find keyword type #{0} does not exist.", filterKey.KeyTypeID));
                        break;
                    }

                    // Wildcard matching is kept only when the setting asks for it and the type is
                    // popup string, multiline string, serial number or foreign key; for any other
                    // data type the flag is passed to the comparisons as false.
                    bool onlyWildCardableKeyword = filterKey.AllowWildcard.GetValueOrDefault();
                    if (keyType.DataType != KeywordDataType.Popup_String
                        && keyType.DataType != KeywordDataType.Multiline_String
                        && keyType.DataType != KeywordDataType.Serial_Number
                        && keyType.DataType != KeywordDataType.Foreign_Key)
                    {
                        onlyWildCardableKeyword = false;
                    }

                    // Only the first keyword of the setting's type on the record is compared; null
                    // means the record has no keyword of that type, which the branches below treat
                    // the same as a blank keyword.
                    IKeyword storedKeyword = keyRecord.Keywords.GetKeywordsOfType(filterKey.KeyTypeID).FirstOrDefault();

                    // Set default state in case we don't get any dynamic values to compare
                    bool currentKeywordMatched = false;
                    // Each value source uses the same blank rule: if the stored keyword and the
                    // comparison value are both blank, the setting matches only for EqualTo; if
                    // exactly one is blank, it matches only for NotEqual; otherwise CompareKeyword
                    // decides. Example: a blank stored keyword with constant "X" matches under
                    // NotEqual and fails under EqualTo.
                    switch (filterKey.ValueSource)
                    {
                        case KeyValueSource.Constant:
                            // For constants, a null or empty ConstantValue counts as the blank
                            // comparison value.
                            if ((storedKeyword == null || storedKeyword.IsBlank) && (Meldanix.StringUtils.IsNullOrEmpty(filterKey.ConstantValue)))
                            {
                                currentKeywordMatched = (filterKey.Operator == OperatorType.EqualTo);
                            }
                            else if ((storedKeyword == null || storedKeyword.IsBlank) || (Meldanix.StringUtils.IsNullOrEmpty(filterKey.ConstantValue)))
                            {
                                currentKeywordMatched = (filterKey.Operator == OperatorType.NotEqual);
                            }
                            else
                            {
                                // Both values are present, so CompareKeyword gets the setting's
                                // operator, wildcard flag and currency format ID.
                                currentKeywordMatched = WorkflowUtils.CompareKeyword(session, (Keyword)storedKeyword, filterKey.Operator, filterKey.ConstantValue, onlyWildCardableKeyword, filterKey.CurrencyFormatID, true);
                            }
                            break;
                        case KeyValueSource.WorkflowItemProperty:
                            object val;
                            // A property that is missing or null counts as a blank comparison
                            // value and falls through to the else branch below.
                            if (props.TryGetValue(filterKey.PropertyName, out val) && val != null)
                            {
                                // For an array property, elements are converted with ToString,
                                // with null elements treated as empty strings, and the loop stops
                                // at the first element that matches. Any one matching element is
                                // enough; an empty array runs no iteration and leaves
                                // currentKeywordMatched false, whatever the operator.
                                if (val.GetType().IsArray)
                                {
                                    // Multiple property types returned
                                    foreach (object obj in (Array)val)
                                    {
                                        string obj_value = ((obj == null) ? string.Empty : obj.ToString());

                                        if ((storedKeyword == null || storedKeyword.IsBlank) && (Meldanix.StringUtils.IsNullOrEmpty(obj_value)))
                                        {
                                            currentKeywordMatched = (filterKey.Operator == OperatorType.EqualTo);
                                        }
                                        else if ((storedKeyword == null || storedKeyword.IsBlank) || (Meldanix.StringUtils.IsNullOrEmpty(obj_value)))
                                        {
                                            currentKeywordMatched = (filterKey.Operator == OperatorType.NotEqual);
                                        }
                                        else
                                        {
                                            currentKeywordMatched = WorkflowUtils.CompareKeyword(session, (Keyword)storedKeyword, filterKey.Operator, obj_value, onlyWildCardableKeyword, filterKey.CurrencyFormatID, true);
                                        }

                                        if (currentKeywordMatched)
                                        {
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // Single property type pulled back from properties
                                    string val_value = val.ToString();
                                    // A single value is compared through its ToString text under
                                    // the same blank rule.
                                    if ((storedKeyword == null || storedKeyword.IsBlank) && (Meldanix.StringUtils.IsNullOrEmpty(val_value)))
                                    {
                                        currentKeywordMatched = (filterKey.Operator == OperatorType.EqualTo);
                                    }
                                    else if ((storedKeyword == null || storedKeyword.IsBlank) || (Meldanix.StringUtils.IsNullOrEmpty(val_value)))
                                    {
                                        currentKeywordMatched = (filterKey.Operator == OperatorType.NotEqual);
                                    }
                                    else
                                    {
                                        currentKeywordMatched = WorkflowUtils.CompareKeyword(session, (Keyword)storedKeyword, filterKey.Operator, val_value, onlyWildCardableKeyword, filterKey.CurrencyFormatID, true);
                                    }
                                }
                            }
                            else
                            {
                                // With no property value, the outcome depends only on whether the
                                // stored keyword is blank.
                                if ((storedKeyword == null) || (storedKeyword.IsBlank))
                                {
                                    currentKeywordMatched = (filterKey.Operator == OperatorType.EqualTo);
                                }
                                else
                                {
                                    currentKeywordMatched = (filterKey.Operator == OperatorType.NotEqual);
                                }
                            }
                            break;
                        case KeyValueSource.WorkflowItemKeyword:
                            // The comparison values are keywords on the work item itself, of the
                            // type named by MappedKeyTypeID; an unknown mapped type leaves
                            // checkKeywords null and is handled like a work item with no such
                            // keywords.
                            IKeywordType mapKeyType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, filterKey.MappedKeyTypeID);
                            IEnumerable<IKeyword> checkKeywords = null;
                            if (mapKeyType != null)
                            {
                                checkKeywords = content.GetKeywordsOfType(mapKeyType);
                            }

                            if (checkKeywords != null && checkKeywords.Count() > 0)
                            {
                                // Any one work-item keyword that matches is enough, and the loop
                                // stops at the first match. This keyword-to-keyword comparison
                                // passes no currency format ID, unlike the constant and property
                                // cases.
                                foreach (IKeyword checkKeyword in checkKeywords)
                                {
                                    if ((storedKeyword == null || storedKeyword.IsBlank) && (checkKeyword == null || checkKeyword.IsBlank))
                                    {
                                        currentKeywordMatched = (filterKey.Operator == OperatorType.EqualTo);
                                    }
                                    else if ((storedKeyword == null || storedKeyword.IsBlank) || (checkKeyword == null || checkKeyword.IsBlank))
                                    {
                                        currentKeywordMatched = (filterKey.Operator == OperatorType.NotEqual);
                                    }
                                    else
                                    {
                                        currentKeywordMatched = WorkflowUtils.CompareKeyword(session, (Keyword)storedKeyword, filterKey.Operator, (Keyword)checkKeyword, onlyWildCardableKeyword);
                                    }

                                    if (currentKeywordMatched)
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // blank keywords
                                if ((storedKeyword == null) || (storedKeyword.IsBlank))
                                {
                                    currentKeywordMatched = (filterKey.Operator == OperatorType.EqualTo);
                                }
                                else
                                {
                                    currentKeywordMatched = (filterKey.Operator == OperatorType.NotEqual);
                                }
                            }
                            break;
                        // A value source not listed above never matches, so the setting fails the
                        // condition.
                        default:
                            currentKeywordMatched = false;
                            break;
                    }

                    // The warning names the keyword type that failed, which identifies the failing
                    // setting when a condition has several.
                    if (!currentKeywordMatched)
                    {
                        trace.Write(WorkflowTraceLevel.Warning, string.Format("Search criteria returned false due to keyword type '{0}'(#{1}).", keyType.Name, keyType.ID));
                        result = false;
                        break;
                    }
                }

                searchCriteriaMet = result;
            }

            return searchCriteriaMet;
        }

        /// <summary>
        /// Copies Keyword Records to Another Work Item, managing keyword mappings between keyword record type and
        /// keyword record for copy
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="trace">Trace used to output messages to the diagnostics window</param>
        /// <param name="keyRecordsCopied">Keyword records from a source work item that will be copied to the target
        /// work item</param>
        /// <param name="workItem">Target work item where keyword records will be copied to.</param>
        /// <param name="targetKRT">Target keyword record type for the copied keyword records</param>
        /// <param name="keyMappings">Keyword Mapping collection determining what keywords should be copied from
        /// source to target keyword records</param>
        /// <returns>true if one or more keyword records were copied.</returns>
        public bool CopyKeywordRecordsToOtherWorkItem(Meldanix.ISession session, IWorkflowTrace trace, IEnumerable<IKeywordRecord> keyRecordsCopied, IWorkItemWithKeywords workItem,
            IKeywordRecordType targetKRT, IEnumerable<KeywordMapping> keyMappings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(trace, "trace");
            Guard.VerifyArgumentNotNull(keyRecordsCopied, "keyRecordsCopied");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            // targetKRT may be null; null selects the mode that queues source records as they are
            // instead of rebuilding them as the target type.
            Guard.DoNotVerify(targetKRT);
            Guard.VerifyArgumentNotNull(keyMappings, "keyMappings");

            bool updatedDocument = false;
            // When a target type is given, it must already be one of the work item's keyword
            // record types; otherwise nothing is copied, a warning is written and the method
            // returns false.
            if (targetKRT != null && !workItem.KeywordRecordTypes.Contains(targetKRT))
            {
                trace.Write(WorkflowTraceLevel.Warning, $"Failed to copy keyword records because target keyword record type {targetKRT.NameLocalized}(#{targetKRT.ID}) is not on the work item of type #{workItem.ItemTypeID}");
            }
            else 
            { 
                // Records are collected first and added afterwards, so every source record is
                // converted before any add is attempted.
                List<IKeywordRecord> keywordRecordsToBeAdded = new List<IKeywordRecord>();
                foreach (IKeywordRecord keywordRecord in keyRecordsCopied)
                {
                    // Without a target type, a source record is kept only when its own record type
                    // is on the work item; records of other types are skipped without a trace.
                    // With a target type, every source record is processed.
                    if (targetKRT != null || workItem.KeywordRecordTypes.Contains(keywordRecord.KeywordRecordType))
                    {
                        if (targetKRT == null) {
                            // The source record object itself is queued here, so any blank
                            // keywords that TryAddKeywordRecordToWorkItem scaffolds end up on that
                            // same object.
                            keywordRecordsToBeAdded.Add(keywordRecord);
                        } else { 
                            // A fresh record of the target type is filled only through the
                            // mappings; source keywords with no mapping are not carried over.
                            IKeywordRecord newKeywordRecord = targetKRT.CreateKeywordRecord(session);
                    
                            // Each mapping copies from source type KeyTypeID to target type
                            // MappedKeyTypeID. A mapping is skipped when the source type is not
                            // part of the source record's type, when the source keyword is missing
                            // or blank, or when the mapped type is not part of targetKRT. Only the
                            // first keyword of the source type is copied.
                            foreach (KeywordMapping mapping in keyMappings)
                            {
                                IKeywordType keyType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, mapping.KeyTypeID);
                                if (!keywordRecord.KeywordRecordType.KeywordTypes.Contains(keyType)) continue;

                                IKeyword keywordToCopy = keywordRecord.Keywords.GetKeywordsOfType(keyType.ID).FirstOrDefault();
                                if (keywordToCopy == null || keywordToCopy.IsBlank) continue;

                                IKeywordType mappedKeyType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, mapping.MappedKeyTypeID);
                                if (!targetKRT.KeywordTypes.Contains(mappedKeyType)) continue;

                                // A failure converting one keyword writes the full exception text
                                // to the trace and the error log and skips only that mapping; the
                                // rest of the record is still built.
                                try
                                {
                                    // WorkflowCopyKeyword converts the source keyword to
                                    // mappedKeyType, so the source and target keyword types can
                                    // differ.
                                    IKeyword mappedKeyword = WorkflowUtils.WorkflowCopyKeyword(session, keywordToCopy, mappedKeyType, false);
                                    newKeywordRecord.SetKeyword(mappedKeyword);
                                }
                                catch (Exception e)
                                {
                                    string failureMsg = $"Failed to copy keyword from type {keyType.Name} to {mappedKeyType.Name}: {e}";
                                    trace.Write(WorkflowTraceLevel.Warning, failureMsg);
                                    Meldanix.Logging.ErrorViewerWriter.Write(0, failureMsg, Microsoft.Extensions.Logging.LogLevel.Error);
                                }
                            }
                            // A new record that ended up blank, for example because every mapping
                            // was skipped, is dropped rather than added to the work item.
                            if (!newKeywordRecord.IsBlank) keywordRecordsToBeAdded.Add(newKeywordRecord);
                       }
                   }
                }
                // Counts only records the work item accepted; records already present and adds the
                // item rejects are not counted.
                int countOfCopiedKRs = 0;
                if (keywordRecordsToBeAdded.Count > 0)
                {
                    // Each queued record goes through TryAddKeywordRecordToWorkItem, which checks
                    // for an existing equal record first and logs its own outcome.
                    keywordRecordsToBeAdded.Action(newKR =>
                    {
                        if (TryAddKeywordRecordToWorkItem(session, trace, workItem, newKR)) 
                        {
                            countOfCopiedKRs++;
                            // Becomes true on the first successful add and is the method's return
                            // value, so the result is true when at least one record was added.
                            if (!updatedDocument) { updatedDocument = true; }
                        }
                    });
                }
                if (updatedDocument)
                {
                    trace.Write(WorkflowTraceLevel.Warning, $"{countOfCopiedKRs} keyword records copied for work item(#{workItem.ID})");
                }
                else
                {
                    trace.Write(WorkflowTraceLevel.Warning, $"No keyword records copied for work item(#{workItem.ID})");
                }
            } 
            return updatedDocument;
        }

        /// <summary>
        /// Attempts to remove a keyword record from a work item
        /// </summary>
        /// <param name="trace">Trace used to output messages to the diagnostics window</param>
        /// <param name="workItem">Work item from which to remove the keyword record</param>
        /// <param name="keyRecord">Keyword record to remove</param>
        /// <returns>true if the keyword record was removed, else false</returns>
        public bool TryRemoveKeywordRecordFromWorkItem(IWorkflowTrace trace, IWorkItemWithKeywords workItem, IKeywordRecord keyRecord)
        {
            Guard.VerifyArgumentNotNull(trace, "trace");
            Guard.VerifyArgumentNotNull(workItem, "workItem");
            Guard.VerifyArgumentNotNull(keyRecord, "keyRecord");

            // The work item performs the removal; the value list is built only when the removal
            // succeeds, because the failure message does not include it.
            bool result = workItem.TryRemoveKeywordRecord(keyRecord);

            if (result == true)
            {
                string recordIDString = string.Empty;
                bool firstItem = true;
                System.Text.StringBuilder idBuilder = new System.Text.StringBuilder();
                // Values are joined with ", " in the record's keyword order, using the masked
                // localized string, as in TryAddKeywordRecordToWorkItem.
                foreach (IKeyword keyword in keyRecord.Keywords)
                {
                    if (firstItem)
                    {
                        firstItem = false;
                    }
                    else
                    {
                        idBuilder.Append(", ");
                    }
                    idBuilder.Append(keyword.LocalizedStringWithSecurityMasking);
                }

                recordIDString = idBuilder.ToString();

                trace.Write(WorkflowTraceLevel.Warning, string.Format("Deleted keyword record from work item #{0} with value: {1}", workItem.ID, recordIDString));
            }
            else
            {
                trace.Write(WorkflowTraceLevel.Warning, string.Format("No keyword records deleted from work item #{0}", workItem.ID));
            }

            return result;
        }


        /// <summary>
        /// Compares to see if the keyword records are the same between the two collection, this is NOT an apples to apples comparison, it will
        /// be the leftKRT keyword against the rightKRT keyword on the keyword type equivalent of that index.
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="leftKR">Keyword record that the right will be checked against</param>
        /// <param name="leftKTs">Keyword types on the left keyword</param>
        /// <param name="rightKR">Keyword record that will be checked against the left</param>
        /// <param name="rightKTs">Keyword types on the right keyword</param>
        /// <returns>true if equal, false if not.</returns>
        public bool AreKeywordRecordsTheSame(Meldanix.ISession session, IKeywordRecord leftKR, IEnumerable<IKeywordType> leftKTs, IKeywordRecord rightKR, 
            IEnumerable<IKeywordType> rightKTs)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(leftKR, "leftKR");
            Guard.VerifyArgumentNotNull(leftKTs, "leftKTs");
            Guard.VerifyArgumentNotNull(rightKR, "rightKR");
            Guard.VerifyArgumentNotNull(rightKTs, "rightKTs");

            // Starts true, so an empty leftKTs, or pairs where both sides are blank, leave the
            // records counted as the same.
            bool bKeywordRecordTheSame = true;
            // Index into rightKTs that advances once per left type, pairing types by position:
            // with leftKTs {A, B} and rightKTs {X, Y}, A is compared with X and B with Y. rightKTs
            // needs at least as many entries as leftKTs, because ElementAt throws past its end;
            // extra right types are ignored.
            int searchKeywordCheckIndex = 0;

            // The loop follows leftKTs and ends at the first pair that differs.
            foreach (IKeywordType keyTypeLeft in leftKTs)
            {
                // Only the first keyword of each type is compared, on both sides.
                IKeyword keyLeft = leftKR.Keywords.GetKeywordsOfType(keyTypeLeft.ID).FirstOrDefault(); // Equivalent
                IKeywordType keyTypeRight = rightKTs.ElementAt(searchKeywordCheckIndex++);
                IKeyword keyRight = rightKR.Keywords.GetKeywordsOfType(keyTypeRight.ID).FirstOrDefault(); // Equivalent

                // Set when either side of the pair is a currency or specific-currency type.
                bool ignoreCase = false;
                if (keyTypeLeft.DataType == KeywordDataType.Currency || keyTypeLeft.DataType == KeywordDataType.Specific_Currency
                    || keyTypeRight.DataType == KeywordDataType.Currency || keyTypeRight.DataType == KeywordDataType.Specific_Currency)
                {
                    ignoreCase = true;
                }

                // Depends only on the left type being popup string or serial number; the right
                // type's data type plays no part here.
                bool wildCardable = false;
                if (keyTypeLeft.DataType == KeywordDataType.Popup_String || keyTypeLeft.DataType == KeywordDataType.Serial_Number)
                {
                    wildCardable = true;
                }

                // Attempt to get a blank value test on KR
                if ((keyLeft != null && !keyLeft.IsBlank) || (keyRight != null && !keyRight.IsBlank))
                {
                    // Reached only when at least one side has a value; if exactly one side has a
                    // value, the records differ and the loop stops.
                    if (((keyLeft == null || keyLeft.IsBlank) && (keyRight != null && !keyRight.IsBlank))
                        || ((keyRight == null || keyRight.IsBlank) && (keyLeft != null && !keyLeft.IsBlank)))
                    {
                        bKeywordRecordTheSame = false;
                        break;
                    }
                    else
                    {
                        // Both keywords hold values here. ignoreCase and wildCardable are merged
                        // into the single flag that CompareObjectValues takes, and the raw values
                        // are compared with EqualTo.
                        if (!WorkflowUtils.CompareObjectValues(session, keyLeft.RawValue, keyRight.RawValue, OperatorType.EqualTo, (ignoreCase || wildCardable)))
                        {
                            bKeywordRecordTheSame = false;
                            break;
                        }
                    }
                }
            }

            return bKeywordRecordTheSame;
        }

        /// <summary>
        /// Retrieves the keyword modification values that are to be modified on the work item's keyword records from
        /// the Modification Keyword Value Settings
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="item">Work item to get modification values for</param>
        /// <param name="trace">Trace used to output messages to the diagnostics window</param>
        /// <param name="props">Work item property bags</param>
        /// <param name="modificationKeywordValueSettings">Keyword Modification Kw val settings to be modified</param>
        /// <returns>Key Value pair dictionary with the key value being the keyword type id to be modified with the
        /// specified value</returns>
        public IDictionary<long, object> GetKeywordModificationValues(Meldanix.ISession session, IWorkItemWithKeywords item, IWorkflowTrace trace, IPropertyBag props,
            IEnumerable<KeywordValueSetting> modificationKeywordValueSettings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            Guard.VerifyArgumentNotNull(trace, "trace");
            Guard.VerifyArgumentNotNull(props, "props");
            Guard.VerifyArgumentNotNull(modificationKeywordValueSettings, "modificationKeywordValueSettings");

            // Keyed by the setting's KeyTypeID; a later setting with the same ID overwrites an
            // earlier one. A setting whose ValueSource matches none of the cases below adds no
            // entry.
            Dictionary<long, object> newValues = new Dictionary<long, object>();

            foreach (KeywordValueSetting setting in modificationKeywordValueSettings)
            {
                switch (setting.ValueSource)
                {
                    case KeyValueSource.Constant:
                        // Constants are stored as the raw configured string; conversion to the
                        // keyword's data type happens later in ModifyKeywordRecords.
                        newValues[setting.KeyTypeID] = setting.ConstantValue;
                        trace.Write(WorkflowTraceLevel.Warning, string.Format("Searched keyword value of type #{0} from constant value: {1}", setting.KeyTypeID, setting.ConstantValue));
                        break;
                    case KeyValueSource.WorkflowItemProperty:
                        object result;
                        // Stays null when the property is missing, null or an empty array, and
                        // that null is still written, so ModifyKeywordRecords finds the key and
                        // skips the setting.
                        object valueToDisplay = null;
                        if (props.TryGetValue(setting.PropertyName, out result))
                        {
                            // Only the first element of an array property is used; a property
                            // holding {"A", "B"} yields "A".
                            if (result != null && result.GetType().IsArray)
                            {
                                Array arr = (Array)result;
                                if (arr.Length > 0)
                                {
                                    valueToDisplay = arr.GetValue(0);
                                }
                            }
                            else
                            {
                                valueToDisplay = result;
                            }
                        }
                        newValues[setting.KeyTypeID] = valueToDisplay;
                        trace.Write(WorkflowTraceLevel.Warning, string.Format("Searched keyword value of type #{0} from property: {1}", setting.KeyTypeID, valueToDisplay));
                        break;
                    case KeyValueSource.WorkflowItemKeyword:
                        IEnumerable<IKeyword> workflowKeywords = null;
                        // A MappedKeyTypeID of 0, or one that does not resolve, leaves
                        // workflowKeywords null, which is treated below as a configuration error.
                        if (setting.MappedKeyTypeID != 0)
                        {
                            IKeywordType keyType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, setting.MappedKeyTypeID);
                            if (keyType != null)
                            {
                                // Blank keywords are filtered out, so the value taken is the first
                                // keyword of that type on the work item that holds a value.
                                workflowKeywords = item.GetKeywordsOfType(keyType).Where(k => !k.IsBlank);
                            }
                        }

                        if (workflowKeywords == null)
                        {
                            // The exception ends the whole method, so no dictionary is returned
                            // for any of the settings.
                            throw new TaskTypeConfigurationException(string.Format("Invalid Keyword Type ID mapping configured for '{0}'", setting.KeyTypeID));
                        }

                        IKeyword firstKeyword = workflowKeywords.FirstOrDefault();
                        // The keyword object itself is stored, not its value, and it is null when
                        // the work item has no non-blank keyword of the mapped type;
                        // ModifyKeywordRecords converts it to the target keyword type.
                        newValues[setting.KeyTypeID] = firstKeyword;
                        trace.Write(WorkflowTraceLevel.Warning, string.Format("Searched keyword value of type #{0} from keyword type: {1}", setting.KeyTypeID, (firstKeyword == null) ? "<null>" : firstKeyword.LocalizedStringWithSecurityMasking));
                        break;
                }
            }

            return newValues;
        }

        /// <summary>
        /// Modifies the keyword records given based on the key/value pair collection and the setting collection and ensuring that the keyword records passed in
        /// are not blank
        /// </summary>
        /// <param name="session">Current session</param>
        /// <param name="trace">Trace used to output messages to the diagnostics window</param>
        /// <param name="keywordRecords">Keyword records to modify</param>
        /// <param name="modificationKeywordValues">Modification kw values to apply on the keyword records</param>
        /// <param name="modificationKeywordValueSettings">Kw val settings that determine the modification filter process</param>
        /// <returns>true if any keyword record was modified</returns>
        public bool ModifyKeywordRecords(Meldanix.ISession session, IWorkflowTrace trace, IEnumerable<IKeywordRecord> keywordRecords, IDictionary<long, object> modificationKeywordValues,
            IEnumerable<KeywordValueSetting> modificationKeywordValueSettings)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(trace, "trace");
            Guard.VerifyArgumentNotNull(keywordRecords, "keywordRecords");
            Guard.VerifyArgumentNotNull(modificationKeywordValues, "modificationKeywordValues");
            Guard.VerifyArgumentNotNull(modificationKeywordValueSettings, "modificationKeywordValueSettings");

            // Becomes true on the first keyword change to any record and then stays true;
            // scaffolding a missing keyword or setting its currency format does not set it on its
            // own.
            bool retVal = false;
            // Every setting is tried on every record, and a setting is applied only when its
            // keyword type belongs to that record's type, so one settings list can serve records
            // of different types.
            foreach (IKeywordRecord keyRecord in keywordRecords)
            {
                foreach (KeywordValueSetting modSetting in modificationKeywordValueSettings)
                {
                    if (keyRecord.KeywordRecordType.KeywordTypes.Find(modSetting.KeyTypeID) != null)
                    {
                        // keyType supplies the factory for a missing keyword and the data type
                        // that selects date handling below.
                        IKeywordType keyType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, modSetting.KeyTypeID);
                        IKeyword storedKeyword = keyRecord.Keywords.GetKeywordsOfType(modSetting.KeyTypeID).FirstOrDefault();

                        // Scaffold it if we need to
                        if (storedKeyword == null)
                        {
                            // A record lacking a keyword of this type gets a blank one first, so
                            // every value source below can write into storedKeyword.
                            storedKeyword = keyType.CreateKeyword(session);
                            keyRecord.AddKeyword(storedKeyword);
                        }

                        // Get currency format if required
                        if (keyType.DataType == KeywordDataType.Specific_Currency && (modSetting.CurrencyFormatID != 0))
                        {
                            ICurrencyFormat foundCurrencyFormat = session.CurrencyFormatProvider.GetCurrencyFormatByID(modSetting.CurrencyFormatID);
                            if (foundCurrencyFormat != null)
                            {
                                storedKeyword.CurrencyFormat = foundCurrencyFormat;
                            }
                        }

                        #pragma warning disable S1121
                        // The dictionary must hold an entry for every KeyTypeID used here, as
                        // GetKeywordModificationValues builds it from the same settings; a missing
                        // key makes the indexer throw.
                        object modValue = modificationKeywordValues[(long)modSetting.KeyTypeID];
                        switch (modSetting.ValueSource)
                        {
                            case KeyValueSource.Constant:
                                string strValue = modValue as string;
                                // An empty constant clears the keyword. Clearing a non-blank
                                // keyword counts as a change, while an already blank one is left
                                // alone and not counted; continue moves on to the next setting.
                                if (string.IsNullOrEmpty(strValue))
                                {
                                    // No value, leave blank
                                    if (!storedKeyword.IsBlank)
                                    {
                                        trace.Write(WorkflowTraceLevel.Warning, $"Removing keyword value '{storedKeyword.LocalizedStringWithSecurityMasking}' of type {storedKeyword.KeywordType.NameLocalized}(#{storedKeyword.KeywordType.ID}) removed");
                                        storedKeyword.SetBlank();
                                        if (!retVal) retVal = true;
                                    }
                                    continue;
                                }

                                trace.Write(WorkflowTraceLevel.Warning, $"Modifying keyword value of type {storedKeyword.KeywordType.NameLocalized}(#{storedKeyword.KeywordType.ID}) from {storedKeyword.LocalizedStringWithSecurityMasking} to {strValue}");

                                // Date keywords need the constant in exactly the form yyyy-MM-dd,
                                // and datetime keywords in yyyy-MM-dd HH:mm:ss, parsed with the
                                // current culture. Any other text makes ParseExact throw
                                // FormatException, which ends the method with the changes already
                                // made kept.
                                if (keyType.DataType == KeywordDataType.Date || keyType.DataType == KeywordDataType.Datetime)
                                {
                                    DateTime modDate;
                                    if (keyType.DataType == KeywordDataType.Date)
                                    {
                                        modDate = DateTime.ParseExact(strValue, "yyyy-MM-dd", null); 
                                    } else
                                    {
                                        modDate = DateTime.ParseExact(strValue, "yyyy-MM-dd HH:mm:ss", null);
                                    }
                                    storedKeyword.SetValue(modDate);
                                }
                                else
                                {
                                    // Other data types take the constant through the
                                    // normalized-string setter, whereas property values below go
                                    // through the localized-string setter.
                                    storedKeyword.SetNormalizedString(strValue);
                                }

                                if (!retVal) retVal = true;

                                break;
                            case KeyValueSource.WorkflowItemProperty:
                                // A null value, which includes a missing property or an empty
                                // array from GetKeywordModificationValues, leaves the keyword as
                                // it is.
                                if (modValue == null)
                                {
                                    // No value, skip
                                    continue;
                                }

                                trace.Write(WorkflowTraceLevel.Warning, $"Modifying keyword value of type {storedKeyword.KeywordType.NameLocalized}(#{storedKeyword.KeywordType.ID}) based on property from {storedKeyword.LocalizedStringWithSecurityMasking} to {modValue}");

                                if (keyType.DataType == KeywordDataType.Date || keyType.DataType == KeywordDataType.Datetime)
                                {
                                    bool success = false;
                                    DateTime result;
                                    // A DateTime property value is used as it is; anything else is
                                    // parsed from its ToString text with DateTime.TryParse under
                                    // the current culture, and a failed parse throws
                                    // TaskTypeConfigurationException naming the property.
                                    if (modValue is DateTime)
                                    {
                                        result = (DateTime)modValue;
                                        success = true;
                                    }
                                    else
                                    {
                                        success = DateTime.TryParse(modValue.ToString(), out result);
                                    }

                                    if (success)
                                    {
                                        storedKeyword.SetValue(result);
                                        if (!retVal) retVal = true;
                                        break;
                                    }
                                    throw new TaskTypeConfigurationException(string.Concat(new object[] { "Property ", modSetting.PropertyName, " does not have valid datetime value: ", modValue}));
                                }
                                else
                                {
                                    // A non-null value whose text is empty throws a configuration
                                    // error instead of clearing the keyword, unlike an empty
                                    // constant.
                                    string propValue = modValue.ToString();
                                    if (string.IsNullOrEmpty(propValue))
                                    {
                                        throw new TaskTypeConfigurationException("Property " + modSetting.PropertyName + " does not have a value");
                                    }

                                    storedKeyword.SetLocalizedString(propValue);

                                    if (!retVal) retVal = true;
                                }
                                break;
                            case KeyValueSource.WorkflowItemKeyword:
                                // The stored value is the source keyword from the work item; a
                                // null entry, meaning no non-blank keyword was found, leaves the
                                // record unchanged.
                                IKeyword newKeyword = modValue as IKeyword;
                                if (newKeyword != null)
                                {
                                    trace.Write(WorkflowTraceLevel.Warning, $"Modifying keyword value of type {storedKeyword.KeywordType.NameLocalized}(#{storedKeyword.KeywordType.ID}) based on keyword from {storedKeyword.LocalizedStringWithSecurityMasking} to {newKeyword.LocalizedStringWithSecurityMasking}");

                                    // The source keyword is converted to this setting's keyword
                                    // type and then replaces the stored keyword by removal and
                                    // re-add, rather than having its value set in place.
                                    IKeyword goodKeyword = WorkflowUtils.WorkflowCopyKeyword(session, newKeyword, keyType, false);
                                    keyRecord.RemoveKeyword(storedKeyword);
                                    keyRecord.AddKeyword(goodKeyword);

                                    if (!retVal) retVal = true;
                                }
                                break;
                        }
                        #pragma warning restore S1121
                    }
                }
            }


            // An exception from parsing or a configuration check leaves the records and settings
            // handled before it already modified, since nothing in this method undoes them.
            return retVal;
        }

        #endregion
    }
}
