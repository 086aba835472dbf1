/*
 * Stores and reads EOB capture data: extracted documents serialized to XML and kept as blobs,
 * batch status rows, document and keyword type mappings, payors with their identifiers, and EOB,
 * claim and claim-detail records. Most methods build a WhereClause or use a prebuilt query field
 * and run it on a fresh DataOperation from NewDataOperation, so calls carry no state between them
 * beyond the data source and those query fields. Saving a payor goes through
 * InsertOrUpdatePayorAndIdentifiers. It matches the payor by name and then by id, and either
 * inserts it with new identifiers or updates it. On update it upserts the identifiers and then
 * deletes stored identifiers missing from the incoming list. Several update methods read the
 * current row, copy fields onto it, and report success only when exactly one row changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Common.DataCapture;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Data
{
    public partial class DataCaptureDataAccess : DataAccessBase
    {
        #region EOB EXTRACTION
        /// <summary>
        /// Serializes the extracted document to XML, stores the UTF-8 bytes as a blob, and links
        /// the blob to the document and batch with a new rcmcaptureextracteddata row. It returns
        /// the blob number even though the result of the link-row Insert is not checked.
        /// </summary>
        public long StoreEOBExtractionData(long documentId, long batchId, ExtractedDocument rcmClaimDocument)
        {
            // A null document is rejected before any blob is written, so no orphan blob is created
            // for it.
            if (rcmClaimDocument == null)
            {
                throw new ArgumentNullException("rcmClaimDocument");
            }

            string xmlString = WCFDataObjectSerializer<ExtractedDocument>.ToXml(rcmClaimDocument);

            long blobNum = 0;

            // The bytes are UTF-8 so that GetEOBExtractionData, which reads the blob with a UTF-8
            // StreamReader, gets back the same XML text.
            using (Stream blobData = new MemoryStream(Encoding.UTF8.GetBytes(xmlString.ToCharArray())))
            {
                // The blob must be inserted first because its number is needed for obblobnum on
                // the link row.
                blobNum = Meldanix.Core.BlobAccess<FenteLor.rcmcapextractedblob>.InsertBlob(_datasourceName, blobData);
                FenteLor.rcmcaptureextracteddata rcmDataExtracted = new FenteLor.rcmcaptureextracteddata();

                rcmDataExtracted.itemnum = documentId;
                rcmDataExtracted.batchnum = batchId;
                rcmDataExtracted.obblobnum = blobNum;

                this.NewDataOperation().Insert(rcmDataExtracted);
            }

            return blobNum;

        }
        /// <summary>
        /// Finds the extracted-data row for the document and returns the stored XML text from its
        /// blob. It returns string.Empty when no row matches, so callers cannot tell an unknown
        /// document from an empty payload.
        /// </summary>
        public string GetEOBExtractionData(long documentID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcaptureextracteddata.Columns.ITEMNUM, documentID);

            string returnValue = string.Empty;
            // Select returns a single row. If several rows share the item number, only the one
            // Select returns is read.
            FenteLor.rcmcaptureextracteddata result = this.NewDataOperation().Select<FenteLor.rcmcaptureextracteddata>(whereClause);
            if (result != null)
            {
                using (Stream dataStream = BlobAccess<FenteLor.rcmcapextractedblob>.ReadBlob(this.DataSourceName, result.obblobnum))
                {
                    using (StreamReader sr = new StreamReader(dataStream, Encoding.UTF8))
                    {
                        returnValue = sr.ReadToEnd();
                    }
                }
            }

            return returnValue;
        }
        /// <summary>
        /// Creates a batch status row with the enum stored as its long value. It returns the Insert
        /// result.
        /// </summary>
        public bool InsertEOBCaptureBatchStatus(long batchNumber, EOBBatchStatus batchStatus)
        {
            FenteLor.rcmcapturebatch newRecord = new FenteLor.rcmcapturebatch();
            newRecord.batchnum = batchNumber;
            newRecord.batchstatus = (long)batchStatus;

            return this.NewDataOperation().Insert(newRecord);
        }
        /// <summary>
        /// Writes the status over every row matching the batch number and returns the update count.
        /// A batch with no row yields 0 rather than an insert, so InsertEOBCaptureBatchStatus must
        /// run first for a new batch.
        /// </summary>
        public long UpdateEOBCaptureBatchStatus(long batchNumber, EOBBatchStatus batchStatus)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcapturebatch.Columns.BATCHNUM, batchNumber);

            FenteLor.rcmcapturebatch newRecord = new FenteLor.rcmcapturebatch();
            newRecord.batchnum = batchNumber;
            newRecord.batchstatus = (long)batchStatus;

            return this.NewDataOperation().Update(newRecord, whereClause);
        }
        /// <summary>
        /// Loads the claim row, sets its snippet item number and writes it back. It returns the
        /// update count, or 0 when no claim has that item number.
        /// </summary>
        public long UpdateEOBClaimSnippetItemNum(long claimItemNum, long snippetItemNum)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcaptureclaim.Columns.CLAIMITEMNUM, claimItemNum);

            FenteLor.rcmcaptureclaim newRecord = this.NewDataOperation().Select<FenteLor.rcmcaptureclaim>(whereClause);
            if (newRecord != null)
            {
                newRecord.snippetitemnum = snippetItemNum;
                return this.NewDataOperation().Update(newRecord, whereClause);
            }

            return 0;
        }
        #endregion

        #region EOB Mapping

        /// <summary>
        /// Runs the prebuilt document-type mapping query with the arguments 10000, 19999 and 0.
        /// GetEOBMappedKeywordTypes passes the same three arguments to its own query.
        /// </summary>
        public EOBMappedDataTypeList GetEOBMappedDocumentTypes()
        {
            return _getEOBMappedDocumentTypes.ExecuteListAs<EOBMappedDataTypeList>(this.NewDataOperation(), new object[] { 10000L, 19999L, (long)0 });
        }

        public EOBMappedDataTypeList GetEOBMappedKeywordTypes()
        {
            return _getEOBMappedKeywordTypes.ExecuteListAs<EOBMappedDataTypeList>(this.NewDataOperation(), new object[] { 10000L, 19999L, (long)0 });
        }

        /// <summary>
        /// Returns the single mapping for one document type from the prebuilt query. A missing
        /// mapping comes back as whatever ExecuteAs yields for no row.
        /// </summary>
        public EOBMappedDataType GetEOBMappedDocumentTypeByDocumentTypeID(long documentTypeID)
        {
            return _getEOBMappedDocumentTypeByDocumentTypeId.ExecuteAs<EOBMappedDataType>(this.NewDataOperation(), documentTypeID);
        }

        public EOBMappedDataTypeList GetEOBMappedKeywordTypesByDocTypeID(long documentTypeID)
        {
            return _getEOBMappedKeywordTypesByDocTypeId.ExecuteListAs<EOBMappedDataTypeList>(this.NewDataOperation(), documentTypeID);
        }

        /// <summary>
        /// Looks up one keyword mapping using both the capture type id and the document type id,
        /// passed in that order to the prebuilt query.
        /// </summary>
        public EOBMappedDataType GetEOBKeywordTypeByCaptureTypeIdAndDocumentTypeID(long captureTypeID, long documentTypeID)
        {
            return _getEOBKeywordTypeIdByCaptureTypeIdAndDocumentTypeID.ExecuteAs<EOBMappedDataType>(this.NewDataOperation(), captureTypeID, documentTypeID);
        }
        #endregion

        #region EOB Keyword Tags

        public EOBFieldPermutationList GetEOBKeywordTagPermutations()
        {
            return _getAllEOBKeywordTags.ExecuteListAs<EOBFieldPermutationList>(this.NewDataOperation());
        }

        #endregion

        #region Payor Identification

        public ICEOBPayorList GetAllEOBPayorData()
        {
            return _getAllEOBPayors.ExecuteListAs<ICEOBPayorList>(this.NewDataOperation());
        }

        public ICEOBPayorIdentifierList GetAllEOBPayorIdentifiers()
        {
            return _getAllEOBPayorIdentifier.ExecuteListAs<ICEOBPayorIdentifierList>(this.NewDataOperation());
        }

        /// <summary>
        /// The lookups in this group filter one table on one or two key columns and return every
        /// matching row as a typed list.
        /// </summary>
        public ICEOBSuspectKeyList GetEOBSuspectKeysByDocumentID(long documentID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcapturesuspectkeys.Columns.ITEMNUM, documentID);

            return this.NewDataOperation().SelectList<ICEOBSuspectKeyList>(whereClause);
        }

        public ICEOBClaimList GetEOBClaimBydocumentID(long documentID)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcaptureclaim.Columns.ITEMNUM, documentID);

            return this.NewDataOperation().SelectList<ICEOBClaimList>(whereClause);
        }

        public ICEOBClaimDetailList GetEOBClaimDetailByClaimNumber(long claimNumber)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcaptureclaimdetail.Columns.CLAIMITEMNUM, claimNumber);

            return this.NewDataOperation().SelectList<ICEOBClaimDetailList>(whereClause);
        }

        /// <summary>
        /// Both conditions are added to the same WhereClause, so a code row must match both the
        /// claim and the claim detail number.
        /// </summary>
        public ICEOBCodeDefinitionList GetEOBCodeListByClaimNumberAndClaimDetailNum(long claimNumber, long claimDetailNumber)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcapturecodes.Columns.CLAIMITEMNUM, claimNumber);
            whereClause.Add(FenteLor.rcmcapturecodes.Columns.CLMDETAILITEMNUM, claimDetailNumber);

            return this.NewDataOperation().SelectList<ICEOBCodeDefinitionList>(whereClause);
        }

        public ICEOBPayorIdentifierList GetEOBPayorIdentifiers(long payorItemNum)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcapturepayoridentifiers.Columns.PAYORITEMNUM, payorItemNum);
            return this.NewDataOperation().SelectList<ICEOBPayorIdentifierList>(whereClause);
        }

        public ICEOBCheckList GetEOBChecks(long docId)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcapturecheck.Columns.ITEMNUM, docId);

            return this.NewDataOperation().SelectList<ICEOBCheckList>(whereClause);
        }

        /// <summary>
        /// Returns true if any stored payor has the same name, or if any stored identifier has the
        /// same value as one in the list. The identifier check is not limited to this payor. Both
        /// queries share one DataOperation, and the loop stops at the first hit.
        /// </summary>
        public bool PayorExist(ICEOBPayor payor, ICEOBPayorIdentifierList identifierList)
        {
            bool result = false;
            DataOperation op = this.NewDataOperation();

            // A name match short-circuits, so identifiers are only queried when the name is new.
            // With an empty identifier list, the result depends on the name alone.
            if (_getPayorByValue.ExecuteAs<ICEOBPayor>(op, payor.PayorName) != null)
            {
                return result = true;
            }

            foreach (ICEOBPayorIdentifier identifier in identifierList)
            {
                if (_getPayorIdentifiersByValue.ExecuteAs<ICEOBPayorIdentifier>(op, identifier.IdentifierValue) != null)
                {
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Gives the payor a fresh upper-case GUID in "B" format (braces around the hyphenated 32
        /// hex digits), inserts it, and then reads PayorID from the same object. It returns 0 when
        /// Insert reports failure; InsertOrUpdatePayorAndIdentifiers treats that 0 as an insert
        /// failure.
        /// </summary>
        public long InsertEOBPayor(ICEOBPayor payor)
        {
            long newID = 0;
            payor.AggregateGuid = Guid.NewGuid().ToString("B").ToUpper();

            if (this.NewDataOperation().Insert(payor))
            {
                newID = payor.PayorID;
            }

            return newID;
        }

        /// <summary>
        /// Copies the tax id, name and number from updatePayor onto the stored payor and writes it
        /// by its PayorID. Other fields of existingPayor, including its id and GUID, are kept.
        /// </summary>
        public bool UpdateEOBPayor(ICEOBPayor existingPayor, ICEOBPayor updatePayor)
        {
            bool allUpdated = true;
            var op = this.NewDataOperation();

            existingPayor.FederalTaxID = updatePayor.FederalTaxID;
            existingPayor.PayorName = updatePayor.PayorName;
            existingPayor.PayorNumber = updatePayor.PayorNumber;

            WhereClause where = new WhereClause();
            where.Add(FenteLor.rcmcapturepayordata.Columns.PAYORITEMNUM, existingPayor.PayorID);
            // Success requires exactly one affected row, so both a missing row and several rows
            // with that PAYORITEMNUM give false.
            if (op.Update(existingPayor, where) != 1) 
            {
                allUpdated = false;
            }

            return allUpdated;
        }
        /// <summary>
        /// Merges an incoming identifier into the stored one and writes it back, keyed by the
        /// stored AggregateGuid rather than by id.
        /// </summary>
        public bool UpdateEOBPayorIdentifier(ICEOBPayorIdentifier existingIdentifier, ICEOBPayorIdentifier identifier)
        {
            bool allUpdated = true;
            var op = this.NewDataOperation();

            // Copying the stored id into the incoming object lets RemoveUnusedIdentifiersForPayor
            // recognise this identifier as still in use. Without this copy, the matched row could
            // be deleted right after being updated.
            identifier.PayorIdentifierID = existingIdentifier.PayorIdentifierID;

            existingIdentifier.IdentifierType = identifier.IdentifierType;
            existingIdentifier.IdentifierValue = identifier.IdentifierValue;
            existingIdentifier.RegExID = identifier.RegExID;

            WhereClause where = new WhereClause();
            where.Add(FenteLor.rcmcapturepayoridentifiers.Columns.AGGREGATEGUID, existingIdentifier.AggregateGuid);
            if (op.Update(existingIdentifier, where) != 1)
            {
                allUpdated = false;
            }

            return allUpdated;
        }

        /// <summary>
        /// Upserts one identifier for a payor. A stored identifier with the same payor id and value
        /// is updated; otherwise a new row is inserted under payorId.
        /// </summary>
        public bool InsertOrUpdateEOBPayorIdentifier(ICEOBPayorIdentifier identifier, long payorId)
        {
            bool allInserted = true;

            ICEOBPayorIdentifier existingIdentifier = CheckForExistingEOBPayorIdentifier(identifier, payorId);

            if (existingIdentifier == null)
            {
                if (!InsertEOBPayorIdentifier(identifier, payorId))
                {
                    allInserted = false;
                }
            }
            else if (!UpdateEOBPayorIdentifier(existingIdentifier, identifier))
            {
                allInserted = false;
            }

            return allInserted;
        }

        /// <summary>
        /// Upserts each identifier in turn without stopping on failure. The result is false if any
        /// single upsert failed.
        /// </summary>
        public bool InsertOrUpdateEOBPayorIdentifier(ICEOBPayorIdentifierList identifiers, long payorId)
        {
            bool allInserted = true;

            foreach (ICEOBPayorIdentifier identifier in identifiers)
            {
                if (!InsertOrUpdateEOBPayorIdentifier(identifier, payorId))
                {
                    allInserted = false;
                }
            }

            return allInserted;
        }

        /// <summary>
        /// Finds the stored payor for an incoming one, first by exact name and then, if that misses
        /// and the incoming PayorID is positive, by id. Example: a payor with id 7 renamed from A
        /// to B misses on B, is found as row 7, and is then renamed by UpdateEOBPayor.
        /// </summary>
        public ICEOBPayor CheckForExistingEOBPayor(ICEOBPayor payor)
        {
            ICEOBPayor existingPayor = null;

            //Check if a Payor exists with the same values
            existingPayor = Meldanix.Data.StaticQuery.Select.From<FenteLor.rcmcapturepayordata>(null)
            .Where.Column(FenteLor.rcmcapturepayordata.Columns.PAYORNAME).Equals.Value
            .EndQuery
            .ExecuteAs<ICEOBPayor>(this.NewDataOperation(), payor.PayorName);

            if (existingPayor == null && payor.PayorID > 0)
            {
                existingPayor = Meldanix.Data.StaticQuery.Select.From<FenteLor.rcmcapturepayordata>(null)
                                           .Where.Column(FenteLor.rcmcapturepayordata.Columns.PAYORITEMNUM).Equals.Value
                                       .EndQuery
                                       .ExecuteAs<ICEOBPayor>(this.NewDataOperation(), payor.PayorID);
            }

            return existingPayor;
        }

        /// <summary>
        /// Matches on payor id plus identifier value. A changed value therefore counts as a new
        /// identifier and is inserted, not updated.
        /// </summary>
        public ICEOBPayorIdentifier CheckForExistingEOBPayorIdentifier(ICEOBPayorIdentifier identifier, long payorId)
        {
            ICEOBPayorIdentifier existingPayorIdentifier = null;

            //Check if a Payor Identifier exists with the same values
            existingPayorIdentifier = Meldanix.Data.StaticQuery.Select.From<FenteLor.rcmcapturepayoridentifiers>(null)
                                                                                       .Where.Column(FenteLor.rcmcapturepayoridentifiers.Columns.PAYORITEMNUM).Equals.Value
                                                                                         .And.Column(FenteLor.rcmcapturepayoridentifiers.Columns.IDENTIFIERVALUE).Equals.Value
                                                                                   .EndQuery
                                                                                   .ExecuteAs<ICEOBPayorIdentifier>(this.NewDataOperation(), payorId, identifier.IdentifierValue);

            return existingPayorIdentifier;
        }

        /// <summary>
        /// Saves a payor and its identifier list as one operation. A new payor is inserted and all
        /// identifiers are added under the new id. A known payor is updated, its identifiers
        /// upserted, and stored identifiers missing from the list are removed. The result is false
        /// if the payor write or any identifier write failed.
        /// </summary>
        public bool InsertOrUpdatePayorAndIdentifiers(ICEOBPayor payor, ICEOBPayorIdentifierList identifiers)
        {
            bool result = true;
            DataOperation dataOp = this.NewDataOperation();

            ICEOBPayor existingPayor = CheckForExistingEOBPayor(payor);
            if (existingPayor == null)
            {
                long rowid = 0;
                rowid = this.InsertEOBPayor(payor);

                // A returned id of 0 means the payor insert failed, so identifiers are not written
                // at all in that case.
                if (rowid > 0)
                {
                    if (!InsertEOBPayorIdentifier(identifiers, rowid))
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                // Identifiers are touched only after the payor row updates cleanly. If that update
                // fails, neither upsert nor removal runs.
                if (UpdateEOBPayor(existingPayor, payor))
                {
                    if (!InsertOrUpdateEOBPayorIdentifier(identifiers, existingPayor.PayorID))
                    {
                        result = false;
                    }

                    // This must run after the upsert, because the upsert copies stored ids onto
                    // the matched incoming identifiers that this step compares against.
                    RemoveUnusedIdentifiersForPayor(identifiers, existingPayor.PayorID);
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Deletes each stored identifier of the payor whose PayorIdentifierID appears in none of
        /// the incoming identifiers. Example: stored ids 4, 5 and 6 with incoming ids 4 and 6
        /// deletes only 5. Results of the individual deletes are not collected.
        /// </summary>
        private bool RemoveUnusedIdentifiersForPayor(ICEOBPayorIdentifierList identifiers, long payorID)
        {

            bool result = true;

            // The incoming ids are projected again for each stored row, which is linear in the
            // list size per row.
            IEnumerable<ICEOBPayorIdentifier> toDelete = GetEOBPayorIdentifiers(payorID).Where(x => !identifiers.Select(y => y.PayorIdentifierID).Contains(x.PayorIdentifierID));

            DataOperation dataOp = this.NewDataOperation();
            foreach (ICEOBPayorIdentifier identifier in toDelete)
            {
                dataOp.Delete(identifier);
            }

            return result;
        }

        /// <summary>
        /// Assigns the payor id and a fresh upper-case "B"-format GUID to the identifier before
        /// inserting it. That GUID later keys UpdateEOBPayorIdentifier.
        /// </summary>
        public bool InsertEOBPayorIdentifier(ICEOBPayorIdentifier identifier, long payorItemNum)
        {
            identifier.PayorID = payorItemNum;
            identifier.AggregateGuid = Guid.NewGuid().ToString("B").ToUpper();

            return this.NewDataOperation().Insert(identifier);
        }

        /// <summary>
        /// Inserts every identifier under the same payor and keeps going after a failure. It
        /// returns false if any insert failed.
        /// </summary>
        public bool InsertEOBPayorIdentifier(ICEOBPayorIdentifierList identifierList, long payorItemNum)
        {
            bool result = true;
            foreach (ICEOBPayorIdentifier identifier in identifierList)
            {
                if (!InsertEOBPayorIdentifier(identifier, payorItemNum))
                {
                    result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Deletes payor rows by id. Identifier rows are removed only by
        /// RemoveEOBPayorIdentifiersByPayorID, so callers decide whether and in what order to
        /// remove both.
        /// </summary>
        public bool RemoveEOBPayor(long payorLayoutNum)
        {
            DataOperation dataOp = this.NewDataOperation();

            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcapturepayordata.Columns.PAYORITEMNUM, payorLayoutNum);

            return dataOp.Delete<ICEOBPayor>(whereClause);
        }

        public bool RemoveEOBPayorIdentifiersByPayorID(long payorLayoutNum)
        {
            DataOperation dataOp = this.NewDataOperation();

            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcapturepayoridentifiers.Columns.PAYORITEMNUM, payorLayoutNum);

            return dataOp.Delete<ICEOBPayorIdentifier>(whereClause);
        }

        #endregion

        #region EOB Record Storage

        /// <summary>
        /// Copies dates, check data and payor id from the incoming record onto the stored EOB row
        /// and writes it by EOBRecordID. A null existingRecord writes nothing and still returns
        /// true.
        /// </summary>
        private bool UpdateEOBRecord(ICEOBRecord existingRecord, EOBRecord updatedRecord)
        {
            if (updatedRecord == null)
            {
                throw new ArgumentNullException("record");
            }

            bool allUpdated = true;

            if (existingRecord != null)
            {
                // Dates earlier than DATABASE_MIN_DATETIME are stored as BelviZaEmptyTime.Value.
                // For example, a BillDate below that limit is saved as the empty-time value, and a
                // later date is saved unchanged. The same rule applies to every date in the update
                // methods below.
                existingRecord.BillDate = updatedRecord.BillDate < DATABASE_MIN_DATETIME
                                          ? Meldanix.BelviZaEmptyTime.Value
                                          : updatedRecord.BillDate;
                existingRecord.EOBCreatedDate = updatedRecord.EOBCreatedDate < DATABASE_MIN_DATETIME
                                                ? Meldanix.BelviZaEmptyTime.Value
                                                : updatedRecord.EOBCreatedDate;
                existingRecord.CheckAmount = updatedRecord.CheckAmount;
                existingRecord.CheckDate = updatedRecord.CheckDate < DATABASE_MIN_DATETIME
                                           ? Meldanix.BelviZaEmptyTime.Value
                                           : updatedRecord.CheckDate;
                existingRecord.CheckNumber = updatedRecord.CheckNumber;
                // updatedRecord.Payor is dereferenced without a null check, so a record without a
                // payor throws here.
                existingRecord.PayorID = updatedRecord.Payor.PayorItemnum;

                WhereClause whereClause = new WhereClause();
                whereClause.Add(FenteLor.rcmcaptureeob.Columns.RCMCAPTUREEOBNUM, updatedRecord.EOBRecordID);

                // Success requires exactly one updated row for this EOB number.
                if (this.NewDataOperation().Update(existingRecord, whereClause) != 1)
                {
                    allUpdated = false;
                }

            }

            return allUpdated;
        }

        /// <summary>
        /// Looks up the EOB row by EOBRecordID and inserts the record when none exists, otherwise
        /// updates the stored row in place. The result comes from whichever path ran.
        /// </summary>
        public bool InsertOrUpdateEOBRecord(EOBRecord record)
        {
            bool allDone = true;

            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcaptureeob.Columns.RCMCAPTUREEOBNUM, record.EOBRecordID);

            ICEOBRecord existingRecord = this.NewDataOperation().Select<ICEOBRecord>(whereClause);

            if (existingRecord == null)
            {
                allDone = InsertEOBRecord(record);
            }
            else
            {
                allDone = UpdateEOBRecord(existingRecord, record);
            }

            return allDone;
        }

        /// <summary>
        /// Loads the claim by ClaimItemNum, overwrites its totals, dates, check data, document id
        /// and insured and patient names, and writes it back. A claim with no stored row writes
        /// nothing and returns true.
        /// </summary>
        public bool UpdateEOBClaimHeaderRecord(EOBClaim claim)
        {
            if (claim == null)
            {
                throw new ArgumentNullException("claim");
            }

            bool allUpdated = true;

            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcaptureclaim.Columns.CLAIMITEMNUM, claim.ClaimItemNum);

            ICEOBClaim existingClaim = this.NewDataOperation().Select<ICEOBClaim>(whereClause);

            if (existingClaim != null)
            {
                existingClaim.AllowedAmountTotal = claim.AllowedAmountTotal;
                existingClaim.BillDate = claim.BillDate < DATABASE_MIN_DATETIME ? Meldanix.BelviZaEmptyTime.Value : claim.BillDate;
                existingClaim.BilledAmountTotal = claim.BilledAmountTotal;
                existingClaim.CheckAmount = claim.CheckAmount;
                existingClaim.CheckDate = claim.CheckDate < DATABASE_MIN_DATETIME ? Meldanix.BelviZaEmptyTime.Value : claim.CheckDate;
                existingClaim.CheckNumber = claim.CheckNumber;
                existingClaim.ClaimNumber = claim.ClaimNumber;
                existingClaim.CoinsuranceAmountTotal = claim.CoinsuranceAmountTotal;
                existingClaim.CopayAmountTotal = claim.CopayAmountTotal;
                existingClaim.DateOfServiceBegin = claim.DateOfServiceBegin < DATABASE_MIN_DATETIME ? Meldanix.BelviZaEmptyTime.Value : claim.DateOfServiceBegin;
                existingClaim.DateOfServiceEnd = claim.DateOfServiceEnd < DATABASE_MIN_DATETIME ? Meldanix.BelviZaEmptyTime.Value : claim.DateOfServiceEnd;
                existingClaim.DeductibleAmountTotal = claim.DeductibleAmountTotal;
                existingClaim.DeniedAmountTotal = claim.DeniedAmountTotal;
                existingClaim.DocumentID = claim.DocumentID;
                // InsuredName and PatientName are dereferenced directly, so a claim missing either
                // name object throws before any write.
                existingClaim.InsuredFirstName = claim.InsuredName.FirstName;
                existingClaim.InsuredFullName = claim.InsuredName.ParsedFullName;
                existingClaim.InsuredLastName = claim.InsuredName.LastName;
                existingClaim.InsuredMiddleName = claim.InsuredName.MiddleName;
                existingClaim.InsuredSuffix = claim.InsuredName.Suffix;
                existingClaim.PaidAmountTotal = claim.PaidAmountTotal;
                existingClaim.PatientAmountTotal = claim.PatientAmountTotal;
                existingClaim.PatientFirstName = claim.PatientName.FirstName;
                existingClaim.PatientFullName = claim.PatientName.ParsedFullName;
                existingClaim.PatientLastName = claim.PatientName.LastName;
                existingClaim.PatientMiddleName = claim.PatientName.MiddleName;
                existingClaim.PatientSuffix = claim.PatientName.Suffix;
                existingClaim.TaxIDNumber = claim.TaxIDNumber;

                // The same WhereClause used for the lookup also keys the update, so exactly one
                // claim row must change for true.
                if (this.NewDataOperation().Update(existingClaim, whereClause) != 1)
                {
                    allUpdated = false;
                }
            }

            return allUpdated;
        }

        /// <summary>
        /// Loads the detail row by ClaimDetailItemNum, overwrites its amounts, dates and codes from
        /// detail, and writes it back. Both arguments must be non-null. A detail with no stored row
        /// writes nothing and returns true.
        /// </summary>
        public bool UpdateEOBClaimDetailRecord(EOBClaim claim, EOBClaimDetail detail)
        {
            if (claim == null)
            {
                throw new ArgumentNullException("eobClaim");
            }
            if (detail == null)
            {
                throw new ArgumentNullException("detail");
            }

            bool allUpdated = true;

            WhereClause whereClause = new WhereClause();
            whereClause.Add(FenteLor.rcmcaptureclaimdetail.Columns.CLMDETAILITEMNUM, detail.ClaimDetailItemNum);

            ICEOBClaimDetail existingDetail = this.NewDataOperation().Select<ICEOBClaimDetail>(whereClause);

            if (existingDetail != null)
            {
                existingDetail.AllowedAmount = detail.AllowedAmount;
                existingDetail.BilledAmount = detail.BilledAmount;
                existingDetail.CoinsuranceAmount = detail.CoinsuranceAmount;
                existingDetail.CopayAmount = detail.CopayAmount;
                existingDetail.DateOfServiceBegin = detail.DateOfServiceBegin < DATABASE_MIN_DATETIME ? Meldanix.BelviZaEmptyTime.Value : detail.DateOfServiceBegin;
                existingDetail.DateOfServiceEnd = detail.DateOfServiceEnd < DATABASE_MIN_DATETIME ? Meldanix.BelviZaEmptyTime.Value : detail.DateOfServiceEnd;
                existingDetail.DeductibleAmount = detail.DeductibleAmount;
                existingDetail.DeniedAmount = detail.DeniedAmount;
                existingDetail.DiagnosisCode = detail.DiagnosisCode;
                existingDetail.DiscountAmount = detail.DiscountAmount;
                existingDetail.ExplanationCode = detail.ExplanationCode;
                existingDetail.PaidAmount = detail.PaidAmount;
                existingDetail.PatientAmount = detail.PatientAmount;
                existingDetail.ProcedureCode = detail.ProcedureCode;
                existingDetail.ProcedureDescription = detail.ProcedureDescription;

                // Success again requires exactly one updated row for this detail number.
                if (this.NewDataOperation().Update(existingDetail, whereClause) != 1)
                {
                    allUpdated = false;
                }
            }

            return allUpdated;
        }
        #endregion
    }
}
