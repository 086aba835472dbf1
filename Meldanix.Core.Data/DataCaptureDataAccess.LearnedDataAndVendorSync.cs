using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Common.DataCapture;
using Meldanix.Common.DataCapture.Configuration;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Methods for interacting with underlying NonImaging DataCapture tables
    /// </summary>
    public partial class DataCaptureDataAccess : DataAccessBase
    {
        /// <summary>
        /// This function deletes a row or column for a specific table (Row - Document Type with a specific Vendor; Column - Vendor) - Learned Table Data
        /// </summary>
        /// <param name="vendId"></param> <param name="docId"></param>  
        /// <returns></returns>
        public bool RemoveLearnedData(long vendId, long docId)
        {

            // Returns false only when neither branch below runs: a vendor id of zero or less, or a
            // document id that is neither -1 nor positive.
            var ret = false;
            var db = NewDataOperation();
            var wc = new WhereClause();
            var layoutDataWc = new WhereClause();
            // A vendor id of -1 is not handled here, unlike RemoveLineItemData, so there is no
            // call that clears learned data for every vendor at once.
            if (vendId > 0 && docId == -1) //Vendor is valid, doc Id is all - so this is a Vendor to be removed (aka column)
            {
                wc.Add(aitagstats.Columns.AILAYOUTNUM, vendId, Operator.Equals);
                // The count is checked first so that an empty match reports success without
                // relying on what Delete returns when no rows are affected.
                if (db.SelectCount<aitagstats>(wc) > 0)
                    ret = db.Delete<ICAPAiTagStats>(wc);
                else
                    ret = true; // nothing was present, so this anchor technically was removed
                // The item-type statistics are cleared only after the tag statistics delete
                // succeeds. If that first delete fails, the second table is left as it was and
                // false is returned.
                if (ret)
                {
                    layoutDataWc.Add(aiitemtypestats.Columns.AILAYOUTNUM, vendId, Operator.Equals);
                    if (db.SelectCount<aiitemtypestats>(layoutDataWc) > 0)
                        ret = db.Delete<ICAPAiItemTagStats>(layoutDataWc);
                    else
                        ret = true; // nothing was present, so this anchor technically was removed
                }
            }
            else if (vendId > 0 && docId > 0) //Vendor and doc are valid, this is a specific cell to be removed
            {
                // The And connector on the first clause joins the vendor and document conditions,
                // so only the single vendor and document cell is matched.
                wc.Add(aitagstats.Columns.AILAYOUTNUM, vendId, Operator.Equals, Connector.And);
                wc.Add(aitagstats.Columns.ITEMTYPENUM, docId, Operator.Equals);
                if (db.SelectCount<aitagstats>(wc) > 0)
                    ret = db.Delete<ICAPAiTagStats>(wc);
                else
                    ret = true; // nothing was present, so this anchor technically was removed
                // The same order as the column case applies: tag statistics are cleared first,
                // then item-type statistics, and only if the first step succeeded.
                if (ret)
                {
                    layoutDataWc.Add(aiitemtypestats.Columns.AILAYOUTNUM, vendId, Operator.Equals, Connector.And);
                    layoutDataWc.Add(aiitemtypestats.Columns.ITEMTYPENUM, docId, Operator.Equals);
                    if (db.SelectCount<aiitemtypestats>(layoutDataWc) > 0)
                        ret = db.Delete<ICAPAiItemTagStats>(layoutDataWc);
                    else
                        ret = true; // nothing was present, so this anchor technically was removed
                }
            }
            return ret;
        }

        /// <summary>
        /// This function deletes all learn data associated with an ER+P
        /// </summary>
        /// <param name="erpId"></param> 
        /// <returns></returns>
        public bool RemoveLearnDataByERPId(long erpId)
        {

            // This always returns true. The results of the individual deletes below are not
            // checked, and an ERP with no layouts also returns true.
            var ret = true;
            var db = NewDataOperation();

            //Find associated vendorids with this erp
            var layoutNums = Select.Columns(ailayouts.Columns.AILAYOUTNUM)
                                    .From<ailayouts>()
                                    .Where.Column(ailayouts.Columns.AIERPNUM).Equals.Value
                                    .ExecuteListAs<ICAPVendorList>(db,
                                    erpId);
            // Each layout gets its own where clauses because a WhereClause accumulates conditions.
            // Reusing one clause would add conditions from earlier layouts.
            foreach (var layout in layoutNums)
            {
                var learnedTableWc = new WhereClause();
                var learnedItemTableWc = new WhereClause();
                var layoutWc = new WhereClause();

                learnedTableWc.Add(aitagstats.Columns.AILAYOUTNUM, layout.VendorID, Operator.Equals);
                learnedItemTableWc.Add(aiitemtypestats.Columns.AILAYOUTNUM, layout.VendorID, Operator.Equals);
                layoutWc.Add(aitablestats.Columns.AILAYOUTNUM, layout.VendorID, Operator.Equals);

                //Delete down tree (aitagstats, aiitemtypestats, aitablestats)
                db.Delete<aitagstats>(learnedTableWc);
                db.Delete<aiitemtypestats>(learnedItemTableWc);
                db.Delete<aitablestats>(layoutWc);
            }
            return ret;
        }
        /// <summary>
        /// This function deletes a row or column for a specific LineItem table (Row - Document Type; Column - Vendor) - Line Item Data (OnBase)
        /// </summary>
        /// <param name="vendId"></param> <param name="docId"></param>  
        /// <returns></returns>
        public bool RemoveLineItemData(long vendId, long docId)
        {
            // Returns false when no branch applies, for example a vendor id of -1 combined with a
            // specific document id, or any id of zero.
            var ret = false;
            var db = NewDataOperation();
            var wc = new WhereClause();
            if (vendId == -1 && docId == -1) //Generic LineItem (Non planID specific LineItems)
            {
                // The -1/-1 case matches every layout number above zero, so rows stored with a
                // layout number of zero or less are kept.
                wc.Add(aitablestats.Columns.AILAYOUTNUM, 0L, Operator.GreaterThan);
                if (db.SelectCount<aitablestats>(wc) > 0)
                    ret = db.Delete<ICAPAiTableStats>(wc);
                else
                    ret = true; // nothing was present, so this table technically was removed
            }
            else if (vendId > 0 && docId == -1) //Vendor is valid, doc Id is all - so this is a Vendor to be removed (aka column)
            {
                wc.Add(aitablestats.Columns.AILAYOUTNUM, vendId, Operator.Equals);
                if (db.SelectCount<aitablestats>(wc) > 0)
                    ret = db.Delete<ICAPAiTableStats>(wc);
                else
                    ret = true; // nothing was present, so this table technically was removed
            }
            else if (vendId > 0 && docId > 0) //Vendor and doc are valid, this is a specific cell to be removed
            {
                // The vendor clause is joined with And to the document clause, so only one vendor
                // and document cell is removed.
                wc.Add(aitablestats.Columns.AILAYOUTNUM, vendId, Operator.Equals, Connector.And);
                wc.Add(aitablestats.Columns.ITEMTYPENUM, docId, Operator.Equals);
                if (db.SelectCount<aitablestats>(wc) > 0)
                    ret = db.Delete<ICAPAiTableStats>(wc);
                else
                    ret = true; // nothing was present, so this table technically was removed
            }

            return ret;
        }

        /// <summary>
        /// Get the Regex Id associated with a regexDescription
        /// </summary>
        /// <param name="regexName"></param>
        /// <returns></returns>
        public ACRegExData GetRegexNumFromString(string regexName)
        {
            var wc = new WhereClause();
            wc.Add(zoneregexdata.Columns.REGEXDESCRIPTION, regexName, Operator.Equals);
            // Looks up by exact description match. If several rows share a description, Select is
            // expected to return one object rather than a list.
            return NewDataOperation().Select<ACRegExData>(wc);
        }

        /// <summary>
        /// Delete all keyword type mappings from the mapping table.
        /// </summary>
        /// <param name="docId"> Document id to remove reference to.</param>
        /// <returns>True if the mappings were deleted.</returns>
        public bool RemoveKeywordMappings(long docId)
        {
            var db = NewDataOperation();
            var wc = new WhereClause();
            wc.Add(aikeywordmap.Columns.ITEMTYPENUM, docId, Operator.Equals);
            // Despite the summary, only mappings for the given document id are deleted, not the
            // whole mapping table.
            return db.Delete<ICMappedDataType>(wc);
        }

        /// <summary>
        /// Retrieves a list of all known vendor AILAYOUTNUM values in the identifiers store
        /// </summary>
        public ICAPVendorIdentifierList GetAllICAPVendorIdentifierLayoutNums()
        {
            try
            {
                // Distinct is used because a layout may have many identifier rows and this should
                // return each layout number once.
                var query = Select.Distinct
                    .Columns(ailayoutidentifiers.Columns.AILAYOUTNUM)
                    .From<ailayoutidentifiers>()
                    .EndQuery;

                return query.ExecuteListAs<ICAPVendorIdentifierList>(NewDataOperation());
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Retrieves a slice of vendor identifier info by vendor id
        /// </summary>
        /// <param name="layoutNums"></param>
        /// <returns></returns>
        public ICAPVendorIdentifierList GetICAPVendorIdentifierSlice(List<long> layoutNums)
        {
            try
            {
                var list = new ICAPVendorIdentifierList();
                // Runs one query per layout number. An empty list returns an empty result without
                // touching the database.
                foreach (long num in layoutNums)
                {
                    //Setup where clause
                    var where = new WhereClause();
                    where.Add(ailayoutidentifiers.Columns.AILAYOUTNUM, num, Operator.Equals);

                    // The results of every query are appended to one list, so identifiers from all
                    // requested layouts come back together in input order.
                    list.AddRange(NewDataOperation().SelectList<ICAPVendorIdentifierList>(where));
                }
                return list;
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                throw;
            }
        }

        /// <summary>
        /// Retrieve list of ICAPVendorIdentifier objects by vendorLayoutnum
        /// </summary>
        /// <param name="vendorLayoutnum"></param>
        /// <returns></returns>
        public ICAPVendorIdentifierList GetICAPVendorIdentifier(long vendorLayoutnum)
        {
            return Select
                .From<ailayoutidentifiers>()
                .Where.Column(ailayoutidentifiers.Columns.AILAYOUTNUM).Equals.Value
                .ExecuteListAs<ICAPVendorIdentifierList>(NewDataOperation(), vendorLayoutnum);
        }

        /// <summary>
        /// Get AiTagStats entries by LayoutNum/Vendor
        /// </summary>
        /// <param name="vendorLayoutnum"></param>
        /// <returns></returns>
        public ICAPAiTagStatsList GetICAPAiTagStats(long vendorLayoutnum)
        {
            return Select
                .From<aitagstats>()
                .Where.Column(aitagstats.Columns.AILAYOUTNUM).Equals.Value
                .ExecuteListAs<ICAPAiTagStatsList>(NewDataOperation(), vendorLayoutnum);
        }

        /// <summary>
        /// Get AiItemTagStats entries by LayoutNum/Vendor
        /// </summary>
        /// <param name="vendorLayoutnum"></param>
        /// <returns></returns>
        public ICAPAiItemTagStatsList GetICAPAiItemTagStats(long vendorLayoutnum)
        {
            return Select
                .From<aiitemtypestats>()
                .Where.Column(aiitemtypestats.Columns.AILAYOUTNUM).Equals.Value
                .ExecuteListAs<ICAPAiItemTagStatsList>(NewDataOperation(), vendorLayoutnum);
        }

        /// <summary>
        /// Get AiTableStats entries by LayoutNum/Vendor
        /// </summary>
        /// <param name="vendorLayoutnum"></param>
        /// <returns></returns>
        public ICAPAiTableStatsList GetICAPAiTableStats(long vendorLayoutnum)
        {
            return Select
                .From<aitablestats>()
                .Where.Column(aitablestats.Columns.AILAYOUTNUM).Equals.Value
                .ExecuteListAs<ICAPAiTableStatsList>(NewDataOperation(), vendorLayoutnum);
        }

        /// <summary>
        /// Retrieves a list of ICAPVendorIdentifier objects where the IdentifierValue property matches the search string
        /// </summary>
        /// <param name="searchValue">wildcard search text to perform</param>
        /// <returns>filtered list of ICAPVendorIdentifiers</returns>
        public ICAPVendorIdentifierList SearchForICAPVendorIdentifier(string searchValue)
        {
            // The search value is passed both to build the query and as its parameter value.
            IEnumerable<AggregateDataObject> query = GetICAPVendorIdentifierSearchQuery(searchValue).ExecuteList(NewDataOperation(), searchValue);
            var identifierList = new ICAPVendorIdentifierList();
            foreach (AggregateDataObject aggregateDataObject in query)
                identifierList.Add(aggregateDataObject.GetDataObject<ailayoutidentifiers>().As<ailayoutidentifiers, ICAPVendorIdentifier>());
            return identifierList;
        }

        /// <summary>
        /// Retrieves a list of ICAPVendorIdentifier objects where the IdentifierValue property matches the search string
        /// </summary>
        /// <param name="searchValue">wildcard search text to perform</param>
        /// <returns>count of search</returns>
        public long SearchForICAPVendorIdentifierCount(string searchValue)
        {
            IEnumerable<AggregateDataObject> query = GetICAPVendorIdentifierSearchQuery(searchValue).ExecuteList(NewDataOperation(), searchValue);

            // Guards against ExecuteList returning null, so a failed or empty search counts as
            // zero rather than throwing.
            if (query == null)
            {
                return 0;
            }

            return query.Count();
        }

        /// <summary>
        /// Retrieves a list of all ScanQueue configuration data
        /// </summary>
        /// <returns></returns>
        public List<ICAPScanQueueConfiguration> GetICAPScanQueueConfigurations()
        {
            var output = new List<ICAPScanQueueConfiguration>();

            var configList = GetCaptureConfigurationListByType(ConfigurationType.ScanQueue);
            foreach (var config in configList)
            {
                // Configurations with no XML are skipped, and so are XML values that deserialize
                // to null. The result may therefore hold fewer items than the stored list.
                if (config.SerializedConfigurationXml != null)
                {
                    var sqConfig = WCFDataObjectSerializer<ICAPScanQueueConfiguration>.FromXml(config.SerializedConfigurationXml);
                    if (sqConfig != null)
                    {
                        output.Add(sqConfig);
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Inserts or updates an ICAPScanQueueConfiguration object, depending on whether one already exists
        /// </summary>
        /// <param name="icapSQConfig"></param>
        /// <returns></returns>
        public DataImportResult InsertOrUpdateICAPScanQueueConfiguration(ICAPScanQueueConfiguration icapSQConfig)
        {
            DataImportResult returnResult = DataImportResult.Failed;

            //determine if this configuration exists
            ICCaptureConfiguration existingRecord = null;
            // The search goes through every scan-queue configuration and checks whether it is
            // linked to this scan queue. The first match is treated as the existing record and the
            // rest are ignored.
            foreach (var rec in GetCaptureConfigurationListByType(ConfigurationType.ScanQueue))
            {
                ICCaptureConfigurationList list = GetCaptureConfigurationListByScanQueueIDAndConfigID(icapSQConfig.ScanQueueID, rec.ConfigurationID);
                if (list.HasItems())
                {
                    existingRecord = list.First();
                    break;
                }
            }

            if (existingRecord == null)
            {
                // Insert and update each map a false result to Failed, so a caller sees Added,
                // Updated or Failed and never anything else.
                returnResult = InsertICAPScanQueueConfiguration(icapSQConfig) ? DataImportResult.Added : DataImportResult.Failed;
            }
            else
            {
                returnResult = UpdateICAPScanQueueConfiguration(existingRecord, icapSQConfig) ? DataImportResult.Updated : DataImportResult.Failed;
            }

            return returnResult;
        }

        /// <summary>
        /// Inserts ICAPScanQueueConfiguration data into the AR_CaptureConfig table
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        private bool InsertICAPScanQueueConfiguration(ICAPScanQueueConfiguration config)
        {
            bool wasInserted = false;

            //Serialize the instance for insertion into the database
            var newConfig = new ICCaptureConfiguration()
            {
                ConfigurationType = ConfigurationType.ScanQueue,
                SerializedConfigurationXml = WCFDataObjectSerializer<ICAPScanQueueConfiguration>.ToXml(config),
            };

            //Insert the captureConfig and get the autonumbered CaptureConfigID (this we will store in the scanqueue -> captureconfiglink table)
            if (InsertCaptureConfiguration(newConfig))
            {
                //Insert reference to the captureConfig in the scanqueue -> captureconfiglink table
                wasInserted = InsertScanQueueCaptureConfigLink(config.ScanQueueID, newConfig.ConfigurationID);
            }

            return wasInserted;
        }

        /// <summary>
        /// Updates ICAPScanQueueConfiguration data in the AR_CaptureConfig table
        /// </summary>
        /// <param name="existingRecord"></param>
        /// <param name="config"></param>
        /// <returns></returns>
        private bool UpdateICAPScanQueueConfiguration(ICCaptureConfiguration existingRecord, ICAPScanQueueConfiguration config)
        {
            //Serialize the instance for insertion into the database
            existingRecord.SerializedConfigurationXml = WCFDataObjectSerializer<ICAPScanQueueConfiguration>.ToXml(config);

            //Update the captureConfig in the database
            return UpdateCaptureConfiguration(existingRecord);
        }

        /// <summary>
        /// Batch update/insert/delete vendors and their identifiers
        /// </summary>
        /// <param name="vendorsAndIdentifiers"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public VendorImportStatistics UpdateVendors(Stack<KeyValuePair<ICAPVendor, IList<ICAPVendorIdentifier>>> vendorsAndIdentifiers, CancellationToken ct)
        {
            var stats = new VendorImportStatistics();

            // Each vendor is processed in its own transaction. Cancellation stops the run between
            // vendors, and vendors already committed remain.
            while (vendorsAndIdentifiers.Count > 0)
            {
                // The check runs before the transaction opens, so a cancelled run never leaves a
                // half-written vendor.
                ct.ThrowIfCancellationRequested();
                using (var trans = ObtainTransactionScope())
                {
                    var pair = vendorsAndIdentifiers.Pop();
                    var vendInsertResult = InsertOrUpdateVendor(pair.Key);
                    // Identifiers are written only when the vendor was added or updated, because
                    // they need the VendorId returned by that operation.
                    if (vendInsertResult.ImportResult == DataImportResult.Added || vendInsertResult.ImportResult == DataImportResult.Updated)
                    {
                        switch (vendInsertResult.ImportResult)
                        {
                            case DataImportResult.Added:
                                stats.VendorsAdded++;
                                break;
                            case DataImportResult.Updated:
                                stats.VendorsUpdated++;
                                break;
                        }

                        //Insert/Update Identifiers (ailayoutidentifiers table)
                        foreach (var identifier in pair.Value)
                        {
                            // Every identifier is re-pointed at the vendor id assigned by the
                            // database before it is saved, so ids supplied by the caller are
                            // overwritten.
                            identifier.VendorID = vendInsertResult.VendorId;
                            var idInsertResult = InsertOrUpdateIdentifier(identifier);
                            switch (idInsertResult.ImportResult)
                            {
                                case DataImportResult.Added:
                                    stats.IdentifiersAdded++;
                                    break;
                                case DataImportResult.Updated:
                                    stats.IdentifiersUpdated++;
                                    break;
                            }
                        }
                    }

                    // Commit is reached even when the vendor result is neither Added nor Updated,
                    // in which case the transaction commits with nothing written here.
                    trans.Commit();
                }
            }
            return stats;
        }

        /// <summary>
        /// Synchronize an ERP Vendors to C# vendor objects representing a collection from the ECM.
        /// </summary>
        /// <param name="erpId"></param>
        /// <param name="vendorsAndIdentifiers"></param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public VendorImportStatistics SyncVendors(long erpId, Stack<KeyValuePair<ICAPVendor, IList<ICAPVendorIdentifier>>> vendorsAndIdentifiers, CancellationToken ct)
        {
            var stats = new VendorImportStatistics();

            //Determine the current vendors
            var currentVendors = GetAllICAPVendorsByERPId(erpId);
            var syncVendors = new Dictionary<long, ICAPVendorSync>();
            var syncIdentifiers = new Dictionary<long, List<ICAPVendorIdentifierSync>>();

            foreach (var vendor in currentVendors)
            {
                ct.ThrowIfCancellationRequested();
                // Dictionary.Add throws if GetAllICAPVendorsByERPId returns the same VendorID
                // twice.
                syncVendors.Add(vendor.VendorID, new ICAPVendorSync(vendor.VendorID));
                var vendorIds = GetICAPVendorIdentifier(vendor.VendorID);
                var syncVendorIdentifiers = new List<ICAPVendorIdentifierSync>();
                foreach (var vendorId in vendorIds)
                {
                    syncVendorIdentifiers.Add(new ICAPVendorIdentifierSync(vendorId.VendorID, vendorId.IdentifierValue, vendorId.RegExID));
                }
                syncIdentifiers.Add(vendor.VendorID, syncVendorIdentifiers);
            }

            //Iterate over the vendors and identifiers
            while (vendorsAndIdentifiers.Count > 0)
            {
                if (ct.IsCancellationRequested)
                {
                    ct.ThrowIfCancellationRequested();
                }
                using (var trans = ObtainTransactionScope())
                {
                    var pair = vendorsAndIdentifiers.Pop();
                    var vendInsertResult = InsertOrUpdateVendor(pair.Key);

                    if (vendInsertResult.ImportResult == DataImportResult.Added || vendInsertResult.ImportResult == DataImportResult.Updated)
                    {
                        switch (vendInsertResult.ImportResult)
                        {
                            case DataImportResult.Added:
                                stats.VendorsAdded++;
                                break;
                            case DataImportResult.Updated:
                                stats.VendorsUpdated++;
                                break;
                        }

                        ICAPVendorSync vendSync;
                        // Only vendors already in the snapshot are flagged. Newly added vendors
                        // are not in the dictionary and are not touched here.
                        if (syncVendors.TryGetValue(vendInsertResult.VendorId, out vendSync))
                            vendSync.Imported = true;

                        //Insert/Update Identifiers (ailayoutidentifiers table)
                        foreach (var identifier in pair.Value)
                        {
                            identifier.VendorID = vendInsertResult.VendorId;
                            var idInsertResult = InsertOrUpdateIdentifier(identifier);

                            if (idInsertResult.ImportResult == DataImportResult.Added || idInsertResult.ImportResult == DataImportResult.Updated)
                            {
                                switch (idInsertResult.ImportResult)
                                {
                                    case DataImportResult.Added:
                                        stats.IdentifiersAdded++;
                                        break;
                                    case DataImportResult.Updated:
                                        stats.IdentifiersUpdated++;
                                        break;
                                }

                                List<ICAPVendorIdentifierSync> syncIdentifierList;
                                // The sync dictionary is keyed by vendor id and looked up here
                                // with the vendor id. Only a matching key causes identifiers
                                // to be flagged as imported.
                                if (syncIdentifiers.TryGetValue(vendInsertResult.VendorId, out syncIdentifierList))
                                {
                                    foreach (var s in syncIdentifierList)
                                    {
                                        // Within the list, identifiers are matched by
                                        // IdentifierValue alone, so every entry with the same
                                        // value is flagged.
                                        if (s.IdentifierValue == identifier.IdentifierValue)
                                        {
                                            s.Imported = true;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    trans.Commit();
                }
            }

            // This is a deferred LINQ query. It is evaluated again by Count and foreach below,
            // reading the Imported flags as they are at that point.
            var removedVendors = syncVendors.Where(x => !x.Value.Imported);

            var removedIdentifiers = new Dictionary<long, List<ICAPVendorIdentifierSync>>();

            // Unflagged identifiers are grouped by vendor key. This lets a removed vendor's
            // identifiers be counted and dropped from the per-identifier removal pass.
            foreach (var vendor in syncIdentifiers)
            {
                if (ct.IsCancellationRequested)
                {
                    ct.ThrowIfCancellationRequested();
                }
                foreach (var vendorId in vendor.Value)
                {
                    if (!vendorId.Imported)
                    {
                        List<ICAPVendorIdentifierSync> vendIdsToDelete;
                        if (removedIdentifiers.TryGetValue(vendor.Key, out vendIdsToDelete))
                            vendIdsToDelete.Add(vendorId);
                        else
                            removedIdentifiers.Add(vendor.Key, new List<ICAPVendorIdentifierSync>() { vendorId });
                    }
                }
            }

            if (ct.IsCancellationRequested)
            {
                ct.ThrowIfCancellationRequested();
            }

            //Remove vendors not present in the import
            using (var trans = ObtainTransactionScope())
            {
                if (removedVendors.Count() > 0)
                {
                    foreach (var vend in removedVendors)
                    {
                        long vendId = vend.Value.VendorID;
                        //Remove vendor -> delete vendor tables
                        if (RemoveVendorAndIdentifiers(vendId))
                        {
                            //Delete learn data for the removed vendor (aitagstats)
                            if (RemoveLearnedData(vendId, -1))
                            {
                                //Delete line item data for the removed vendor (aitablestats)
                                RemoveLineItemData(vendId, -1);
                            }

                            //Update stats
                            if (removedIdentifiers.ContainsKey(vendId))
                            {
                                // The identifiers of a removed vendor are counted as removed and
                                // taken out of the map, so the pass below does not try to delete
                                // them a second time.
                                var x = removedIdentifiers[vendId].Count;
                                stats.IdentifiersRemoved += x;
                                removedIdentifiers.Remove(vendId);
                            }
                            stats.VendorsRemoved++;
                        }
                    }
                }

                //Remove identifiers not present in the import
                if (removedIdentifiers.Count() > 0)
                {
                    // What remains are identifiers of vendors that still exist but did not appear
                    // in the import. Each one is matched by vendor, value and regex id.
                    foreach (var removedVendorIds in removedIdentifiers.Values)
                    {
                        foreach (var removedVendorId in removedVendorIds)
                        {
                            if (RemoveVendorIdentifier(removedVendorId.VendorID, removedVendorId.IdentifierValue, removedVendorId.RegExID))
                            {
                                stats.IdentifiersRemoved++;
                            }
                        }
                    }
                }
                trans.Commit();
            }

            return stats;
        }

        /// <summary>
        /// Get all Ap Document type tags (distinct keyword type ids by type).
        /// </summary>
        /// <returns></returns>
        public ICDocumentTypeTagList GetAPDocumentTypeTags()
        {
            return _getAllDocumentTypeTags.ExecuteListAs<ICDocumentTypeTagList>(NewDataOperation());
        }

        /// <summary>
        /// Get all of a vendors probabilities for each known document type.
        /// </summary>
        /// <param name="vendorID"></param>
        /// <returns></returns>
        public ICDocumentTypeProbabilityList GetNaiveBayesDocumentTypes(long vendorID)
        {
            return _trainedDocumentTypesQueryByVendorID.ExecuteListAs<ICDocumentTypeProbabilityList>(NewDataOperation(), vendorID);
        }

        /// <summary>
        /// Get all EOB page type tags.
        /// </summary>
        /// <returns></returns>
        public EOBDocumentClassificationPermutationList GetEOBPageTypeTags()
        {
            return _getAllPageTypeTags.ExecuteListAs<EOBDocumentClassificationPermutationList>(NewDataOperation());
        }

        /// <summary>
        ///  Given a document type ID, it retrieves all the patterns (tags) that are associated with the document type ID
        ///  and their respective occurance rates (in trained vendors).
        /// </summary>
        /// <param name="documentTypeID">Item Type</param>
        /// <param name="vendorID">Vendor layout</param>
        /// <returns>Returns a list of standard Tags and their respective counts</returns>
        public ICTrainedTagList RetrieveDocTypeTagStats(long documentTypeID, long vendorID)
        {
            try
            {
                // Rows are ordered by DOCCOUNT descending, so the tags seen most often for this
                // document type and vendor come first.
                var query = Select.From<aiitemtypestats>()
                    .Where.Column(aiitemtypestats.Columns.ITEMTYPENUM).Equals.Value
                    .And.Column(aiitemtypestats.Columns.AILAYOUTNUM).Equals.Value
                    .OrderDescendingBy.Column(aiitemtypestats.Columns.DOCCOUNT)
                    .EndQuery;

                // The parameter values must follow the order of the Value placeholders: document
                // type first, then vendor.
                return query.ExecuteListAs<ICTrainedTagList>(NewDataOperation(), documentTypeID, vendorID);
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex);
                throw;
            }
        }
    }
}
