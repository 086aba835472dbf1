/*
 * Stores and reads data capture configuration records and the link rows that tie them to scan
 * queues and ERP systems. The text body of each configuration is kept in a separate blob table and
 * found through the record's BlobID. Readers load the row first and then stream the blob text into
 * SerializedConfigurationXml, optionally turning it into a typed object chosen by configuration
 * type. Writers put the blob and the row together, and deletes remove the row, its blob and its
 * scan queue links. A separate option path saves an option package as XML plus one item row for
 * each package item, keyed by the package's level fields. The option save reuses one data
 * operation for its lookups and writes, while the other queries each get a fresh one from
 * NewDataOperation.
 */
using Meldanix.Common;
using Meldanix.Common.DataCapture;
using Meldanix.Common.DataCapture.Configuration;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using FenteLor;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Provides methods to access and manage DataCapture Config information.
    /// </summary>
    public partial class DataCaptureDataAccess : DataAccessBase
    {
        #region DataCaptureConfigurationOption Methods

        /// <summary>
        /// Saves an option package and rebuilds its item rows, finding the target option in three
        /// steps: by the package GUID, then by an existing item at the same level, and otherwise by
        /// creating a new option. On every path the option's ConfigurationData is the whole package
        /// serialized to XML, and the items are one row per package item carrying the level fields
        /// and that item's type. When an option is updated, its old items are deleted before the
        /// new ones are inserted.
        /// </summary>
        public bool InsertOrUpdateDataCaptureConfigurationOption(ICConfigurationOptionPackage optionPackage)
        {
            // Starts true, is only ever set to false in the branches below, and is the value
            // returned.
            bool failedOp = true;
            ICConfigurationOption dataOption = null;
            ICConfigurationOptionItem dataItem = null;
            // This one operation serves the lookups, the option update and every insert here; the
            // item delete helper opens its own operation.
            DataOperation dataOperation = NewDataOperation();

            // A null or empty GUID skips this lookup and leaves dataOption null, which sends
            // control to the creation path further down.
            if (!String.IsNullOrEmpty(optionPackage.GUID))
            {
                dataOption = Select.From<aiconfigdata>()
                                                .Where.Column(aiconfigdata.Columns.AGGREGATEGUID)
                                                .Equals.Value
                                               .EndQuery.ExecuteAs<ICConfigurationOption>(dataOperation, optionPackage.GUID);
            }

            // No option matched the GUID: search by level when a GUID was given, otherwise create
            // a new option with a generated GUID.
            if (dataOption == null)
            {
                // The seven values follow the order of the seven columns, so VendorID goes with
                // AILAYOUTNUM, DocumentTypeID with ITEMTYPENUM, KeywordTypeID with KEYTYPENUM and
                // KeywordTypeGroupID with RECORDNUM; keep both lists in step when changing either.
                if (!String.IsNullOrEmpty(optionPackage.GUID))
                {
                    // check to see if it's configured at another level
                    dataItem = Select.From<aiconfigxitem>()
                                                    .Where.Column(aiconfigxitem.Columns.PRODUCTFLAG)
                                                    .Equals.Value
                                                    .And.Column(aiconfigxitem.Columns.QUEUENUM)
                                                    .Equals.Value
                                                    .And.Column(aiconfigxitem.Columns.AILAYOUTNUM)
                                                    .Equals.Value
                                                    .And.Column(aiconfigxitem.Columns.ITEMTYPENUM)
                                                    .Equals.Value
                                                    .And.Column(aiconfigxitem.Columns.KEYTYPENUM)
                                                    .Equals.Value
                                                    .And.Column(aiconfigxitem.Columns.RECORDNUM)
                                                    .Equals.Value
                                                    .And.Column(aiconfigxitem.Columns.CAPTURETYPENUM)
                                                    .Equals.Value
                                                   .EndQuery.ExecuteAs<ICConfigurationOptionItem>(dataOperation, optionPackage.Product.Product,
                                                        optionPackage.Level.ScanQueueID, optionPackage.Level.VendorID, optionPackage.Level.DocumentTypeID,
                                                        optionPackage.Level.KeywordTypeID, optionPackage.Level.KeywordTypeGroupID, optionPackage.Level.CaptureTypeID);

                    // A matching item means some option already owns this level even though its
                    // GUID differs from the package's, so that option is loaded through the item's
                    // ConfigurationID and overwritten.
                    if (dataItem != null)
                    {
                        //if we find a match by that level, change the config that's assoicated to it.
                        ICConfigurationOption dataOptionFromTable = null;

                        dataOptionFromTable = Select.From<aiconfigdata>()
                                                .Where.Column(aiconfigdata.Columns.AICONFIGNUM)
                                                .Equals.Value
                                               .EndQuery.ExecuteAs<ICConfigurationOption>(dataOperation, dataItem.ConfigurationID);

                        // When the item points at an option row that cannot be found, nothing is
                        // written and the result becomes false.
                        if (dataOptionFromTable != null)
                        {
                            // Only the XML is replaced; the found option keeps its own GUID rather
                            // than taking the package's.
                            String xmlStringForDb = DataObjectSerializer<ICConfigurationOptionPackage>.ToXml(optionPackage);
                            dataOptionFromTable.ConfigurationData = xmlStringForDb;

                            // Items are rebuilt only when exactly one option row was updated.
                            if (dataOperation.Update<ICConfigurationOption>(dataOptionFromTable) == 1)
                            {
                                // The old items are removed first so the new set replaces them; if
                                // the delete reports false, no items are inserted.
                                if (removeDataCaptureConfigurationOptionItemsByOptionID(dataOptionFromTable.ID))
                                {
                                    foreach (var item in optionPackage.Items)
                                    {
                                        var tmpItem = new ICConfigurationOptionItem();

                                        tmpItem.ConfigurationID = dataOptionFromTable.ID;
                                        tmpItem.ProductFlag = optionPackage.Product.Product;
                                        tmpItem.ScanQueueID = optionPackage.Level.ScanQueueID;
                                        tmpItem.VendorID = optionPackage.Level.VendorID;
                                        tmpItem.DocumentTypeID = optionPackage.Level.DocumentTypeID;
                                        tmpItem.KeywordTypeID = optionPackage.Level.KeywordTypeID;
                                        tmpItem.KeywordTypeGroupID = optionPackage.Level.KeywordTypeGroupID;
                                        tmpItem.CaptureTypeID = optionPackage.Level.CaptureTypeID;
                                        tmpItem.ConfigurationType = item.TypePackage.Type;
                                        // Each item gets its own new GUID in the "B" format,
                                        // hyphenated hex inside braces, upper-cased, like
                                        // {XXXXXXXX-XXXX-XXXX-XXXX-XXXXXXXXXXXX}.
                                        tmpItem.GUID = Guid.NewGuid().ToString("B").ToUpper();

                                        // A failed insert clears the result, but the loop keeps
                                        // going, so later items are still tried.
                                        if (!dataOperation.Insert<ICConfigurationOptionItem>(tmpItem))
                                        {
                                            failedOp = false;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            failedOp = false;
                        }
                    }
                    else
                    {
                        // A GUID was given, but no option and no level item matched, so a new
                        // option is created under the caller's GUID.
                        ICConfigurationOption newOption = new ICConfigurationOption();

                        newOption.ConfigurationData = DataObjectSerializer<ICConfigurationOptionPackage>.ToXml(optionPackage);
                        newOption.GUID = optionPackage.GUID;

                        // newOption.ID is read only after the insert, where the code relies on it
                        // holding the new row's key for the items' ConfigurationID.
                        if (dataOperation.Insert<ICConfigurationOption>(newOption))
                        {
                            long optionID = newOption.ID;

                            foreach (var item in optionPackage.Items)
                            {
                                var tmpItem = new ICConfigurationOptionItem();
                                tmpItem.ConfigurationID = optionID;
                                tmpItem.ProductFlag = optionPackage.Product.Product;
                                tmpItem.ScanQueueID = optionPackage.Level.ScanQueueID;
                                tmpItem.VendorID = optionPackage.Level.VendorID;
                                tmpItem.DocumentTypeID = optionPackage.Level.DocumentTypeID;
                                tmpItem.KeywordTypeID = optionPackage.Level.KeywordTypeID;
                                tmpItem.KeywordTypeGroupID = optionPackage.Level.KeywordTypeGroupID;
                                tmpItem.CaptureTypeID = optionPackage.Level.CaptureTypeID;
                                tmpItem.ConfigurationType = item.TypePackage.Type;
                                tmpItem.GUID = Guid.NewGuid().ToString("B").ToUpper();

                                if (!dataOperation.Insert<ICConfigurationOptionItem>(tmpItem))
                                {
                                    failedOp = false;
                                }
                            }
                        }
                        else
                        {
                            failedOp = false;
                        }
                    }
                }
                else
                {
                    // The package has no GUID, so a new option always gets a generated GUID and
                    // the level search never runs.
                    ICConfigurationOption newOption = new ICConfigurationOption();

                    newOption.ConfigurationData = DataObjectSerializer<ICConfigurationOptionPackage>.ToXml(optionPackage);
                    newOption.GUID = Guid.NewGuid().ToString("B").ToUpper();

                    if (dataOperation.Insert<ICConfigurationOption>(newOption))
                    {
                        long optionID = newOption.ID;

                        foreach (var item in optionPackage.Items)
                        {
                            var tmpItem = new ICConfigurationOptionItem();
                            tmpItem.ConfigurationID = optionID;
                            tmpItem.ProductFlag = optionPackage.Product.Product;
                            tmpItem.ScanQueueID = optionPackage.Level.ScanQueueID;
                            tmpItem.VendorID = optionPackage.Level.VendorID;
                            tmpItem.DocumentTypeID = optionPackage.Level.DocumentTypeID;
                            tmpItem.KeywordTypeID = optionPackage.Level.KeywordTypeID;
                            tmpItem.KeywordTypeGroupID = optionPackage.Level.KeywordTypeGroupID;
                            tmpItem.CaptureTypeID = optionPackage.Level.CaptureTypeID;
                            tmpItem.ConfigurationType = item.TypePackage.Type;
                            tmpItem.GUID = Guid.NewGuid().ToString("B").ToUpper();

                            if (!dataOperation.Insert<ICConfigurationOptionItem>(tmpItem))
                            {
                                failedOp = false;
                            }
                        }
                    }
                    else
                    {
                        failedOp = false;
                    }
                }
            }
            else
            {
                // The GUID matched an option: overwrite its XML and rebuild its items in the same
                // way as the level-match path.
                dataOption.ConfigurationData = DataObjectSerializer<ICConfigurationOptionPackage>.ToXml(optionPackage);
                if (dataOperation.Update<ICConfigurationOption>(dataOption) == 1)
                {
                    long optionID = dataOption.ID;

                    if (removeDataCaptureConfigurationOptionItemsByOptionID(dataOption.ID))
                    {
                        foreach (var item in optionPackage.Items)
                        {
                            var tmpItem = new ICConfigurationOptionItem();
                            tmpItem.ConfigurationID = optionID;
                            tmpItem.ProductFlag = optionPackage.Product.Product;
                            tmpItem.ScanQueueID = optionPackage.Level.ScanQueueID;
                            tmpItem.VendorID = optionPackage.Level.VendorID;
                            tmpItem.DocumentTypeID = optionPackage.Level.DocumentTypeID;
                            tmpItem.KeywordTypeID = optionPackage.Level.KeywordTypeID;
                            tmpItem.KeywordTypeGroupID = optionPackage.Level.KeywordTypeGroupID;
                            tmpItem.CaptureTypeID = optionPackage.Level.CaptureTypeID;
                            tmpItem.ConfigurationType = item.TypePackage.Type;
                            tmpItem.GUID = Guid.NewGuid().ToString("B").ToUpper();

                            if (!dataOperation.Insert<ICConfigurationOptionItem>(tmpItem))
                            {
                                failedOp = false;
                            }
                        }
                    }
                }
            }
            return failedOp;
        }

        /// <summary>
        /// Deletes every item row whose AICONFIGNUM equals optionId, using a new data operation
        /// rather than the caller's, and returns the result of Delete.
        /// </summary>
        private bool removeDataCaptureConfigurationOptionItemsByOptionID(long optionId)
        {
            WhereClause where = new WhereClause();
            where.Add(aiconfigxitem.Columns.AICONFIGNUM, optionId);
            return NewDataOperation().Delete<ICConfigurationOptionItem>(where);
        }

        #endregion

        /// <summary>
        /// Retrieves all DataCapture Configuration records with a ConfigurationType that matches the supplied parameter.
        /// </summary>
        public ICCaptureConfigurationList GetCaptureConfigurationListByType(ConfigurationType configType)
        {
            // The enum is passed to the query as its long value. Blob texts are loaded but not
            // deserialized, so DeserializedConfiguration is not set by this call.
            var list = _getConfigurationsByType.ExecuteListAs<ICCaptureConfigurationList>(NewDataOperation(), (long)configType);
            loadCaptureConfigurationTextFromBlob(list, false);
            return list;
        }
        /// <summary>
        /// Reads each record's blob by BlobID as UTF-8 text into SerializedConfigurationXml, making
        /// one blob read per record. With deserialize true it also fills DeserializedConfiguration
        /// through DeserializeConfigurationFromXML.
        /// </summary>
        private void loadCaptureConfigurationTextFromBlob(ICCaptureConfigurationList configRecords, bool deserialize=false)
        {
            // A null list throws here, before any blob is read; null entries inside the list are
            // skipped below.
            Guard.VerifyArgumentNotNull(configRecords, nameof(configRecords));
            foreach (ICCaptureConfiguration cfg in configRecords)
            {
                if (cfg != null)
                {
                    // Both the blob stream and the reader are disposed after each record, before
                    // the next blob is opened.
                    using (Stream dataStream = BlobAccess<aicapconfigblob>.ReadBlob(DataSourceName, cfg.BlobID))
                    {
                        using (StreamReader sr = new StreamReader(dataStream, Encoding.UTF8))
                        {
                            cfg.SerializedConfigurationXml = sr.ReadToEnd();
                            if(deserialize)
                                DeserializeConfigurationFromXML(cfg);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Only the listed types get DeserializedConfiguration. For any other type, or a null
        /// record, the property is left unchanged.
        /// </summary>
        private void DeserializeConfigurationFromXML(ICCaptureConfiguration configRecord)
        {
            // The null-conditional gives a nullable value, so a null record matches no case and
            // nothing is set.
            switch (configRecord?.ConfigurationType)
            {
                // These two types share one target type, ICAPScanQueueConfiguration.
                case ConfigurationType.ScanqueueCaptureCPDefinition:
                case ConfigurationType.ScanQueue:
                    configRecord.DeserializedConfiguration = WCFDataObjectSerializer<ICAPScanQueueConfiguration>.FromXml(configRecord.SerializedConfigurationXml);
                    break;
                case ConfigurationType.ERPLOBBrokerDefinition:
                    configRecord.DeserializedConfiguration = WCFDataObjectSerializer<ERPLOBBrokerConfiguration>.FromXml(configRecord.SerializedConfigurationXml);
                    break;
                case ConfigurationType.ScanqueueCaptureLOBBrokerDefinition:
                    configRecord.DeserializedConfiguration = WCFDataObjectSerializer<ScanQueueLOBBrokerConfiguration>.FromXml(configRecord.SerializedConfigurationXml);
                    break;
            }
        }

        /// <summary>
        /// Retrieves all DataCapture Configuration records with a ScanQueueID and ConfigurationID that matches the supplied parameters.
        /// </summary>
        public ICCaptureConfigurationList GetCaptureConfigurationListByScanQueueIDAndConfigID(long scanQueueId, long capConfigId)
        {
            // Both IDs must be positive; zero or a negative value throws ArgumentException before
            // any query runs.
            if (scanQueueId <= 0)
            {
                throw new ArgumentException("scanQueueId must be greater than zero");
            }
            if (capConfigId <= 0)
            {
                throw new ArgumentException("capConfigId must be greater than zero");
            }
            var dataOp = NewDataOperation();
            // Each result is an aggregate object, and only its aicapconfig part becomes a
            // configuration record.
            IEnumerable<AggregateDataObject> resultsList = _getConfigurationsByScanQueueIdAndConfigId.ExecuteList(dataOp, scanQueueId, capConfigId);
            ICCaptureConfigurationList list = new ICCaptureConfigurationList();
            foreach (AggregateDataObject item in resultsList)
            {
                list.Add(item.GetDataObject<aicapconfig>().As<ICCaptureConfiguration>());
            }
            // The text is loaded without deserializing, as in the by-type lookup.
            loadCaptureConfigurationTextFromBlob(list, false);
            return list;
        }

        /// <summary>
        /// Gets a captureconfiguration based on the erp vendor the scan queue is actually assocated with.
        /// The last calculation is the where "All erp's" are used and thats considered
        /// the default LOB capture configuration.
        /// </summary>
        public ICCaptureConfiguration GetERPLOBCaptureConfigurationByScanQueueID(long scanQueueID)
        {
            // Returns null when scanQueueID is not positive, when the queue maps to no ERP (an ID
            // of 0 or less), or when that ERP has no LOB broker configuration. For example, a
            // queue that maps to ERP 3 gets ERP 3's configuration.
            ICCaptureConfiguration captureConfiguration = null;
            long erpID = 0;
            if (scanQueueID > 0)
            {
                erpID = GetERPIDByScanQueueID(scanQueueID);
                if (erpID > 0)
                    captureConfiguration = GetERPLOBCaptureConfigurationByERPID(erpID);
            }
            return captureConfiguration;
        }

        /// <summary>
        /// Get only LOB Captureconfiguration  for an ERPID
        /// </summary>
        public ICCaptureConfiguration GetERPLOBCaptureConfigurationByERPID(long erpId)
        {
            // Returns null when erpId is not positive, when the query finds no row, or when the
            // row's type is not ERPLOBBrokerDefinition. The record is built from the row's columns
            // only, so its blob text is not loaded until it is passed to
            // LoadConfigurationFromBlob.
            ICCaptureConfiguration captureConfiguration = null;
            if (erpId > 0)
            {
                AggregateDataObject erpLOBConfig = _getConfigurationsByERP.Execute(NewDataOperation(), erpId);
                if (erpLOBConfig != null && erpLOBConfig.GetDataObject<aicapconfig>().aicapconfigtype == (long)ConfigurationType.ERPLOBBrokerDefinition)
                    captureConfiguration = new ICCaptureConfiguration()
                    {
                        ConfigurationID = erpLOBConfig.GetDataObject<aicapconfig>().aicapconfignum,
                        AggregateGuid = erpLOBConfig.GetDataObject<aicapconfig>().aggregateguid,
                        BlobID = erpLOBConfig.GetDataObject<aicapconfig>().obblobnum,
                        ConfigurationTypeNum = erpLOBConfig.GetDataObject<aicapconfig>().aicapconfigtype,
                        ConfigurationName = erpLOBConfig.GetDataObject<aicapconfig>().aicapconfigname,
                        ConfigurationLevel = erpLOBConfig.GetDataObject<aicapconfig>().aicapconfiglevel
                    };
            }
            return captureConfiguration;
        }

        /// <summary>
        /// Retrieves all DataCapture Configuration records with a ScanQueueID that matches the supplied parameter.
        /// </summary>
        public ICCaptureConfigurationList GetCaptureConfigurationListByScanQueueID(long scanQueueId)
        {
            // A scan queue ID of zero or less throws before any query runs.
            if (scanQueueId <= 0)
            {
                throw new ArgumentException("scanQueueId must be greater than zero");
            }
            IEnumerable<AggregateDataObject> resultsList = _getConfigurationsByScanQueueId.ExecuteList(NewDataOperation(), scanQueueId);
            ICCaptureConfigurationList list = new ICCaptureConfigurationList();
            foreach (AggregateDataObject item in resultsList)
            {
                // Records are built from the row columns alone, with no blob read, unlike the
                // by-type and by-queue-and-ID lookups; SerializedConfigurationXml stays unset
                // until LoadConfigurationFromBlob is called.
                var newItem = new ICCaptureConfiguration()
                {
                    ConfigurationID = item.GetDataObject<aicapconfig>().aicapconfignum,
                    AggregateGuid = item.GetDataObject<aicapconfig>().aggregateguid,
                    BlobID = item.GetDataObject<aicapconfig>().obblobnum,
                    ConfigurationTypeNum = item.GetDataObject<aicapconfig>().aicapconfigtype,
                    ConfigurationName = item.GetDataObject<aicapconfig>().aicapconfigname,
                    ConfigurationLevel = item.GetDataObject<aicapconfig>().aicapconfiglevel
                };
                list.Add(newItem);
            }
            return list;
        }

        /// <summary>
        /// Loads a DataCapture Configuration's value from the CryptoBlob table.
        /// </summary>
        public void LoadConfigurationFromBlob(ICCaptureConfiguration configRecord)
        {
            // Wraps the single record in a list so it can reuse the blob reader, with
            // deserializing turned on; a null record does nothing.
            var configRecList = new ICCaptureConfigurationList();
            if (configRecord != null)
            {
                configRecList.Add(configRecord);
                loadCaptureConfigurationTextFromBlob(configRecList, true);
            }
        }

        /// <summary>
        /// Inserts a new DataCapture Configuration into the Meldanix table and associates
        /// it with a new CryptoBlob record.
        /// </summary>
        public bool InsertCaptureConfiguration(ICCaptureConfiguration config)
        {
            // A null record throws, and so does one with a positive ID, because such a record is
            // treated as already stored.
            Guard.VerifyArgumentNotNull(config, nameof(config));
            if (config.ConfigurationID > 0)
            {
                throw new ArgumentException("Insert called on an object with an ID (Maxnumkey) assigned. Call update instead.");
            }
            bool success = false;
            // Unlike the update path, null text is not replaced here, so
            // SerializedConfigurationXml must be set before calling.
            using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(config.SerializedConfigurationXml.ToCharArray())))
            {
                // The blob is written first because its ID has to be on the record before the row
                // insert; every insert also gets a new aggregate GUID.
                config.BlobID = BlobAccess<aicapconfigblob>.InsertBlob(_datasourceName, stream);
                config.AggregateGuid = System.Guid.NewGuid().ToString("B").ToUpper();
                success = NewDataOperation().Insert<ICCaptureConfiguration>(config);
            }
            return success;
        }

        /// <summary>
        /// Updates the DataCapture Configuration with the supplied Maxnumkey in the
        /// Meldanix database and Blob tables.
        /// </summary>
        public bool UpdateCaptureConfiguration(ICCaptureConfiguration configOption)
        {
            Guard.VerifyArgumentNotNull(configOption, nameof(configOption));
            // Only a stored record, one with a positive ID, can be updated.
            if (configOption.ConfigurationID <= 0)
            {
                throw new ArgumentException("Update called on an object without an ID (Maxnumkey) assigned. Call Insert instead.");
            }

            bool success = false;

            // The blob is rewritten only when the row update reports at least one row; if it
            // reports zero, the blob is left alone and false is returned.
            if (NewDataOperation().Update<ICCaptureConfiguration>(configOption) > 0)
            {
                // Null text becomes an empty string, which clears the stored blob text instead of
                // throwing during encoding.
                if (configOption.SerializedConfigurationXml == null)//Meldanix says a non-null string is required for the blob column, so we use this to replace null
                {
                    configOption.SerializedConfigurationXml = String.Empty;
                }
                using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(configOption.SerializedConfigurationXml.ToCharArray())))
                {
                    // The blob is overwritten in place at the record's existing BlobID, so the row
                    // never needs a new blob reference.
                    BlobAccess<aicapconfigblob>.UpdateBlob(_datasourceName, stream, configOption.BlobID);
                    success = true;
                }
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Deletes the DataCapture Configuration with the supplied Maxnumkey from the 
        /// the Meldanix database and associated Blob record.
        /// </summary>
        public bool DeleteCaptureConfiguration(ICCaptureConfiguration configOption)
        {
            Guard.VerifyArgumentNotNull(configOption, nameof(configOption));
            // Only a stored record, one with a positive ID, can be deleted.
            if (configOption.ConfigurationID <= 0)
            {
                throw new ArgumentException("Delete called on an object without an ID (Maxnumkey) assigned.");
            }
            bool success = false;

            // The blob is removed only after the row delete reports success.
            if (NewDataOperation().Delete<ICCaptureConfiguration>(configOption))
            {
                BlobAccess<aicapconfigblob>.DeleteBlob(_datasourceName, configOption.BlobID);
                success = true;
            }

            // Scan queue links for this ID are removed whether or not the row delete succeeded;
            // the return value reflects only the row delete.
            DeleteScanQueueCaptureConfigLinks(configOption.ConfigurationID);
            return success;
        }

        /// <summary>
        /// Retrieves Scan Queue IDs associated with the Capture Configuration that has the supplied ID.
        /// </summary>
        public IList<long> GetScanQueueCaptureConfigLinksByID(long captureConfigId)
        {
            // A configuration ID of zero or less throws.
            if (captureConfigId <= 0)
            {
                throw new ArgumentException("captureConfigId must be greater than zero");
            }
            var where = new WhereClause();
            where.Add(aicapconfigxscanq.Columns.AICAPCONFIGNUM, captureConfigId);
            // One queue ID is returned for each link row, and the list is empty when no links
            // exist.
            DataObjectList<aicapconfigxscanq> configXscanList = NewDataOperation().SelectList<DataObjectList<aicapconfigxscanq>>(where);
            IList<long> scanQueueIds = new List<long>();
            foreach (aicapconfigxscanq configXscan in configXscanList)
            {
                scanQueueIds.Add(configXscan.scanqueuenum);
            }
            return scanQueueIds;
        }

        /// <summary>
        /// Removes a configuration from all ERP's. 
        /// This is used when LOB processing is changed so that an ERP configuraion will  not be used for LOB's.
        /// If no ERP uses the config, then 0 is returned and no update takes place.
        /// </summary>
        public long RemoveLOBConfigurationBasedOnIDFromAllERPs(long captureConfigId)
        {
            long UpdateCount = 0;
            if (captureConfigId <= 0)
            {
                throw new ArgumentException("captureConfigId must be greater than zero");
            }
            // Finds every ERP row whose AICAPCONFIGNUM points at this configuration.
            var where = new WhereClause();
            where.Add(aierpsystems.Columns.AICAPCONFIGNUM, captureConfigId);
            DataObjectList<aierpsystems> erpConfigXscanList = NewDataOperation().SelectList<DataObjectList<aierpsystems>>(where);
            // The update runs only when at least one ERP uses this configuration, and only the
            // ERPs linked to captureConfigId are changed.
            if (erpConfigXscanList != null && erpConfigXscanList.HasItems())
            {
                //update all records with that LOB config
                foreach (aierpsystems erpSystem in erpConfigXscanList)
                {
                    // Each ERP row is updated with its own data operation and the counts are added
                    // up, so two linked ERPs that each update one row return 2.
                    erpSystem.aicapconfignum = ERP_CONFIGURATION_UNSET_VALUE;
                    UpdateCount += NewDataOperation().Update<aierpsystems>(erpSystem);
                }
            }
            return UpdateCount;
        }

        /// <summary>
        /// Retrieves ERP Systems IDs associated with the Capture Configuration that has the supplied ID.
        /// </summary>
        public List<long> GetERPSystemsCaptureConfigLinksByID(long captureConfigId)
        {
            // A configuration ID of zero or less throws.
            if (captureConfigId <= 0)
            {
                throw new ArgumentException("captureConfigId must be greater than zero");
            }
            var where = new WhereClause();
            where.Add(aierpsystems.Columns.AICAPCONFIGNUM, captureConfigId);
            DataObjectList<aierpsystems> erpConfigXscanList = NewDataOperation().SelectList<DataObjectList<aierpsystems>>(where);
            List<long> erpSystemIds = new List<long>();
            // Collects aierpnum from each ERP row linked to the configuration, giving an empty
            // list when there are none.
            foreach (aierpsystems erpConfigXscan in erpConfigXscanList)
            {
                erpSystemIds.Add(erpConfigXscan.aierpnum);
            }
            return erpSystemIds;
        }

        /// <summary>
        /// Removes an ERP Systems' link to a Capture Configuration.
        /// </summary>
        public long RemoveERPCaptureConfigLinks(long erpSystemId)
        {
            // Removal is an update that sets the link to ERP_CONFIGURATION_UNSET_VALUE, the one
            // non-positive value the update's check lets through.
            return UpdateERPCaptureConfigLinks(erpSystemId, ERP_CONFIGURATION_UNSET_VALUE);
        }

        /// <summary>
        /// Updates an ERP System link to a Capture Configuration.
        /// </summary>
        public long UpdateERPCaptureConfigLinks(long eRPSystemId, long captureConfigId) 
        {
            long updateCount = 0;
            if (eRPSystemId <= 0)
            {
                throw new ArgumentException("eRPSystemId must be greater than zero");
            }
            if (captureConfigId <= 0 &&
                captureConfigId != ERP_CONFIGURATION_UNSET_VALUE) 
                //This is a special case for removing capture configs from ERP Systems.
            {
                throw new ArgumentException("captureConfigId must be greater than zero");
            }
            var where = new WhereClause();
            where.Add(aierpsystems.Columns.AIERPNUM, eRPSystemId);
            // Looks up one ERP row by AIERPNUM; an unknown ERP leaves the count at 0 and raises no
            // error.
            aierpsystems ERPSystem = NewDataOperation().Select<aierpsystems>(where);
            if (ERPSystem != null)
            {
                ERPSystem.aicapconfignum = captureConfigId;
                updateCount = NewDataOperation().Update<aierpsystems>(ERPSystem);
            }
            return updateCount;
        }

        /// <summary>
        /// Adds a link between a scan queue and a configuration only when none exists yet, so
        /// calling it twice with the same pair returns true and then false.
        /// </summary>
        public bool InsertScanQueueCaptureConfigLink(long scanQueueId, long captureConfigId)
        {
            if (scanQueueId <= 0)
            {
                throw new ArgumentException("scanQueueId must be greater than zero");
            }
            if (captureConfigId <= 0)
            {
                throw new ArgumentException("captureConfigId must be greater than zero");
            }
            bool success = false;
            var where = new WhereClause();
            where.Add(aicapconfigxscanq.Columns.SCANQUEUENUM, scanQueueId);
            where.Add(aicapconfigxscanq.Columns.AICAPCONFIGNUM, captureConfigId);
            // This existence check is what keeps duplicate link rows out; false is returned both
            // for an existing link and for a failed insert.
            var select = NewDataOperation().Select<aicapconfigxscanq>(where);
            if (select == null)
            {
                var record = new aicapconfigxscanq()
                {
                    aicapconfignum = captureConfigId,
                    scanqueuenum = scanQueueId
                };
                success = NewDataOperation().Insert<aicapconfigxscanq>(record);
            }
            return success;
        }

        /// <summary>
        /// Deletes only the one link row that matches both IDs and returns the result of Delete.
        /// </summary>
        public bool DeleteScanQueueCaptureConfigLink(long scanQueueId, long captureConfigId)
        {
            if (scanQueueId <= 0)
            {
                throw new ArgumentException("scanQueueId must be greater than zero");
            }
            if (captureConfigId <= 0)
            {
                throw new ArgumentException("captureConfigId must be greater than zero");
            }
            var where = new WhereClause();
            where.Add(aicapconfigxscanq.Columns.SCANQUEUENUM, scanQueueId);
            where.Add(aicapconfigxscanq.Columns.AICAPCONFIGNUM, captureConfigId);
            return NewDataOperation().Delete<aicapconfigxscanq>(where);
        }

        /// <summary>
        /// Deletes every scan queue link for the configuration; DeleteCaptureConfiguration calls
        /// this after removing the configuration row.
        /// </summary>
        public bool DeleteScanQueueCaptureConfigLinks(long captureConfigId)
        {
            if (captureConfigId <= 0)
            {
                throw new ArgumentException("captureConfigId must be greater than zero");
            }
            var where = new WhereClause();
            where.Add(aicapconfigxscanq.Columns.AICAPCONFIGNUM, captureConfigId);
            return NewDataOperation().Delete<aicapconfigxscanq>(where);
        }

        /// <summary>
        /// Retrieves all DataCapture VendorIdentifies by ERPId
        /// </summary>
        public ICAPVendorIdentifierList GetAllVendorIdentifiersByErpID(long erpId)
        {
            // erpId is not range-checked here and goes straight to the query;
            // populateVendorIdentifierList turns the aggregate results into the returned list.
            IEnumerable<AggregateDataObject> resultsList = _getAllVendorIdentifiersByErpId.ExecuteList(NewDataOperation(), erpId);
            return populateVendorIdentifierList(resultsList);
        }
    }
}
