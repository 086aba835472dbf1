/*
 * Reads and writes the learning, vendor, identifier, suspect-keyword and tag rows used by data
 * capture. Most writers follow one pattern: look up an existing row by a key (an aggregate GUID,
 * the layout number, or the trio of ERP, layout name and entity), copy the incoming fields onto
 * the found record, and update it by that key, counting success only when exactly one row changes;
 * otherwise they insert the incoming object. New GUIDs are made with Guid.ToString("B") and
 * uppercased, giving a brace-wrapped, hyphenated string. Each database call gets a DataOperation
 * from NewDataOperation, and several methods share one instance between a lookup and the write
 * that follows it.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Types;
using FenteLor;
using Meldanix.Common.DataCapture;
using Meldanix.Common.DataCapture.Configuration;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;

namespace Meldanix.Core.Data
{
    public partial class DataCaptureDataAccess : DataAccessBase
    {
        #region Learning/Tags

        /// <summary>
        /// Gets the All the Language Types from the ICAPAiTags and ICAPAiItemTags table
        /// </summary>
        /// <returns>A list of language types</returns>
        public List<long> GetAllTagLocales()
        {
            // Two DISTINCT queries, one per table, so each list already has no repeats within its
            // own table; repeats across the two tables are removed in the loops below.
            var aitagLanguageTypeQuery = Select.Distinct
                .Columns(aitags.Columns.LANGUAGETYPE)
                .From<aitags>();

            var aitemtagLanguageTypeQuery = Select.Distinct
                .Columns(aiitemtypetags.Columns.LANGUAGETYPE)
                .From<aiitemtypetags>();

            // Both queries run at once before merging; each uses its own data operation.
            var tagList = (ICAPAiTagsList)aitagLanguageTypeQuery.EndQuery.ExecuteListAs<ICAPAiTagsList>(NewDataOperation());
            var itemTagList = (ICAPAiItemTagsList)aitemtagLanguageTypeQuery.EndQuery.ExecuteListAs<ICAPAiItemTagsList>(NewDataOperation());

            // Merges in order, tags first and then item tags, skipping any value already present.
            // Example: tags give 1, 2 and item tags give 2, 3, so the result is 1, 2, 3. Contains
            // is a linear scan, which keeps the first-seen order.
            var retVal = new List<long>();
            foreach (ICAPAiTags ai in tagList)
            {
                if (!retVal.Contains(ai.LanguageType))
                {
                    retVal.Add(ai.LanguageType);
                }
            }
            foreach (ICAPAiItemTags itemTag in itemTagList)
            {
                if (!retVal.Contains(itemTag.LanguageType))
                {
                    retVal.Add(itemTag.LanguageType);
                }
            }

            // Empty when neither table has rows; never null.
            return retVal;
        }

        /// <summary>
        /// Runs the prepared _getAllICLearnedTags query with no parameters and returns its rows as
        /// an ICLearnedTagList.
        /// </summary>
        public ICLearnedTagList GetAllICLearnedTags()
        {
            return _getAllICLearnedTags
                .ExecuteListAs<ICLearnedTagList>(NewDataOperation());
        }

        /// <summary>
        /// Runs the prepared _getMappedKeywordTypesByDocTypeId query, binding documentTypeID as its
        /// only parameter.
        /// </summary>
        public ICMappedDataTypeList GetMappedKeywordTypesByDocTypeID(long documentTypeID)
        {
            return _getMappedKeywordTypesByDocTypeId
                .ExecuteListAs<ICMappedDataTypeList>(NewDataOperation(), documentTypeID);
        }

        /// <summary>
        /// Same as the document-type lookup, but the prepared query also binds scanQueueID as a
        /// second parameter, in that order.
        /// </summary>
        public ICMappedDataTypeList GetMappedKeywordTypesByDocTypeIDAndScanQueueID(long documentTypeID, long scanQueueID)
        {
            return _getMappedKeywordTypesByDocTypeIdAndScanQueueId
                .ExecuteListAs<ICMappedDataTypeList>(NewDataOperation(), documentTypeID, scanQueueID);
        }

        /// <summary>
        /// Returns the mapped keyword types for a scan queue, limited to the given company data
        /// types. It always returns a list, even when nothing is asked for.
        /// </summary>
        public ICMappedDataTypeList GetAllMappedCompanyKeywordTypesByScanQueueId(long scanQueueID, List<long> companyDataTypes)
        {
            ICMappedDataTypeList retVal = new ICMappedDataTypeList();

            // A null list, or one for which HasItems is false, skips every query and returns the
            // empty list.
            if (companyDataTypes != null && companyDataTypes.HasItems())
            {
                // Each block from Slice(50) becomes its own IN clause and its own query, which
                // keeps any single IN list bounded. Results are appended in block order, and
                // duplicates that different blocks return are not removed.
                foreach (IEnumerable<long> inClauseTypesBlock in companyDataTypes.Slice(50))
                {
                    InClauseList inClauseTypes = new InClauseList(inClauseTypesBlock.ToList());
                    // scanQueueID is bound before the IN list, matching the parameter order of the
                    // prepared query.
                    retVal.AddRange(_getAllMappedCompanyKeywordTypesByScanQueueId.ExecuteListAs<ICMappedDataTypeList>(NewDataOperation(), scanQueueID,
                                                                                                              inClauseTypes));
                }
            }

            return retVal;
        }

        #endregion Learning/Tags

        #region Vendors

        #region Retrieval

        /// <summary>
        /// Get a list of active vendors for a specified ERP
        /// </summary>
        /// <param name="erpId">the ERP system identifier</param>
        /// <returns>the list of vendors</returns>
        public ICAPVendorList GetCompanyListByERPForActiveVendors(long erpId)
        {
            // Stays null unless the query runs, so callers get null, not an empty list, for a zero
            // or negative erpId.
            ICAPVendorList vendorList = null;

            // Only positive ERP ids reach the database.
            if (erpId > 0)
            {
                vendorList = _getCompanyListByERPForActiveVendors
                            .ExecuteListAs<ICAPVendorList>(NewDataOperation(), erpId);
            }

            return vendorList;
        }

        #endregion Retrieval

        #endregion Vendors

        #region Suspect Keywords

        /// <summary>
        /// Deletes every suspect keyword row whose batch number equals batchId, across all
        /// documents and pages of that batch.
        /// </summary>
        public bool RemoveSuspectKeywordDataForBatchID(long batchId)
        {
            DataOperation data = NewDataOperation();

            WhereClause where = new WhereClause();
            where.Add(FenteLor.aisuspectkeys.Columns.BATCHNUM, batchId);

            // The bool from Delete is passed straight back to the caller.
            return data.Delete<ICAPSuspectKeywordValue>(where);
        }

        /// <summary>
        /// Deletes a document's suspect keyword rows, or just one page's rows, and then moves the
        /// later pages of that document down by one. With the default pageId of -1, the page filter
        /// is left off and every page of the document is deleted.
        /// </summary>
        public bool RemoveSuspectKeywordDataForBatchDocument(long batchId, long documentId, long pageId = -1)
        {
            bool retVal = true;
            WhereClause where = new WhereClause();
            where.Add(aisuspectkeys.Columns.BATCHNUM, batchId);
            where.Add(aisuspectkeys.Columns.ITEMNUM, documentId);
            // Only a page number of 0 or above narrows the delete to that page.
            if (pageId > -1)
            {
                where.Add(aisuspectkeys.Columns.ITEMPAGENUM, pageId);
            }

            // The return value reflects only this delete; the page-shift updates that follow do
            // not change it.
            retVal = NewDataOperation().Delete<ICAPSuspectKeywordValue>(where);

            //shift remaining pages down
            var selectQuery = Select.From<aisuspectkeys>()
                                .Where.Column(aisuspectkeys.Columns.BATCHNUM).Equals.Value
                                .And.Column(aisuspectkeys.Columns.ITEMNUM).Equals.Value;

             // Re-reads every row still left for the batch and document, so the shift works on
             // what survived the delete.
             ICAPSuspectKeywordValueList valueList = selectQuery.EndQuery.ExecuteListAs<ICAPSuspectKeywordValueList>(NewDataOperation(), batchId, documentId);
            if (valueList != null)
            {
                foreach (ICAPSuspectKeywordValue value in valueList)
                {
                    // Only pages after the removed one move. Example: with pages 0 to 3 and pageId
                    // 1, the rows on pages 2 and 3 become pages 1 and 2, and page 0 stays as it
                    // is.
                    if (value.PageID > pageId)
                    {
                        // The filter is built from the row's current values before PageID is
                        // decremented, so it still matches the stored row. Key type and OCR value
                        // narrow the match to this one row within the page.
                        WhereClause shiftWhere = new WhereClause();
                        shiftWhere.Add(aisuspectkeys.Columns.BATCHNUM, value.BatchID);
                        shiftWhere.Add(aisuspectkeys.Columns.ITEMNUM, value.DocumentID);
                        shiftWhere.Add(aisuspectkeys.Columns.ITEMPAGENUM, value.PageID);
                        shiftWhere.Add(aisuspectkeys.Columns.KEYTYPENUM, value.KeywordTypeID);
                        shiftWhere.Add(aisuspectkeys.Columns.OCRREADVALUE, value.OCRReadValue);
                        // Changes the in-memory record that is written back as the new page
                        // number.
                        value.PageID--;
                        NewDataOperation().Update<ICAPSuspectKeywordValue>(value, shiftWhere);
                    }
                }
            }

            return retVal;
        }
        #endregion Suspect Keywords

        #region VENDORS

        #region Add Vendors

        /// <summary>
        /// Inserts a vendor only when no layout row already has the same ERP, layout name
        /// (VendorDataValue) and entity (VendorCompanyID). It returns the vendor's id, or 0 when a
        /// match exists or the insert fails.
        /// </summary>
        public long AddNewVendor(ICAPVendor vendor, bool reuseKey, long maxNumKey)
        {
            var query = Select.From<ailayouts>()
                .Where
                .Column(FenteLor.ailayouts.Columns.AIERPNUM).Equals.Value
                .And.Column(FenteLor.ailayouts.Columns.AILAYOUTNAME).Equals.Value
                .And.Column(FenteLor.ailayouts.Columns.AILAYOUTENTITY).Equals.Value;

            // The three values bind in the order the query lists its columns: ERP, name, entity.
            ICAPVendor qResult = query.EndQuery
                .ExecuteAs<ICAPVendor>(NewDataOperation(), vendor.ERPSystemID, vendor.VendorDataValue,
                                       vendor.VendorCompanyID);
            long retVal = 0;
            // The GUID, and VendorID when reuseKey is set, are written onto the caller's object
            // before the duplicate check, so they change even when nothing is inserted.
            vendor.GUID = System.Guid.NewGuid().ToString("B").ToUpper();

            // With reuseKey the insert carries maxNumKey as the id; otherwise VendorID keeps
            // whatever the caller set.
            if (reuseKey)
            {
                vendor.VendorID = maxNumKey;
            }

            // Short-circuit: when a match was found, Insert is never called.
            if (qResult == null && NewDataOperation().Insert<ICAPVendor>(vendor))
            {
                // Reads VendorID after Insert, so it reflects whatever the insert left on the
                // object.
                retVal = vendor.VendorID;
            }

            return retVal;
        }

        /// <summary>
        /// Always replaces the identifier's GUID with a new one before inserting, and returns the
        /// result of Insert.
        /// </summary>
        public bool AddNewIdentifier(ICAPVendorIdentifier identifier)
        {
            identifier.GUID = System.Guid.NewGuid().ToString("B").ToUpper();
            return NewDataOperation().Insert<ICAPVendorIdentifier>(identifier);
        }

        /// <summary>
        /// Add a new identifier and return the GUID
        /// </summary>
        /// <param name="identifier">the identifier to add</param>
        /// <returns>the GUID of the added identifier</returns>
        public string AddNewIdentifierRtnGuid(ICAPVendorIdentifier identifier)
        {
            // An empty string signals a failed insert; on success, the new GUID is returned.
            string guid = string.Empty;
            identifier.GUID = System.Guid.NewGuid().ToString("B").ToUpper();
            if (NewDataOperation().Insert<ICAPVendorIdentifier>(identifier))
            {
                guid = identifier.GUID;
            }
            return guid;
        }

        /// <summary>
        /// Inserts each identifier through AddNewIdentifier, so each one gets a new GUID.
        /// </summary>
        public bool AddNewIdentifierList(ICAPVendorIdentifierList identifierList)
        {
            bool retVal = true;
            foreach (ICAPVendorIdentifier identifier in identifierList)
            {
                // A failure does not stop the loop; the later identifiers are still tried. The
                // method returns false if any insert failed, and true for an empty list.
                if (!AddNewIdentifier(identifier))
                {
                    retVal = false;
                }
            }

            return retVal;
        }
        #endregion Add Vendors

        #region Update/Insert Vendors

        /// <summary>
        /// Attempts to insert or update a vednor with the given information.
        /// - Gets the vendor by its key:
        ///     - If the vendor is found and the status doesn't match, it will be updated.
        ///       out variable insertedOrUpdatedVendor will be set to the updated vendor.
        ///     - If the vendor is found and the status does match, no update will occur. 
        ///       out variable insertedOrUpdatedVendor will be null.
        ///     - If the vendor doesn't exist, it will be inserted into the database.
        ///       out variable insertedOrUpdatedVendor will be set to the inserted vendor.
        /// - Retrieves the updated or inserted vendor's ID.
        /// Returns the VendorID and insert/update result in a VendorInsertResult object.
        /// </summary>
        public VendorInsertResult UpsertVendor(ICAPVendor vendor, out ICAPVendor insertedOrUpdatedVendor)
        {
            // Cleared first so that every path that does not insert or update leaves the out value
            // null.
            insertedOrUpdatedVendor = null;
            DataOperation data = NewDataOperation();
            // These defaults are returned as they are for a null vendor, an unknown ERP system, or
            // a failed update or insert, so a VendorId of 0 marks those cases.
            VendorInsertResult retVal = new VendorInsertResult { VendorId = 0, ImportResult = DataImportResult.UpdateNotNeeded };
            // The ERP check reuses the data operation that any later update or insert uses; the
            // vendor lookup below gets its own.
            if (vendor != null &&
                _getErpSystemById.ExecuteAs<ERPSystem>(data, vendor.ERPSystemID) != null)
            {
                // This lookup matches on ERP, layout name and entity.
                var selectVendorQuery = Select.From<ailayouts>()
                        .Where
                        .Column(FenteLor.ailayouts.Columns.AIERPNUM).Equals.Value
                        .And.Column(FenteLor.ailayouts.Columns.AILAYOUTNAME).Equals.Value
                        .And.Column(FenteLor.ailayouts.Columns.AILAYOUTENTITY).Equals.Value;

                ICAPVendor qResult = selectVendorQuery.EndQuery
                        .ExecuteAs<ICAPVendor>(NewDataOperation(), vendor.ERPSystemID, vendor.VendorDataValue, vendor.VendorCompanyID);
                if (qResult != null)
                {
                    // Status is the only field compared and the only one written; any other
                    // differences in the incoming vendor are ignored.
                    if (qResult.VendorStatus != vendor.VendorStatus)
                    {
                        qResult.VendorStatus = vendor.VendorStatus;
                        WhereClause where = new WhereClause();
                        where.Add(FenteLor.ailayouts.Columns.AILAYOUTNUM, qResult.VendorID);

                        // The update filters on the layout number, so exactly one changed row is
                        // expected; any other count leaves the defaults in place.
                        if (data.Update<ICAPVendor>(qResult, where) == 1)
                        {
                            retVal.VendorId = qResult.VendorID;
                            retVal.ImportResult = DataImportResult.Updated;
                            insertedOrUpdatedVendor = qResult;
                        }
                    }
                    else
                    {
                        // Unchanged status still reports the existing id, so callers can tell this
                        // case from a failure by a nonzero VendorId.
                        retVal.VendorId = qResult.VendorID;
                        retVal.ImportResult = DataImportResult.UpdateNotNeeded;
                    }
                }
                else
                {
                    // A new GUID is stamped only on the insert path; a matched row keeps its
                    // stored GUID.
                    vendor.GUID = System.Guid.NewGuid().ToString("B").ToUpper();
                    if (data.Insert<ICAPVendor>(vendor))
                    {
                        retVal.VendorId = vendor.VendorID;
                        retVal.ImportResult = DataImportResult.New;
                        insertedOrUpdatedVendor = vendor;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Updates or inserts a vendor into the AI Layouts table
        /// </summary>
        /// <param name="vendor">The vendor to insert or update</param>
        /// <returns>A VendorInsertResult object</returns>
        public VendorInsertResult InsertOrUpdateVendor(ICAPVendor vendor)
        {
            // Defaults (0, UpdateNotNeeded) come back when the ERP system is not found or when a
            // write does not succeed.
            VendorInsertResult vendorResult = new VendorInsertResult { VendorId = 0, ImportResult = DataImportResult.UpdateNotNeeded };
            DataOperation data = NewDataOperation();

            // The ERP check comes before any lookup, so a vendor on an unknown ERP system is never
            // written.
            if (_getErpSystemById.ExecuteAs<ERPSystem>(data, vendor.ERPSystemID) != null)
            {
                // The first attempt matches on the layout number, taken from the incoming
                // VendorID.
                var selectByNumQuery = Select.From<ailayouts>().Where.Column(FenteLor.ailayouts.Columns.AILAYOUTNUM).Equals.Value;
               ICAPVendor qResultNum = selectByNumQuery.EndQuery.ExecuteAs<ICAPVendor>(NewDataOperation(), vendor.VendorID);

                // A row found by number has all six vendor fields overwritten; its GUID is left as
                // stored.
                if (qResultNum != null)
                {
                    qResultNum.ERPSystemID = vendor.ERPSystemID;
                    qResultNum.VendorDataValue = vendor.VendorDataValue;
                    qResultNum.VendorDataKeywordTypeID = vendor.VendorDataKeywordTypeID;
                    qResultNum.VendorLabelValue = vendor.VendorLabelValue;
                    qResultNum.VendorStatus = vendor.VendorStatus;
                    qResultNum.VendorCompanyID = vendor.VendorCompanyID;

                    WhereClause where = new WhereClause();
                    where.Add(FenteLor.ailayouts.Columns.AILAYOUTNUM, qResultNum.VendorID);

                    if (data.Update<ICAPVendor>(qResultNum, where) == 1)
                    {
                        vendorResult.VendorId = qResultNum.VendorID;
                        vendorResult.ImportResult = DataImportResult.Updated;
                    }
                }
                else
                {
                    // When no row has this number, it falls back to the ERP, name and entity
                    // match. Example: a vendor with VendorID 0 that is not yet stored takes this
                    // path.
                    var selectVendorQuery = Select.From<ailayouts>()
                        .Where
                        .Column(FenteLor.ailayouts.Columns.AIERPNUM).Equals.Value
                        .And.Column(FenteLor.ailayouts.Columns.AILAYOUTNAME).Equals.Value
                        .And.Column(FenteLor.ailayouts.Columns.AILAYOUTENTITY).Equals.Value;

                    ICAPVendor qResult = selectVendorQuery.EndQuery
                        .ExecuteAs<ICAPVendor>(NewDataOperation(), vendor.ERPSystemID, vendor.VendorDataValue,
                                               vendor.VendorCompanyID);
                    if (qResult != null)
                    {
                        qResult.ERPSystemID = vendor.ERPSystemID;
                        qResult.VendorDataValue = vendor.VendorDataValue;
                        qResult.VendorDataKeywordTypeID = vendor.VendorDataKeywordTypeID;
                        qResult.VendorLabelValue = vendor.VendorLabelValue;
                        qResult.VendorStatus = vendor.VendorStatus;
                        qResult.VendorCompanyID = vendor.VendorCompanyID;

                        WhereClause where = new WhereClause();
                        where.Add(FenteLor.ailayouts.Columns.AILAYOUTNUM, qResult.VendorID);
                        if (data.Update<ICAPVendor>(qResult, where) == 1)
                        {
                            vendorResult.VendorId = qResult.VendorID;
                            vendorResult.ImportResult = DataImportResult.Updated;
                        }
                    }
                    else
                    {
                        // Only an insert gets a new GUID; both update paths keep the stored one.
                        vendor.GUID = System.Guid.NewGuid().ToString("B").ToUpper();
                        if (data.Insert<ICAPVendor>(vendor))
                        {
                            vendorResult.VendorId = vendor.VendorID;
                            vendorResult.ImportResult = DataImportResult.New;
                        }
                    }
                }
            }
            
            return vendorResult;
        }

        /// <summary>
        /// Import-side upsert that returns only the vendor id, or 0 when the write fails. Unlike
        /// the other vendor upserts, it does not check the ERP system and it keeps the incoming
        /// GUID.
        /// </summary>
        public long InsertOrUpdateVendorImportExport(ICAPVendor vendor)
        {
            long vendorId = 0;
            DataOperation data = NewDataOperation();

            var agGuidQuery = Select.From<ailayouts>()
                .Where.Column(FenteLor.ailayouts.Columns.AGGREGATEGUID).Equals.Value;
            var layoutNameQuery = Select.From<ailayouts>()
                .Where
                .Column(FenteLor.ailayouts.Columns.AIERPNUM).Equals.Value
                .And.Column(FenteLor.ailayouts.Columns.AILAYOUTNAME).Equals.Value
                .And.Column(FenteLor.ailayouts.Columns.AILAYOUTENTITY).Equals.Value;

            // The first match is on the aggregate GUID the import carries.
            ICAPVendor qResult = agGuidQuery.EndQuery
                    .ExecuteAs<ICAPVendor>(data, vendor.GUID);

            // Found by GUID: fields are copied and the update filters on that same GUID.
            if (qResult != null)
            {
                qResult.ERPSystemID = vendor.ERPSystemID;
                qResult.VendorDataValue = vendor.VendorDataValue;
                qResult.VendorDataKeywordTypeID = vendor.VendorDataKeywordTypeID;
                qResult.VendorLabelValue = vendor.VendorLabelValue;
                qResult.VendorStatus = vendor.VendorStatus;
                qResult.VendorCompanyID = vendor.VendorCompanyID;

                WhereClause where = new WhereClause();
                where.Add(FenteLor.ailayouts.Columns.AGGREGATEGUID, qResult.GUID);
                if (data.Update<ICAPVendor>(qResult, where) == 1)
                {
                    vendorId = qResult.VendorID;
                }
            }
            else
            {
                // No GUID match: this falls back to ERP, name and entity, using the query built
                // above.
                ICAPVendor qResult2 = layoutNameQuery.EndQuery
                    .ExecuteAs<ICAPVendor>(data, vendor.ERPSystemID, vendor.VendorDataValue,
                                        vendor.VendorCompanyID);
                if (qResult2 != null)
                {
                    qResult2.ERPSystemID = vendor.ERPSystemID;
                    qResult2.VendorDataValue = vendor.VendorDataValue;
                    qResult2.VendorDataKeywordTypeID = vendor.VendorDataKeywordTypeID;
                    qResult2.VendorLabelValue = vendor.VendorLabelValue;
                    // The matched row takes the imported GUID, so a later import of the same
                    // vendor can match it by GUID.
                    qResult2.GUID = vendor.GUID;
                    qResult2.VendorStatus = vendor.VendorStatus;
                    qResult2.VendorCompanyID = vendor.VendorCompanyID;

                    // This update filters on ERP, layout name and entity. It reports
                    // success only when exactly one row changes.
                    WhereClause where = new WhereClause();
                    where.Add(FenteLor.ailayouts.Columns.AIERPNUM, qResult2.ERPSystemID);
                    where.Add(FenteLor.ailayouts.Columns.AILAYOUTNAME, qResult2.VendorDataValue);
                    where.Add(FenteLor.ailayouts.Columns.AILAYOUTENTITY, qResult2.VendorCompanyID);
                    if (data.Update<ICAPVendor>(qResult2, where) == 1)
                    {
                        vendorId = qResult2.VendorID;
                    }
                }
                else
                {
                    // The id is reset to 0 before the insert, so the imported id is not carried
                    // into the row, and the method returns whatever VendorID the insert leaves. No
                    // new GUID is made here; the imported one is stored.
                    vendor.VendorID = 0;
                    if (data.Insert<ICAPVendor>(vendor))
                    {
                        vendorId = vendor.VendorID;
                    }
                }
            }

            return vendorId;
        }

        /// <summary>
        /// Updates or inserts a data mapping to the AI Key Map table
        /// </summary>
        /// <param name="mapping">The data mapping to insert or update</param>
        /// <returns>A bool indicating success (true) or failure (false)</returns>
        public bool InsertOrUpdateDataMapping(ICAPDataFieldMapping mapping)
        {
            bool retVal = true;
            DataOperation data = NewDataOperation();

            // Mappings are matched only by their aggregate GUID.
            var selectByGUIDQuery = Select.From<aikeywordmap>().Where.Column(FenteLor.aikeywordmap.Columns.AGGREGATEGUID).Equals.Value;

            ICAPDataFieldMapping qResult = selectByGUIDQuery.EndQuery.ExecuteAs<ICAPDataFieldMapping>(data, mapping.Guid);
            if (qResult != null)
            {
                qResult.DocumentTypeID = mapping.DocumentTypeID;
                qResult.KeywordTypeID = mapping.KeywordTypeID;
                qResult.CaptureDataTypeID = mapping.CaptureDataTypeID;
                qResult.WorkviewClassID = mapping.WorkviewClassID;
                qResult.WorkviewDataAddress = mapping.WorkviewDataAddress;
                // When IsNullOrEmpty reports the copied address as empty, a new GUID string is
                // used as the address. This applies only on the update path; an inserted mapping
                // is stored exactly as given.
                if (qResult.WorkviewDataAddress.IsNullOrEmpty())
                {
                    qResult.WorkviewDataAddress = System.Guid.NewGuid().ToString("B").ToUpper();
                }

                WhereClause where = new WhereClause();
                where.Add(FenteLor.aikeywordmap.Columns.AGGREGATEGUID, qResult.Guid);
                retVal = data.Update<ICAPDataFieldMapping>(qResult, where) == 1;
            }
            else
            {
                // The result is the Insert result on this path; on the update path, success means
                // exactly one changed row.
                retVal = data.Insert<ICAPDataFieldMapping>(mapping);
            }

            return retVal;
        }

        /// <summary>
        /// Insert or update an identifier
        /// </summary>
        /// <param name="identifier">the identifier to affect</param>
        /// <returns>a result object that holds the result of the operation</returns>
        public IdentifierInsertResult InsertOrUpdateIdentifier(ICAPVendorIdentifier identifier)
        {
            // VendorIdentifierId holds the identifier's VendorID on success, not a separate
            // identifier key; it stays 0, with UpdateNotNeeded, when a write fails.
            IdentifierInsertResult retVal = new IdentifierInsertResult() { VendorIdentifierId = 0, ImportResult = DataImportResult.UpdateNotNeeded };
            DataOperation data = NewDataOperation();

            // Unlike AddNewIdentifier, an existing GUID is kept. A generated one only reaches the
            // database on insert, because the update path never copies the GUID onto the stored
            // record.
            if (string.IsNullOrEmpty(identifier.GUID))
            {
                identifier.GUID = System.Guid.NewGuid().ToString("B").ToUpper();
            }

            var selectIdQuery = Select.From<ailayoutidentifiers>()
                .Where
                .Column(FenteLor.ailayoutidentifiers.Columns.AILAYOUTNUM).Equals.Value
                .And.Column(FenteLor.ailayoutidentifiers.Columns.IDENTIFIERVALUE).Equals.Value;

            // The lookup key is the pair of vendor number and identifier value.
            ICAPVendorIdentifier qResult = selectIdQuery.EndQuery.ExecuteAs<ICAPVendorIdentifier>(data, identifier.VendorID, identifier.IdentifierValue);

            if (qResult != null)
            {
                // VendorID and IdentifierValue already equal the lookup key; the fields that
                // really change are type, regex id and priority.
                qResult.VendorID = identifier.VendorID;
                qResult.IdentifierValue = identifier.IdentifierValue;
                qResult.IdentifierType = identifier.IdentifierType;
                qResult.RegExID = identifier.RegExID;
                qResult.IdentifierPriority = identifier.IdentifierPriority;
                
                WhereClause where = new WhereClause();
                where.Add(FenteLor.ailayoutidentifiers.Columns.AILAYOUTNUM, qResult.VendorID);
                where.Add(FenteLor.ailayoutidentifiers.Columns.IDENTIFIERVALUE, qResult.IdentifierValue);

                if (data.Update<ICAPVendorIdentifier>(qResult, where) == 1)
                {
                    retVal.VendorIdentifierId = identifier.VendorID;
                    retVal.ImportResult = DataImportResult.Updated;
                }
            }
            else
            {
                if (data.Insert<ICAPVendorIdentifier>(identifier))
                {
                    retVal.VendorIdentifierId = identifier.VendorID;
                    retVal.ImportResult = DataImportResult.New;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Upserts a tag matched by its aggregate GUID and returns tag.DocumentNumber on success, 0
        /// otherwise; a DocumentNumber of 0 also gives 0 on success.
        /// </summary>
        public long InsertOrUpdateAiTags(ICAPAiTags tag)
        {
            long retVal = 0;
            DataOperation data = NewDataOperation();

            var selectTagQuery = Select.From<aitags>()
                .Where.Column(FenteLor.aitags.Columns.AGGREGATEGUID).Equals.Value;

            // The incoming tag's GUID is used as given; no GUID is generated on either path.
            ICAPAiTags qResult = selectTagQuery.EndQuery.ExecuteAs<ICAPAiTags>(data, tag.GUID);
            if (qResult != null)
            {
                //Update existing tag
                qResult.DocumentNumber = tag.DocumentNumber;
                qResult.KeywordNumber = tag.KeywordNumber;
                qResult.TagText = tag.TagText;
                qResult.TagConfidence = tag.TagConfidence;
                qResult.KeywordDataType = tag.KeywordDataType;
                qResult.LanguageType = tag.LanguageType;
                qResult.IgnoreTag = tag.IgnoreTag;

                WhereClause where = new WhereClause();
                where.Add(FenteLor.aitags.Columns.AGGREGATEGUID, qResult.GUID);

                long updateResult = data.Update<ICAPAiTags>(qResult, where);
                // Success requires exactly one changed row for that GUID.
                if (updateResult == 1)
                {
                    retVal = tag.DocumentNumber;
                }
            }
            else
            {
                if (data.Insert<ICAPAiTags>(tag))
                {
                    //Insert new tag
                    retVal = tag.DocumentNumber;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Upserts an item-type tag matched by its aggregate GUID, copying text, item type and
        /// language, and returns ItemTypeNum on success, 0 otherwise.
        /// </summary>
        public long InsertOrUpdateAiItemTypeTags(ICAPAiItemTags itemTag)
        {
            long retVal = 0;
            DataOperation data = NewDataOperation();

            var selectItemTagQuery = Select.From<aiitemtypetags>()
                .Where.Column(FenteLor.aiitemtypetags.Columns.AGGREGATEGUID).Equals.Value;

            ICAPAiItemTags qResult = selectItemTagQuery.EndQuery.ExecuteAs<ICAPAiItemTags>(data, itemTag.GUID);
            if (qResult != null)
            {
                //Update item tag
                qResult.TagText = itemTag.TagText;
                qResult.ItemTypeNum = itemTag.ItemTypeNum;
                qResult.LanguageType = itemTag.LanguageType;

                WhereClause where = new WhereClause();
                where.Add(FenteLor.aiitemtypetags.Columns.AGGREGATEGUID, qResult.GUID);

                long updateResult = data.Update<ICAPAiItemTags>(qResult, where);
                if (updateResult == 1)
                {
                    // The returned value is the incoming ItemTypeNum, which the update has just
                    // written to the row.
                    retVal = itemTag.ItemTypeNum;
                }
            }
            else
            {
                if (data.Insert<ICAPAiItemTags>(itemTag))
                {
                    //Insert new item tag
                    retVal = itemTag.ItemTypeNum;
                }
            }
            
            return retVal;
        }
        #endregion Update/Insert Vendors

        #endregion VENDORS
    }
}
