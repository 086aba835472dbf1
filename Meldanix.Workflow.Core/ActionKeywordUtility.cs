/*
 * Places keywords into keyword records and copies keywords between two work items, with small
 * helpers that build keywords and look up keyword types. Both copy entry points lead into the
 * six-argument CopyKeywordsToOtherDocument, which fills in the source document's keyword types and
 * a default KeywordRecordCopyCreationStrategy when the caller omits them. That method works in
 * three passes. It first decides whether any keyword may be copied at all. It then blanks
 * destination keywords according to the CopyKeywordsOptions value, and finally adds the source's
 * loose keywords and copies its single-instance instance-specific records.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Keywords;
using Meldanix.Types;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Workflow.Core {
  public class ActionKeywordUtility {
    /// <summary>
    /// Puts one keyword into the record in keyRecordColl that matches how the document type stores
    /// its keyword type, reusing a matching record or appending a new one. With bAlwaysAdd set, a
    /// keyword whose type is not on docType still goes into a standalone record, and this includes
    /// a null docType.
    /// </summary>
    public static void AddKeywordToKeyRecordCollection(Session session,
      DocumentType docType, KeywordRecordList keyRecordColl, Keyword keyword,
      bool bAlwaysAdd = false) {
      Guard.DoNotVerify<Session>(session);
      Guard.DoNotVerify<DocumentType>(docType);
      Guard.DoNotVerify<KeywordRecordList>(keyRecordColl);
      Guard.DoNotVerify<Keyword>(keyword);
      // A null session, list or keyword ends the call with no change, while a null docType ends it
      // only when bAlwaysAdd is false.
      if (session == null || (keyRecordColl == null) || keyword == null || !bAlwaysAdd && docType == null)
        return;
      bool shouldProcessKeyword = false;
      IKeywordRecordType keyRecType = null;
      // Three cases follow. A type on the document type whose record type lookup succeeds with
      // standalone storage takes the standalone branch. A type on the document type with other
      // storage leaves keyRecType set, so the instance-specific branch can use it. A type not on
      // the document type takes the standalone branch only under bAlwaysAdd; otherwise keyRecType
      // stays null and nothing is added.
      if (ActionKeywordUtility.IsKeywordTypeOnDocumentType(docType, keyword.KeywordType.ID)) {
        if (Meldanix.Common.Core.Keywords.KeywordRecordType.GetKeywordRecordTypeForKeywordType(docType, keyword.KeywordType, out keyRecType) && keyRecType.Type == KeywordStorageType.SingleInstanceAllStandalone) {
          shouldProcessKeyword = true;
        }
      } else if (bAlwaysAdd) {
        shouldProcessKeyword = true;
      }
      if (shouldProcessKeyword) {
        KeywordRecord keywordRecord = null;
        // The first record in the list whose record type uses standalone storage is reused, so
        // standalone keywords gather in one record and any later standalone records are never
        // looked at.
        for (int index = 0; index < keyRecordColl.Count; ++index) {
          if (keyRecordColl[index].KeywordRecordType.Type ==
            KeywordStorageType.SingleInstanceAllStandalone) {
            keywordRecord = keyRecordColl[index];
            break;
          }
        }
        // The new record gets a freshly created standalone record type, built with a null
        // argument. It is appended to the caller's list so that the next call finds it and reuses
        // it.
        if (keywordRecord == null) {
          keywordRecord = KeywordRecordType.CreateKeywordRecord(
            KeywordRecordType.CreateNewStandaloneKeywordRecordType(null),
            session);
          keyRecordColl.Add(keywordRecord);
        }
        // Standalone records take the keyword through AddKeyword, whereas the instance-specific
        // branch below uses SetKeyword.
        keywordRecord.AddKeyword(keyword);
      } else if (keyRecType != null &&
        (keyRecType.Type == KeywordStorageType.SingleInstanceInstanceSpecific ||
        keyRecType.Type == KeywordStorageType.MultiInstanceInstanceSpecific)) {
        KeywordRecord keywordRecord = null;
        // An existing record of the same record type is looked up for reuse, and a new record is
        // added to the list only when none is found.
        if (keyRecType.Type ==
          KeywordStorageType.SingleInstanceInstanceSpecific || keyRecType.Type ==
          KeywordStorageType.MultiInstanceInstanceSpecific) {
          for (int index = 0; index < keyRecordColl.Count; ++index) {
            if (keyRecordColl[index].KeywordRecordTypeID == keyRecType.ID) {
              keywordRecord = keyRecordColl[index];
              break;
            }
          }
        }
        if (keywordRecord == null) {
          keywordRecord = KeywordRecordType.CreateKeywordRecord(keyRecType,
            session);
          keyRecordColl.Add(keywordRecord);
        }
        // For example, a keyword whose type sits in a multi-instance record type is set on the
        // first record in the list with that record type's ID rather than on a new instance.
        keywordRecord.SetKeyword(keyword);
      }
    }

    /// <summary>
    /// Uses the source document's own keyword types as the filter, so every source type that the
    /// destination also has is eligible, and uses the default record copy strategy.
    /// </summary>
    public static bool CopyAllKeywordsToOtherDocument(Session session,
      IWorkItemWithKeywords sourceDocument,
      IWorkItemWithKeywords destDocument, CopyKeywordsOptions options) {
      Guard.DoNotVerify<Session>(session);
      Guard.DoNotVerify<IWorkItemWithKeywords>(sourceDocument);
      Guard.DoNotVerify<IWorkItemWithKeywords>(destDocument);
      return ActionKeywordUtility.CopyAllKeywordsToOtherDocument(session,
        sourceDocument, destDocument, options,
        (IKeywordRecordCopyCreationStrategy) new KeywordRecordCopyCreationStrategy());
    }

    /// <summary>
    /// Same as the overload above, but lets the caller supply how instance-specific records are
    /// recreated on the destination.
    /// </summary>
    public static bool CopyAllKeywordsToOtherDocument(Session session,
      IWorkItemWithKeywords sourceDocument,
      IWorkItemWithKeywords destDocument, CopyKeywordsOptions options,
      IKeywordRecordCopyCreationStrategy copyStrategy) {
      Guard.DoNotVerify<Session>(session);
      Guard.DoNotVerify<IWorkItemWithKeywords>(sourceDocument);
      Guard.DoNotVerify<IWorkItemWithKeywords>(destDocument);
      Guard.DoNotVerify<IKeywordRecordCopyCreationStrategy>(copyStrategy);
      // The cast expects the source's KeywordTypes to be a KeywordTypeList; any other
      // implementation throws InvalidCastException here.
      KeywordTypeList keywordTypes = (KeywordTypeList)sourceDocument.KeywordTypes;
      return ActionKeywordUtility.CopyKeywordsToOtherDocument(session,
        sourceDocument, destDocument, keywordTypes, options, copyStrategy);
    }

    /// <summary>
    /// Uses the default KeywordRecordCopyCreationStrategy together with a keyword type filter
    /// chosen by the caller.
    /// </summary>
    public static bool CopyKeywordsToOtherDocument(Session session,
      IWorkItemWithKeywords sourceDocument,
      IWorkItemWithKeywords destDocument, KeywordTypeList copyKeywordTypes,
      CopyKeywordsOptions options) {
      Guard.DoNotVerify<Session>(session);
      Guard.DoNotVerify<IWorkItemWithKeywords>(sourceDocument);
      Guard.DoNotVerify<IWorkItemWithKeywords>(destDocument);
      Guard.DoNotVerify<KeywordTypeList>(copyKeywordTypes);
      return ActionKeywordUtility.CopyKeywordsToOtherDocument(session,
        sourceDocument, destDocument, copyKeywordTypes, options,
        (IKeywordRecordCopyCreationStrategy) new KeywordRecordCopyCreationStrategy());
    }

    /// <summary>
    /// Returns true when at least one destination keyword was blanked, or at least one keyword or
    /// keyword record was added. copyKeywordTypes limits which source types are copied, and options
    /// chooses which destination keywords are blanked first. Nothing changes and false is returned
    /// unless the first pass finds a copyable keyword.
    /// </summary>
    public static bool CopyKeywordsToOtherDocument(Session session,
      IWorkItemWithKeywords sourceDocument,
      IWorkItemWithKeywords destDocument, KeywordTypeList copyKeywordTypes,
      CopyKeywordsOptions options, IKeywordRecordCopyCreationStrategy copyStrategy) {
      Guard.DoNotVerify<Session>(session);
      Guard.DoNotVerify<IWorkItemWithKeywords>(sourceDocument);
      Guard.DoNotVerify<IWorkItemWithKeywords>(destDocument);
      Guard.DoNotVerify<KeywordTypeList>(copyKeywordTypes);
      Guard.DoNotVerify<IKeywordRecordCopyCreationStrategy>(copyStrategy);
      IWorkflowTrace wtTrace =
        global::Meldanix.Workflow.Core.Trace.WorkflowTrace.GetWorkflowTrace(
          (ISession) session);
      bool destinationDocWasModified = false;
      bool copyAllowed = false;
      IKeywordRecordType keyRecSourceDoc1 = null;
      IKeywordRecordType keyRecSourceDoc2 = null;
      // First pass: a keyword counts only if its type exists on the destination and in
      // copyKeywordTypes, and the record types holding it on each side form an allowed pair.
      // Allowed pairs are standalone or multi-instance on both sides in any combination, or
      // single-instance instance-specific on both sides with the same record type ID. The loop
      // stops at the first allowed keyword, so one match enables the whole copy. Rejected keywords
      // before that match are traced; later ones are not checked.
      foreach (Keyword sourceKeyword in (IEnumerable<IKeyword>)sourceDocument.Keywords) {
        if (destDocument.KeywordTypes.Find(sourceKeyword.KeywordType.ID) !=
          null && copyKeywordTypes.Find(sourceKeyword.KeywordType.ID) != null) {
          KeywordRecordType.GetKeywordRecordTypeForKeywordType(
            sourceDocument.KeywordRecordTypes,
            (IKeywordType)sourceKeyword.KeywordType, out keyRecSourceDoc1);
          KeywordRecordType.GetKeywordRecordTypeForKeywordType(
            destDocument.KeywordRecordTypes,
            (IKeywordType)sourceKeyword.KeywordType, out keyRecSourceDoc2);
          // If either side has no record type for the keyword type, the keyword is skipped without
          // a trace line.
          if (keyRecSourceDoc1 != null && keyRecSourceDoc2 != null) {
            // Example: a type stored standalone on the source and multi-instance on the
            // destination matches the second clause, whereas single-instance instance-specific on
            // both sides with record type IDs 5 and 7 matches no clause.
            if ((keyRecSourceDoc1.Type ==
              KeywordStorageType.SingleInstanceAllStandalone &&
              keyRecSourceDoc2.Type ==
              KeywordStorageType.SingleInstanceAllStandalone) ||
              (keyRecSourceDoc1.Type ==
              KeywordStorageType.SingleInstanceAllStandalone &&
              keyRecSourceDoc2.Type ==
              KeywordStorageType.MultiInstanceInstanceSpecific) ||
              (keyRecSourceDoc1.Type ==
              KeywordStorageType.MultiInstanceInstanceSpecific &&
              keyRecSourceDoc2.Type ==
              KeywordStorageType.SingleInstanceAllStandalone) ||
              (keyRecSourceDoc1.Type ==
              KeywordStorageType.MultiInstanceInstanceSpecific &&
              keyRecSourceDoc2.Type ==
              KeywordStorageType.MultiInstanceInstanceSpecific ||
              keyRecSourceDoc1.Type == KeywordStorageType.SingleInstanceInstanceSpecific &&
              keyRecSourceDoc2.Type == KeywordStorageType.SingleInstanceInstanceSpecific &&
              keyRecSourceDoc1.ID == keyRecSourceDoc2.ID)) {
              copyAllowed = true;
              break;
            }
            wtTrace.Write("Keyword type {0}(#{1}) is not allowed to copy from work item #{2} to work item #{3}",
              sourceKeyword.KeywordType.NameLocalized,
              sourceKeyword.KeywordType.ID, sourceDocument.ID, destDocument.ID);
          }
        }
      }
      keyRecSourceDoc1 = null;
      keyRecSourceDoc2 = null;
      if (copyAllowed) {
        // Second pass: destination keywords are blanked according to options, and an options value
        // matching none of these branches blanks nothing.
        if (options == CopyKeywordsOptions.AllSourceKeywordsToDestinationFile) {
          foreach (Keyword destKeyword in (IEnumerable<IKeyword>)destDocument.Keywords) {
            // AllSourceKeywordsToDestinationFile blanks any destination keyword whose type the
            // source lacks entirely.
            if (sourceDocument.KeywordTypes.Find(destKeyword.KeywordType.ID) == null) {
              wtTrace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}",
                destKeyword.LocalizedStringWithSecurityMasking,
                destKeyword.KeywordType.NameLocalized, destKeyword.KeywordType.ID,
                destDocument.ID);
              destKeyword.SetBlank();
              destinationDocWasModified = true;
            } else {
              KeywordRecordType.GetKeywordRecordTypeForKeywordType(
                sourceDocument.KeywordRecordTypes,
                (IKeywordType)destKeyword.KeywordType, out keyRecSourceDoc1);
              KeywordRecordType.GetKeywordRecordTypeForKeywordType(
                destDocument.KeywordRecordTypes,
                (IKeywordType)destKeyword.KeywordType, out keyRecSourceDoc2);
              // When both sides know the type, a value is blanked in two cases: both sides are
              // single-instance instance-specific but the record type IDs differ, or exactly one
              // side is single-instance instance-specific. If either lookup gives null, the value
              // is kept.
              if (keyRecSourceDoc1 != null && keyRecSourceDoc2 != null) {
                if (keyRecSourceDoc1.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific &&
                  keyRecSourceDoc2.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific) {
                  if (keyRecSourceDoc1.ID != keyRecSourceDoc2.ID) {
                    wtTrace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}",
                      destKeyword.LocalizedStringWithSecurityMasking,
                      destKeyword.KeywordType.NameLocalized,
                      destKeyword.KeywordType.ID, destDocument.ID);
                    destKeyword.SetBlank();
                    destinationDocWasModified = true;
                  }
                } else if (keyRecSourceDoc1.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific ||
                  keyRecSourceDoc2.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific)
                  if (keyRecSourceDoc1.Type != keyRecSourceDoc2.Type) {
                    wtTrace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}",
                      destKeyword.LocalizedStringWithSecurityMasking,
                      destKeyword.KeywordType.NameLocalized,
                      destKeyword.KeywordType.ID, destDocument.ID);
                    destKeyword.SetBlank();
                    destinationDocWasModified = true;
                  }
              }
            }
          }
        } else if (options == CopyKeywordsOptions.OnlySupportedKeywords) {
          // OnlySupportedKeywords applies the same record type rules but tests membership in
          // copyKeywordTypes instead of the source's types, so a type the source has but the
          // filter omits is blanked.
          foreach (Keyword keyword in (IEnumerable<IKeyword>)destDocument.Keywords) {
            bool deleteKeyword = false;
            if (!copyKeywordTypes.Contains(keyword.KeywordType)) {
              deleteKeyword = true;
            } else {
              KeywordRecordType.GetKeywordRecordTypeForKeywordType(
                sourceDocument.KeywordRecordTypes, (IKeywordType)keyword.KeywordType,
                out keyRecSourceDoc1);
              KeywordRecordType.GetKeywordRecordTypeForKeywordType(
                destDocument.KeywordRecordTypes, (IKeywordType)keyword.KeywordType,
                out keyRecSourceDoc2);
              if (keyRecSourceDoc1 != null && keyRecSourceDoc2 != null) {
                if (keyRecSourceDoc1.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific &&
                  keyRecSourceDoc2.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific) {
                  if (keyRecSourceDoc1.ID != keyRecSourceDoc2.ID) {
                    deleteKeyword = true;
                  }
                } else if (keyRecSourceDoc1.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific ||
                  keyRecSourceDoc2.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific)
                  if (keyRecSourceDoc1.Type != keyRecSourceDoc2.Type) {
                    deleteKeyword = true;
                  }
              }
            }
            if (deleteKeyword) {
              wtTrace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}",
                keyword.LocalizedStringWithSecurityMasking,
                keyword.KeywordType.NameLocalized, keyword.KeywordType.ID,
                destDocument.ID);
              keyword.SetBlank();
              destinationDocWasModified = true;
            }
          }
        } else if (options == CopyKeywordsOptions.DeleteDestinationKeywords) {
          // DeleteDestinationKeywords blanks every destination keyword regardless of its type or
          // record type.
          foreach (Keyword keyword in (IEnumerable<IKeyword>)destDocument.Keywords) {
            wtTrace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}",
              keyword.LocalizedStringWithSecurityMasking,
              keyword.KeywordType.NameLocalized, keyword.KeywordType.ID,
              destDocument.ID);
            keyword.SetBlank();
            destinationDocWasModified = true;
          }
        } else if (options == CopyKeywordsOptions.OnlySupportedKeywordsAndEmptyKeywords ||
          options ==
          CopyKeywordsOptions.OnlySupportedKeywordsWithValuesInSourceAndEmptyKeywords) {
          // These two options consider only types in copyKeywordTypes. They blank a value when
          // both sides use the same single-instance instance-specific record type, or when neither
          // side is single-instance instance-specific. A mismatched pair is left untouched.
          foreach (Keyword keyword in (IEnumerable<IKeyword>)destDocument.Keywords) {
            bool deleteKeyword = false;
            if (copyKeywordTypes.Contains(keyword.KeywordType)) {
              KeywordRecordType.GetKeywordRecordTypeForKeywordType(
                sourceDocument.KeywordRecordTypes, (IKeywordType)keyword.KeywordType,
                out keyRecSourceDoc1);
              KeywordRecordType.GetKeywordRecordTypeForKeywordType(
                destDocument.KeywordRecordTypes, (IKeywordType)keyword.KeywordType,
                out keyRecSourceDoc2);
              // A type that lacks a record type on either side is blanked here, unlike under the
              // OnlySourceKeywordRecords options below, which keep it.
              if (keyRecSourceDoc1 != null && keyRecSourceDoc2 != null) {
                // In the WithValuesInSource variant, continue moves to the next destination
                // keyword when the source has no non-blank keyword of this type, so the
                // destination value survives.
                if (options ==
                  CopyKeywordsOptions.OnlySupportedKeywordsWithValuesInSourceAndEmptyKeywords) {
                  bool sourceHasValue = false;
                  foreach (Keyword keywordOfType in (IEnumerable<IKeyword>)
                    sourceDocument.GetKeywordsOfType((IKeywordType)keyword.KeywordType))
                    if (!keywordOfType.IsBlank) {
                      sourceHasValue = true;
                      break;
                    }
                  if (!sourceHasValue)
                    continue;
                }
                if (keyRecSourceDoc1.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific &&
                  keyRecSourceDoc2.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific &&
                  keyRecSourceDoc2.ID == keyRecSourceDoc1.ID ||
                  (keyRecSourceDoc1.Type != KeywordStorageType.SingleInstanceInstanceSpecific && keyRecSourceDoc2.Type != KeywordStorageType.SingleInstanceInstanceSpecific))
                  deleteKeyword = true;
              } else
                deleteKeyword = true;
            }
            if (deleteKeyword) {
              wtTrace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}",
                keyword.LocalizedStringWithSecurityMasking,
                keyword.KeywordType.NameLocalized, keyword.KeywordType.ID,
                destDocument.ID);
              keyword.SetBlank();
              destinationDocWasModified = true;
            }
          }
        } else if (options ==
          CopyKeywordsOptions.OnlySourceKeywordRecordsAndEmptyKeywordRecords ||
          options ==
          CopyKeywordsOptions.OnlySourceKeywordRecordsWithValuesInSourceAndEmptyKeywordRecords) {
          // These options filter by the source document's keyword types rather than
          // copyKeywordTypes, and they blank by the same record type rule as the previous pair.
          foreach (Keyword keyword in (IEnumerable<IKeyword>)destDocument.Keywords) {
            if (sourceDocument.KeywordTypes.Find(keyword.KeywordType.ID) != null) {
              KeywordRecordType.GetKeywordRecordTypeForKeywordType(
                sourceDocument.KeywordRecordTypes, (IKeywordType)keyword.KeywordType,
                out keyRecSourceDoc1);
              KeywordRecordType.GetKeywordRecordTypeForKeywordType(
                destDocument.KeywordRecordTypes, (IKeywordType)keyword.KeywordType,
                out keyRecSourceDoc2);
              if (keyRecSourceDoc1 != null && keyRecSourceDoc2 != null) {
                if (options ==
                  CopyKeywordsOptions.OnlySourceKeywordRecordsWithValuesInSourceAndEmptyKeywordRecords) {
                  bool sourceHasValue = false;
                  foreach (Keyword keywordOfType in (IEnumerable<IKeyword>)
                    sourceDocument.GetKeywordsOfType((IKeywordType)keyword.KeywordType))
                    if (!keywordOfType.IsBlank) {
                      sourceHasValue = true;
                      break;
                    }
                  if (!sourceHasValue)
                    continue;
                }
                if (keyRecSourceDoc1.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific &&
                  keyRecSourceDoc2.Type ==
                  KeywordStorageType.SingleInstanceInstanceSpecific &&
                  keyRecSourceDoc2.ID == keyRecSourceDoc1.ID) {
                  wtTrace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}",
                    keyword.LocalizedStringWithSecurityMasking,
                    keyword.KeywordType.NameLocalized, keyword.KeywordType.ID,
                    destDocument.ID);
                  keyword.SetBlank();
                  destinationDocWasModified = true;
                } else if (
                  keyRecSourceDoc1.Type !=
                  KeywordStorageType.SingleInstanceInstanceSpecific &&
                  keyRecSourceDoc2.Type !=
                  KeywordStorageType.SingleInstanceInstanceSpecific) {
                  wtTrace.Write("Deleting keyword value '{0}' of type {1}(#{2}) from work item #{3}",
                    keyword.LocalizedStringWithSecurityMasking,
                    keyword.KeywordType.NameLocalized, keyword.KeywordType.ID,
                    destDocument.ID);
                  keyword.SetBlank();
                  destinationDocWasModified = true;
                }
              }
            }
          }
        }
      }
      keyRecSourceDoc1 = null;
      keyRecSourceDoc2 = null;
      if (copyAllowed) {
        // Third pass, first half: non-blank source keywords whose type is on the destination and
        // in the filter are added one by one. This happens only when neither side stores that type
        // in a single-instance instance-specific record.
        foreach (Keyword keyword in (IEnumerable<IKeyword>)sourceDocument.Keywords) {
          if (destDocument.KeywordTypes.Find(keyword.KeywordType.ID) !=
            null && copyKeywordTypes.Find(keyword.KeywordType.ID) != null) {
            KeywordRecordType.GetKeywordRecordTypeForKeywordType(
              sourceDocument.KeywordRecordTypes, (IKeywordType)keyword.KeywordType,
              out keyRecSourceDoc1);
            KeywordRecordType.GetKeywordRecordTypeForKeywordType(
              destDocument.KeywordRecordTypes, (IKeywordType)keyword.KeywordType,
              out keyRecSourceDoc2);
            if (keyRecSourceDoc1 != null && keyRecSourceDoc2 != null &&
              keyRecSourceDoc1.Type !=
              KeywordStorageType.SingleInstanceInstanceSpecific &&
              keyRecSourceDoc2.Type !=
              KeywordStorageType.SingleInstanceInstanceSpecific &&
              !keyword.IsBlank) {
              destDocument.AddKeyword((IKeyword)keyword);
              wtTrace.Write("Added keyword value '{0}' of type {1}(#{2}) from work item #{3} to work item #{4}",
                keyword.LocalizedStringWithSecurityMasking,
                keyword.KeywordType.NameLocalized, keyword.KeywordType.ID,
                sourceDocument.ID, destDocument.ID);
              destinationDocWasModified = true;
            }
          }
        }
        // Second half: each single-instance instance-specific source record is recreated on the
        // destination through copyStrategy. A null result skips the record; the default strategy
        // returns null when the destination lacks that record type.
        foreach (KeywordRecord keyRecToCopy in (IEnumerable<IKeywordRecord>)
          sourceDocument.KeywordRecords) {
          if (keyRecToCopy.Type ==
            KeywordStorageType.SingleInstanceInstanceSpecific) {
            KeywordRecord keyRecDestDoc =
              (KeywordRecord)copyStrategy.CreateKeywordRecordCopy(session,
                destDocument, (IKeywordRecord)keyRecToCopy);
            if (keyRecDestDoc != null) {
              bool itemAddedToKr = false;
              foreach (Keyword keyword in (DataObjectListBase<Keyword>)
                keyRecToCopy.Keywords) {
                // Only keywords whose types pass the filter are set. A record that received none
                // is never added, so a fully filtered record leaves no empty record on the
                // destination.
                if (copyKeywordTypes.Find(keyword.KeywordType.ID) != null) {
                  keyRecDestDoc.SetKeyword(keyword);
                  itemAddedToKr = true;
                }
              }
              if (itemAddedToKr) {
                destDocument.AddKeywordRecord((IKeywordRecord)keyRecDestDoc);
                destinationDocWasModified = true;
                string recordValues = string.Empty;
                if (keyRecDestDoc != null) {
                  bool isFirstValue = true;
                  // Builds the trace text by joining the masked values with a comma and a space,
                  // so values X and Y give "X, Y".
                  System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                  foreach (Keyword keyword in
                    (DataObjectListBase<Keyword>)keyRecDestDoc.Keywords) {
                    if (isFirstValue)
                      isFirstValue = false;
                    else
                      stringBuilder.Append(", ");
                    stringBuilder.AppendFormat("{0}",
                      keyword.LocalizedStringWithSecurityMasking);
                  }
                  recordValues = stringBuilder.ToString();
                }
                wtTrace.Write("Added keyword record to work item #{0} with values: {1}", destDocument.ID, recordValues);
              }
            }
          }
        }
      }
      // Stays false when copyAllowed is false, and also when every pass ran but found nothing to
      // blank or add.
      return destinationDocWasModified;
    }

    /// <summary>
    /// Returns null when keyword type 19 is not on targetDocumentType, checked through
    /// WorkflowUtils, or is missing from the data source's keyword type list. Otherwise the handle
    /// is stored as a Decimal, which holds every long value exactly.
    /// </summary>
    public static Keyword CreateDocumentHandleKeyword(Session session,
      DocumentType targetDocumentType, long documentHandle) {
      Guard.DoNotVerify<Session>(session);
      Guard.DoNotVerify<DocumentType>(targetDocumentType);
      Guard.DoNotVerify<long>(documentHandle);
      Keyword keyword = (Keyword)null;
      if (WorkflowUtils.IsKeywordTypeOnDocumentType(targetDocumentType, 19L)) {
        KeywordType type = KeywordType.GetKeywordTypes(session.DataSourceName)
                                      .Find(19L);
        if (type != null) {
          keyword = KeywordType.CreateKeyword((ISession)session, (IKeywordType)type);
          keyword.SetValue<Decimal>((Decimal)documentHandle);
        }
      }
      return keyword;
    }

    /// <summary>
    /// Returns null only when no keyword type with keywordTypeID exists in the session's data
    /// source. Otherwise the string is applied through TrySetLocalizedString with
    /// FailureOptions.Flag, and the keyword is returned whatever that call reports.
    /// </summary>
    public static Keyword CreateKeyword(Session session, long keywordTypeID,
      string value) {
      Guard.DoNotVerify<Session>(session);
      Guard.DoNotVerify<long>(keywordTypeID);
      Guard.DoNotVerify<string>(value);
      KeywordType keywordType =
        KeywordType.FromID(session.DataSourceName, keywordTypeID);
      Keyword keyword = (Keyword)null;
      if (keywordType != null) {
        keyword = KeywordType.CreateKeyword((ISession)session, (IKeywordType)keywordType);
        keyword.TrySetLocalizedString(value, FailureOptions.Flag);
      }
      return keyword;
    }

    /// <summary>
    /// Resolves the IDs in the order given against the data source's keyword types. IDs with no
    /// match are skipped, an empty input yields an empty list, and a repeated ID is added each time
    /// it appears.
    /// </summary>
    public static KeywordTypeList GetKeywordTypesForIDs(string dataSourceName,
      IEnumerable<long> keywordTypeIDList) {
      Guard.DoNotVerify<string>(dataSourceName);
      Guard.DoNotVerify<IEnumerable<long>>(keywordTypeIDList);
      KeywordTypeList keywordTypeList = new KeywordTypeList();
      KeywordTypeList keywordTypes =
        KeywordType.GetKeywordTypes(dataSourceName);
      foreach (long keywordTypeId in keywordTypeIDList) {
        KeywordType keywordType = keywordTypes.Find(keywordTypeId);
        if (keywordType != null)
          keywordTypeList.Add(keywordType);
      }
      return keywordTypeList;
    }

    /// <summary>
    /// Returns false for a null documentType instead of throwing. AddKeywordToKeyRecordCollection
    /// depends on this when bAlwaysAdd lets a null docType through.
    /// </summary>
    public static bool IsKeywordTypeOnDocumentType(DocumentType documentType,
      long keywordTypeID) {
      Guard.DoNotVerify<DocumentType>(documentType);
      Guard.DoNotVerify<long>(keywordTypeID);
      return documentType != null && ((DataObjectListBase<KeywordType>)
        documentType.KeywordTypes).Find(keywordTypeID) != (KeywordType)null;
    }
  }
}
