/*
 * Collects the objects received for one document, then compares them with the local copy. Load is
 * the only way to build an instance. It sorts each incoming object by its DisconnectedType string
 * into the remote document, notes, pages, signatures and the action type, and merges keyword
 * values into records. EForms are persisted to the data context right away. Compare is a lazy
 * iterator: the document change always comes first, and note and page changes follow only when the
 * action type is None.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Keywords;
using Meldanix.Disconnected.Core.Data.Obsolete;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Signature;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Types;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Disconnected.Core.Sync.Conflict
{
    /// <summary>
    /// This class handles comparing a local document with a corresponding 
    /// remote document and if the remote document differs it is added as a child
    /// </summary>
    internal class DocumentComparison
    {
        /// <summary>
        /// Stays null when no DocumentDataObject arrives. When several arrive, the last one wins.
        /// </summary>
        private DocumentDataObject _localDocument = null;
        private DocumentDataObject _remoteDocument = null;
        /// <summary>
        /// Keeps the enum's default value unless a DisconnectedAction arrives. Compare uses it to
        /// decide whether notes and pages are compared at all.
        /// </summary>
        private DisconnectedAction.ActionType _documentAction;
        private List<NoteDataObject> _remoteNotes = new List<NoteDataObject>();
        /// <summary>
        /// Built up one keyword at a time by ProcessDocumentKeyword, not received as whole records.
        /// </summary>
        private List<KeywordRecord> _remoteKeywordRecords = new List<KeywordRecord>();
        private List<DocumentPageDataObject> _remotePages = new List<DocumentPageDataObject>();
        private List<SignatureInstanceDataObject> _remoteSignatures = new List<SignatureInstanceDataObject>();

        private DocumentComparison(DocumentDataObject localDocument)
        {
            _localDocument = localDocument;
        }

        /// <summary>
        /// Loads from a collection of <see cref="OnBaseObject"/> and detects the changes.
        /// </summary>
        /// <param name="localDocument"></param>
        /// <param name="documentObjects">The OnBaseObjects that belong to the _localDocument</param>
        internal static DocumentComparison Load(DocumentDataObject localDocument, IEnumerable<IWithDocumentID> documentObjects)
        {
            // The constructor is private, so every instance starts here, from the local document.
            var comp = new DocumentComparison(localDocument);

            foreach (var obj in documentObjects)
            {
                DisconnectedObject dobj = obj as DisconnectedObject;
                // Dispatches on the DisconnectedType string, not on the runtime type.
                switch (dobj.DisconnectedType)
                {
                    case "DocumentDataObject":
                        comp._remoteDocument = dobj as DocumentDataObject;
                        break;
                    case "NoteDataObject":
                        comp._remoteNotes.Add(dobj as NoteDataObject);
                        break;
                    case "DocumentKeyword":
                        DocumentKeyword dk = dobj as DocumentKeyword;
                        comp.ProcessDocumentKeyword(obj.DocumentID, dk);
                        break;
                    case "DocumentPageDataObject":
                        comp._remotePages.Add(dobj as DocumentPageDataObject);
                        break;
                    case "DisconnectedAction":
                        DisconnectedAction da = dobj as DisconnectedAction;
                        // If several actions arrive, the last one overwrites the earlier ones.
                        comp._documentAction = da.DisconnectionActionType;
                        break;
                    case "EForm":
                        // EForms are written to the data context as unchanged during loading. They
                        // are not held for Compare.
                        OnBaseDataContext.Current.Persist(dobj as EForm, RecordStatus.Unchanged);
                        break;
                    case "SignatureInstanceDataObject":
                        comp._remoteSignatures.Add(dobj as SignatureInstanceDataObject);
                        break;
                    // Unity form revisions and instances are accepted but produce nothing.
                    case "UnityFormRevisionDataObject":
                    case "UnityFormInstanceDataObject":
                        break;
                    default:
                        // An unknown type stops the whole load with its type name as the message.
                        throw new NotSupportedException(dobj.DisconnectedType);   // this should never happen, if the message was correctly formed on the server and deserialzed correctly
                }
            }

            return comp;
        }

        /// <summary>
        /// Merges one keyword into a record keyed by record type id and record id. For example, two
        /// keywords with type 5 and record 7: the first finds nothing and creates and stores a
        /// record, and the second finds that record and is added to it.
        /// </summary>
        private void ProcessDocumentKeyword(long documentId, DocumentKeyword dk)
        {
            var record = GetRecord(dk.KeywordRecordTypeID, dk.KeywordRecordID);

            if (record == null)
            {
                // department/configuration is unkown on both ends so we have to create a new keyword record/sync down the keywordrecordtype
                if (dk.KeywordRecordTypeID == 0)
                {
                    // Type id 0 has no record type to look up, so a standalone record for the
                    // document is created.
                    record = KeywordRecordUnbound.CreateStandAloneKeywordRecord(documentId);
                }
                else
                {
                    // Single throws unless exactly one record type has this LocalID and belongs to
                    // the local document's document type.
                    var type = OnBaseDataContext.Current.KeywordRecordTypes
                        .Where(keywordRecordType => keywordRecordType.LocalID == dk.KeywordRecordTypeID)
                        .Where(keywordRecordType => keywordRecordType.DocumentTypeID == _localDocument.DocumentTypeID)
                        .Single();
                    switch (type.RecordType)
                    {

                        case KeywordStorageType.SingleInstance:
                            record = KeywordRecordUnbound.CreateSingleInstanceKeywordRecord(documentId, type.LocalID);
                            break;
                        case KeywordStorageType.MultiInstance:
                            record = KeywordRecordUnbound.CreateMultiInstanceKeywordRecord(documentId, type.LocalID, dk.KeywordRecordID);
                            break;
                        // For any other storage type no record is created or stored, and the
                        // keyword is dropped.
                        default:
                            return;
                    }
                }
                _remoteKeywordRecords.Add(record);
            }

            // Autofill records take the keyword through AddKeyword. Every other type replaces it
            // through SetKeyword.
            if (record.KeywordRecordType.Type == KeywordStorageType.Autofill)
            {
                record.AddKeyword(dk);
            }
            else
            {
                record.SetKeyword(dk);
            }
        }

        /// <summary>
        /// Does the comparison of the objects and returns any detected changes as <see cref="IDocumentChange"/>
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<IDocumentChange> Compare()
        {
            // Because this is an iterator, nothing here runs until the caller enumerates. A
            // configuration-type remote document gives an empty sequence.
            if (_remoteDocument != null && _remoteDocument.RemoteType == RemoteType.Configuration) //don't change configuration
                yield break;

            var drc = new DocumentConflictResolver(_localDocument, _remoteDocument, _remoteKeywordRecords, _documentAction);

            // yielding all of the IDocumentChanges will only perform the deferred execution once.
            var docResult = drc.GetChanges(_remoteDocument.AsEnumerable()).First();
            // Only the first change from the document resolver is returned.
            yield return docResult;

            // For RemovedDocument or DeletedDocument actions, only the document change is
            // produced.
            if (_documentAction == DisconnectedAction.ActionType.None)
            {
                var nrc = new NoteConflictResolver(_localDocument, _remoteDocument);
                foreach (var noteResult in nrc.GetChanges(_remoteNotes))
                    yield return noteResult;

                // Pages need the keyword records and signatures as well, so they are passed to the
                // page resolver.
                var pcr = new DocumentPageConflictResolver(_localDocument, _remoteDocument, _remoteKeywordRecords, _remoteSignatures);
                foreach (var pageResult in pcr.GetChanges(_remotePages))
                    yield return pageResult;
            }
        }

        /// <summary>
        /// Returns null when no record matches. SingleOrDefault throws if two stored records share
        /// both type id and id.
        /// </summary>
        private KeywordRecordUnbound GetRecord(long typeId, long id)
        {
            return _remoteKeywordRecords.Where(kr => kr.KeywordRecordTypeID == typeId).Where(kr => kr.ID == id).SingleOrDefault() as KeywordRecordUnbound;
        }
    }
}
