/*
 * Reads, writes and copies keywords on work items for workflow tasks, as one shared service.
 * Single-keyword adds all end in TryAddKeywordToDocument(IKeyword), which checks that the item's
 * type has the keyword type. The typed and localized overloads first build a keyword from its
 * type, and CopyKeywordToOtherDocument routes to them or to the system-keyword helpers on
 * _taskExecutionUtils. Bulk copying runs from CopyAllKeywordsToOtherDocument into
 * CopyKeywordsToOtherDocument. That method asks AllowedToCopyKeywordType whether anything may
 * move, blanks destination keywords as CopyKeywordsOptions says, then adds loose keywords and
 * primary-key records. The autofill methods look up keyset records by the item's values of the
 * keyset's first keyword type, optionally filtered by a secondary type, to read, update or test
 * record values.
 */
namespace Meldanix.Workflow.Core.Tasks.Utilities
{
    using Meldanix.Workflow.Shared;
    using Meldanix.Workflow.Tasks.Utilities;
    using Microsoft.Extensions.DependencyInjection;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using Common = Meldanix.Common;
    using Core = Meldanix.Core;
    using Logging = Meldanix.Logging;
    using Services = Meldanix.Workflow.Services;
    using Tasks = Meldanix.Workflow.Tasks;

    /// <summary>
    /// Registered behind ITaskExecutionKeywordUtils with a singleton lifetime, so one instance
    /// serves every caller; it holds no state besides the two injected services below.
    /// </summary>
    [DependencyInjected(ServiceLifetime.Singleton, typeof(ITaskExecutionKeywordUtils))]
    internal class TaskExecutionKeywordUtils : ITaskExecutionKeywordUtils
    {
        /// <summary>
        /// Used only to write a failure entry when CheckIfKeywordsAreReadOnly finds one of the
        /// records-management locks.
        /// </summary>
        private readonly Services.ITransactionLogService _transactionLogService;
        /// <summary>
        /// Supplies the WorkItems helpers that read and write system keywords. They are used when a
        /// keyword type ID is zero or below in CopyKeywordToOtherDocument, and when it is negative
        /// in GetWorkItemKeywordValues.
        /// </summary>
        private readonly Tasks.ITaskExecutionUtils _taskExecutionUtils;

        /// <summary>
        /// Both services are required; a null one fails its guard before any field is assigned, so
        /// a built instance always holds both.
        /// </summary>
        public TaskExecutionKeywordUtils(Services.ITransactionLogService transactionLogService, Tasks.ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(transactionLogService, nameof(transactionLogService));
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            this._transactionLogService = transactionLogService;
            this._taskExecutionUtils = taskExecutionUtils;
        }

        /// <summary>
        /// Decides whether a task must skip the item because its keywords cannot be changed. Items
        /// that carry no keywords return false. When the keywords are read-only it always returns
        /// true and marks the execution Failed. It also traces the lock and writes a transaction
        /// log entry when one of three records-management locks is found.
        /// </summary>
        public bool CheckIfKeywordsAreReadOnly(IWorkItem item, Tasks.ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // Work items without keywords have nothing to protect, so they never count as
            // read-only here.
            IWorkItemWithKeywords documentObject = item as IWorkItemWithKeywords;
            if (documentObject == null)
            {
                return false;
            }

            if (documentObject.IsKeywordsReadOnly)
            {
                bool isLockedByRM, isLockedByECD, isLockedByDocumentRetentionModule;
                // The three lock checks need the document API. A read-only item that is not a
                // document is treated as locked by records management, so it still gets a trace
                // line and a log entry.
                Meldanix.IDocument itemDocument = item as Meldanix.IDocument;
                if (itemDocument != null)
                {
                    // Each check asks for the RMLock type with a different sub-lock, so the three
                    // flags are independent and more than one can be true.
                    isLockedByRM = itemDocument.IsLocked(Meldanix.LockTypes.RMLock, Meldanix.DocLockLockTypes.Rm_Rm_Lock);
                    isLockedByECD = itemDocument.IsLocked(Meldanix.LockTypes.RMLock, Meldanix.DocLockLockTypes.Rm_ExternalClinicalDocument_Retention_Lock);
                    isLockedByDocumentRetentionModule = itemDocument.IsLocked(Meldanix.LockTypes.RMLock, Meldanix.DocLockLockTypes.Rm_EDoc_Lock);
                }
                else
                {
                    isLockedByRM = true;
                    isLockedByECD = false;
                    isLockedByDocumentRetentionModule = false;
                }

                // Set before the lock tests. An item whose keywords are read-only for any other
                // reason also ends Failed and returns true, just without a trace line or log
                // entry.
                args.LastExecutionStatus = Tasks.LastExecutionStatus.Failed;
                if (isLockedByRM || isLockedByECD || isLockedByDocumentRetentionModule)
                {

                    // With no queue on the arguments, the transaction log entry is written against
                    // queue 0.
                    long queueID = args.Queue == null ? 0 : args.Queue.ID;

                    string failureResourceID = string.Empty;
                    // Locks are tested in a fixed order and only the first match is reported. For
                    // example, an item holding both the records-management lock and the retention
                    // lock is logged with the records-management resource ID.
                    if (isLockedByRM)
                    {
                        failureResourceID = "STR_RC_ACTIONFAILEDDOCLOCKEDBYRM";
                        // Trace lines here are Warning level; the log entry written below carries
                        // the resource ID picked in this branch.
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, "Could not execute task on work item " + item.IdentificationStringShort + ". Item is locked by Records Management");                      
                    }
                    else if (isLockedByECD)
                    {
                        failureResourceID = "STR_RC_ACTFAILDOCLOCKEDBYEXTCLINDOC";
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, "Could not execute task on work item " + item.IdentificationStringShort + ". Item is locked with External Clinical Document lock");
                    }
                    else
                    {
                        failureResourceID = "STR_RC_ACTFAILDOCRETENTIONLOCK";
                        args.WorkflowTrace.Write(WorkflowTraceLevel.Warning, "Could not execute task on work item " + item.IdentificationStringShort + ". Item is locked by Document Retention");
                    }
                    // Records the failure against the session, lifecycle, queue, item and task
                    // with the chosen resource ID; the zeros and the final true are the same for
                    // every lock kind.
                    _transactionLogService.CreateEntry(
                        args.Session, 
                        args.LifeCycleID, 
                        queueID,
                        item,
                        ObjectType.Item,
                        args.TaskID,
                        args.TaskName,
                        0,
                        0,
                        0,
                        failureResourceID,
                        true
                    );
                }

                // Read-only keywords alone decide the outcome, so true is returned whether or not
                // a lock was identified.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Central add path used by the other add overloads and, through them, by
        /// CopyKeywordToOtherDocument. The keyword must be the concrete Common.Core keyword class,
        /// or the cast throws InvalidCastException. Returns true only when the item's TryAddKeyword
        /// accepts it; an unassigned keyword type or a rejected add gives false plus an Error-level
        /// trace.
        /// </summary>
        public bool TryAddKeywordToDocument(
            Meldanix.ISession session, 
            IWorkflowTrace trace, 
            IWorkItemWithKeywords item, 
            Meldanix.Keywords.IKeyword newKeywordIn)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(newKeywordIn, nameof(newKeywordIn));

            Common.Core.Keywords.Keyword newKeyword = (Common.Core.Keywords.Keyword)newKeywordIn;

            bool success = false;
            // A keyword whose type is not assigned to the item's type is refused before
            // TryAddKeyword runs, and falls through to the error trace below with success still
            // false.
            if (item.KeywordTypes.Find(newKeyword.KeywordType.ID) == null)
            {
                trace.Write(string.Format("Keyword Type [{0}] {1} is not assigned to Work Item {2} Type {3}", newKeyword.KeywordType.ID, newKeyword.KeywordType.Name, item.IdentificationStringShort, item.ItemTypeID));
            }
            else
            {
                try
                {
                    trace.Write("Attempting to add keyword of type '" + newKeyword.KeywordType.NameLocalized + "' with value of '" + newKeyword.LocalizedString + "'");
                    // Only InvalidOperationException is caught and traced below; an exception of
                    // any other type leaves this method and reaches the caller.
                    success = item.TryAddKeyword(newKeyword, Meldanix.Keywords.KeywordCopyOptions.OverrideKeyOptions, Meldanix.FailureOptions.AbortAndReturnFalse);
                }
                catch (InvalidOperationException ioex)
                {
                    trace.Write(WorkflowTraceLevel.Error, ioex.Message);
                }
            }

