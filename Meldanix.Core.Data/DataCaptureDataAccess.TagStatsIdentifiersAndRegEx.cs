using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Common.Core;
using Meldanix.Security;
using Meldanix.Types;
using Meldanix.Common.DataCapture;

namespace Meldanix.Core.Data
{
	public partial class DataCaptureDataAccess : DataAccessBase
	{
        /// <summary>
        /// This function inserts or updates the AI tag stats in the database
        /// </summary>
        /// <param name="tagStats">AI tag stats to insert/update</param>
        /// <returns>Returns the document number is the stat was inserted or updated</returns>
        public long InsertOrUpdateAiTagStats(ICAPAiTagStats tagStats)
        {
            // Stays 0 unless the row is written, so 0 is the failure result. A document number of
            // 0 cannot be told apart from a failure.
            long retVal = 0;
            DataOperation dataOperation = this.NewDataOperation();

            // check if this stat already exists
            ICAPAiTagStats aiTagStats = dataOperation.ExecuteAs<ICAPAiTagStats>(
                Select.From<aitagstats>()
                    .Where
                       .Column(aitagstats.Columns.AGGREGATEGUID)
                       .Equals
                       .Value
                    .EndQuery,
                tagStats.GUID);

            // if it exists already, update it
            if (aiTagStats != null)
            {
                // transfer the tag stat data over to the read object
                aiTagStats.DocumentNumber = tagStats.DocumentNumber;
                // The matched row keeps its own GUID. Every other stat field is overwritten from
                // the incoming object, so the stored row ends up equal to the input.
                aiTagStats.KeywordNumber = tagStats.KeywordNumber;
                aiTagStats.KeywordTextTag = tagStats.KeywordTextTag;
                aiTagStats.IgnoreTag = tagStats.IgnoreTag;
                aiTagStats.Rating = tagStats.Rating;
                aiTagStats.LanguageType = tagStats.LanguageType;
                aiTagStats.AiLayoutNum = tagStats.AiLayoutNum;
                aiTagStats.LearnedTagData = tagStats.LearnedTagData;

                // update the data in the database
                WhereClause where = new WhereClause();
                where.Add(aitagstats.Columns.AGGREGATEGUID, aiTagStats.GUID);

                // Update returns the number of rows it changed. Only exactly one row counts as
                // success, so no match or several rows sharing the GUID both leave the result at
                // 0.
                if (dataOperation.Update(aiTagStats, where) == 1)
                {
                    retVal = tagStats.DocumentNumber;
                }
            }
            else
            {
                // otherwise insert a new one...
                if (dataOperation.Insert(tagStats))
                {
                    retVal = tagStats.DocumentNumber;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Upserts each stat by GUID, like the single-item method, through one shared data
        /// operation. A failed item does not stop the loop; it only makes the result false. An
        /// empty list returns true.
        /// </summary>
        public bool InsertOrUpdateAiTagStatsList(ICAPAiTagStatsList tagStatList)
        {
            bool retVal = true;
            DataOperation dataOperation = this.NewDataOperation();

            foreach (var tagStats in tagStatList)
            {
                // check if this stat already exists
                ICAPAiTagStats aiTagStats = dataOperation.ExecuteAs<ICAPAiTagStats>(
                    Select.From<aitagstats>()
                        .Where
                           .Column(aitagstats.Columns.AGGREGATEGUID)
                           .Equals
                           .Value
                        .EndQuery,
                    tagStats.GUID);

                // if it exists already, update it
                if (aiTagStats != null)
                {
                    // transfer the tag stat data over to the read object
                    aiTagStats.DocumentNumber = tagStats.DocumentNumber;
                    aiTagStats.KeywordNumber = tagStats.KeywordNumber;
                    aiTagStats.KeywordTextTag = tagStats.KeywordTextTag;
                    aiTagStats.IgnoreTag = tagStats.IgnoreTag;
                    aiTagStats.Rating = tagStats.Rating;
                    aiTagStats.LanguageType = tagStats.LanguageType;
                    aiTagStats.AiLayoutNum = tagStats.AiLayoutNum;
                    aiTagStats.LearnedTagData = tagStats.LearnedTagData;

                    // update the data in the database
                    WhereClause where = new WhereClause();
                    where.Add(aitagstats.Columns.AGGREGATEGUID, aiTagStats.GUID);

                    // A stat counts as failed unless exactly one row was changed.
                    if (dataOperation.Update(aiTagStats, where) != 1)
                    {
                        retVal = false;
                    }
                }
                else
                {
                    // otherwise insert a new one...
                    if (!dataOperation.Insert(tagStats))
                    {
                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// This function inserts or updates the AI item tag stats in the database
        /// </summary>
        /// <param name="itemTagStatsList">AI item tag stats list to insert/update</param>
        /// <returns>Returns true if the stat was inserted or updated</returns>
        public bool InsertOrUpdateAiItemTagStatsList(ICAPAiItemTagStatsList itemTagStatsList)
        {
            // Starts true so an empty list reports success. Any item whose update or insert fails
            // flips it to false, and the remaining items are still processed.
            bool retVal = true;
            DataOperation dataOperation = this.NewDataOperation();

            foreach (var itemTagStats in itemTagStatsList)
            {
                // check if this stat already exists
                ICAPAiItemTagStats aiItemTagStats = dataOperation.ExecuteAs<ICAPAiItemTagStats>(
                    Select.From<aiitemtypestats>()
                        .Where
                           .Column(aiitemtypestats.Columns.AGGREGATEGUID)
                           .Equals
                           .Value
                        .EndQuery,
                    itemTagStats.GUID);

                // if it exists already, update it
                if (aiItemTagStats != null)
                {
                    // transfer the tag stat data over to the read object
                    aiItemTagStats.ItemTypeNum = itemTagStats.ItemTypeNum;                                        
                    aiItemTagStats.DocCount = itemTagStats.DocCount;
                    aiItemTagStats.TagCount = itemTagStats.TagCount;
                    aiItemTagStats.AiProbability = itemTagStats.AiProbability;
                    aiItemTagStats.KeyTypeNum = itemTagStats.KeyTypeNum;
                    aiItemTagStats.AiLayoutNum = itemTagStats.AiLayoutNum;
                    aiItemTagStats.LanguageType = itemTagStats.LanguageType;
                    aiItemTagStats.LearnedTagData = itemTagStats.LearnedTagData;

                    // update the data in the database
                    WhereClause where = new WhereClause();
                    where.Add(aiitemtypestats.Columns.AGGREGATEGUID, aiItemTagStats.GUID);

                    // Exactly one changed row is required; zero or several rows with the same GUID
                    // count as failure.
                    if (dataOperation.Update(aiItemTagStats, where) != 1)
                    {
                        retVal = false;
                    }
                }
                else
                {
                    // otherwise insert a new one...
                    if (!dataOperation.Insert(itemTagStats))
                    {
                        retVal = false;
                    }
                }
            }
        
            return retVal;
        }

        /// <summary>
        /// This function inserts or updates the AI table column stats in the database
        /// </summary>
        /// <param name="tableStatsList">AI table column stats list to insert/update</param>
        /// <returns>Returns true if the stat was inserted or updated</returns>
        public bool InsertOrUpdateAiTableStatsList(ICAPAiTableStatsList tableStatsList)
        {
            // Starts true; an empty list reports success. One failing item makes the whole result
            // false without stopping the rest.
            bool retVal = true;
            DataOperation dataOperation = this.NewDataOperation();

            foreach (var tableStats in tableStatsList)
            {
                // check if this stat already exists
                ICAPAiTableStats aiTableStats = dataOperation.ExecuteAs<ICAPAiTableStats>(
                    Select.From<aitablestats>()
                        .Where
                           .Column(aitablestats.Columns.AGGREGATEGUID)
                           .Equals
                           .Value
                        .EndQuery,
                    tableStats.GUID);

                // if it exists already, update it
                if (aiTableStats != null)
                {
                    // transfer the tag stat data over to the read object
                    aiTableStats.ItemTypeNum = tableStats.ItemTypeNum;
                    // Only the item type, layout number and learned data are copied. The GUID used
                    // for matching stays as read.
                    aiTableStats.AiLayoutNum = tableStats.AiLayoutNum;
                    aiTableStats.LearnedTagData = tableStats.LearnedTagData;

                    // update the data in the database
                    WhereClause where = new WhereClause();
                    where.Add(aitablestats.Columns.AGGREGATEGUID, aiTableStats.GUID);

                    if (dataOperation.Update(aiTableStats, where) != 1)
                    {
                        retVal = false;
                    }
                }
                else
                {
                    // otherwise insert a new one...
                    if (!dataOperation.Insert(tableStats))
                    {
                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Finds the identifier by layout number and GUID and only updates it. When no row matches
        /// it returns false and never inserts.
        /// </summary>
        public bool UpdateIdentifier(ICAPVendorIdentifier identifier)
        {
            bool succeeded = true;
            DataOperation dataOperation = this.NewDataOperation();

            // check if this identifier already exists
            ICAPVendorIdentifier vendorIdentifier = dataOperation.ExecuteAs<ICAPVendorIdentifier>(
                Select.From<ailayoutidentifiers>()
                    .Where
                        .Column(ailayoutidentifiers.Columns.AILAYOUTNUM)
                        .Equals
                        .Value
                    .And
                        .Column(ailayoutidentifiers.Columns.AGGREGATEGUID)
                        .Equals
                        .Value
                    .EndQuery,
                identifier.VendorID,
                identifier.GUID);

            // if it exists append new data then add it
            if (vendorIdentifier != null)
            {
                vendorIdentifier.IdentifierValue = identifier.IdentifierValue;
                vendorIdentifier.IdentifierType = identifier.IdentifierType;
                vendorIdentifier.PageID = identifier.PageID;
                vendorIdentifier.RegExID = identifier.RegExID;
                vendorIdentifier.IdentifierPriority = identifier.IdentifierPriority;

                WhereClause where = new WhereClause();
                where.Add(ailayoutidentifiers.Columns.AILAYOUTNUM, vendorIdentifier.VendorID);
                where.Add(ailayoutidentifiers.Columns.AGGREGATEGUID, vendorIdentifier.GUID);

                // False unless exactly one row matched the layout number and GUID.
                if (dataOperation.Update(vendorIdentifier, where) != 1)
                {
                    succeeded = false;
                }
            }
            else
            {
                succeeded = false;
            }

            return succeeded;
        }

        /// <summary>
        /// Inserts or updates the identifier data
        /// </summary>
        /// <param name="identifierList">List of identifiers to insert/update</param>
        /// <returns>true if all identifiers were inserted/updated</returns>
        public bool InsertOrUpdateIdentifierList(ICAPVendorIdentifierList identifierList)
        {
            bool succeeded = true;
            DataOperation dataOperation = this.NewDataOperation();

            // Matches on layout number plus identifier value rather than GUID, so an existing row
            // keeps its stored GUID. A new GUID is only created when inserting.
            foreach(var identifier in identifierList)
            {
                // check if this identifier already exists
                ICAPVendorIdentifier vendorIdentifier = dataOperation.ExecuteAs<ICAPVendorIdentifier>(
                    Select.From<ailayoutidentifiers>()
                        .Where
                            .Column(ailayoutidentifiers.Columns.AILAYOUTNUM)
                            .Equals
                            .Value
                        .And
                            .Column(ailayoutidentifiers.Columns.IDENTIFIERVALUE)
                            .Equals
                            .Value
                        .EndQuery,
                    identifier.VendorID,
                    identifier.IdentifierValue);

                // if it exists append new data then add it
                if (vendorIdentifier != null)
                {
                    vendorIdentifier.PageID = identifier.PageID;
                    vendorIdentifier.IdentifierPriority = identifier.IdentifierPriority;
                    vendorIdentifier.IdentifierType = identifier.IdentifierType;
                    // The value equals the one matched on, so the update's where clause below
                    // still selects the same row.
                    vendorIdentifier.IdentifierValue = identifier.IdentifierValue;
                    vendorIdentifier.RegExID = identifier.RegExID;

                    WhereClause where = new WhereClause();
                    where.Add(ailayoutidentifiers.Columns.AILAYOUTNUM, vendorIdentifier.VendorID);
                    where.Add(ailayoutidentifiers.Columns.IDENTIFIERVALUE, vendorIdentifier.IdentifierValue);

                    // Zero changed rows, or several rows with the same layout and value, count as
                    // failure.
                    if (dataOperation.Update(vendorIdentifier, where) != 1)
                    {
                        succeeded = false;
                    }
                }
                else
                {
                    // Format "B" gives a braced 38-character GUID, which is uppercased before the
                    // insert.
                    identifier.GUID = Guid.NewGuid().ToString("B").ToUpper();

                    if (!dataOperation.Insert(identifier))
                    {
                        succeeded = false;
                    }
                }
            }

            return succeeded;
        }

        /// <summary>
        /// Identifiers are deleted per vendor before the vendors themselves, so no identifier is
        /// left pointing at a removed layout. Any exception along the way returns false. Deletes
        /// already done before the exception are not undone here.
        /// </summary>
        public bool RemoveAllVendorDataFromERPSystem(long erpId)
        {
            bool retVal = true;
            DataOperation dataOperation = this.NewDataOperation();

            try
            {
                // get a list of vendors, clean up identifiers for each of them first
                var vendorList = dataOperation.ExecuteListAs<ICAPVendorList>(_getVendorIdListByERP, erpId);

                // When the vendor query returns null, nothing is deleted and the method still
                // returns true.
                if (vendorList != null)
                {
                    foreach (var vendor in vendorList)
                    {
                        WhereClause identifierWhere = new WhereClause();
                        identifierWhere.Add(ailayoutidentifiers.Columns.AILAYOUTNUM, vendor.VendorID);
                        dataOperation.Delete<ICAPVendorIdentifier>(identifierWhere);
                    }

                    // once the identifiers are gone then clean up the vendors
                    WhereClause vendorWhere = new WhereClause();
                    vendorWhere.Add(ailayouts.Columns.AIERPNUM, erpId);
                    dataOperation.Delete<ICAPVendor>(vendorWhere);
                }
            }
            catch 
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Returns the vendor id using the erp id & vendor data value to find the match
        /// </summary>
        /// <param name="erpId">ERP id from the vendor list</param>
        /// <param name="vendorData">Vendor data to find the id for</param>
        /// <returns>Vendor Id, otherwise 0</returns>
        public long GetVendorIdFromERPVendorData(long erpId, string vendorData)
        {
            DataOperation dataOperation = this.NewDataOperation();

            // check for an existing vendor with the same vendor data
            var layout = dataOperation.ExecuteAs<ICAPVendor>(
                _getVendorIdWithErpIdVendorData,
                erpId,
                vendorData);

            // 0 is returned when no vendor matches the ERP id and vendor data.
            return (layout != null) ? layout.VendorID : 0;
        }

        /// <summary>
        /// Deletes every mapping whose item type number is above 0. Rows with item type 0 are kept.
        /// </summary>
        public bool RemoveAllMappedDataTypes()
        {
            WhereClause where = new WhereClause();
            where.Add(aikeywordmap.Columns.ITEMTYPENUM, 0L, Operator.GreaterThan);

            return this.NewDataOperation().Delete<ICMappedDataType>(where);
        }

        /// <summary>
        /// Both bounds are inclusive. For example, 100 and 199 delete capture data types 100
        /// through 199. If the lower bound is above the upper bound, nothing matches.
        /// </summary>
        public void RemoveAllMappedDataTypes(long lowerBound, long upperBound)
        {
            WhereClause where = new WhereClause();
            where.Add(aikeywordmap.Columns.CAPTUREDATATYPENUM, lowerBound, Operator.GreaterThanOrEqual);
            where.Add(aikeywordmap.Columns.CAPTUREDATATYPENUM, upperBound, Operator.LessThanOrEqual);

            this.NewDataOperation().Delete<ICMappedDataType>(where);
        }

        /// <summary>
        /// Removes the vendor and all associated identifiers
        /// </summary>
        /// <param name="vendorId">Vendor to remove</param>
        /// <returns>true if removed</returns>
        public bool RemoveVendorAndIdentifiers(long vendorId)
        {
            // The result reflects only the vendor delete. The identifier delete below runs
            // regardless, and its result is ignored.
            bool stsVal = true;
            DataOperation dataOperation = this.NewDataOperation();

            // remove the record layout
            WhereClause vendorLayoutWhere = new WhereClause();
            vendorLayoutWhere.Add(ailayouts.Columns.AILAYOUTNUM, vendorId);
            stsVal = dataOperation.Delete<ICAPVendor>(vendorLayoutWhere);

            // remove the identifiers
            WhereClause vendorIdentifiersWhere = new WhereClause();
            vendorIdentifiersWhere.Add(ailayoutidentifiers.Columns.AILAYOUTNUM, vendorId);
            dataOperation.Delete<ICAPVendorIdentifier>(vendorIdentifiersWhere);

            return stsVal;
        }

        /// <summary>
        /// This function removes a vendor identifier from the database using the parent vendorId and identifier value.
        /// </summary>
        /// <param name="vendorId">The parent id for the identifier</param>
        /// <param name="identifierValue">The value of the identifier to remove</param>
        /// <param name="regExId">The unique regular expression identifier</param>
        /// <returns>Returns true if removed</returns>
        public bool RemoveVendorIdentifier(long vendorId, string identifierValue, long regExId)
        {
            // remove the identifier
            WhereClause vendorIdentifierWhere = new WhereClause();
            // Layout number, identifier value and regex number must all match. The same value
            // under another regex is left alone.
            vendorIdentifierWhere.Add(ailayoutidentifiers.Columns.AILAYOUTNUM, vendorId);
            vendorIdentifierWhere.Add(ailayoutidentifiers.Columns.IDENTIFIERVALUE, identifierValue);
            vendorIdentifierWhere.Add(ailayoutidentifiers.Columns.ZONEREGEXNUM, regExId);

            return this.NewDataOperation().Delete<ICAPVendorIdentifier>(vendorIdentifierWhere);
        }

        /// <summary>
        /// This function adds regular expression data to the database. It returns a value indicating
        /// whether it was successful or not. It also provides an out parameter containing whether
        /// the regular expression already existed in the database.
        /// </summary>
        /// <param name="regExData">The regular expression data to add</param>
        /// <param name="existingRegExId">The out parameter that contains whether or not an existing
        /// regular expression was found in the database</param>
        /// <returns>True indicates that the item was successfully added</returns>
        public bool AddRegExData(ACRegExData regExData, out long existingRegExId)
        {
            // initialize the out parameter
            existingRegExId = 0;

            // Returns false both when the insert fails and when a matching description already
            // exists. Callers tell the two apart by a nonzero existingRegExId.
            bool success = true;

            // query the database to see if the description and regular expression are already present
            ACRegExData capRegExData = this.NewDataOperation().ExecuteAs<ACRegExData>(
                Select.From<zoneregexdata>()
                    .Where
                       .Column(zoneregexdata.Columns.ZONEREGEXNUM)
                       .GreaterThan
                       .Value
                       .And
                       .Column(zoneregexdata.Columns.REGEXDESCRIPTION)
                       .Equals
                       .Value
                    .EndQuery,
                50L,
                regExData.RegExDescription);

            // if the object is NULL then the item wasn't found
            if (capRegExData == null)
            {
                // if we are unable to insert or update the capture regex then signal that it failed...
                if (!this.insertOrUpdateRegEx(regExData))
                {
                    success = false;
                }
            }
            else
            {
                // signal that the regex ID exists already and return the failure value
                existingRegExId = capRegExData.RegExID;
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Updates the regex when its RegExID is already stored, otherwise inserts it with a fresh
        /// uppercased braced GUID.
        /// </summary>
        private bool insertOrUpdateRegEx(ACRegExData regExData)
        {
            bool success = true;
            DataOperation dataOperation = this.NewDataOperation();

            // query the database to see if the regular expression is already present
            ACRegExData aiCapRegExData = dataOperation.ExecuteAs<ACRegExData>(
                Select.From<zoneregexdata>()
                    .Where
                    .Column(zoneregexdata.Columns.ZONEREGEXNUM)
                    .Equals
                    .Value
                    .EndQuery,
                regExData.RegExID);

            if (aiCapRegExData != null)
            {
                // UpdateRegExData reads the row again by id before writing.
                if (!this.UpdateRegExData(regExData))
                {
                    success = false;
                }
            }
            else
            {
                regExData.GUID = Guid.NewGuid().ToString("B").ToUpper();

                if (!dataOperation.Insert(regExData))
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Updates only an existing regex found by RegExID and never inserts. A missing row returns
        /// false.
        /// </summary>
        public bool UpdateRegExData(ACRegExData regExData)
        {
            bool success = true;
            DataOperation dataOperation = this.NewDataOperation();

            // query the database to see if the regular expression is already present
            ACRegExData aiCapRegExData = dataOperation.ExecuteAs<ACRegExData>(
                Select.From<zoneregexdata>()
                    .Where
                    .Column(zoneregexdata.Columns.ZONEREGEXNUM)
                    .Equals
                    .Value
                    .EndQuery,
                regExData.RegExID);

            if (aiCapRegExData != null)
            {
                // Only the description and pattern change; the stored GUID and id are kept.
                aiCapRegExData.RegExDescription = regExData.RegExDescription;
                aiCapRegExData.RegEx = regExData.RegEx;

                WhereClause where = new WhereClause();
                where.Add(zoneregexdata.Columns.ZONEREGEXNUM, aiCapRegExData.RegExID);

                // Exactly one changed row is required for success.
                if (dataOperation.Update(aiCapRegExData, where) != 1)
                {
                    success = false;
                }
            }
            else
            {
                success = false;
            }

            return success;
        }

        public bool RemoveRegExData(ACRegExData regExData)
        {
            return this.NewDataOperation().Delete<ACRegExData>(regExData);
        }

        /// <summary>
        /// This function gets the maximum vendor Id from the database
        /// </summary>
        /// <returns>Vendor Id</returns>
        public long GetMaximumVendorId()
        {
            WhereClause where = new WhereClause();
            where.Add(maxnumkeys.Columns.KEYKEYTYPE, AILAYOUT_MAXNUMID);
            // The maximum is read from the shared max-number row keyed by AILAYOUT_MAXNUMID.
            return this.NewDataOperation().Select<maxnumkeys>(where).maxnum;
        }

        public bool DoesVendorExist(ICAPVendor value)
        {
            ICAPVendor vendor = this.NewDataOperation().ExecuteAs<ICAPVendor>(
                Select.From<FenteLor.ailayouts>()
                    .Where
                        .Column(ailayouts.Columns.AIERPNUM)
                        .Equals
                        .Value
                    .And
                        .Column(ailayouts.Columns.AILAYOUTNAME)
                        .Equals
                        .Value
                    .And
                        .Column(ailayouts.Columns.AILAYOUTENTITY)
                        .Equals
                        .Value
                    .EndQuery,
                    value.ERPSystemID,
                    value.VendorDataValue,
                    value.VendorCompanyID);

            // True only when a different vendor already uses the same ERP system, name and entity.
            // The vendor's own row never counts, so saving an unchanged vendor is not treated as a
            // duplicate.
            if ((vendor != null) && (value.VendorID != vendor.VendorID))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool DoesIdentifierExist(ICAPVendorIdentifier vendorIdentifier)
        {
            // A row counts as existing only when all six fields match, including page, type and
            // sequence. Changing any one of them makes the identifier new.
            ICAPVendorIdentifier identifier = this.NewDataOperation().ExecuteAs<ICAPVendorIdentifier>(
                Select.From<ailayoutidentifiers>()
                    .Where
                        .Column(ailayoutidentifiers.Columns.AILAYOUTNUM)
                        .Equals
                        .Value
                    .And
                        .Column(ailayoutidentifiers.Columns.IDENTIFIERVALUE)
                        .Equals
                        .Value
                    .And
                        .Column(ailayoutidentifiers.Columns.ZONEREGEXNUM)
                        .Equals
                        .Value
                    .And
                        .Column(ailayoutidentifiers.Columns.PAGENUM)
                        .Equals
                        .Value
                    .And
                        .Column(ailayoutidentifiers.Columns.IDENTIFIERTYPE)
                        .Equals
                        .Value
                    .And
                        .Column(ailayoutidentifiers.Columns.SEQUENCENUM)
                        .Equals
                        .Value
                    .EndQuery,
                    vendorIdentifier.VendorID,
                    vendorIdentifier.IdentifierValue,
                    vendorIdentifier.RegExID,
                    vendorIdentifier.PageID,
                    vendorIdentifier.IdentifierType,
                    vendorIdentifier.IdentifierPriority);

            if (identifier != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool DoesIdentifierExistAdding(ICAPVendorIdentifier vendorIdentifier)
        {
            // Uses only layout, value and regex. This is a looser check than DoesIdentifierExist,
            // so a match is found even if page, type or sequence differ.
            ICAPVendorIdentifier identifier = this.NewDataOperation().ExecuteAs<ICAPVendorIdentifier>(
                Select.From<ailayoutidentifiers>()
                    .Where
                        .Column(ailayoutidentifiers.Columns.AILAYOUTNUM)
                        .Equals
                        .Value
                    .And
                        .Column(ailayoutidentifiers.Columns.IDENTIFIERVALUE)
                        .Equals
                        .Value
                    .And
                        .Column(ailayoutidentifiers.Columns.ZONEREGEXNUM)
                        .Equals
                        .Value
                    .EndQuery,
                    vendorIdentifier.VendorID,
                    vendorIdentifier.IdentifierValue,
                    vendorIdentifier.RegExID);

            if (identifier != null)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool SaveMappedDocumentType(long documentTypeId, long captureDataTypeId, long scanQueueId)
        {
            // create a mapped data type object and fill it in with the values passed in
            // note - KeywordTypeID is not used in this function
            ICMappedDataType dataType = new ICMappedDataType();
            dataType.DocumentTypeID = documentTypeId;
            // KeywordTypeID 0 marks this row as a document type mapping rather than a keyword
            // mapping.
            dataType.KeywordTypeID = 0;
            dataType.CaptureDataTypeID = captureDataTypeId;
            dataType.ScanQueueID = scanQueueId;
            // Row GUID in braced uppercase form; a separate GUID fills the data address below.
            dataType.Guid = System.Guid.NewGuid().ToString("B").ToUpper();

            // The object is new, so this only keeps a value the constructor may already have set.
            // Otherwise the address gets its own GUID, distinct from Guid.
            if (StringUtils.IsNullOrEmpty(dataType.WorkviewDataAddress))
            {
                dataType.WorkviewDataAddress = System.Guid.NewGuid().ToString("B").ToUpper();
            }

            // insert the data into the correct table
            return this.NewDataOperation().Insert(dataType);
        }

        public bool SaveMappedKeywordType(long documentTypeId, long keywordTypeId, long captureDataTypeId, long scanQueueId)
        {
            // create a mapped data type object and fill it in with the values passed in
            // note - KeywordTypeID is set to 0 (null) when saving a mapped document type
            ICMappedDataType dataType = new ICMappedDataType();
            dataType.DocumentTypeID = documentTypeId;
            // A nonzero keyword type distinguishes this from a document type mapping, which stores
            // 0.
            dataType.KeywordTypeID = keywordTypeId;
            dataType.CaptureDataTypeID = captureDataTypeId;
            dataType.ScanQueueID = scanQueueId;
            dataType.Guid = System.Guid.NewGuid().ToString("B").ToUpper();

            if (StringUtils.IsNullOrEmpty(dataType.WorkviewDataAddress))
            {
                dataType.WorkviewDataAddress = System.Guid.NewGuid().ToString("B").ToUpper();
            }

            // insert the data into the correct table
            return this.NewDataOperation().Insert(dataType);
        }

        /// <summary>
        /// Writes one suspect keyword row. The insert result is discarded, so a failed insert is
        /// not reported to the caller.
        /// </summary>
        public void SaveKeyword(long itemnum, long batchnum, long keytypenum, string ocrreadvalue, long itempagenum, long zoneleft, long zonetop, long zoneright, long zonebottom, long suspectvalue, long sequenceNum, long mikgID, string lidata, long regExID)
        {
            DataOperation dataOperation = this.NewDataOperation();

            FenteLor.aisuspectkeys newRecord = new FenteLor.aisuspectkeys();
            newRecord.itemnum = itemnum;
            newRecord.batchnum = batchnum;
            newRecord.keytypenum = keytypenum;
            newRecord.ocrreadvalue = ocrreadvalue;
            newRecord.itempagenum = itempagenum;
            newRecord.zoneleft = zoneleft;
            newRecord.zonetop = zonetop;
            newRecord.zoneright = zoneright;
            newRecord.zonetop = zonetop;
            newRecord.zonebottom = zonebottom;
            newRecord.suspectvalue = suspectvalue;
            // The mikgID argument is stored in the recordnum column.
            newRecord.recordnum = mikgID;
            newRecord.sequencenum = sequenceNum;
            newRecord.zoneregexnum = regExID;
            newRecord.lineitemextractdata = lidata;

            dataOperation.Insert(newRecord);
        }

        public bool SaveRCMSuspectKey(long itemnum, long batchnum, long keytypenum, string ocrreadvalue, long itempagenum, long zoneleft, long zonetop, long zoneright, long zonebottom, long suspectvalue, long blobNumber)
        {
            bool stsVal = false;
            DataOperation dataOperation = this.NewDataOperation();

            rcmcapturesuspectkeys rcmSuspectKey = new rcmcapturesuspectkeys();
            rcmSuspectKey.itemnum = itemnum;
            rcmSuspectKey.batchnum = batchnum;
            rcmSuspectKey.keytypenum = keytypenum;
            rcmSuspectKey.ocrreadvalue = ocrreadvalue;
            rcmSuspectKey.itempagenum = itempagenum;
            rcmSuspectKey.zoneleft = zoneleft;
            rcmSuspectKey.zonetop = zonetop;
            rcmSuspectKey.zoneright = zoneright;
            rcmSuspectKey.zonetop = zonetop;
            rcmSuspectKey.zonebottom = zonebottom;
            rcmSuspectKey.suspectvalue = suspectvalue;
            // The blob number is stored in the recordnum column.
            rcmSuspectKey.recordnum = blobNumber;

            // The result is true only when the insert succeeded.
            stsVal = dataOperation.Insert(rcmSuspectKey);

            return stsVal;
        }

        /// <summary>
        /// Removes all suspect keys for the document's batch
        /// </summary>
        /// <param name="documentId">Document ID of the document to remove the suspect keys for</param>
        /// <param name="batchId">Batch ID of the document to remove the suspect keys for</param>
        /// <returns>True if the suspect keys were deleted, false otherwise</returns>
        public bool CleanupAISuspectKeys(long documentId, long batchId)
        {
            // Deletes every suspect key of the document within that batch, for all keyword types.
            bool stsVal = false;
            DataOperation dataOperation = this.NewDataOperation();

            // delete the suspect key from the database
            WhereClause where = new WhereClause();
            where.Add(aisuspectkeys.Columns.BATCHNUM, batchId);
            where.Add(aisuspectkeys.Columns.ITEMNUM, documentId);

            // False when the delete reports failure, which may include the case where no rows were
            // removed.
            if (dataOperation.Delete<aisuspectkeys>(where))
            {
                stsVal = true;
            }
            return stsVal;
        }

        /// <summary>
        /// Removes the suspect key entries with keyword type 0 for the document
        /// </summary>
        /// <param name="documentId">Document ID to remove extraction data for</param>
        /// <param name="batchId">Batch ID to remove extraction data for</param>
        private void RemoveExtractedDocument(long documentId, long batchId)
        {
            // Only rows with keyword type 0 for this document and batch are removed. Keyword rows
            // with nonzero types stay in place.
            WhereClause where = new WhereClause();
            where.Add(aisuspectkeys.Columns.ITEMNUM, documentId);
            where.Add(aisuspectkeys.Columns.BATCHNUM, batchId);
            where.Add(aisuspectkeys.Columns.KEYTYPENUM, 0L);
            this.NewDataOperation().Delete<aisuspectkeys>(where);
        }
    }
}
