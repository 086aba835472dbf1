/*
 * Reads and writes the capture-product tables: OCR log entries, batch document ordering,
 * per-document capture diagnostics, ERP systems with their scan-queue mappings and vendor rows,
 * and assorted form, tag and keyword-map lists. Each public method takes a fresh data operation
 * from NewDataOperation. It then runs a prebuilt query field, a fluent Select query, or a generic
 * Select, Insert, Update or Delete keyed by a WhereClause. ERP vendor editing is guarded by a
 * status column: LockERPSystem and UnlockERPSystem change it only from the opposite state, so
 * locking an already locked system returns false. The datasource name given at construction is
 * reused for server-time and system-property lookups, and the session is handed to the base
 * through OnSessionAttach.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.DataCapture;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Runtime;
using FenteLor;
using Meldanix.Types;
using Schema = FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Data Access class for any tables and columns exclusive to the ILink tables for Capture products and only Capture products.
    /// </summary>
    public partial class DataCaptureDataAccess : DataAccessBase
    {
        /// <summary>
        /// Stays null when the datasource-name constructor is used, so OnSessionAttach then passes
        /// null to the base.
        /// </summary>
        private Meldanix.Core.Session _session;
        private const long AILAYOUT_MAXNUMID = 728;
        private const int CHAR_MAXLENGTH_255 = 255;
        /// <summary>
        /// Passed to DataSource.GetDataSourceTime and SystemProperties.GetSystemProperties so those
        /// lookups target the same datasource as the base class.
        /// </summary>
        private string _datasourceName = string.Empty;

        public DataCaptureDataAccess(string datasourceName)
            : base(datasourceName)
        {
            _datasourceName = datasourceName;
        }

        /// <summary>
        /// Chains to the name constructor through session.DataSourceName, so session must not be
        /// null; the session itself is stored only after the base is built.
        /// </summary>
        public DataCaptureDataAccess(Session session)
            : this(session.DataSourceName)
        {
            _session = session;
        }

        /// <summary>
        /// Called from the base class.  Implements the abstract
        /// method.  Sets the specific session object for this instance.
        /// </summary>
        /// <param name="obj">The object to be set; can be null</param>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        #region OCR Logs
        public OCRLogList GetAllOCRLogEntries()
        {
            return _getAllOcrLogEntries.ExecuteListAs<OCRLogList>(NewDataOperation());
        }

        public OCRLogList GetOCRLogEntriesForContext(ProductContext context)
        {
            return _getOcrLogEntriesForContext
                .ExecuteListAs<OCRLogList>(NewDataOperation(), context);
        }

        /// <summary>
        /// Adds new entry to OCR log table
        /// </summary>
        /// <param name="logEntry">Log entry to be added</param>
        public void AddLogEntry(OCRLog logEntry)
        {
            // Inserts one row through its own data operation; no duplicate check is made here.
            NewDataOperation().Insert(logEntry);
        }

        /// <summary>
        /// Inserts entries one at a time through AddLogEntry, each with its own data operation, in
        /// list order; an empty list inserts nothing.
        /// </summary>
        public void AddLogEntries(OCRLogList logEntries)
        {
            foreach (OCRLog logEntry in logEntries)
            {
                AddLogEntry(logEntry);
            }
        }

        /// <summary>
        /// Deletes the OCR log rows for one document, revision and rendition within one product
        /// context; the arguments reach the prebuilt delete query in this order.
        /// </summary>
        internal void RemovePreviousLogEntries(long documentID,
                                       long revisionID,
                                       long renditionID,
                                       ProductContext context)
        {
            _deleteLogEntriesForRendition.Execute(NewDataOperation(),
                                       documentID,
                                       revisionID,
                                       renditionID,
                                       context);
        }
        #endregion

        /// <summary>
        /// Updates or Inserts the batch documents sequence table
        /// </summary>
        /// <param name="batchID">batch number</param>
        /// <param name="documentIdList">List of document ids</param>
        public void UpdateBatchDocumentsSequence(long batchID, IList<long> documentIdList)
        {
            // Keeps a sustained connection for the deletes and the bulk insert, released when the
            // using scope ends.
            using (ObtainSustainedConnection())
            {
                var dataOp = NewDataOperation();
                var whereClause = new WhereClause();
                whereClause.Add(Schema.batchdocsseq.Columns.BATCHNUM, batchID);

                var dataObjectList = new List<batchdocsseq>();
                long seqNum = 0;
                // The lock serializes callers within this process, so two batches cannot
                // interleave their delete-then-insert sequences on the same table.
                lock (_batchSeqLock)
                {
                    // First drops every existing row for this batch, so the new list fully
                    // replaces the old order.
                    dataOp.Delete<batchdocsseq>(whereClause);

                    // For each document, any row with that item number is deleted whatever its
                    // batch, so a document ends up in this batch only. Sequence numbers start at 0
                    // in list order: for ids 42, 17, 99 the rows get seqnum 0, 1, 2. The deletes
                    // all run before the single insert, so a repeated id in the list yields two
                    // queued rows with different seqnums.
                    foreach (long itemNum in documentIdList)
                    {
                        var whereClauseDocIds = new WhereClause();
                        whereClauseDocIds.Add(Schema.batchdocsseq.Columns.ITEMNUM, itemNum);

                        //Clear any previous entries with the same documentnum
                        dataOp.Delete<batchdocsseq>(whereClauseDocIds);

                        var batchDocSeq = new batchdocsseq();
                        batchDocSeq.itemnum = itemNum;
                        batchDocSeq.batchnum = batchID;
                        batchDocSeq.seqnum = seqNum++;

                        dataObjectList.Add(batchDocSeq);
                    }

                    // All queued rows are inserted in one call after the deletes; an empty id list
                    // leaves the batch with no rows.
                    dataOp.Insert<batchdocsseq>(dataObjectList);
                }
            }
        }

        /// <summary>
        /// Builds one capture transaction row from the diagnostics and inserts it through a new
        /// data operation.
        /// </summary>
        public void LogDataCaptureDocument(DocumentDiagnostics diagnostics)
        {
            DataCaptureLogTransaction logTransaction = new DataCaptureLogTransaction();
            logTransaction.DocumentID = diagnostics.DocumentID;
            logTransaction.PageCount =  diagnostics.PageCount;
            logTransaction.DocumentTypeID = diagnostics.DocumentTypeID;
            // Maps the product context to a fixed process ID and name. Several contexts share one
            // pair, and any context not listed is logged with ID 0 and UnknownProduct.
            switch (diagnostics.ProductContext)
            {
                case ProductContext.IC:
                    logTransaction.CaptureProcessID = 707;
                    logTransaction.CaptureProcessName = "IntelligentClassification";
                    break;

                case ProductContext.COB:
                case ProductContext.ICBL:
                    logTransaction.CaptureProcessID = 619;
                    logTransaction.CaptureProcessName = "IntelligentCaptureAP";
                    break;

                case ProductContext.EOB:
                case ProductContext.ICEOB_B:
                    logTransaction.CaptureProcessID = 717;
                    logTransaction.CaptureProcessName = "IntelligentCaptureEOB";
                    break;

                case ProductContext.FPOCR:
                case ProductContext.FPOC:
                    logTransaction.CaptureProcessID = 617;
                    logTransaction.CaptureProcessName = "FullPageOCR";
                    break;

                case ProductContext.IHLP:
                    logTransaction.CaptureProcessID = 616;
                    logTransaction.CaptureProcessName = "InteractiveDataCapture";
                    break;

                case ProductContext.FN:
                    logTransaction.CaptureProcessID = 483;
                    logTransaction.CaptureProcessName = "FullTextSearch";
                    break;

                case ProductContext.OCRAE:
                    logTransaction.CaptureProcessID = 682;
                    logTransaction.CaptureProcessName = "OCRForApplicationEnabler";
                    break;

                case ProductContext.BCR:
                    logTransaction.CaptureProcessID = 317;
                    logTransaction.CaptureProcessName = "BarCodeRecognition";
                    break;

                default:
                    logTransaction.CaptureProcessID = 0;
                    logTransaction.CaptureProcessName = "UnknownProduct";
                    break;
            }

            // Status is 1 when OCR processed the document and 0 otherwise; PagesProcessed is set
            // to the page count only in the OCR case and keeps its default otherwise.
            logTransaction.CaptureProcessStatus = Convert.ToInt64(diagnostics.ProcessedByOCR);
            if (diagnostics.ProcessedByOCR)
            {
                logTransaction.PagesProcessed = diagnostics.PageCount;
            }
            logTransaction.BatchID = diagnostics.BatchID;
            logTransaction.ScanQueueID = diagnostics.ScanQueueID;
            logTransaction.OriginalDocumentID = diagnostics.OriginalDocumentID;
            logTransaction.OrignalPageCount = diagnostics.OriginalPageCount;
            logTransaction.OriginalDocumentTypeID = diagnostics.OriginalDocumentTypeID;

            // Start and end times earlier than MIN_DATETIME are raised to it, each checked on its
            // own; later times are stored unchanged.
            if (diagnostics.ProcessingStartTime < MIN_DATETIME)
            {
                logTransaction.StartProcessingTime = MIN_DATETIME;
            }
            else
            {
                logTransaction.StartProcessingTime = diagnostics.ProcessingStartTime;
            }

            if (diagnostics.ProcessingEndTime < MIN_DATETIME)
            {
                logTransaction.EndProcessingTime = MIN_DATETIME;
            }
            else
            {
                logTransaction.EndProcessingTime = diagnostics.ProcessingEndTime;
            }

            logTransaction.TotalDocumentOCRCharactersCount = diagnostics.TotalOCRCharacters;
            logTransaction.AverageOCRCharactersPerPageCount = diagnostics.AverageOCRCharactersPerPage;
            logTransaction.DataCaptureServerName = diagnostics.MachineName;
            logTransaction.IsDataCaptureServerVirtualMachine = diagnostics.IsVirtualMachine;
            logTransaction.DataCaptureServerProcessID = diagnostics.ProcessID;

            NewDataOperation().Insert(logTransaction);
        }

        /// <summary>
        /// True when the lockout query returns any non-null value and false when it returns null;
        /// the value itself is not inspected.
        /// </summary>
        public bool IsConfigMigrationLockoutPresent()
        {
            object executeResult = _configMigrationLockoutQuery.Execute(NewDataOperation());
            if (executeResult == null)
            {
                return false;
            }

            return true;
        }

        // Other Capture data retrieval
        public DataObjectList<doctyperevision> GetAllDocumentTypeRevisions()
        {
            return _getAllDocTypeConfigs.ExecuteList<doctyperevision>(NewDataOperation());
        }

        public OCRFormatList GetAllOCRFormats()
        {
            return _getAllOcrFormats.ExecuteListAs<OCRFormatList>(NewDataOperation());
        }

        public AdHocOcrDocumentList GetAllAdHocOCRDocuments()
        {
            return NewDataOperation().SelectList<AdHocOcrDocumentList>();
        }

        public AIFormList GetAllAIForms()
        {
            return NewDataOperation().SelectList<AIFormList>();
        }

        public AIFormIdentificationFieldList GetAllAIFormIdentificationFields()
        {
            return NewDataOperation().SelectList<AIFormIdentificationFieldList>();
        }

        public AIFormFieldList GetAllAIFormFields()
        {
            return NewDataOperation().SelectList<AIFormFieldList>();
        }

        public AIFormSubFieldList GetAllAIFormSubFields()
        {
            return NewDataOperation().SelectList<AIFormSubFieldList>();
        }

        public AIDataFieldList GetAllAIDataFields()
        {
            return NewDataOperation().SelectList<AIDataFieldList>();
        }

        public ERPSystemList GetAllERPSystems()
        {
            return _getAllERPSystems.ExecuteListAs<ERPSystemList>(NewDataOperation());
        }

        public ScanQueueERPSystemMappingList GetAllScanQueueERPMappings()
        {
            return _getAllScanQueueERPMappings.ExecuteListAs<ScanQueueERPSystemMappingList>(NewDataOperation());
        }

        /// <summary>
        /// Deletes every existing mapping whose scan queue ID is not a key in the dictionary; the
        /// dictionary values are never read. An empty dictionary removes all mappings. It returns
        /// false if any delete reports failure, but still goes on through the remaining mappings.
        /// </summary>
        public bool RemoveScanQueueEPRMappings(IDictionary<long, long> scanQueueIDERPIDMappings)
        {
            bool ret = true;
            foreach (ScanQueueERPSystemMapping mapping in GetAllScanQueueERPMappings())
            {
                if (!scanQueueIDERPIDMappings.ContainsKey(mapping.ScanQueueID))
                {
                    // Matching on queue, ERP ID and GUID together limits the delete to this exact
                    // mapping row.
                    WhereClause where = new WhereClause();
                    where.Add(Schema.queuexaierpsystems.Columns.QUEUENUM, mapping.ScanQueueID);
                    where.Add(Schema.queuexaierpsystems.Columns.AIERPNUM, mapping.ERPSystemID);
                    where.Add(Schema.queuexaierpsystems.Columns.AGGREGATEGUID, mapping.GUID);

                    if (!NewDataOperation().Delete(mapping, where))
                    {
                        ret = false;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Upserts the mapping for one scan queue. An existing row found by queue ID gets its ERP
        /// ID replaced, matched on queue and GUID. Otherwise a new row is inserted with a fresh
        /// GUID in the braced, hyphenated, upper-case form.
        /// </summary>
        public bool SaveScanQueueERPMapping(long scanQueueId, long erpId)
        {
            bool ret = true;
            ScanQueueERPSystemMapping mapping = _getErpSystemByScanQueueId.ExecuteAs<ScanQueueERPSystemMapping>(NewDataOperation(), scanQueueId);
            if (mapping != null)
            {
                mapping.ERPSystemID = erpId;
                WhereClause where = new WhereClause();
                where.Add(Schema.queuexaierpsystems.Columns.QUEUENUM, mapping.ScanQueueID);
                where.Add(Schema.queuexaierpsystems.Columns.AGGREGATEGUID, mapping.GUID);
                // Success here means at least one row changed.
                ret = NewDataOperation().Update(mapping, where) > 0;
            }
            else
            {
                ScanQueueERPSystemMapping newMapping = new ScanQueueERPSystemMapping();
                newMapping.ScanQueueID = scanQueueId;
                newMapping.ERPSystemID = erpId;
                newMapping.GUID = Guid.NewGuid().ToString("B").ToUpper();
                ret = NewDataOperation().Insert(newMapping);
            }

            return ret;
        }

        // Vendor Configuration Queries
        public long GetERPActiveVendorCount(long erpId)
        {
            // The count is taken in memory over the list the status-filtered query returns.
            return _getERPVendorCountByStatus.ExecuteList(NewDataOperation(), erpId, ICAPVendorStatus.Active).Count();
        }

        public long GetERPTotalVendorCount(long erpId)
        {
            return _getERPVendorCount.ExecuteList(NewDataOperation(), erpId).Count();
        }

        /// <summary>
        /// True as soon as the query yields at least one vendor row.
        /// </summary>
        public bool DoVendorsWithoutERPExist()
        {
            return _getVendorsWithoutERP.ExecuteList(NewDataOperation()).Any();
        }

        /// <summary>
        /// Succeeds only when exactly one row changes. The filter is "status equal to
        /// Unlocked", so a system that is already locked is not changed by this call and false
        /// is returned. Only the status column is written.
        /// </summary>
        public bool LockERPSystem(long erpId)
        {
            WhereClause where = new WhereClause();
            where.Add(Schema.aierpsystems.Columns.AIERPNUM, erpId);
            where.Add(Schema.aierpsystems.Columns.AILAYOUTUPDATE, ERPVendorUpdateStatus.Unlocked);
            ERPSystem data = new ERPSystem();
            data.ERPVendorUpdateStatus = ERPVendorUpdateStatus.Locked;
            return NewDataOperation().Update(data, where, Schema.aierpsystems.Columns.AILAYOUTUPDATE) == 1;
        }
        /// <summary>
        /// Stamps the ERP row with the database server's current time and returns that same value
        /// through erpUpdateTime, even when the update then matches no row. Returns true only when
        /// exactly one row changed.
        /// </summary>
        public bool UpdateERPSystemVendorTimeStamp(long erpId, out DateTime erpUpdateTime)
        {
            WhereClause where = new WhereClause();
            where.Add(Schema.aierpsystems.Columns.AIERPNUM, erpId);
            ERPSystem data = new ERPSystem();
            // Need to use the SQL server's time rather than the clients machine time
            erpUpdateTime = DataSource.GetDataSourceTime(_datasourceName);
            data.VendorUpdateTimeStamp = erpUpdateTime;
            // Only update the update time stamp. DO NOT MANIPULATE THE UPDATE FLAG!
            return NewDataOperation().Update(data, where, Schema.aierpsystems.Columns.UPDATETIMESTAMP) == 1;
        }

        /// <summary>
        /// Reads the ERP row by ID; when no row is found, erpUpdateTime stays DateTime.MinValue and
        /// false is returned.
        /// </summary>
        public bool GetERPSystemVendorTimeStamp(long erpId, out DateTime erpUpdateTime)
        {
            erpUpdateTime = DateTime.MinValue;
            WhereClause where = new WhereClause();
            where.Add(Schema.aierpsystems.Columns.AIERPNUM, erpId);
            ERPSystem data = (ERPSystem)NewDataOperation().Select<ERPSystem>(where);
            if (data != null)
            {
                erpUpdateTime = data.VendorUpdateTimeStamp;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Mirror of LockERPSystem: it changes only a row whose status is Locked and writes only
        /// the status column. It returns true only when exactly one row changed, so unlocking an
        /// already unlocked system returns false.
        /// </summary>
        public bool UnlockERPSystem(long erpId)
        {
            WhereClause where = new WhereClause();
            where.Add(Schema.aierpsystems.Columns.AIERPNUM, erpId);
            where.Add(Schema.aierpsystems.Columns.AILAYOUTUPDATE, ERPVendorUpdateStatus.Locked);
            ERPSystem data = new ERPSystem();
            data.ERPVendorUpdateStatus = ERPVendorUpdateStatus.Unlocked;
            return NewDataOperation().Update(data, where, Schema.aierpsystems.Columns.AILAYOUTUPDATE) == 1;
        }

        /// <summary>
        /// Assigns erpId to every vendor row whose ERP number is 0. The query first looks for
        /// active vendors with ERP number 0. When there are none, the update also sets status to
        /// Active on the rows it changes. Otherwise only the ERP number column is written and
        /// statuses stay as they were. Returns true when at least one row changed.
        /// </summary>
        public bool UpdateVendorsWithoutERP(long erpId)
        {
            bool retval = false;
            // Need to see if there are any Active Vendors without an ERP Associated
            ICAPVendorList vendors = Select.From<Schema.ailayouts>()
                .Where.Column(Schema.ailayouts.Columns.AIERPNUM).Equals.Value
                .And.Column(Schema.ailayouts.Columns.STATUS).Equals.Value
                .EndQuery
                .ExecuteListAs<ICAPVendorList>(NewDataOperation(), 0L, ICAPVendorStatus.Active);
            // Next, update the vendors to have the erpId
            WhereClause where = new WhereClause();
            where.Add(Schema.ailayouts.Columns.AIERPNUM, 0L);
            ICAPVendor vendor = new ICAPVendor();
            vendor.ERPSystemID = erpId;
            if (vendors.Count == 0)
            {
                // If there isn't anything to update, set the ERP row's status
                // to active to allow the base vendors to be updated.
                vendor.VendorStatus = ICAPVendorStatus.Active;

                retval = NewDataOperation().Update(vendor, where, Schema.ailayouts.Columns.AIERPNUM, Schema.ailayouts.Columns.STATUS) > 0;
            }
            else
            {
                retval = NewDataOperation().Update(vendor, where, Schema.ailayouts.Columns.AIERPNUM) > 0;
            }
            return retval;
        }

        /// <summary>
        /// Validates and inserts a new ERP system. The name is upper-cased with the invariant
        /// culture and cut to 255 characters before the duplicate check, so 'north' and 'NORTH'
        /// collide. New rows start Unlocked, with the server's current time and a fresh braced
        /// upper-case GUID. After a successful insert the row is read back by name to return it
        /// with its stored ID. Any exception during the insert or the read-back gives
        /// UnsuccessfulUpdate with erpSystem null.
        /// </summary>
        public ERPConfigurationStatus AddNewERPSystem(string name, long institutionId, out ERPSystem erpSystem)
        {
            if (StringUtils.IsNullOrEmpty(name))
            {
                erpSystem = null;
                return ERPConfigurationStatus.InvalidName;
            }
            name = name.ToUpperInvariant();
            if (name.Length > CHAR_MAXLENGTH_255)
            {
                name = name.Substring(0, CHAR_MAXLENGTH_255);
            }
            DataOperation dataOp = NewDataOperation();
            ERPSystemList names = _getErpSystemsByName.ExecuteListAs<ERPSystemList>(dataOp, name);
            if (names.Count > 0)
            {
                erpSystem = null;
                return ERPConfigurationStatus.NameAlreadyExists;
            }
            ERPSystem data = new ERPSystem();
            data.Name = name;
            data.InstitutionID = institutionId;
            data.ERPVendorUpdateStatus = ERPVendorUpdateStatus.Unlocked;
            data.VendorUpdateTimeStamp = DataSource.GetDataSourceTime(_datasourceName);
            data.GUID = Guid.NewGuid().ToString("B").ToUpper();
            try
            {
                bool result = dataOp.Insert(data);
                if (result)
                {
                    erpSystem = _getErpSystemsByName.ExecuteAs<ERPSystem>(dataOp, name);
                    return ERPConfigurationStatus.Success;
                }
                else
                {
                    erpSystem = null;
                    return ERPConfigurationStatus.UnsuccessfulUpdate;
                }
            }
            catch
            {
                erpSystem = null;
                return ERPConfigurationStatus.UnsuccessfulUpdate;
            }
        }

        /// <summary>
        /// This method updates the ERP system in the database.
        /// </summary>
        /// <param name="id">The identifier of the ERP in the database.</param>
        /// <param name="name">The new name of the ERP system in the database.</param>
        /// <param name="institutionId">The institution the ERP system belongs to in the database.</param>
        public ERPConfigurationStatus EditERPSystem(long id, string name, long institutionId)
        {
            if (StringUtils.IsNullOrEmpty(name))
            {
                return ERPConfigurationStatus.InvalidName;
            }
            name = name.ToUpperInvariant();
            if (name.Length > CHAR_MAXLENGTH_255)
            {
                name = name.Substring(0, CHAR_MAXLENGTH_255);
            }
            DataOperation dataOp = NewDataOperation();
            // Any existing system with the normalized name, this one included, ends the call with
            // NameAlreadyExists before the ID is looked up.
            ERPSystemList names = _getErpSystemsByName.ExecuteListAs<ERPSystemList>(dataOp, name);
            if (names.Count > 0)
            {
                return ERPConfigurationStatus.NameAlreadyExists;
            }
            // A missing ID yields ERPIdNotFound. Only a one-row update counts as Success, and any
            // exception from the update becomes UnsuccessfulUpdate.
            ERPSystem data = _getErpSystemById.ExecuteAs<ERPSystem>(dataOp, id);
            if (data != null)
            {
                data.Name = name;
                data.InstitutionID = institutionId;
                WhereClause where = new WhereClause();
                where.Add(Schema.aierpsystems.Columns.AIERPNUM, id);
                try
                {
                    return dataOp.Update(data, where) == 1 ? ERPConfigurationStatus.Success : ERPConfigurationStatus.UnsuccessfulUpdate;
                }
                catch
                {
                    return ERPConfigurationStatus.UnsuccessfulUpdate;
                }
            }
            else
            {
                return ERPConfigurationStatus.ERPIdNotFound;
            }
        }

        /// <summary>
        /// Proceeds only if RemoveAllVendorDataFromERPSystem succeeds; otherwise nothing else is
        /// deleted and false is returned. On one data operation, keyword-map rows for each queue
        /// mapped to this ERP are deleted first, because that pass finds its queues through the
        /// mappings deleted next. The ERP row goes last. Only the result of the final ERP delete
        /// changes the return value.
        /// </summary>
        public bool RemoveERPSystemWithVendors(long erpId)
        {
            bool removeVendorsResult = RemoveAllVendorDataFromERPSystem(erpId);

            if (removeVendorsResult)
            {
                DataOperation dataOp = NewDataOperation();
                // Need to remove the ERP IDs for all Queues tied to this ERP.
                foreach (ScanQueueERPSystemMapping mapping in _getScanQueuesByErpId.ExecuteListAs<ScanQueueERPSystemMappingList>(dataOp, erpId))
                {
                    long queueId = mapping.ScanQueueID;
                    WhereClause where = new WhereClause();
                    where.Add(Schema.aikeywordmap.Columns.QUEUENUM, queueId);
                    dataOp.Delete<ICAPDataFieldMapping>(where);
                }
                WhereClause queueWhere = new WhereClause();
                queueWhere.Add(Schema.queuexaierpsystems.Columns.AIERPNUM, erpId);
                dataOp.Delete<ScanQueueERPSystemMapping>(queueWhere);
                // Remove the ERP System
                WhereClause erpWhere = new WhereClause();
                erpWhere.Add(Schema.aierpsystems.Columns.AIERPNUM, erpId);
                if (!dataOp.Delete<ERPSystem>(erpWhere))
                {
                    removeVendorsResult = false;
                }
            }
            return removeVendorsResult;
        }

        public ICAPVendorList GetAllICAPVendors()
        {
            // Returns every vendor row, ordered by layout number ascending.
            return Select.From<Schema.ailayouts>()
                .OrderAscendingBy.Column(Schema.ailayouts.Columns.AILAYOUTNUM)
                .EndQuery
                .ExecuteListAs<ICAPVendorList>(NewDataOperation());
        }

        public ICAPVendorList GetAllICAPVendorsByERPId(long erpId)
        {
            // Uses the same ordering, limited to vendors whose ERP number equals erpId; passing 0
            // returns the vendors that UpdateVendorsWithoutERP treats as having no ERP.
            return Select.From<Schema.ailayouts>()
                .Where.Column(Schema.ailayouts.Columns.AIERPNUM).Equals.Value
                .OrderAscendingBy.Column(Schema.ailayouts.Columns.AILAYOUTNUM)
                .EndQuery
                .ExecuteListAs<ICAPVendorList>(NewDataOperation(), erpId);
        }

        /// <summary>
        /// Returns 0 when the queue has no ERP mapping, the same value vendor rows use for having
        /// no ERP.
        /// </summary>
        public long GetERPIDByScanQueueID(long scanQueueId)
        {
            long erpId = 0;
            ScanQueueERPSystemMapping erp = _getErpSystemByScanQueueId.ExecuteAs<ScanQueueERPSystemMapping>(NewDataOperation(), scanQueueId);
            if (erp != null)
            {
                erpId = erp.ERPSystemID;
            }

            return erpId;
        }

        public ICAPAiTagsList GetAllICAPAiTags()
        {
            return NewDataOperation().SelectList<ICAPAiTagsList>();
        }

        public ICAPAiTagStatsList GetAllICAPAiTagStats()
        {
            return NewDataOperation().SelectList<ICAPAiTagStatsList>();
        }

        public ICAPAiItemTagsList GetAllICAPAiItemTags()
        {
            return NewDataOperation().SelectList<ICAPAiItemTagsList>();
        }

        public ICAPAiItemTagStatsList GetAllICAPAiItemTagStats()
        {
            return NewDataOperation().SelectList<ICAPAiItemTagStatsList>();
        }

        public ICAPAiTableStatsList GetAllICAPAiTableStats()
        {
            return NewDataOperation().SelectList<ICAPAiTableStatsList>();
        }

        public ICAPDataFieldMappingList GetAllICAPKeywordMap()
        {
            return NewDataOperation().SelectList<ICAPDataFieldMappingList>();
        }

        public ICAPVendorIdentifierList GetAllICAPVendorIdentifiers()
        {
            return NewDataOperation().SelectList<ICAPVendorIdentifierList>();
        }

        public AIQuickFormList GetAllAIQuickFormData()
        {
            return NewDataOperation().SelectList<AIQuickFormList>();
        }

        public AIQuickFormFieldList GetAllAIQuickFormFieldData()
        {
            return NewDataOperation().SelectList<AIQuickFormFieldList>();
        }

        public ACRegExDataList GetAllACRegExData()
        {
            // Seeds the default regular-expression rows when GetFirstDefaultACRegEx finds no
            // default entry, so the list read afterwards includes the defaults.
            if (GetFirstDefaultACRegEx().IsEmpty)
            {
                this.PopulateDefaultACRegEx();
            }
            return NewDataOperation().SelectList<ACRegExDataList>();
        }

        public ICMappedDataTypeList GetAllICMappedDataTypes()
        {
            return NewDataOperation().SelectList<ICMappedDataTypeList>();
        }

        public ICMappedDataTypeList GetICMappedDataWithBounds(long lowerBound, long upperBound)
        {
            // Both bounds are inclusive: bounds 10 and 20 return capture data types 10 through 20,
            // and a lower bound above the upper bound returns nothing.
            return Select.From<Schema.aikeywordmap>()
                .Where.Column(Schema.aikeywordmap.Columns.CAPTUREDATATYPENUM).GreaterThanEquals.Value
                .And.Column(Schema.aikeywordmap.Columns.CAPTUREDATATYPENUM).LessThanEquals.Value
                .EndQuery
                .ExecuteListAs<ICMappedDataTypeList>(NewDataOperation(),
                                                           lowerBound, upperBound);
        }

        public bool IsUnicodeDB()
        {
            // False when no system properties exist for this datasource; otherwise the stored
            // Unicode flag.
            SystemProperties sysProps = SystemProperties.GetSystemProperties(_datasourceName);
            return sysProps != null && sysProps.UseUnicode;
        }
    }
}