            if (!success)
            {
                // Reached for the unassigned-type case and for a rejected or throwing add alike,
                // so every false return leaves one Error-level line naming the value, keyword type
                // and item.
                Meldanix.Core.IKeywordValue value = newKeyword.Value;
                trace.Write(WorkflowTraceLevel.Error, string.Format(CultureInfo.CurrentCulture, 
                    "Failed to add Keyword Value '{0}' Type [{1}] {2} to Item [{3}] {4}", value.GetNormalizedString(), newKeyword.KeywordType.ID,
                    newKeyword.KeywordType.Name, item.ID, item.Name));
            }
            return success;
        }

        /// <summary>
        /// Builds a keyword of the given type from a typed value and passes it to the central add.
        /// keywordTypeID must be nonzero; value is not checked and goes to SetValue as given. If
        /// the item has no such keyword type, the result is false with a normal-level trace and no
        /// Error line.
        /// </summary>
        public bool TryAddKeywordToDocument<T>(
            Meldanix.ISession session, 
            IWorkflowTrace trace, 
            IWorkItemWithKeywords item, 
            long keywordTypeID,
            T value)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotZero(keywordTypeID, nameof(keywordTypeID));
            Guard.DoNotVerify(value);

            bool success = false;
            // Looking the type up through the item checks the assignment and also yields the type
            // object whose CreateKeyword makes the new keyword with this session.
            Meldanix.Keywords.IKeywordType keywordType = item.KeywordTypes.Find(keywordTypeID);
            if (keywordType == null)
            {
                trace.Write(string.Format("Keyword Type Id {0} is not assigned to Work Item {1} Type {2}", keywordTypeID, item.IdentificationStringShort, item.ItemTypeID));
            }
            else
            {
                Meldanix.Keywords.IKeyword newKeyword = keywordType.CreateKeyword(session);
                newKeyword.SetValue(value);
                // The central overload repeats the assignment check and adds the Error trace if
                // the item rejects the keyword.
                success = TryAddKeywordToDocument(session, trace, item, newKeyword);
            }

