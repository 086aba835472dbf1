using Meldanix.Core.Scanning.Classification;
using Meldanix.Common.Core.Scanning;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Object = System.Object;
using System.Globalization;
using System.Collections.Generic;
using Meldanix.Common.DataCapture.Classification;
using FenteLor;
using Meldanix.Common;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data access for classification suspect documents, classification feedback and verification state.
    /// </summary>
    public partial class ClassifierDataAccess : DataAccessBase
    {

        #region Suspect Doc

        /// <summary>
        /// Add a suspect document to the classifysuspectdocs table for review by a verifier.
        /// </summary>
        /// <param name="docId">The suspect document ID being added.</param>
        /// <param name="origDocId">original document ID</param>
        /// <param name="origDocPos">original document position</param>
        /// <param name="batchId">The batch the document came from; the table is split by batch ID to make things faster.</param>
        /// <param name="groupId">The storage group where the document is located.</param>
        /// <param name="imageOffset"><para>The page number within the document where the suspected document starts.</para>
        /// <para>For example, a 5-page document where only page 3 is suspected will have image offset 3, and the other 4 pages of the
        /// document are in the classifysuspectdocs table as well but are not 'suspected'.</para>
        /// <para>Documents do not have to be single-page; it should just be the starting page of the run of suspected pages.</para></param>
        /// <param name="reason">The reason the document is flagged as suspected.</param>
        /// <returns>The ID of the newly added suspect document.</returns>
        /// <exception cref="System.ArgumentException">If the storage group or the document doesn't exist.</exception>
        public long AddSuspectDocument(long docId, long origDocId, long origDocPos, long batchId, long groupId, long imageOffset, long reason)
        {
            if (GetSystem(groupId) == null)
            {
                throw new ArgumentException("Group ID " + groupId.ToString(CultureInfo.InvariantCulture) + " does not exist.");
            }

            // The document is checked before the insert. A missing document raises
            // ArgumentException rather than inserting a row that points at nothing.
            if (_getDocumentByID.ExecuteList(NewDataOperation(), (object)docId) == null)
            {
                throw new ArgumentException("Document ID " + docId.ToString(CultureInfo.InvariantCulture) + " does not exist.");
            }

            // The timestamp uses local server time from DateTime.Now.
            ClassifySuspectDoc doc = new ClassifySuspectDoc(docId, origDocId, origDocPos, batchId, groupId, imageOffset, reason, DateTime.Now);

            if (NewDataOperation().Insert(doc) == false)
            {
                throw new DataLayerException("AddSuspectDocument with Document ID '" + docId.ToString(CultureInfo.InvariantCulture) +
                    "' in batch  '" + batchId.ToString(CultureInfo.InvariantCulture) + "' failed!");
            }
            // doc.ID is read after Insert returns true, so its value comes from the insert.
            return doc.ID;
        }

        /// <summary>
        /// Get all the suspect documents from the classifysuspectdocs table that were flagged from a batch.
        /// </summary>
        /// <param name="batchId">The batch to get the suspect documents for.</param>
        /// <returns>A list of suspect documents for the given batch.</returns>
        public ClassifySuspectDocList GetSuspectDocuments(long batchId)
        {
            return _getSuspectDocsByBatch.ExecuteListAs<ClassifySuspectDocList>(NewDataOperation(), batchId);
        }

        /// <summary>
        /// Get the suspect document bt it's ID.
        /// </summary>
        /// <param name="id">The ID of the suspect document.</param>
        public ClassifySuspectDoc GetSuspectDocument(long id)
        {
            ClassifySuspectDoc suspectDoc = _getSuspectDocByID.ExecuteAs<ClassifySuspectDoc>(NewDataOperation(), id);

            if (suspectDoc == null)
            {
                throw new ArgumentOutOfRangeException("GetSuspectDocument: no report with ID " + id.ToString(CultureInfo.InvariantCulture) + " was found!");
            }
            return suspectDoc;
        }

        /// <summary>
        /// Set an ID's reason with a suspect document in the classifysuspectdocs table.
        /// </summary>
        /// <param name="id">The ID of the document to update.</param>
        /// <param name="reason">The reason to update (enumerated to ints).</param>
        public void SetSuspectDocument(long id, long reason)
        {
            long hits = _updateSuspectDocByID.Execute(NewDataOperation(), reason, id);

            // Zero rows means the ID does not exist. More than one row means the ID matched
            // several rows, which is reported separately as InvalidOperationException.
            if (hits < 1)
            {
                throw new ArgumentOutOfRangeException("SetSuspectDocument for ID " + id.ToString(CultureInfo.InvariantCulture) + " is not in the classifysuspectdocs table");
            }
            if (hits != 1)
            {
                throw new InvalidOperationException("SetSuspectDocument: Expected to update 1 row but actually updated " + hits.ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Delete the suspect document from the classifysuspectdocs table given the ID of that suspect document.
        /// </summary>
        /// <param name="docId">The ID for the suspect document to delete.</param>
        public void DeleteSuspectDocument(long docId)
        {
            // Delete that suspect document.
            if (_deleteSuspectDocByID.Execute(NewDataOperation(), docId) < 1)
            {
                throw new ArgumentOutOfRangeException("DeleteSuspectDocument ID '" + docId.ToString(CultureInfo.InvariantCulture) + "' failed!");
            }
        }

        /// <summary>
        /// Delete all the suspect documents in a batch from the classifysuspectdocs table.
        /// </summary>
        /// <param name="batchId">The batch ID to delete the suspect documents for.</param>
        public void DeleteSuspectDocumentsByBatchId(long batchId)
        {
            // This does nothing, without an error, when the batch has no suspect documents.
            _deleteSuspectDocsByBatch.Execute(NewDataOperation(), batchId);
        }

        /// <summary>
        /// Returns true if at least one row was deleted. IDs that match no row are ignored.
        /// </summary>
        public bool DeleteSuspectDocumentByDocIDs(IEnumerable<Int64> docIDs)
        {
            return _deleteSuspectDocByDocIDs.Execute(NewDataOperation(), new InClauseList(docIDs)) > 0;
        }

        #endregion

        #region Feedback

        /// <summary>
        /// For each hint, its feedback results are deleted before the hint itself, so no results
        /// are left behind pointing at a deleted hint. Each delete uses its own data operation.
        /// </summary>
        public void DeleteClassificationFeedbackByBatchID(long batchID)
        {
            ClassifyFeedbackHintList hintList = _getFeedbackHintsByBatchID.ExecuteListAs<ClassifyFeedbackHintList>(NewDataOperation(), batchID);
            foreach (ClassifyFeedbackHint hint in hintList)
            {
                _deleteFeedbackResultsByFeedbackHint.Execute(NewDataOperation(), hint.ID);
                _deleteFeedbackHintByID.Execute(NewDataOperation(), hint.ID);
            }
        }

        /// <summary>
        /// Each joined row gives one result: the confidence from the feedback result, the image
        /// offset from the hint, and the item type number from the doc type. The list is empty when
        /// the batch has no rows.
        /// </summary>
        public List<DocTypeConfidenceResult> GetConfidenceScoresByBatch(long batchId)
        {
            IEnumerable<AggregateDataObject> queryResults = _getConfidenceScoresByBatchID.ExecuteList(NewDataOperation(), batchId);

            List<DocTypeConfidenceResult> results = new List<DocTypeConfidenceResult>();
            foreach (AggregateDataObject adoResult in queryResults)
            {
                classifyfeedbackresults feedbackResult = adoResult.GetDataObject<classifyfeedbackresults>();
                classifyfeedbackhints feedbackHint = adoResult.GetDataObject<classifyfeedbackhints>();
                classifydoctypes docType = adoResult.GetDataObject<classifydoctypes>();
                results.Add(new DocTypeConfidenceResult(feedbackResult.confidence, feedbackHint.imageoffset, docType.itemtypenum));
            }
            return results;
        }

        #endregion

        #region Verification

        /// <summary>
        /// Returns a serializable classification state.
        /// </summary>
        /// <param name="batchID">The batch associated with the act of storing documents</param>
        public Meldanix.Core.Scanning.Classification.DocPrepState GetClassificationVerificationState(long batchID)
        {
            WhereClause whereClauseType = new WhereClause();
            whereClauseType.Add(classifyverstate.Columns.BATCHNUM, batchID);

            // Selects the state row for the batch by BATCHNUM.
            return NewDataOperation().Select<Meldanix.Core.Scanning.Classification.DocPrepState>(whereClauseType);
        }

        /// <summary>
        /// Save classification state to persist how many pages are unclassified.
        /// </summary>
        /// <param name="state">
        /// The serializable state that gets stored in the database on save or update.
        /// </param>
        public bool SaveClassificationVerificationState(Meldanix.Core.Scanning.Classification.DocPrepState state)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(classifyverstate.Columns.BATCHNUM, state.BatchID);

            // The blob is written before the row is saved. SaveSettings may assign state.BLOBID on
            // first insert, and that ID must go into the row that is written next. state.BatchID
            // is read above before this null check, so a null state fails there first.
            if (state?.PrepState != null)
            {
                SaveSettings(state);
            }

            // If a row already exists for the batch it is updated, and an update that touches no
            // rows is reported as false. Otherwise a new row is inserted.
            if (NewDataOperation().SelectCount<Meldanix.Core.Scanning.Classification.DocPrepState>(whereClause) > 0)
            {
                if (NewDataOperation().Update(state, whereClause) <= 0)
                {
                    return false;
                }
                return true;
            }
            return NewDataOperation().Insert(state);
        }

        /// <summary>
        /// Delete the classification state to free up database storage and keep state clean.
        /// </summary>
        /// <param name="state">
        /// A serialized classification state instance. Use the BatchID specified in this instance
        /// for ensuring that deletion matches the correct row.
        /// </param>
        public void DeleteClassificationVerificationState(Meldanix.Core.Scanning.Classification.DocPrepState state)
        {
            if (state != null)
            {
                WhereClause whereClauseType = new WhereClause();
                whereClauseType.Add(classifyverstate.Columns.BATCHNUM, state.BatchID);
                // Only a positive BLOBID has a blob to remove. The blob is deleted before its row,
                // so the row is not lost while it still points at a blob.
                if (state.BLOBID > 0)
                {
                    DeleteSettings(state.BLOBID);
                }
                NewDataOperation().Delete(state, whereClauseType);
            }
        }

        /// <summary>
        /// Delete the classification state to free up database storage and keep state clean.
        /// </summary>
        /// <param name="batchID">
        /// A batch id used to delete the classification state.        
        /// </param>
        public void DeleteClassificationVerificationStateByBatchID(long batchID)
        {
            Meldanix.Core.Scanning.Classification.DocPrepStateList docPrepStateList = null;
            WhereClause whereClause = new WhereClause();
            whereClause.Add(classifyverstate.Columns.BATCHNUM, batchID);
            // The count check means the list stays null when there are no rows, and the loop is
            // skipped. Every row for the batch is removed together with its own blob.
            if (NewDataOperation().SelectCount<Meldanix.Core.Scanning.Classification.DocPrepState>(whereClause) > 0)
            {
                docPrepStateList = NewDataOperation().SelectList< Meldanix.Core.Scanning.Classification.DocPrepStateList>(whereClause);
            }
            if (docPrepStateList != null)
            {
                foreach (Meldanix.Core.Scanning.Classification.DocPrepState state in docPrepStateList)
                {
                    if (state.BLOBID > 0)
                    {
                        DeleteSettings(state.BLOBID);
                    }
                    NewDataOperation().Delete(state, whereClause);
                }
            }
        }

        /// <summary>
        /// blobID must be positive. Zero or less means no state was ever stored, so null is
        /// returned without touching the data source.
        /// </summary>
        public static VerificationBatchResult GetState(String dataSourceName, Int64 blobID, Types.ElementList coreDocumentList)
        {
            if (blobID <= 0)
            {
                return null;
            }

            // Returns null when there is no stored blob, when the blob is empty, or when neither
            // format can be read. The stream is disposed when this block exits on every path.
            using (var stream = BlobAccess<classifyverstateblob>.ReadBlob(dataSourceName, blobID))
            {
                if (stream.Length <= 0)
                {
                    DiagnosticsLogger.WriteWarning("DocPrepState state blob <classifyverstateblob> " + blobID +
                        " is empty or missing; state may be lost.");
                    return null;
                }

                // This tries the current DataContract format first. A SerializationException means
                // the blob may be in the older binary format, so it falls through to the legacy
                // path below.
                try
                {
                    DataContractSerializer serializer = new DataContractSerializer(typeof(VerificationBatchResult));
                    VerificationBatchResult retVal = serializer.ReadObject(stream) as VerificationBatchResult;
                    // The data-contract result is rebuilt through PopulateBatchResultsElement
                    // before it is returned, so callers get the element form filled in.
                    retVal.PopulateBatchResultsElement();
                    return retVal;
                }
                catch (SerializationException e)
                {
                    // old format?
                    try
                    {
                        // rewind so we can read it again
                        stream.Position = 0;

                        //deserialize as binary
                        BinaryFormatter binaryFormatter = new BinaryFormatter();
                        // The binder controls which types the legacy payload may deserialize into.
                        // The result is cast with "as", so if the payload is not an Element, state
                        // is null when it is passed to LoadDataFromElement.
                        binaryFormatter.Binder = new ElementDeserializationBinder();

                        VerificationBatchResult oldVerificationState = new VerificationBatchResult();

                        Types.Element state = binaryFormatter.Deserialize(stream) as Meldanix.Types.Element;

                        oldVerificationState.LoadDataFromElement(state);

                        // A "hash" property in a legacy payload is converted with
                        // GenerateDocumentHash, using coreDocumentList. After that the value
                        // survives the rewrite into the data-contract format.
                        if (oldVerificationState.SanitizedBatchResultsElement.ContainsProperty("hash"))
                        {
                            // If the Document hash is present migrate it to a property that will be handled by dataContractSerializer.
                            oldVerificationState.GenerateDocumentHash(coreDocumentList);
                        }

                        // A successfully read legacy blob is rewritten in place in the new format.
                        // Later reads then take the fast path and skip this conversion.
                        DiagnosticsLogger.WriteTraceMessage("Legacy serialization format detected for DocPrepState state blob <classifyverstateblob> " + blobID + ". Updating the state blob to the new format.");

                        using (MemoryStream updateStream = new MemoryStream())
                        {
                            DataContractSerializer dataContractSerializer = new DataContractSerializer(oldVerificationState.GetType());
                            dataContractSerializer.WriteObject(updateStream, oldVerificationState);

                            // rewind
                            updateStream.Position = 0;
                            BlobAccess<classifyverstateblob>.UpdateBlob(dataSourceName, updateStream, blobID);
                        }
                        // The converted object is returned without calling
                        // PopulateBatchResultsElement. Its state was already loaded through
                        // LoadDataFromElement.
                        return oldVerificationState;
                    }
                    catch (Exception exception)
                    {
                        // If either the legacy read or the rewrite fails, both exceptions are
                        // logged. The first is why the new format failed, the second is why the
                        // fallback failed. The method then returns null.
                        DiagnosticsLogger.WriteTraceMessage("Legacy serialization format detected for DocPrepState state blob <classifyverstateblob> " +
                            blobID +
                            ". Failed to update the state blob to the new format.");

                        DiagnosticsLogger.WriteError(e);
                        DiagnosticsLogger.WriteError(exception);
                    }
                }
                catch (Exception e)
                {
                    DiagnosticsLogger.WriteError(e);
                }
            }
            return null;
        }

            private void SaveSettings(Meldanix.Core.Scanning.Classification.DocPrepState state)
        {
            using(MemoryStream stream = new MemoryStream())
            {
                DataContractSerializer serializer = new DataContractSerializer(state.PrepState.GetType());

                serializer.WriteObject(stream, state.PrepState);

                // rewind
                stream.Position = 0;
                // A BLOBID of zero or less means no blob exists yet. The new blob ID is stored
                // back on state so the row saved afterwards refers to it.
                if (state.BLOBID <= 0)
                {
                    state.BLOBID = BlobAccess<classifyverstateblob>.InsertBlob(DataSourceName, stream);
                }
                else
                {
                    BlobAccess<classifyverstateblob>.UpdateBlob(DataSourceName, stream, state.BLOBID);
                }
            }
        }
        private void DeleteSettings(long blobID)
        {
            BlobAccess<classifyverstateblob>.DeleteBlob(DataSourceName, blobID);
        }
        #endregion
    }
}
