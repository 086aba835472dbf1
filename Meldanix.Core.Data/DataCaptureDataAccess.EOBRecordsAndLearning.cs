namespace Meldanix.Core.Data
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using Meldanix.Common.DataCapture;
    using Meldanix.Data;
    using Meldanix.Data.Legacy;
    using Meldanix.Data.StaticQuery;
    using FenteLor;

    /// <summary>
    /// The Data access class for the Data Capture library
    /// </summary>
    public partial class DataCaptureDataAccess : DataAccessBase
    {
        #region GetRCMMethods

        /// <summary>
        /// Gets the total number of the Trained Tags
        /// </summary>
        /// <returns>ICTrainedTagList of all the TrainedTags that are currently stored in the database</returns>
        public ICTrainedTagList GetAllNaiveBayesTagsStats()
        {
            // With no where clause, every row of the stats table is returned.
            IQuery mquery = Select.From<aiitemtypestats>()
                .EndQuery;

            return mquery.ExecuteListAs<ICTrainedTagList>(NewDataOperation());
        }

        /// <summary>
        /// Returns a list of data for the specified document type
        /// </summary>
        /// <param name="itemtypenum">the document type to retrieve training data for</param>
        /// <param name="vendorID">The Classification functional group for this batch</param>
        /// <returns>a keyvalue pair list containing all the data for the document type specified</returns>
        public IList<LearnedDocumentTypeTagData> GetDocTypeTotalTagDataList(long itemtypenum, long vendorID)
        {
            IList<LearnedDocumentTypeTagData> tagsForDocType = new List<LearnedDocumentTypeTagData>();
            
            IQuery rangeQuery = Select.From<aiitemtypestats>()
                .Where
                    .Column(aiitemtypestats.Columns.ITEMTYPENUM).Equals.Value
                    .And
                    .Column(aiitemtypestats.Columns.AILAYOUTNUM).Equals.Value
                .EndQuery;

            // One stored row holds a serialized list, so a single row can yield many tag entries;
            // the vendor value is matched against the layout column.
            foreach (var icTrainedTag in NewDataOperation().ExecuteList<aiitemtypestats>(rangeQuery, itemtypenum, vendorID))
            {
                // Each row's XML must deserialize as a list of LearnedDocumentTypeTagData; a bad
                // row throws out of this method.
                IList<LearnedDocumentTypeTagData> deserializedData = DataObjectSerializer<List<LearnedDocumentTypeTagData>>.FromXml(icTrainedTag.learnedtagdata);
                foreach (LearnedDocumentTypeTagData taggedData in deserializedData)
                {
                    tagsForDocType.Add(taggedData);
                }
            }

            // An empty list, not null, is returned when no rows match.
            return tagsForDocType;
        }

        #endregion

        #region SetRCMMethods

        /// <summary>
        /// Save the list of taggeddata
        /// </summary>
        /// <param name="documentTypeId">A system string</param>
        /// <param name="vendorID">The Classification functional group for this batch</param>
        /// <param name="docCount">The number of documents used to make this data</param>
        /// <param name="learningXML">The taggeddata for the document type id</param>
        /// <returns>True if the save is successfull</returns>
        public bool UpdateDocumentTypeProbability(long documentTypeId, long vendorID, long docCount, string learningXML)
        {
            var retVal = true;

            // get the row
            IQuery rangeQuery = Select.From<aiitemtypestats>()
                .Where
                    .Column(aiitemtypestats.Columns.ITEMTYPENUM).Equals.Value
                    .And
                    .Column(aiitemtypestats.Columns.AILAYOUTNUM).Equals.Value
                .EndQuery;

            DataOperation operationInstance = NewDataOperation();
            var result = operationInstance.Execute<aiitemtypestats>(rangeQuery, documentTypeId, vendorID);

            // The update only happens when a row already exists; a missing row makes this return
            // false so the caller can insert instead.
            if (result != null)
            {
                result.learnedtagdata = learningXML;
                result.doccount = docCount;

                // The update is keyed on the same two columns as the lookup so only the row just
                // read is changed.
                var whereClauseForUpdate = new WhereClause();
                whereClauseForUpdate.Add(aiitemtypestats.Columns.ITEMTYPENUM, documentTypeId);
                whereClauseForUpdate.Add(aiitemtypestats.Columns.AILAYOUTNUM, vendorID);

                // The return value of the update is not read, so true is returned once a row was
                // found.
                operationInstance.Update(result, whereClauseForUpdate);
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Save the list of taggeddata
        /// </summary>
        /// <param name="documentTypeId">A system string</param>
        /// <param name="vendorID">The Classification functional group for this batch</param>
        /// <param name="learningXML">The taggeddata for the document type id</param>
        /// <returns>True if the save is successfull</returns>
        public bool InsertDocumentTypeProbability(long documentTypeId, long vendorID, string learningXML)
        {
            DataOperation operationInstance = NewDataOperation();

            // The factory builds the row from the three values; the document count is not part of
            // this overload.
            ICTrainedTag item = ICTrainedTag.CreateICTrainedTag(documentTypeId, vendorID, learningXML);
            return operationInstance.Insert(item);
        }

        /// <summary>
        /// Save the list of taggeddata
        /// </summary>
        /// <param name="trainingData">Training data to insert</param>
        /// <returns>True if the save is successfull</returns>
        public bool InsertDocumentTypeProbability(ICTrainedTag trainingData)
        {
            DataOperation operationInstance = NewDataOperation();
            return operationInstance.Insert(trainingData);
        }

        /// <summary>
        /// Gets the list of mapped data types from the database
        /// </summary>
        /// <returns>List of EOBMappedDataTypes</returns>
        public EOBMappedDataTypeList GetAllEOBMappedDataTypes()
        {
            DataOperation operationInstance = NewDataOperation();
            return operationInstance.SelectList<EOBMappedDataTypeList>();
        }

        /// <summary>
        /// Remove all mapped data
        /// </summary>
        /// <param name="lowerBound">The low value for the capturetypenum range</param>
        /// <param name="upperBound">The upper value for the capturetypenum range</param>
        public void RemoveAllMappedDataTypesEOB(long lowerBound, long upperBound)
        {
            var whereClause = new WhereClause();
            // The range is open at the low end and closed at the high end: with bounds 100 and
            // 200, rows 101 through 200 are removed and row 100 stays.
            whereClause.Add(rcmcapturemap.Columns.CAPTURETYPENUM, lowerBound, Operator.GreaterThan);
            whereClause.Add(rcmcapturemap.Columns.CAPTURETYPENUM, upperBound, Operator.LessThanOrEqual);
            DataOperation operationInstance = NewDataOperation();
            operationInstance.Delete<EOBMappedDataType>(whereClause);
        }

        /// <summary>
        /// Set the Document Type Maps
        /// </summary>
        /// <param name="documentTypeId">The document type id</param>
        /// <param name="captureDataTypeId">The capture data type id</param>
        /// <param name="scanQueueId">The scan queue id</param>
        /// <returns>True if the set is successfull</returns>
        public bool SaveMappedDocumentTypeEOB(long documentTypeId, long captureDataTypeId, long scanQueueId)
        {
            var eobMappedDataType = new EOBMappedDataType();
            eobMappedDataType.ScanQueueID = scanQueueId;
            eobMappedDataType.DocumentTypeID = documentTypeId;
            // A keyword type of 0 marks this as a document-level mapping rather than a keyword
            // mapping.
            eobMappedDataType.KeywordTypeID = 0;
            eobMappedDataType.CaptureDataTypeID = captureDataTypeId;
            // The braced, upper-cased GUID format is the same one used for every row this class
            // inserts.
            eobMappedDataType.Guid = Guid.NewGuid().ToString("B").ToUpper();
            DataOperation operationInstance = NewDataOperation();
            return operationInstance.Insert(eobMappedDataType);
        }

        /// <summary>
        /// Set the Keyword Type Maps
        /// </summary>
        /// <param name="documentTypeId">The document type id</param>
        /// <param name="keywordTypeId">The keyword type id</param>
        /// <param name="captureDataTypeId">The capture data type id</param>
        /// <param name="scanQueueId">The scan queue id</param>
        /// <returns>True if the set is successfull</returns>
        public bool SaveMappedKeywordTypeEOB(long documentTypeId, long keywordTypeId, long captureDataTypeId, long scanQueueId)
        {
            var eobMappedDataType = new EOBMappedDataType();
            eobMappedDataType.ScanQueueID = scanQueueId;
            eobMappedDataType.DocumentTypeID = documentTypeId;
            eobMappedDataType.KeywordTypeID = keywordTypeId;
            eobMappedDataType.CaptureDataTypeID = captureDataTypeId;
            eobMappedDataType.Guid = Guid.NewGuid().ToString("B").ToUpper();
            DataOperation operationInstance = NewDataOperation();
            return operationInstance.Insert(eobMappedDataType);
        }

        /// <summary>
        /// Saves Document Permutations
        /// </summary>
        /// <param name="documentPermutations">The Document Permutation List to Save</param>
        /// <returns>True if the save is successfull</returns>
        public bool SaveDocPermutationsEOB(EOBDocumentClassificationPermutationList documentPermutations)
        {
            bool returnVal = true;
            // Each item is inserted with its own data operation and failures do not stop the loop,
            // so a false result may follow partial saves.
            foreach (EOBDocumentClassificationPermutation item in documentPermutations)
            {
                // A fresh GUID is assigned on each save, so saving the same list twice writes
                // duplicate rows with different GUIDs.
                item.Guid = Guid.NewGuid().ToString("B").ToUpper();
                if (!this.NewDataOperation().Insert(item))
                {
                    returnVal = false;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Saves Field Permutations
        /// </summary>
        /// <param name="fieldPermutations">The Field Permutation List to Save</param>
        /// <returns>True if the save is successfull</returns>
        public bool SaveFieldPermutationsEOB(EOBFieldPermutationList fieldPermutations)
        {
            bool returnVal = true;
            foreach (EOBFieldPermutation item in fieldPermutations)
            {
                item.Guid = Guid.NewGuid().ToString("B").ToUpper();
                if (!this.NewDataOperation().Insert(item))
                {
                    returnVal = false;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Remove all the document level permutations
        /// </summary>
        /// <returns>Returns true if the remove succeeded</returns>
        public bool RemoveAllDocumentPermutationsEOB()
        {
            var whereClause = new WhereClause();
            // Every real permutation row has a type other than -1, so this condition removes the
            // whole table while still giving the delete a where clause.
            whereClause.Add(rcmcaptureclasstags.Columns.DOCCAPTURETYPENUM, -1L, Operator.NotEqualTo);
            DataOperation operationInstance = NewDataOperation();
            return operationInstance.Delete<EOBDocumentClassificationPermutation>(whereClause);
        }

        /// <summary>
        /// Remove all the field level permutations
        /// </summary>
        /// <returns>Returns true if the remove succeeded</returns>
        public bool RemoveAllFieldPermutationsEOB()
        {
            var whereClause = new WhereClause();
            // As with document permutations, the not-equal-to -1 condition serves to match every
            // field permutation row.
            whereClause.Add(rcmcapturefieldtags.Columns.KWCAPTURETYPENUM, -1L, Operator.NotEqualTo);
            DataOperation operationInstance = NewDataOperation();
            return operationInstance.Delete<EOBFieldPermutation>(whereClause);
        }

        /// <summary>
        /// Inserts a EOB record into the EOB database table
        /// </summary>
        /// <param name="eobDocument">The eob document</param>
        /// <returns>True if the insert passes</returns>
        public bool InsertEOBRecord(EOBRecord eobDocument)
        {
            if (eobDocument == null)
            {
                throw new ArgumentNullException("eobDocument");
            }

            var result = false;
            DataOperation dataOperation = NewDataOperation();
            var eobLearn = new ICEOBRecord();
            // The header row is built from the document before the insert so that its generated ID
            // can be copied back afterwards.
            eobLearn.BatchID = eobDocument.BatchID;
            eobLearn.DocumentID = eobDocument.DocumentID;
            eobLearn.OriginalDocumentID = eobDocument.OriginalDocID;
            // PageRange must be set; its first page and page count are read without a null check.
            eobLearn.PageID = eobDocument.PageRange.FirstPage;
            eobLearn.PageCount = eobDocument.PageRange.PageCount;
            eobLearn.CheckAmount = eobDocument.CheckAmount;
            eobLearn.CheckNumber = eobDocument.CheckNumber;
            eobLearn.CheckDate = eobDocument.CheckDate;
            // Payor must be set; its item number is read without a null check.
            eobLearn.PayorID = eobDocument.Payor.PayorItemnum;
            eobLearn.BillDate = eobDocument.BillDate;

            try
            {
                result = dataOperation.Insert(eobLearn);
            }
            catch
            {
                // Insert errors are logged and not rethrown, leaving the result false.
                DCLoggingManager.Logger.Diagnostics("An error occurred while inserting the EOB header record data into the database.");
            }

            if (result)
            {
                // The generated ID is copied back only after a successful insert, so claim rows
                // can point to this record.
                eobDocument.EOBRecordID = eobLearn.EOBRecordID;
            }

            return result;
        }

        /// <summary>
        /// Inserts a EOB check record into the EOB database table
        /// </summary>
        /// <param name="eobCheck">The EOB Check.</param>
        /// <returns>True if the insert passes</returns>
        public bool InsertEOBCheckRecord(EOBCheck eobCheck)
        {
            if (eobCheck == null)
            {
                throw new ArgumentNullException("eobCheck");
            }

            var result = false;
            DataOperation dataOperation = NewDataOperation();
            var eobLearn = new ICEOBCheck();
            eobLearn.CheckAmount = eobCheck.CheckAmount;
            eobLearn.CheckNumber = eobCheck.CheckNumber;
            eobLearn.CheckDate = eobCheck.CheckDate;
            eobLearn.CheckAccountNumber = eobCheck.CheckAccountNumber;
            eobLearn.BatchID = eobCheck.BatchId;
            eobLearn.DocumentID = eobCheck.DocumentId;
            eobLearn.CheckRoutingNumber = eobCheck.CheckRoutingNumber;
            eobLearn.PayorID = eobCheck.CheckPayorId;
            eobLearn.CheckPageNum = eobCheck.CheckPageNum;
            eobLearn.CheckPageCount = eobCheck.CheckPageCount;
            eobLearn.OriginalItemNum = eobCheck.OriginalItemNum;
            eobLearn.OriginalPageNum = eobCheck.OriginalPageNum;

            try
            {
                result = dataOperation.Insert(eobLearn);
            }
            catch
            {
                DCLoggingManager.Logger.Diagnostics("An error occurred while inserting check data into the database.");
            }

            if (result)
            {
                eobCheck.EOBCheckId = eobLearn.EOBCheckID;
            }

            return result;
        }

        /// <summary>
        /// Inserts a EOB claim header record into the EOB database table
        /// </summary>
        /// <param name="eobClaim">The eob Claim</param>
        /// <returns>True if the insert passes</returns>
        public bool InsertEOBClaimHeaderRecord(EOBClaim eobClaim)
        {
            if (eobClaim == null)
            {
                throw new ArgumentNullException("eobClaim");
            }

            var result = false;
            DataOperation dataOperation = NewDataOperation();
            var eobLearn = new ICEOBClaim();
            eobLearn.CheckAmount = eobClaim.CheckAmount;
            eobLearn.CheckNumber = eobClaim.CheckNumber;
            eobLearn.CheckDate = eobClaim.CheckDate;
            eobLearn.PageID = eobClaim.PageFound;
            eobLearn.PageCount = eobClaim.PageRange.PageCount;
            eobLearn.DocumentID = eobClaim.DocumentID;
            eobLearn.BatchID = eobClaim.BatchID;
            eobLearn.EOBRecordID = eobClaim.EOBRecordID;
            eobLearn.DateOfServiceBegin = eobClaim.DateOfServiceBegin;
            eobLearn.DateOfServiceEnd = eobClaim.DateOfServiceEnd;
            eobLearn.ClaimNumber = eobClaim.ClaimNumber;
            // A missing patient name is stored as empty strings in every name column rather than
            // as nulls.
            eobLearn.PatientFullName = eobClaim.PatientName != null ? eobClaim.PatientName.ParsedFullName : string.Empty;
            eobLearn.PatientFirstName = eobClaim.PatientName != null ? eobClaim.PatientName.FirstName : string.Empty;
            eobLearn.PatientMiddleName = eobClaim.PatientName != null ? eobClaim.PatientName.MiddleName : string.Empty;
            eobLearn.PatientLastName = eobClaim.PatientName != null ? eobClaim.PatientName.LastName : string.Empty;
            eobLearn.PatientSuffix = eobClaim.PatientName != null ? eobClaim.PatientName.Suffix : string.Empty;
            eobLearn.BilledAmountTotal = eobClaim.BilledAmountTotal;
            eobLearn.DeniedAmountTotal = eobClaim.DeniedAmountTotal;
            eobLearn.DeductibleAmountTotal = eobClaim.DeductibleAmountTotal;
            eobLearn.PaidAmountTotal = eobClaim.PaidAmountTotal;
            eobLearn.PatientAmountTotal = eobClaim.PatientAmountTotal;
            eobLearn.CopayAmountTotal = eobClaim.CopayAmountTotal;
            eobLearn.DiscountAmountTotal = eobClaim.DiscountAmountTotal;
            // A missing insured name is likewise stored as empty strings.
            eobLearn.InsuredFullName = eobClaim.InsuredName != null ? eobClaim.InsuredName.ParsedFullName : string.Empty;
            eobLearn.InsuredFirstName = eobClaim.InsuredName != null ? eobClaim.InsuredName.FirstName : string.Empty;
            eobLearn.InsuredMiddleName = eobClaim.InsuredName != null ? eobClaim.InsuredName.MiddleName : string.Empty;
            eobLearn.InsuredLastName = eobClaim.InsuredName != null ? eobClaim.InsuredName.LastName : string.Empty;
            eobLearn.InsuredSuffix = eobClaim.InsuredName != null ? eobClaim.InsuredName.Suffix : string.Empty;

            try
            {
                result = dataOperation.Insert(eobLearn);
            }
            catch
            {
                DCLoggingManager.Logger.Diagnostics("An error occurred while inserting claim header data into the database.");
            }

            if (result)
            {
                // The new claim ID is written back to the claim so InsertEOBClaimDetailRecord and
                // InsertEOBCodeDefinitionRecord can link to it; claim headers must therefore be
                // inserted before their details.
                eobClaim.ClaimItemNum = eobLearn.EOBClaimID;
            }

            return result;
        }

        /// <summary>
        /// Inserts a EOB claim detail record into the EOB database table
        /// </summary>
        /// <param name="eobClaim">The eob Claim</param>
        /// <param name="claimDetail">The claim detail</param>
        /// <returns>True if the insert passes</returns>
        public bool InsertEOBClaimDetailRecord(EOBClaim eobClaim, EOBClaimDetail claimDetail)
        {
            if (eobClaim == null)
            {
                throw new ArgumentNullException("eobClaim");
            }

            if (claimDetail == null)
            {
                throw new ArgumentNullException("claimDetail");
            }

            var result = false;

            DataOperation dataOperation = NewDataOperation();
            var eobLearn = new ICEOBClaimDetail();
            // The parent link comes from the claim's ClaimItemNum, which is only set after
            // InsertEOBClaimHeaderRecord has succeeded.
            eobLearn.EOBClaimID = eobClaim.ClaimItemNum;
            eobLearn.PageFound = claimDetail.PageFound;
            eobLearn.DateOfServiceBegin = claimDetail.DateOfServiceBegin;
            eobLearn.DateOfServiceEnd = claimDetail.DateOfServiceEnd;
            eobLearn.ProcedureCode = claimDetail.ProcedureCode;
            eobLearn.ProcedureDescription = claimDetail.ProcedureDescription;
            // The converted unit count is stored, not the raw captured value.
            eobLearn.UnitCount = claimDetail.ConvertedUnitCount;
            eobLearn.ExplanationCode = claimDetail.ExplanationCode;
            eobLearn.DiagnosisCode = claimDetail.DiagnosisCode;
            eobLearn.BilledAmount = claimDetail.BilledAmount;
            eobLearn.DiscountAmount = claimDetail.DiscountAmount;
            eobLearn.AllowedAmount = claimDetail.AllowedAmount;
            eobLearn.DeductibleAmount = claimDetail.DeductibleAmount;
            eobLearn.PatientAmount = claimDetail.PatientAmount;
            eobLearn.PaidAmount = claimDetail.PaidAmount;
            eobLearn.DeniedAmount = claimDetail.DeniedAmount;
            eobLearn.CoinsuranceAmount = claimDetail.CoinsuranceAmount;
            eobLearn.CopayAmount = claimDetail.CopayAmount;
            eobLearn.ModifierData = claimDetail.ModifierData;

            try
            {
                result = dataOperation.Insert(eobLearn);
            }
            catch
            {
                DCLoggingManager.Logger.Diagnostics("An error occurred while inserting claim detail data into the database.");
            }

            if (result)
            {
                // The detail ID is copied back so code definitions inserted later can reference
                // this line.
                claimDetail.ClaimDetailItemNum = eobLearn.EOBClaimDetailID;
            }

            return result;
        }

        /// <summary>
        /// Inserts a EOB code definition record into the EOB database table
        /// </summary>
        /// <param name="eobClaim">The eob Claim</param>
        /// <param name="claimDetail">The claim detail</param>
        /// <param name="codeDefinition">The code definition</param>
        /// <returns>True if the insert passes</returns>
        public bool InsertEOBCodeDefinitionRecord(EOBClaim eobClaim, EOBClaimDetail claimDetail, EOBCodeDefinition codeDefinition)
        {
            if (eobClaim == null)
            {
                throw new ArgumentNullException("eobClaim");
            }

            if (claimDetail == null)
            {
                throw new ArgumentNullException("claimDetail");
            }

            if (codeDefinition == null)
            {
                throw new ArgumentNullException("codeDefinition");
            }

            var result = false;

            DataOperation dataOperation = NewDataOperation();
            var eobLearn = new ICEOBCodeDefinition();
            eobLearn.ClaimItemNum = eobClaim.ClaimItemNum;
            // Code definitions point to both the claim and the detail line, so both must already
            // have been inserted to carry their IDs.
            eobLearn.ClaimDetailItemNum = claimDetail.ClaimDetailItemNum;
            eobLearn.CodeAbbrev = codeDefinition.Code;
            eobLearn.CodeDefinition = codeDefinition.CodeDefinition;
            // The classified code type enum is stored as its numeric value, so renumbering the
            // enum changes what existing rows mean.
            eobLearn.CodeType = (long)codeDefinition.ClassifiedCodeType;

            try
            {
                result = dataOperation.Insert(eobLearn);
            }
            catch
            {
                DCLoggingManager.Logger.Diagnostics("An error occurred while inserting code definition data into the database.");
            }

            if (result)
            {
                codeDefinition.CodeItemNum = eobLearn.CodeItemNum;
            }

            return result;
        }

        /// <summary>
        /// Stores the learned data for eob claims with the chance that it should be updated to the server
        /// </summary>
        /// <param name="eobLearnedData">The learned data, transpose this table into an xml document</param>
        /// <returns>The item number of the learning data</returns>
        public long StoreEOBClaimDetailTableLearnedData(EOBLearnedDataPackage eobLearnedData)
        {
            if (eobLearnedData == null)
            {
                throw new ArgumentNullException("eobLearnedData");
            }

            if (eobLearnedData.PayorItemNumber <= 0)
            {
                // A payor number of zero or below means there is no payor to attach learning to,
                // so nothing is stored and 0 is returned in place of a blob number.
                return 0;
            }

            // The claim table data is serialized to XML first; that XML text is what the blob
            // holds.
            string serializedData = WCFDataObjectSerializer<ClaimTableLearnedData>.ToXml(eobLearnedData.ClaimTableData);
            long item = 0;

            // Save a blob
            using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(serializedData.ToCharArray())))
            {
                // The blob is inserted before the metadata row because the row stores the blob
                // number; if this insert throws, no metadata row is written.
                item = BlobAccess<rcmcaplearnblob>.InsertBlob(_datasourceName, stream);
            }

            var captureLearn = new rcmcapturelearn();
            captureLearn.obblobnum = item;
            captureLearn.payoritemnum = eobLearnedData.PayorItemNumber;
            captureLearn.itemtypenum = eobLearnedData.DocumentTypeID;
            captureLearn.doccapturetype = eobLearnedData.DocumentCaptureTypeNum;
            // The learning type written here must match the value GetEOBClaimLearningData filters
            // on, or the stored claim table data can no longer be found by that reader.
            captureLearn.learningtype = 3;
            // Each stored package gets its own aggregate GUID.
            captureLearn.aggregateguid = Guid.NewGuid().ToString("B").ToUpper();

            DataOperation dataOperation = NewDataOperation();
            dataOperation.Insert(captureLearn);

            return item;
        }

        /// <summary>
        /// Stores the header level learning data
        /// </summary>
        /// <param name="eobLearnedData">The learned data, transpose this table into an xml document</param>
        /// <returns>The item number of the learning data</returns>
        public long StoreEOBHeaderLearnedData(EOBLearnedDataPackage eobLearnedData)
        {
            if (eobLearnedData == null)
            {
                throw new ArgumentNullException("eobLearnedData");
            }

            if (eobLearnedData.PayorItemNumber <= 0)
            {
                // Without a positive payor number nothing is stored; callers receive 0, the same
                // value they get when there are no tags.
                return 0;
            }

            var compiledList = new ICEOBLearnedTagList();

            if (eobLearnedData.EOBFieldLearnedTagList != null)
            {
                // Field tags are added before keyword tags, so that order is the order they take
                // in the serialized list.
                compiledList.AddRange(eobLearnedData.EOBFieldLearnedTagList);
            }

            if (eobLearnedData.EOBKeywordLearnedTagList != null)
            {
                compiledList.AddRange(eobLearnedData.EOBKeywordLearnedTagList);
            }

            // Both tag lists may be null or empty; in that case no empty blob is written and 0 is
            // returned.
            if (!compiledList.HasItems())
            {
                return 0;
            }

            string serializedData = WCFDataObjectSerializer<ICEOBLearnedTagList>.ToXml(compiledList);
            long item = 0;

            using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(serializedData.ToCharArray())))
            {
                // The blob goes in first so its number can be stored on the metadata row below;
                // the return value of the row insert is not checked, so the blob number is
                // returned either way.
                item = BlobAccess<rcmcaplearnblob>.InsertBlob(_datasourceName, stream);
            }

            // Insert the learning metadata
            var captureLearn = new rcmcapturelearn();
            captureLearn.obblobnum = item;
            captureLearn.payoritemnum = eobLearnedData.PayorItemNumber;
            captureLearn.itemtypenum = eobLearnedData.DocumentTypeID;
            captureLearn.doccapturetype = eobLearnedData.DocumentCaptureTypeNum;
            // The learning type written here must match the value GetEOBHeaderLearningData filters
            // on; it keeps header rows apart from the claim table rows stored by
            // StoreEOBClaimDetailTableLearnedData.
            captureLearn.learningtype = 1;
            captureLearn.aggregateguid = Guid.NewGuid().ToString("B").ToUpper();

            DataOperation dataOperation = NewDataOperation();
            dataOperation.Insert(captureLearn);

            return item;
        }

        /// <summary>
        /// Gets the learned eob claim data
        /// </summary>
        /// <param name="payorItemNum">The payor itemnum to filter on</param>
        /// <param name="documentTypeNum">The doc type to filter on</param>
        /// <param name="learningBlobNum">Returns the obblobnum for the metadata collection, 0 if its not found</param>
        /// <returns>The deserialized data object</returns>
        public ClaimTableLearnedData GetEOBClaimLearningData(long payorItemNum, long documentTypeNum, out long learningBlobNum)
        {
            var whereClause = new WhereClause();
            whereClause.Add(rcmcapturelearn.Columns.PAYORITEMNUM, payorItemNum);
            whereClause.Add(rcmcapturelearn.Columns.ITEMTYPENUM, documentTypeNum);
            whereClause.Add(rcmcapturelearn.Columns.LEARNINGTYPE, 3L);

            string fullLearningXml = string.Empty;
            // The out value stays 0 when no row matches, so callers can tell that there is no blob
            // to update.
            learningBlobNum = 0;

            // The learning rows will correspond to a payor and some dcouments
            DataOperation dataOperation = NewDataOperation();

            // Select returns a single row; if several rows match payor, document type and learning
            // type, only the one the data layer returns is read.
            rcmcapturelearn mainLearningData = dataOperation.Select<rcmcapturelearn>(whereClause);
            if (mainLearningData != null)
            {
                learningBlobNum = mainLearningData.obblobnum;

                // The blob is decoded as UTF-8, the same encoding the Store methods use when
                // writing it.
                using (Stream stream = BlobAccess<rcmcaplearnblob>.ReadBlob(DataSourceName, mainLearningData.obblobnum))
                {
                    using (var reader = new StreamReader(stream, UTF8Encoding.UTF8))
                    {
                        fullLearningXml = reader.ReadToEnd();
                    }
                }
            }

            // Parse out the full list of serialized representations of the the dictionaries
            ClaimTableLearnedData claimData = null;
            // An empty or whitespace blob, or no matching row, gives a null result without an
            // attempt to deserialize.
            if (!string.IsNullOrWhiteSpace(fullLearningXml))
            {
                try
                {
                    claimData = WCFDataObjectSerializer<ClaimTableLearnedData>.FromXml(fullLearningXml);
                }
                catch (Exception caught)
                {
                    // A blob that fails to deserialize is logged and null is returned, so callers
                    // see the same result as for missing data.
                    DCLoggingManager.Logger.Error("An error occurred trying to deserialize Claim Table Learned Data.", caught);
                }
            }

            return claimData;
        }

        /// <summary>
        /// Gets the learned eob header/detail data
        /// </summary>
        /// <param name="payorItemNum">The payor to filter on</param>
        /// <param name="documentTypeNum">The document type to filter on</param>
        /// <param name="learningBlobNum">Returns the obblobnum for the metadata collection, 0 if its not found</param>
        /// <returns>The deserialized data object</returns>
        public ICEOBLearnedTagList GetEOBHeaderLearningData(long payorItemNum, long documentTypeNum, out long learningBlobNum)
        {
            var whereClause = new WhereClause();
            whereClause.Add(rcmcapturelearn.Columns.PAYORITEMNUM, payorItemNum);
            whereClause.Add(rcmcapturelearn.Columns.ITEMTYPENUM, documentTypeNum);
            whereClause.Add(rcmcapturelearn.Columns.LEARNINGTYPE, 1L);

            string fullLearningXml = string.Empty;
            learningBlobNum = 0;

            // The learning rows will correspond to a payor and some dcouments
            EOBCaptureLearnList matchingRows = this.NewDataOperation().SelectList<EOBCaptureLearnList>(whereClause);

            if (matchingRows != null && matchingRows.HasItems())
            {
                // Several rows may match; only the first is used, and its blob number is handed
                // back so the caller can update that same blob later.
                EOBCaptureLearn learnEntry = matchingRows.First();
                learningBlobNum = learnEntry.OBBlobNum;

                // Read the full blob

                using (Stream stream = BlobAccess<rcmcaplearnblob>.ReadBlob(DataSourceName, learnEntry.OBBlobNum))
                {
                    using (var reader = new StreamReader(stream, UTF8Encoding.UTF8))
                    {
                        fullLearningXml = reader.ReadToEnd();
                    }
                }
            }

            // Parse out the full list of serialized representations of the the dictionaries
            ICEOBLearnedTagList claimData = null;
            if (!string.IsNullOrWhiteSpace(fullLearningXml))
            {
                try
                {
                    claimData = WCFDataObjectSerializer<ICEOBLearnedTagList>.FromXml(fullLearningXml);
                }
                catch (Exception caught)
                {
                    // Deserialize failures are logged and swallowed; the caller gets null but
                    // learningBlobNum may still hold the found blob number.
                    DCLoggingManager.Logger.Error("An error occurred trying to deserialize Claim Table Learned Data.", caught);
                }
            }

            return claimData;
        }

        /// <summary>
        /// Update an eob learning entry with new values
        /// </summary>
        /// <param name="xmlData">The patched serialized string</param>
        /// <param name="learningBlobNum">The item number of the blob to update</param>
        public void UpdateEOBLearnedData(string xmlData, long learningBlobNum)
        {
            // The text is written as UTF-8 bytes, matching the UTF-8 reader used by the Get
            // methods, so the round trip keeps non-ASCII text intact.
            using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(xmlData.ToCharArray())))
            {
                // This overwrites the blob in place; learningBlobNum should be a number returned
                // by one of the Get methods, which is 0 when nothing was found.
                BlobAccess<rcmcaplearnblob>.UpdateBlob(_datasourceName, stream, learningBlobNum);
            }
        }

        /// <summary>
        /// Checks the database to see whether or not data exists for the specified payor and document type combination
        /// </summary>
        /// <param name="payorItemNum">The payorItemNumber to filter on</param>
        /// <param name="documentTypeNum">The itemtypenum to filter on</param>
        /// <returns><b>true</b> if at least one learned data row exists, else <b>false</b>.</returns>
        public bool DoesLearningDataExistForPayorAndDocType(long payorItemNum, long documentTypeNum)
        {
            var whereClause = new WhereClause();
            whereClause.Add(rcmcapturelearn.Columns.PAYORITEMNUM, payorItemNum);
            // No learning type is filtered here, so header and claim table rows both count as
            // existing data.
            whereClause.Add(rcmcapturelearn.Columns.ITEMTYPENUM, documentTypeNum);

            // The learning rows will correspond to a payor and some dcouments
            EOBCaptureLearnList matchingRows = this.NewDataOperation().SelectList<EOBCaptureLearnList>(whereClause);

            if (matchingRows != null && matchingRows.HasItems())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns any ICEOBLearn rows in the database
        /// </summary>
        /// <returns>A list of ICEOBLearn rows</returns>
        public ICEOBCaptureLearnDataList GetAllICEOBLearnedData()
        {
            ICEOBCaptureLearnDataList rowsFromDatabase = _getAllICEOBLearnedTags.ExecuteListAs<ICEOBCaptureLearnDataList>(this.NewDataOperation());

            // Now read the blobs
            foreach (ICEOBCaptureLearnData icEOBLearn in rowsFromDatabase)
            {
                // Read the blob
                if (icEOBLearn != null)
                {
                    // Each row triggers a separate blob read, so the cost grows with the number of
                    // learning rows.
                    using (Stream stream = BlobAccess<rcmcaplearnblob>.ReadBlob(this.DataSourceName, icEOBLearn.OBBlobNum))
                    {
                        using (var reader = new StreamReader(stream, UTF8Encoding.UTF8))
                        {
                            // The blob text is attached raw and not deserialized; callers decide
                            // which type to parse it as.
                            icEOBLearn.SerializedLearnedData = reader.ReadToEnd();
                        }
                    }
                }
            }

            return rowsFromDatabase;
        }

        #endregion
    }
}