            return success;
        }

        /// <summary>
        /// Adds a keyword whose value arrives as localized text. keyvalue must not be null, empty
        /// or whitespace. Text the keyword type cannot accept gives false with a Normal-level trace
        /// and never reaches the item, so no Error-level line is written for that case.
        /// </summary>
        public bool TryAddKeywordToDocumentLocalized(
            Meldanix.ISession session, 
            IWorkflowTrace trace, 
            IWorkItemWithKeywords item,
            long keywordTypeID, 
            string keyvalue)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.StringIsNotNullOrWhitespace(keyvalue, nameof(keyvalue));
            Guard.DoNotVerify(keywordTypeID);

            bool success = false;
            Meldanix.Keywords.IKeywordType keywordType = item.KeywordTypes.Find(keywordTypeID);
            if (keywordType == null)
            {
                trace.Write(string.Format("Keyword Type Id {0} is not assigned to Work Item {1} Type {2}", keywordTypeID, item.IdentificationStringShort, item.ItemTypeID));
            }
            else
            {
                Meldanix.Keywords.IKeyword newKeyword = keywordType.CreateKeyword(session);

                // The result of TrySetLocalizedString is the method's outcome when the text is
                // refused; only accepted text goes on to the central add.
                success = newKeyword.TrySetLocalizedString(keyvalue);
                if (!success)
                {                   
                    trace.Write(WorkflowTraceLevel.Normal, string.Format(
                        "Key Type ID {0} '{1}': unable to set localized value '{2}'", keywordTypeID, keywordType.Name, keyvalue)
                    );
                }
                else
                {
                    success = TryAddKeywordToDocument(session, trace, item, newKeyword);
                }
            }
            return success;
        }

        /// <summary>
        /// Copies one keyword type's values between two items. A source type ID of zero or below
        /// reads a single system keyword value through WorkItems; a positive ID copies each stored
        /// keyword of that type. On the destination, an ID of zero or below writes a system
        /// keyword, the same ID adds the keyword object as is, and a different ID converts through
        /// WorkflowCopyKeyword. Returns true once anything was written.
        /// </summary>
        public bool CopyKeywordToOtherDocument(
            Meldanix.ISession session,
            IWorkflowTrace trace,
            IWorkItemWithKeywords sourceDocument,
            IWorkItemWithKeywords destDocument,
            long sourceKeywordTypeID,
            long destKeywordTypeID,
            long lifeCycleID,
            bool truncateVAlueIfLong = false)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));
            Guard.VerifyArgumentNotNull(sourceDocument, nameof(sourceDocument));
            Guard.VerifyArgumentNotNull(destDocument, nameof(destDocument));
            Guard.DoNotVerify(sourceKeywordTypeID);
            Guard.DoNotVerify(destKeywordTypeID);
            Guard.DoNotVerify(lifeCycleID);

            bool success = false;

            if (sourceKeywordTypeID <= 0)
            {
                // The false sits in the position GetWorkItemKeywordValues uses for
                // stripTimeFromDates, so date system values keep their time part here.
                object value = _taskExecutionUtils.WorkItems.GetSystemKeywordValue(session, sourceDocument, sourceKeywordTypeID, false, lifeCycleID, true);
                if (destKeywordTypeID <= 0)
                {
                    success = _taskExecutionUtils.WorkItems.SetSystemKeywordValue(session, trace, destDocument, destKeywordTypeID, value, lifeCycleID);
                }
                else
                {
                    // A regular destination receives the system value as its ToString text, which
                    // TryAddKeywordToDocumentLocalized must accept for the destination type; text
                    // it refuses gives false.
                    string keyValueToCopy = value.ToString();
                    // Any exception from the add goes to the error viewer only, not the trace, and
                    // leaves success false so the closing "No keyword copied" trace still appears.
                    try
                    {
                        success = TryAddKeywordToDocumentLocalized(session, trace, destDocument, destKeywordTypeID, keyValueToCopy);
                    }
                    catch (Exception ex)
                    {
                        Logging.ErrorViewerWriter.Write(0, ex.Message, Microsoft.Extensions.Logging.LogLevel.Error);
                    }
                }

                if (success)
                {
                    trace.Write("Copied keyword value '{0}' from source work item #{1} to destination work item #{2}: source keyword type #{3} and destination keyword type #{4}", value, sourceDocument.ID, destDocument.ID, sourceKeywordTypeID, destKeywordTypeID);
                }
            }
            else
            {
                // Both type objects come from the data source's full keyword type list, not from
                // either item; the destination type object is only used for the message in the
                // catch below.
                Common.Core.Keywords.KeywordTypeList allKeywordTypes = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(session.DataSourceName);
                Meldanix.Common.Core.Keywords.KeywordType sourceKeywordType = allKeywordTypes.Find(sourceKeywordTypeID);
                Meldanix.Common.Core.Keywords.KeywordType destinationKeywordType = allKeywordTypes.Find(destKeywordTypeID);
                // Every stored source value of the type is visited in turn, so a multi-value
                // keyword type can add several values to the destination.
                foreach (Common.Core.Keywords.Keyword keywordToCopy in sourceDocument.GetKeywordsOfType(sourceKeywordType).Cast<Common.Core.Keywords.Keyword>())
                {
                    // A blank value ends the whole loop with a warning. Values after it are not
                    // copied, while values added before it keep success true.
                    if (keywordToCopy.IsBlank)
                    {
                        trace.Write(WorkflowTraceLevel.Warning, string.Format("Keyword of Type {0} '{1}' is blank on Source Item {2} '{3}' and will not be copied to {4} '{5}'",
                        keywordToCopy.KeywordType.ID, keywordToCopy.KeywordType.Name, sourceDocument.ID, sourceDocument.Name, destDocument.ID, destDocument.Name));
                        break;
                    }

                    // A system keyword takes one value, so only the first source value is written.
                    // The loop ends whether or not SetSystemKeywordValue succeeded.
                    if (destKeywordTypeID <= 0)
                    {
                        success = _taskExecutionUtils.WorkItems.SetSystemKeywordValue(session, trace, destDocument, destKeywordTypeID, keywordToCopy.RawValue, lifeCycleID);
                        if (success)
                        {
                            trace.Write("Set system keyword(#{0}) with value '{1}' on document #{2}", destKeywordTypeID, keywordToCopy.LocalizedStringWithSecurityMasking, sourceDocument.ID);
                        }

                        break;
                    }

                    // With matching type IDs the source keyword object itself is added without
                    // conversion, and success is set once AddKeyword returns.
                    if (destKeywordTypeID == sourceKeywordTypeID)
                    {
                        destDocument.AddKeyword(keywordToCopy);
                        success = true;
                        trace.Write("Added keyword with value '{0}' to document #{1}", keywordToCopy.LocalizedStringWithSecurityMasking, sourceDocument.ID);
                    }
                    else {
                        try
                        {
                            // Converts the value into the destination type, truncating long values
                            // when asked. A null result means there is nothing to add, and success
                            // is left as it was so earlier values still count.
                            Meldanix.Keywords.IKeyword newKeyword = WorkflowUtils.WorkflowCopyKeyword(session, keywordToCopy, destKeywordTypeID, truncateVAlueIfLong);  
                            
                            if (newKeyword != null) {
                                destDocument.AddKeyword(newKeyword);
                                success = true;
                            }
                        }
                        catch (Exception ex) {
                            // A failed conversion is written to both the trace and the error
                            // viewer, and the loop goes on to the next source value.
                            string exMessage = string.Format(
                                "Failed to copy Keyword Value '{0}' {1} '{2}' from Source Item {3} '{4}' to Type {5} '{6}' on {7} '{8}': {9}", 
                                keywordToCopy.Value.GetNormalizedString(), keywordToCopy.KeywordType.ID, keywordToCopy.KeywordType.Name, sourceDocument.ID, sourceDocument.Name, destinationKeywordType.ID, destinationKeywordType.Name, destDocument.ID, destDocument.Name, ex
                            );
                            trace.Write(WorkflowTraceLevel.Normal, exMessage);
                            Logging.ErrorViewerWriter.Write(0, exMessage, Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                    }
                }
            }

            // Success from any branch suppresses this line. It appears for an empty source, a
            // blank first value, or a run where every write failed.
            if (!success)
            {
                trace.Write("No keyword copied from source work item #{0} to destination work item #{1}: source keyword type #{2} and destination keyword type #{3}", sourceDocument.ID, destDocument.ID, sourceKeywordTypeID, destKeywordTypeID);
            }

            return success;
        }

        /// <summary>
        /// Returns new keywords of type keynum taken from autofill keyset records that match the
        /// item. The keyset's first keyword type is the lookup key, and each item value of that
        /// type is searched separately. When secondaryKTID is positive, a record must also hold a
        /// value of that type equal to one of the item's values of it. keysetID and keynum must be
        /// positive. When nothing matches, an empty list is returned, never null.
        /// </summary>
        public Meldanix.ICoreObjectList<Meldanix.Keywords.IKeyword> GetKeywordsFromAutoFillValue(
            Meldanix.ISession sessionIn,
            IWorkflowTrace trace,
            IWorkItemWithKeywords item,
            long keysetID,
            long secondaryKTID,
            long keynum)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));
            Guard.VerifyArgumentGreaterThanZero(keysetID, nameof(keysetID));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(secondaryKTID);
            Guard.VerifyArgumentGreaterThanZero(keynum, nameof(keynum));

            Core.Session session = (Core.Session)sessionIn;
            Common.Core.CoreObjectList<Meldanix.Keywords.IKeyword> results = new Common.Core.CoreObjectList<Meldanix.Keywords.IKeyword>();

            Core.Keyset keyset = Core.Keyset.GetKeysets(session.DataSourceName).Find(keysetID);
            
            Meldanix.Common.Core.Keywords.KeywordType keytype = null;
            // Only the first of the keyset's keyword types is used as the lookup key; a keyset
            // with no keyword types throws a plain Exception.
            if (keyset.KeywordTypes.Count > 0)                     
            {
                keytype = keyset.KeywordTypes[0];
            }
            if (keytype == null)
            {
                throw new Exception("Invalid autofill keyset: no keywords");
            }

            // Each item value of the primary type is a separate lookup, so an item with two
            // primary values can gather results from two sets of records.
            foreach (Common.Core.Keywords.Keyword keyword in item.GetKeywordsOfType(keytype).Cast<Common.Core.Keywords.Keyword>())
            {

                // The results object is disposed after each lookup, and a null result makes that
                // value be skipped without a trace.
                using (Meldanix.IKeysetDataResults res = keyset.FindData(session, keyword))
                {
                    if (res != null)
                    {
                        while (res.MoveNext())
                        {
                            Meldanix.IKeysetData r = res.Current;
                            bool include = true;
                            // A secondaryKTID of zero or below turns the filter off, and every
                            // record found is included. Otherwise include starts false and becomes
                            // true at the first record value of that type that compares as 0
                            // against any item value of the type.
                            if (secondaryKTID > 0)
                            {
                                include = false;
                                foreach (Meldanix.IKeysetValue v in r.KeysetValues)
                                {
                                    if (v.KeywordType.ID == secondaryKTID)
                                    {
                                        foreach (Meldanix.Keywords.IKeyword k in item.GetKeywordsOfType(v.KeywordType))
                                        {
                                            if (v.CompareToKeyword(k) == 0)
                                            {
                                                include = true;
                                                break;
                                            }
                                        }
                                    }
                                    // Scanning of record values stops at the first secondary
                                    // match, so the remaining values are not compared.
                                    if (include)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (include)
                            {
                                // Every record value of type keynum is copied, and several records
                                // can give the same value, so the list can hold duplicates. A
                                // value whose copy into the new keyword fails is left out.
                                foreach (Meldanix.IKeysetValue v in r.KeysetValues)
                                {
                                    if (v.KeywordType.ID == keynum)
                                    {
                                        Meldanix.Keywords.IKeyword k = v.KeywordType.CreateKeyword(session);
                                        if (v.CopyValueToKeyword(k))
                                        {
                                            results.Add(k);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The message names the primary type and, when the filter is on, the secondary type
            // too. The same text goes to both the trace and the error viewer.
            if (results.Count == 0)
            {
                string errorMessage;
                if (secondaryKTID > 0)
                {
                    errorMessage = string.Format("Failed to find Keyword Types [{0}, {1}] on Item {2} '{3}'", 
                        keytype.ID, secondaryKTID,item.ID, item.Name);
                }
                else
                {
                    errorMessage = string.Format("Failed to find Keyword Type [{0}] on Item {1} '{2}'", 
                        keytype.ID, item.ID, item.Name);
                }

                trace.Write(WorkflowTraceLevel.Warning, errorMessage);
                Logging.ErrorViewerWriter.Write(0, errorMessage, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            return results;
        }

        /// <summary>
        /// Writes newKey's value into the matching autofill keyset records. Records are found as in
        /// GetKeywordsFromAutoFillValue, through each item value of the keyset's first keyword type
        /// and the optional secondaryKTID filter. In each included record, values of newKey's type
        /// that differ from it are overwritten, and the record is stored back as an update. Returns
        /// true once at least one update has been stored.
        /// </summary>
        public bool SetAutoFillValueToKeyword(
            Meldanix.ISession sessionIn,
            long keysetID,
            long secondaryKTID,
            IWorkItemWithKeywords item,
            Meldanix.Keywords.IKeyword newKey,
            IWorkflowTrace trace)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.DoNotVerify(keysetID);
            Guard.DoNotVerify(secondaryKTID);
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(newKey, nameof(newKey));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));

            Core.Session session = (Core.Session)sessionIn;

            bool success = false;

            Core.Keyset keyset = Core.Keyset.GetKeysets(session.DataSourceName).Find(keysetID);
            // An unknown keysetID throws TaskTypeConfigurationException before any lookup is made.
            if (keyset == null)
            {
                throw new Tasks.TaskTypeConfigurationException("Invalid Autofill Set");
            }

            Meldanix.Common.Core.Keywords.KeywordType keytype = null;
            if (keyset.KeywordTypes.Count > 0)                     
            {
                keytype = keyset.KeywordTypes[0];
            }
            if (keytype == null)
            {
                throw new Exception("Invalid autofill keyset: no keywords");
            }

            foreach (Common.Core.Keywords.Keyword keyword in item.GetKeywordsOfType(keytype).Cast<Meldanix.Keywords.IKeyword>())
            {

                using (Core.KeysetDataResults res = keyset.FindData(session, keyword))
                {
                    if (res != null)
                    {
                        // count tallies records found for the current primary value only. It
                        // restarts for each item keyword and drives the "No autofill keyword set
                        // record found" trace.
                        int count = 0;
                        while (res.MoveNext())
                        {
                            Core.KeysetData r = (Core.KeysetData)res.Current;
                            count++;
                            bool include = true;
                            if (secondaryKTID > 0)
                            {
                                include = false;
                                foreach (Core.KeysetValue v in r.KeysetValues)
                                {
                                    if (v.KeywordType.ID == secondaryKTID)
                                    {
                                        // The secondary type object is looked up again for each
                                        // matching record value. An ID that does not resolve
                                        // throws TaskTypeConfigurationException, which can happen
                                        // after earlier records were already stored.
                                        Meldanix.Common.Core.Keywords.KeywordType sKeytype = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, secondaryKTID);

                                        if (sKeytype == null)
                                        {
                                            throw new Tasks.TaskTypeConfigurationException("Invalid Second keyword type");
                                        }

                                        foreach (Meldanix.Keywords.IKeyword k in item.GetKeywordsOfType(sKeytype))
                                        {
                                            if (v.CompareToKeyword((Meldanix.Common.Core.Keywords.Keyword)k) == 0)
                                            {
                                                include = true;
                                                break;
                                            }
                                        }
                                    }
                                    if (include)
                                    {
                                        break;
                                    }
                                }
                            }

                            if (include)
                            {
                                bool keyFound = false;
                                foreach (Core.KeysetValue v in r.KeysetValues)
                                {
                                    // Values already equal to newKey are skipped, so such a record
                                    // is not stored again and counts as not modified. For example,
                                    // a record holding 'A' with newKey 'B' is changed to 'B' and
                                    // stored, while a record already holding 'B' is left alone.
                                    if (v.KeywordType.ID == newKey.KeywordType.ID && v.CompareToKeyword((Meldanix.Common.Core.Keywords.Keyword)newKey) != 0)
                                    {
                                        trace.Write(string.Format("Modifying keyword value from '{0}' to '{1}' of type {2}(#{3}) in autofill keyword set", 
                                            v, newKey.LocalizedStringWithSecurityMasking, v.KeywordType.NameLocalized, v.KeywordType.ID)
                                        );
                                        v.CopyValueFromKeyword((Meldanix.Common.Core.Keywords.Keyword)newKey);
                                        keyFound = true;                                        
                                    }
                                }

                                if (keyFound)
                                {                                   
                                    // Each modified record is stored on its own. Later successful
                                    // stores still happen, but only the first is traced, because
                                    // success is already true.
                                    if (keyset.StoreData(session, r, Core.Keyset.StoreDataType.Update))
                                    {
                                        if (!success)
                                        { 
                                            trace.Write(string.Format("Set new keyword value '{0}' of type {1}(#{2}) for autofill keyword set {3}(#{4}) whose primary key value is {5}", 
                                                newKey.LocalizedStringWithSecurityMasking, newKey.KeywordType.NameLocalized, newKey.KeywordType.ID, 
                                                keyset.NameLocalized, keyset.ID, keyword.LocalizedStringWithSecurityMasking)
                                            );
                                            success = true;
                                        }
                                    }
                                    else
                                    {
                                        // A failed store is traced and does not change success, so
                                        // an earlier stored record still makes the method return
                                        // true.
                                        trace.Write(string.Format("Failed to store modified autofill keyword set record of type {0}(#{1})", 
                                            keyset.NameLocalized, keyset.ID)
                                        );
                                    }
                                }
                                else
                                {
                                    trace.Write(string.Format("No autofill keyword set record of type {0}(#{1}) is modified", 
                                        keyset.NameLocalized, keyset.ID)
                                    );
                                }
                            }
                            else
                            {
                                // Traced once for each record that the secondary filter rejects.
                                trace.Write(string.Format("No autofill keyword set record of type {0}(#{1}) is matched with secondary keyword of type #{2} to modify", 
                                    keyset.NameLocalized, keyset.ID, secondaryKTID)
                                );
                            }
                        }
                        // Finding no records for a primary value is traced, and the loop moves to
                        // the next primary value without touching success.
                        if (count == 0)
                        {
                            trace.Write(string.Format("No autofill keyword set record found based on '{0}' on primary keyword of type {1}(#{2}) from work item #{3}",
                                keyword.NormalizedString, keyword.KeywordType.NameLocalized, keyword.KeywordType.ID, item.ID)
                            );
                        }
                    }
                    else
                    {
                        trace.Write(string.Format("Failed to create autofill keyword set result based on '{0}' on primary keyword of type {1}(#{2}) from work item #{3}", 
                            keyword.NormalizedString, keyword.KeywordType.NameLocalized, keyword.KeywordType.ID, item.ID)
                        );
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Maps IDs to keyword type objects from the data source's full type list, keeping input
        /// order. IDs that are not found are skipped without notice, and repeated IDs give repeated
        /// entries. The result can therefore be shorter than the input, and an empty ID sequence
        /// gives an empty list.
        /// </summary>
        public Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> GetKeywordTypesForIDs(string dataSourceName, IEnumerable<long> keywordTypeIDList)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));
            Guard.VerifyArgumentNotNull(keywordTypeIDList, nameof(keywordTypeIDList));

            Common.Core.CoreObjectList<Meldanix.Keywords.IKeywordType> keywordTypes = new Common.Core.CoreObjectList<Meldanix.Keywords.IKeywordType>();
            Common.Core.Keywords.KeywordTypeList allKeywordTypes = Meldanix.Common.Core.Keywords.KeywordType.GetKeywordTypes(dataSourceName);
            foreach (long keywordTypeID in keywordTypeIDList)
            {
                Meldanix.Common.Core.Keywords.KeywordType keywordType = allKeywordTypes.Find(keywordTypeID);
                if (keywordType != null)
                {
                    keywordTypes.Add(keywordType);
                }
            }

            return keywordTypes;
        }

        /// <summary>
        /// Copies the keywords whose types are in copyKeywordTypes from one item to another, in
        /// three steps. First it decides whether anything may be copied, then it blanks destination
        /// keywords as options demands, then it adds source keywords and primary-key keyword
        /// records. If the first step finds nothing, the destination is untouched and false is
        /// returned. Otherwise the result is true if any keyword was blanked or any keyword or
        /// record was added.
        /// </summary>
        public bool CopyKeywordsToOtherDocument(
            Meldanix.ISession session,
            IWorkflowTrace trace,
            IWorkItemWithKeywords sourceDocument,
            IWorkItemWithKeywords destDocument,
            Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> copyKeywordTypes,
            CopyKeywordsOptions options,
            IKeywordRecordCopyCreationStrategy copyStrategy)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));
            Guard.VerifyArgumentNotNull(sourceDocument, nameof(sourceDocument));
            Guard.VerifyArgumentNotNull(destDocument, nameof(destDocument));
            Guard.VerifyArgumentNotNull(copyKeywordTypes, nameof(copyKeywordTypes));
            Guard.VerifyArgumentNotNull(copyStrategy, nameof(copyStrategy));

            bool success = false;
            bool sourceContainsAllowedKeywords = false;

            // A source keyword counts only if AllowedToCopyKeywordType accepts its type: assigned
            // to the destination, listed in copyKeywordTypes, and stored in compatible record
            // types on both items. Each type rejected for its storage writes its own trace line.
            foreach (Meldanix.Keywords.IKeyword keyword in sourceDocument.Keywords)
            {
                if (AllowedToCopyKeywordType(keyword.KeywordType, sourceDocument, destDocument, copyKeywordTypes, trace))
                {
                    sourceContainsAllowedKeywords = true;
                    break;
                }
            }

            // With Both, the check widens to every keyword type assigned to the source item. A
            // source whose copyable types hold no values can then still clear matching destination
            // values.
            if (!sourceContainsAllowedKeywords && options == CopyKeywordsOptions.Both)
            {
                foreach (Meldanix.Keywords.IKeywordType keywordType in sourceDocument.KeywordTypes)
                {
                    if (AllowedToCopyKeywordType(keywordType, sourceDocument, destDocument, copyKeywordTypes, trace))
                    {
                        sourceContainsAllowedKeywords = true;
                        break;
                    }
                }
            }

            // Destination keywords are blanked with SetBlank while destDocument.Keywords is being
            // iterated, rather than removed. All blanking runs before the copy step, so values
            // added by this call are never blanked by it.
            if (sourceContainsAllowedKeywords)
            {
                // DeleteMissingKeywords ignores copyKeywordTypes. It blanks destination keywords
                // whose type the source item lacks, or whose storage differs from the source's.
                if (options == CopyKeywordsOptions.DeleteMissingKeywords)
                {
                    foreach (Meldanix.Keywords.IKeyword destKeyword in destDocument.Keywords)
                    {
                        // A type the source item does not have can never be copied here, so its
                        // destination value is dropped.
                        if (sourceDocument.KeywordTypes.Find(destKeyword.KeywordType.ID) == null)
                        {
                            trace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}", 
                                destKeyword.LocalizedStringWithSecurityMasking, destKeyword.KeywordType.NameLocalized, 
                                destKeyword.KeywordType.ID, destDocument.ID
                            );
                            destKeyword.SetBlank();
                            success = true;
                        }
                        else
                        {
                            Meldanix.Keywords.IKeywordRecordType sourceKeywordRecordTypeForKeywordType;
                            GetKeywordRecordTypeForKeywordType(sourceDocument.KeywordRecordTypes, destKeyword.KeywordType.ID, out sourceKeywordRecordTypeForKeywordType);

                            Meldanix.Keywords.IKeywordRecordType destKeywordRecordTypeForKeywordType;
                            GetKeywordRecordTypeForKeywordType(destDocument.KeywordRecordTypes, destKeyword.KeywordType.ID, out destKeywordRecordTypeForKeywordType);

                            // In this mode, a type whose record type cannot be found on either
                            // item keeps its destination value.
                            if (sourceKeywordRecordTypeForKeywordType != null && destKeywordRecordTypeForKeywordType != null)
                            {
                                // When both sides use primary-key storage, values are dropped only
                                // when the record types differ. For example, record type 5 on the
                                // source and 7 on the destination blanks the value, while the same
                                // record type on both keeps it.
                                if (sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey && destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey)
                                {
                                    if (sourceKeywordRecordTypeForKeywordType.ID != destKeywordRecordTypeForKeywordType.ID)
                                    {
                                        trace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}",
                                            destKeyword.LocalizedStringWithSecurityMasking, destKeyword.KeywordType.NameLocalized, 
                                            destKeyword.KeywordType.ID, destDocument.ID
                                        );
                                        destKeyword.SetBlank();
                                        success = true;
                                    }
                                }
                                else if (sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey || destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey)
                                {
                                    // In this branch exactly one side uses primary-key storage, so
                                    // the kinds differ and the value is dropped. Cross-reference
                                    // or linked storage on both sides keeps it.
                                    if (sourceKeywordRecordTypeForKeywordType.Type != destKeywordRecordTypeForKeywordType.Type)
                                    {
                                        trace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}", 
                                            destKeyword.LocalizedStringWithSecurityMasking, destKeyword.KeywordType.NameLocalized,
                                            destKeyword.KeywordType.ID, destDocument.ID
                                        );
                                        destKeyword.SetBlank();
                                        success = true;
                                    }
                                }
                            }
                        }
                    }
                }
                else if (options == CopyKeywordsOptions.DeleteKeywordsToBeCopied)
                {
                    // In this mode a destination keyword is marked when copyKeywordTypes does not
                    // contain its type. It is also marked when its type is listed but its storage
                    // clashes with the source in the same ways as in DeleteMissingKeywords. Listed
                    // types with matching storage are kept.
                    foreach (Meldanix.Keywords.IKeyword destKeyword in destDocument.Keywords)
                    {
                        bool toDelete = false;

                        if (!copyKeywordTypes.Contains(destKeyword.KeywordType))
                        {
                            toDelete = true;
                        }
                        else
                        {
                            Meldanix.Keywords.IKeywordRecordType sourceKeywordRecordTypeForKeywordType;
                            GetKeywordRecordTypeForKeywordType(sourceDocument.KeywordRecordTypes, destKeyword.KeywordType.ID, out sourceKeywordRecordTypeForKeywordType);

                            Meldanix.Keywords.IKeywordRecordType destKeywordRecordTypeForKeywordType;
                            GetKeywordRecordTypeForKeywordType(destDocument.KeywordRecordTypes, destKeyword.KeywordType.ID, out destKeywordRecordTypeForKeywordType);

                            if (sourceKeywordRecordTypeForKeywordType != null && destKeywordRecordTypeForKeywordType != null)
                            {
                                if (sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey && destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey)
                                {
                                    if (sourceKeywordRecordTypeForKeywordType.ID != destKeywordRecordTypeForKeywordType.ID)
                                    {
                                        toDelete = true;
                                    }
                                }
                                else if (sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey || destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey)
                                {
                                    if (sourceKeywordRecordTypeForKeywordType.Type != destKeywordRecordTypeForKeywordType.Type)
                                    {
                                        toDelete = true;
                                    }
                                }
                            }
                        }

                        if (toDelete)
                        {
                            trace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}", 
                                destKeyword.LocalizedStringWithSecurityMasking, destKeyword.KeywordType.NameLocalized, 
                                destKeyword.KeywordType.ID, destDocument.ID
                            );
                            destKeyword.SetBlank();
                            success = true;
                        }
                    }
                }
                else if (options == CopyKeywordsOptions.DeleteAllKeywords)
                {
                    // Blanks every destination keyword before the copy step, whatever its type or
                    // storage.
                    foreach (Meldanix.Keywords.IKeyword destKeyword in destDocument.Keywords)
                    {
                        trace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}", 
                            destKeyword.LocalizedStringWithSecurityMasking, destKeyword.KeywordType.NameLocalized,
                            destKeyword.KeywordType.ID, destDocument.ID
                        );
                        destKeyword.SetBlank();
                        success = true;
                    }
                }
                else if (options == CopyKeywordsOptions.Both || options == CopyKeywordsOptions.BothAllowBlanks)
                {
                    // For Both and BothAllowBlanks, only types in copyKeywordTypes are touched. A
                    // listed type is blanked when its record type is missing on either item, when
                    // both sides use the same primary-key record type, or when neither side uses
                    // primary-key storage. Mixed storage, or different primary-key record types,
                    // keeps the destination value.
                    foreach (Meldanix.Keywords.IKeyword destKeyword in destDocument.Keywords)
                    {
                        bool toDelete = false;

                        if (copyKeywordTypes.Contains(destKeyword.KeywordType))
                        {
                            Meldanix.Keywords.IKeywordRecordType sourceKeywordRecordTypeForKeywordType;
                            GetKeywordRecordTypeForKeywordType(sourceDocument.KeywordRecordTypes, destKeyword.KeywordType.ID, out sourceKeywordRecordTypeForKeywordType);

                            Meldanix.Keywords.IKeywordRecordType destKeywordRecordTypeForKeywordType;
                            GetKeywordRecordTypeForKeywordType(destDocument.KeywordRecordTypes, destKeyword.KeywordType.ID, out destKeywordRecordTypeForKeywordType);

                            if (sourceKeywordRecordTypeForKeywordType != null && destKeywordRecordTypeForKeywordType != null)
                            {
                                if (options == CopyKeywordsOptions.BothAllowBlanks)
                                {
                                    // BothAllowBlanks keeps the destination value when the source
                                    // has no non-blank value of this type, so blank sources never
                                    // clear the destination. With compatible storage, a source 'X'
                                    // blanks the destination's 'Y', while an empty source leaves
                                    // 'Y' in place.
                                    bool keepKeywordType = false;
                                    foreach (Meldanix.Keywords.IKeyword sourceKeyword in sourceDocument.Keywords.GetKeywordsOfType(destKeyword.KeywordType.ID))
                                    {
                                        if (!sourceKeyword.IsBlank)
                                        {
                                            keepKeywordType = true;
                                            break;
                                        }
                                    }

                                    if (!keepKeywordType)
                                    {
                                        continue;
                                    }
                                }

                                if (sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey && destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey && destKeywordRecordTypeForKeywordType.ID == sourceKeywordRecordTypeForKeywordType.ID)
                                {
                                    toDelete = true;
                                }
                                else if (sourceKeywordRecordTypeForKeywordType.Type != Meldanix.Keywords.KeywordStorageType.PrimaryKey && destKeywordRecordTypeForKeywordType.Type != Meldanix.Keywords.KeywordStorageType.PrimaryKey)
                                {
                                    toDelete = true;
                                }
                            }
                            else
                            {
                                toDelete = true;
                            }
                        }

                        if (toDelete)
                        {
                            trace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}", 
                                destKeyword.LocalizedStringWithSecurityMasking, destKeyword.KeywordType.NameLocalized, 
                                destKeyword.KeywordType.ID, destDocument.ID
                            );
                            destKeyword.SetBlank();
                            success = true;
                        }
                    }
                }
                else if (options == CopyKeywordsOptions.DeleteIfNotCopied || options == CopyKeywordsOptions.DeleteIfNotCopiedAllowBlanks)
                {
                    // DeleteIfNotCopied looks at types present on the source item rather than at
                    // copyKeywordTypes. Types missing on the source, or whose record type is not
                    // found, keep their destination values; all others follow the same storage
                    // rules as Both.
                    foreach (Meldanix.Keywords.IKeyword destKeyword in destDocument.Keywords)
                    {
                        if (sourceDocument.KeywordTypes.Find(destKeyword.KeywordType.ID) != null)
                        {
                            Meldanix.Keywords.IKeywordRecordType sourceKeywordRecordTypeForKeywordType;
                            GetKeywordRecordTypeForKeywordType(sourceDocument.KeywordRecordTypes, destKeyword.KeywordType.ID, out sourceKeywordRecordTypeForKeywordType);

                            Meldanix.Keywords.IKeywordRecordType destKeywordRecordTypeForKeywordType;
                            GetKeywordRecordTypeForKeywordType(destDocument.KeywordRecordTypes, destKeyword.KeywordType.ID, out destKeywordRecordTypeForKeywordType);

                            if (sourceKeywordRecordTypeForKeywordType != null && destKeywordRecordTypeForKeywordType != null)
                            {
                                // The AllowBlanks variant skips types whose source values are all
                                // blank or absent, as BothAllowBlanks does.
                                if (options == CopyKeywordsOptions.DeleteIfNotCopiedAllowBlanks)
                                {
                                    bool deleteKeywordType = false;
                                    foreach (Meldanix.Keywords.IKeyword sourceKeyword in sourceDocument.Keywords.GetKeywordsOfType(destKeyword.KeywordType.ID))
                                    {
                                        if (!sourceKeyword.IsBlank)
                                        {
                                            deleteKeywordType = true;
                                            break;
                                        }
                                    }

                                    if (!deleteKeywordType)
                                    {
                                        continue;
                                    }
                                }
                                
                                if (sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey && destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey && destKeywordRecordTypeForKeywordType.ID == sourceKeywordRecordTypeForKeywordType.ID)
                                {
                                    trace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}", 
                                        destKeyword.LocalizedStringWithSecurityMasking, destKeyword.KeywordType.NameLocalized, 
                                        destKeyword.KeywordType.ID, destDocument.ID
                                    );
                                    destKeyword.SetBlank();
                                    success = true;
                                }
                                else if (sourceKeywordRecordTypeForKeywordType.Type != Meldanix.Keywords.KeywordStorageType.PrimaryKey && destKeywordRecordTypeForKeywordType.Type != Meldanix.Keywords.KeywordStorageType.PrimaryKey)
                                {
                                    trace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}",
                                        destKeyword.LocalizedStringWithSecurityMasking, destKeyword.KeywordType.NameLocalized, 
                                        destKeyword.KeywordType.ID, destDocument.ID
                                    );
                                    destKeyword.SetBlank();
                                    success = true;
                                }
                            }
                        }
                    }
                }
            }

            // Loose keywords are copied first, then whole primary-key records; success turns true
            // on any addition.
            if (sourceContainsAllowedKeywords)
            {
                foreach (Meldanix.Keywords.IKeyword keyword in sourceDocument.Keywords)
                {
                    // A loose keyword is copied only if its type is assigned to the destination
                    // and listed in copyKeywordTypes, it sits outside primary-key records on both
                    // items, and it is not blank. The keyword object is added to the destination
                    // as is.
                    if (destDocument.KeywordTypes.Find(keyword.KeywordType.ID) != null && copyKeywordTypes.Find(keyword.KeywordType.ID) != null)
                    {
                        Meldanix.Keywords.IKeywordRecordType sourceKeywordRecordTypeForKeywordType;
                        GetKeywordRecordTypeForKeywordType(sourceDocument.KeywordRecordTypes, keyword.KeywordType.ID, out sourceKeywordRecordTypeForKeywordType);

                        Meldanix.Keywords.IKeywordRecordType destKeywordRecordTypeForKeywordType;
                        GetKeywordRecordTypeForKeywordType(destDocument.KeywordRecordTypes, keyword.KeywordType.ID, out destKeywordRecordTypeForKeywordType);

                        if (sourceKeywordRecordTypeForKeywordType != null && destKeywordRecordTypeForKeywordType != null && sourceKeywordRecordTypeForKeywordType.Type != Meldanix.Keywords.KeywordStorageType.PrimaryKey && destKeywordRecordTypeForKeywordType.Type != Meldanix.Keywords.KeywordStorageType.PrimaryKey && !keyword.IsBlank)
                        {
                            destDocument.AddKeyword(keyword);
                            trace.Write("Added keyword value '{0}' of type {1}(#{2}) from work item #{3} to work item #{4}", 
                                keyword.LocalizedStringWithSecurityMasking, keyword.KeywordType.NameLocalized, 
                                keyword.KeywordType.ID, sourceDocument.ID, destDocument.ID
                            );
                            success = true;
                        }
                    }
                }

                // Each primary-key record on the source is offered to copyStrategy, which builds
                // the destination record or returns null to skip it. Only the record's keywords
                // whose types are in copyKeywordTypes are set on the copy.
                foreach (Meldanix.Keywords.IKeywordRecord keywordRecord in sourceDocument.KeywordRecords)
                {
                    if (keywordRecord.KeywordRecordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey)
                    {
                        Meldanix.Keywords.IKeywordRecord newRecord = copyStrategy.CreateKeywordRecordCopy(session, destDocument, keywordRecord);

                        if (newRecord != null)
                        {
                            bool setKeyword = false;
                            foreach (Meldanix.Keywords.IKeyword keyword in keywordRecord.Keywords)
                            {
                                if (copyKeywordTypes.Find(keyword.KeywordType.ID) != null)
                                {
                                    newRecord.SetKeyword(keyword);
                                    setKeyword = true;
                                }
                            }

                            // A copy that received no listed keyword is never added to the
                            // destination.
                            if (setKeyword)
                            {
                                destDocument.AddKeywordRecord(newRecord);
                                success = true;
                                // The trace lists the new record's values with security masking,
                                // joined by ", ", for example "A, B".
                                string values = string.Empty;
                                if (newRecord != null)
                                {
                                    bool first = true;
                                    StringBuilder valuesSB = new StringBuilder();
                                    foreach (Meldanix.Keywords.IKeyword keyword in newRecord.Keywords)
                                    {
                                        if (first)
                                        {
                                            first = false;
                                        }
                                        else
                                        {
                                            valuesSB.Append(", ");
                                        }
                                        valuesSB.AppendFormat("{0}", keyword.LocalizedStringWithSecurityMasking);
                                    }
                                    values = valuesSB.ToString();
                                }
                                trace.Write("Added keyword record to work item #{0} with values: {1}", destDocument.ID, values);
                            }
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Calls CopyKeywordsToOtherDocument with copyKeywordTypes set to the source's own assigned
        /// types. The list then removes nothing, and only destination assignment and storage
        /// compatibility decide what moves.
        /// </summary>
        public bool CopyAllKeywordsToOtherDocument(
            Meldanix.ISession session,
            IWorkflowTrace trace,
            IWorkItemWithKeywords sourceDocument,
            IWorkItemWithKeywords destDocument,
            CopyKeywordsOptions options,
            IKeywordRecordCopyCreationStrategy copyStrategy)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));
            Guard.VerifyArgumentNotNull(sourceDocument, nameof(sourceDocument));
            Guard.VerifyArgumentNotNull(destDocument, nameof(destDocument));
            Guard.VerifyArgumentNotNull(copyStrategy, nameof(copyStrategy));

            Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> copyKeywordTypes = sourceDocument.KeywordTypes;
            return CopyKeywordsToOtherDocument(session, trace, sourceDocument, destDocument, copyKeywordTypes, options, copyStrategy);
        }

        /// <summary>
        /// Finds the first record type in allKeywordGroups that includes keywordTypeID, returning
        /// it with true, or null with false when none does. If a keyword type appeared in two
        /// record types, the earlier one in the list wins. Callers in this class ignore the return
        /// value and test the out value for null.
        /// </summary>
        public bool GetKeywordRecordTypeForKeywordType(Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordRecordType> allKeywordGroups, long keywordTypeID, out Meldanix.Keywords.IKeywordRecordType keyRecordType)
        {
            Guard.VerifyArgumentNotNull(allKeywordGroups, nameof(allKeywordGroups));
            Guard.DoNotVerify(keywordTypeID);

            keyRecordType = null;
            foreach (Meldanix.Keywords.IKeywordRecordType keywordRecordType in allKeywordGroups)
            {
                if (keywordRecordType.KeywordTypes.Find(keywordTypeID) != null)
                {
                    keyRecordType = keywordRecordType;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Evaluates an autofill rule against the records matched by the item's primary values.
        /// AutofillSetValueExists is true as soon as any record passes the secondary filter.
        /// AutofillSetValueCheckOperator with IsBlank is true when an included record has a
        /// non-blank value of checkKeyTypeID. With any other operator, each included record's first
        /// value of that type is compared with valuesToBeChecked. Any other rule type returns
        /// false.
        /// </summary>
        public bool CheckAutofillKeySetValue(
            Meldanix.ISession sessionIn,
            Tasks.RuleType ruleType,           
            long keySetID,           
            long secondaryKTID,
            IWorkItemWithKeywords item,
            long checkKeyTypeID,           
            Meldanix.ICoreObjectList<Meldanix.Keywords.IKeyword> valuesToBeChecked,
            Meldanix.Workflow.OperatorType keyOp,
            bool allowWildCards,
            IWorkflowTrace trace)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentGreaterThanZero(keySetID, nameof(keySetID));
            Guard.DoNotVerify(secondaryKTID);
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.DoNotVerify(checkKeyTypeID);
            Guard.DoNotVerify(valuesToBeChecked);
            Guard.DoNotVerify(keyOp);
            Guard.DoNotVerify(allowWildCards);
            Guard.DoNotVerify(trace);

            Core.Session session = (Core.Session)sessionIn;
            bool result = false;

            Core.Keyset keyset = Core.Keyset.GetKeysets(session.DataSourceName).Find(keySetID);
            if (keyset == null)
            {
                throw new Tasks.TaskTypeConfigurationException("Invalid Autofill Set");
            }

            // Only the first keyword type's ID is taken and then resolved again by ID. An empty
            // keyset or an ID that does not resolve throws a plain Exception.
            long keytypeID = 0;
            if (keyset.KeywordTypes.Count > 0)                     
            {
                keytypeID = keyset.KeywordTypes[0].ID;                
            }
            else
            {
                throw new Exception("Invalid autofill keyset: no keywords");
            }
            Meldanix.Common.Core.Keywords.KeywordType keytype = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, keytypeID);
            if (keytype == null)
            {
                throw new Exception("Invalid primary keyword type");
            }

            foreach (Meldanix.Keywords.IKeyword keyword in item.GetKeywordsOfType(keytype))
            {
                // The security override scope wraps a single lookup and is disposed with it,
                // including through the early returns below, so it lasts only while this primary
                // value is searched.
                using (session.Security.OverrideKeysetSecurtyKeywordCheck())
                {
                    int count = 0;
                    // This lookup passes the value's text without security masking, whereas the
                    // other autofill methods pass the keyword object itself.
                    using (Meldanix.IKeysetDataResults res = keyset.FindData(session, keyword.LocalizedStringWithoutSecurityMasking))
                    {
                        if (res != null)
                        {
                            while (res.MoveNext())
                            {
                                Meldanix.IKeysetData r = res.Current;
                                count++;
                                bool include = true;
                                // Same secondary filter as in the other autofill methods. Here the
                                // secondary type must resolve whenever the filter is on, even for
                                // records that have no value of it.
                                if (secondaryKTID > 0)
                                {
                                    Meldanix.Common.Core.Keywords.KeywordType skeytype = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, secondaryKTID);

                                    if (skeytype == null)
                                    {
                                        throw new Exception("Invalid secondary keyword type");
                                    }

                                    include = false;
                                    foreach (Meldanix.IKeysetValue v in r.KeysetValues)
                                    {
                                        if (v.KeywordType.ID == secondaryKTID)
                                        {
                                            foreach (Meldanix.Keywords.IKeyword k in item.GetKeywordsOfType(skeytype))
                                            {
                                                if (v.CompareToKeyword(k) == 0)
                                                {
                                                    include = true;
                                                    break;
                                                }
                                            }
                                        }
                                        if (include)
                                        {
                                            break;
                                        }
                                    }
                                }

                                if (include)
                                {
									// The first included record settles this rule. The method
									// returns true at once, leaving the using blocks, which
									// disposes the results and ends the override, and the summary
									// trace is not written.
									if(ruleType == Tasks.RuleType.AutofillSetValueExists)
									{
                                        trace.Write(string.Format("Find at least one autofill keyword set record of type {0}(#{1}) with primary key value '{2}' of type {3}(#{4})", 
                                            keyset.NameLocalized, keyset.ID, keyword.LocalizedStringWithSecurityMasking, keyword.KeywordType.NameLocalized, keyword.KeywordType.ID)
                                        );
										result = true;
										return result;
									}
									else if (ruleType == Tasks.RuleType.AutofillSetValueCheckOperator && keyOp == Meldanix.Workflow.OperatorType.IsBlank)
                                    {
                                        //Only check if there is any secondary key has non-blank value
                                        foreach (Meldanix.IKeysetValue v in r.KeysetValues)
                                        {
                                            // A checkKeyTypeID of 0 can never match, so with
                                            // IsBlank and no check type the result stays false.
                                            if (v.KeywordType.ID == checkKeyTypeID && checkKeyTypeID != 0 && !v.IsBlank)
                                            {
                                                trace.Write(string.Format("Find at least one autofill keyword set record of type {0}(#{1}) whose primary key of type {2}(#{3}) has value '{4}' and secondary key of type {5}(#{6}) has non-blank value '{7}'", 
                                                    keyset.NameLocalized, keyset.ID,
                                                    keyword.KeywordType.NameLocalized, keyword.KeywordType.ID, keyword.LocalizedStringWithSecurityMasking,
                                                    v.KeywordType.NameLocalized, v.KeywordType.ID, v.GetLocalizedString())
                                                );
                                                result = true;
                                                return result;
                                            }
                                        }
                                    }
									else if (ruleType == Tasks.RuleType.AutofillSetValueCheckOperator)
									{
										// Configured values are needed only for operators other
										// than IsBlank, and only once an included record is
										// reached; an item with no matching records returns false
										// without this check.
										if (valuesToBeChecked == null)
										{
                                            throw new Tasks.TaskTypeConfigurationException("Check Autofill Value rule should have some values configured");
										}

                                        foreach (Meldanix.IKeysetValue v in r.KeysetValues)
                                        {
											if (v.KeywordType.ID == checkKeyTypeID && checkKeyTypeID != 0)
											{
                                                bool requireAllValuesToMatch = false;
                                                // With NotEqualsWithLike and two or more values,
                                                // every comparison must be true. For values A and B,
                                                // the result is true only if both compare true, and
                                                // the first false one stops with false. In all other
                                                // cases the loop stops at the first true comparison,
                                                // so one match is enough.
                                                if (valuesToBeChecked.Count > 1 && keyOp == Meldanix.Workflow.OperatorType.NotEqualsWithLike) //(any key not equal like all specified values)
                                                {
                                                    //inversed result, if one does not match, then the overall result is true
                                                    result = true;
                                                    requireAllValuesToMatch = true;
                                                }

                                                foreach (Meldanix.Keywords.IKeyword checkValue in valuesToBeChecked)
                                                {
													// The keyset value's text is loaded into a new
													// keyword of the checked value's type, so both sides
													// of the comparison share that keyword type.
													Meldanix.Keywords.IKeyword newKey = checkValue.KeywordType.CreateKeyword(session);
													newKey.TrySetLocalizedString(v.GetLocalizedString());

                                                    // Each comparison overwrites result, so after the
                                                    // loop it holds the last comparison made, which is
                                                    // the deciding one under the stopping rules above.
                                                    result = WorkflowUtils.CompareKeyword(session, (Common.Core.Keywords.Keyword)newKey, keyOp, checkValue.GetNormalizedString(Meldanix.Keywords.ForceSecurityMask.NoMask), allowWildCards, 0, true);
                                                    if (result)
                                                    {
                                                        if (!requireAllValuesToMatch)
                                                        {
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            continue;
                                                        }
                                                    }
                                                    else
                                                    {
														if (requireAllValuesToMatch)
														{
															break;
														}
                                                    }
                                                }
                                                // Only the first record value of type checkKeyTypeID
                                                // is compared; any other values of that type in the
                                                // same record are ignored.
                                                break;
                                            }
                                        }
                                        // A true result ends the scan of records for this primary
                                        // value. A false one moves on to the next record, which
                                        // may still set it.
                                        if (result)
                                        {                                        
                                            break;
                                        }
									}
                                }
                            }

                            // count is per primary value, so this line means the lookup returned
                            // no records at all, not merely none that passed the filters.
                            if (count == 0)
						    {
                                trace.Write(string.Format("Don't find any autofill keyword set record of type {0}(#{1}) with primary key value '{2}' of type {3}(#{4}) from work item #{5}", 
                                    keyset.NameLocalized, keyset.ID, keyword.LocalizedStringWithSecurityMasking, keyword.KeywordType.NameLocalized, 
                                    keyword.KeywordType.ID, item.ID)
                                );
						    }

                            // A summary of the rule inputs and the result so far is traced once
                            // for each primary value whose lookup returned results, after its
                            // records are scanned.
                            var logMsgBuilder = new StringBuilder();
                            logMsgBuilder.Append(string.Format("Rule Type: {0}\n", ruleType));
                            logMsgBuilder.Append(string.Format("Evaluation Result: {0}\n", result));
                            logMsgBuilder.Append(string.Format("Autofill Keyword Set: {0}(#{1})\n", keyset.NameLocalized, keyset.ID));
                            logMsgBuilder.Append(string.Format("Work Item: #{0}\n", item.ID));
                            logMsgBuilder.Append(string.Format("Secondary Keyword Type: #{0}\n", secondaryKTID));
                            logMsgBuilder.Append(string.Format("Operator: {0}\n", keyOp));
                            logMsgBuilder.Append(string.Format("Allow wildcard: {0}\n", allowWildCards));
                            logMsgBuilder.Append(string.Format("Check keyword Type: #{0}\n", checkKeyTypeID));
                            if (valuesToBeChecked != null && valuesToBeChecked.Count > 0)
                            {
                                logMsgBuilder.Append(string.Format("Checked keyword values of type #{0}: ", checkKeyTypeID));

                                bool first = true;
                                foreach (var checkedValue in valuesToBeChecked)
                                {
                                    if (first)
                                    {
                                        first = false;
                                    }
                                    else
                                    {
                                        logMsgBuilder.Append(", ");
                                    }
                                    logMsgBuilder.Append(string.Format("{0}", checkedValue.LocalizedStringWithSecurityMasking));
                                }
                                logMsgBuilder.AppendLine();
                            }
                            trace.Write(logMsgBuilder.ToString());
                        }
                    }
                }//end override security
                // A true result from one primary value ends the search, and the item's other
                // primary values are not looked up.
                if (result)
                {
                    break;
                }
            }
            return result;
        }

        // get the value(s) of a keyword to consider
        public IEnumerable<object> GetWorkItemKeywordValues(Meldanix.ISession session, IWorkItemWithKeywords workitem, long keywordTypeID, bool stripTimeFromDates, long lifeCycleID)
        {
            // Returns the values to evaluate for one keyword type, always as a new list. A
            // negative ID yields exactly one entry, the value GetSystemKeywordValue returns. Other
            // IDs yield the raw values of the item's non-blank keywords of that type, possibly
            // none. stripTimeFromDates is passed only on the system path.
            Guard.DoNotVerify(lifeCycleID);
            Guard.DoNotVerify(keywordTypeID);
            Guard.VerifyArgumentNotNull(workitem, nameof(workitem));
            Guard.VerifyArgumentNotNull(session, nameof(session));

            List<object> values = new List<object>();
            if (keywordTypeID < 0)
            {
                values.Add(_taskExecutionUtils.WorkItems.GetSystemKeywordValue(session, workitem, keywordTypeID, stripTimeFromDates, lifeCycleID, true));
            }
            else
            {
                // Zero and positive IDs take this path. The type is resolved by ID from the data
                // source and passed straight to GetKeywordsOfType.
                Meldanix.Common.Core.Keywords.KeywordType keywordType = Meldanix.Common.Core.Keywords.KeywordType.FromID(session.DataSourceName, keywordTypeID);
                values.AddRange(
                    workitem
                        .GetKeywordsOfType(keywordType)
                        .Where(o => !o.IsBlank)
                        .Select(o => o.RawValue)
                );
            }

            return values;
        }

        /// <summary>
        /// Decides whether one keyword type may move from source to destination. The type must be
        /// assigned to the destination, be listed in copyKeywordTypes, and be found in a keyword
        /// record type on both items. Any pairing of cross-reference and linked storage is allowed,
        /// as is primary-key storage in the same record type on both sides. Other pairings are
        /// refused with a trace line, while a missing record type refuses without one.
        /// </summary>
        private bool AllowedToCopyKeywordType(Meldanix.Keywords.IKeywordType keywordType, IWorkItemWithKeywords sourceDocument, IWorkItemWithKeywords destDocument, Meldanix.ICoreObjectList<Meldanix.Keywords.IKeywordType> copyKeywordTypes, IWorkflowTrace trace)
        {
            Guard.VerifyArgumentNotNull(keywordType, nameof(keywordType));
            Guard.VerifyArgumentNotNull(sourceDocument, nameof(sourceDocument));
            Guard.VerifyArgumentNotNull(destDocument, nameof(destDocument));
            Guard.VerifyArgumentNotNull(copyKeywordTypes, nameof(copyKeywordTypes));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));

            bool flag = false;
            // Destination assignment and membership in the copy list are checked first, by ID, and
            // failing either returns false with no trace.
            if (destDocument.KeywordTypes.Find(keywordType.ID) == null)
            {
                return false;
            }

            if (copyKeywordTypes.Find(keywordType.ID) == null)
            {
                return false;
            }

            Meldanix.Keywords.IKeywordRecordType sourceKeywordRecordTypeForKeywordType;
            GetKeywordRecordTypeForKeywordType(sourceDocument.KeywordRecordTypes, keywordType.ID, out sourceKeywordRecordTypeForKeywordType);

            Meldanix.Keywords.IKeywordRecordType destKeywordRecordTypeForKeywordType;
            GetKeywordRecordTypeForKeywordType(destDocument.KeywordRecordTypes, keywordType.ID, out destKeywordRecordTypeForKeywordType);

            if (sourceKeywordRecordTypeForKeywordType != null && destKeywordRecordTypeForKeywordType != null)
            {
                // A type in a linked record on the source and a cross-reference record on the
                // destination passes. A type in primary-key record 3 on the source and primary-key
                // record 4 on the destination fails, as does primary-key storage on one side with
                // linked storage on the other.
                if ((sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.CrossReferenceKeys && destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.CrossReferenceKeys)
                    || (sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.CrossReferenceKeys && destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.LinkedKeys)
                    || (sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.LinkedKeys && destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.CrossReferenceKeys)
                    || (sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.LinkedKeys && destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.LinkedKeys)
                    || (sourceKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey && destKeywordRecordTypeForKeywordType.Type == Meldanix.Keywords.KeywordStorageType.PrimaryKey && sourceKeywordRecordTypeForKeywordType.ID == destKeywordRecordTypeForKeywordType.ID))
                {
                    flag = true;
                }
                else
                {
                    trace.Write(string.Format("Keyword type {0}(#{1}) is not allowed to copy from work item #{2} to work item #{3}", keywordType.NameLocalized, keywordType.ID, sourceDocument.ID, destDocument.ID));
                }
            }

            return flag;
        }
    }
}
