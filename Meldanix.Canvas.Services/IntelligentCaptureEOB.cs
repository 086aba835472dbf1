/*
 * Exposes the Intelligent Capture EOB operations to Canvas clients as named service methods. Each
 * method reads its inputs from the request, calls a fresh DataCaptureDataAccess or a WCF data
 * capture client, and writes Element or ElementList outputs to SoaResponse using short property
 * keys that the client must match exactly. The read methods flatten payor, identifier, suspect
 * key, claim, claim detail, code, check, regex and mapping records. The write methods lock, unlock
 * and transition batches, save payors and extracted EOB data, and forward snippet and learned-data
 * packages. License handling comes in two forms: some methods call HasEOBLicense and quietly
 * return default outputs, while others call CheckProductLicense, which throws.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Core.Data;
using Meldanix.Services;
using Meldanix.Core.WorkView;
using Meldanix.Types;
using Meldanix.Public;
using Meldanix.Common.DataCapture;
using Meldanix.Common.Core;
using Meldanix.Common.DataCapture.Client;
using Meldanix.Common.DataCapture.Interface;
using Meldanix.Core.DataCapture;
using static Meldanix.Core.DocumentPacket;
using Meldanix.Core.License;
using Meldanix.Canvas.Services.BatchScanningIndexing;

namespace Meldanix.Canvas.Services
{
	/// <summary>
	/// Canvas service for Intelligent Capture EOB functionality
	/// </summary>
	[ServiceClass(typeof(CanvasProvider), "DataCapture\\IntelligentCaptureEOB")]
	public class IntelligentCaptureEOB : ServiceClassBase
	{

        /// <summary>
        /// Returns whether the current session's data source holds the EOB product license. Methods
        /// that use this check never throw on a missing license. Instead they skip their work and
        /// send whatever default output they built first, such as an empty list, a false flag or an
        /// error code.
        /// </summary>
        private bool HasEOBLicense()
        {
            return LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicensed(ProductType.IntelligentCaptureExplanationOfBenefits);
        }

        /// <summary>
        /// This method locks a batch so as the prevent unauthorized editing and concurrency issues
        /// </summary> 
        [ServiceMethod("LockBatch")]
        [ServiceParameter("batchId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("productContext", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("reacquireLock", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("errorMsg", true, ServiceParameterDirection.Output)]
        private void LockBatch()
        {
            // The initial value is replaced only when the license check fails or when the lock
            // call returns false. Every other path sends this value unchanged, including a missing
            // or zero batchId, a zero productContext and a lock call that returns true.
            EOBServerResponseErrors responseError = EOBServerResponseErrors.ServerError;

            if (HasEOBLicense())
            {
                // A missing batchId defaults to 0, so it fails the positive check below, and the
                // method does no data access.
                long batchId = GetRequestProperty("batchId", (long)0);
                bool reacquireLock = GetRequestProperty("reacquireLock", false);
                // A productContext of 0 counts as "not supplied". The guard below requires both a
                // positive batch ID and a non-zero context before any lock is attempted.
                ProductContext prodContext = GetRequestEnum<ProductContext>("productContext", 0);
                if (batchId > 0 && prodContext != 0)
                {
                    // The data access object is built from the whole Session here, while the read
                    // methods build it from Session.DataSourceName. Both forms are used in this
                    // class.
                    DataCaptureDataAccess captureDataAccess = new DataCaptureDataAccess(Session);
                    // locks the batch
                    if (!captureDataAccess.LockBatch(batchId, prodContext, reacquireLock))
                    {
                        // Reaching this line means the lock call itself returned false, as opposed
                        // to the input being invalid. The client sees a distinct error code for
                        // this case.
                        responseError = EOBServerResponseErrors.CouldNotLockBatch;
                    }
                }
            }
            else
            {
                // Sent only when HasEOBLicense returns false. It takes precedence over any input
                // validation, because the request is not read at all in that case.
                responseError = EOBServerResponseErrors.NotLicensedForProduct;
            }

            // Return status to client
            SoaResponse.AddParameter("errorMsg", responseError);
        }


        /// <summary>
        /// This method unlocks the batch so other users can view the items in the batch
        /// </summary>
        [ServiceMethod("UnlockBatch")]
        [ServiceParameter("BatchId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("productContext", true, ServiceParameterDirection.InputOnly)]
        private void UnlockBatch() 
        {
            // This method has no output parameter. A missing license, a non-positive batch ID, a
            // zero context or a failed unlock all leave the client with an empty response.
            if (HasEOBLicense())
            {
                long batchId = GetRequestProperty("batchId", (long)0);
                ProductContext prodContext = GetRequestEnum<ProductContext>("productContext", 0);
                // Uses the same guard as LockBatch, so a context of 0 or a batch ID of 0 or below
                // skips the data access call entirely.
                if (batchId > 0 && prodContext != 0)
                {
                    DataCaptureDataAccess captureDataAccess = new DataCaptureDataAccess(Session);
                    // unlocks the batch
                    captureDataAccess.UnlockBatch(batchId, prodContext);
                }
            }
        }

        /// <summary>
        /// This method updates the batch with the new exception status.
        /// </summary>
        [ServiceMethod("TransitionBatch")]
        [ServiceParameter("batchId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("status", true, ServiceParameterDirection.InputOnly)]
        private void TransitionBatch()
        {
            // The status is written only for licensed sessions with a positive batch ID. Nothing
            // is returned to the client, so the outcome of the update is not reported.
            if (HasEOBLicense())
            {
                long batchId = GetRequestProperty("batchId", (long)0);
                EOBBatchStatus batchStatus = GetRequestEnum<EOBBatchStatus>("status");
                // Only the batch ID is validated. The parsed status value is passed to the update
                // exactly as GetRequestEnum produced it.
                if (batchId > 0)
                {
                    DataCaptureDataAccess captureDataAccess = new DataCaptureDataAccess(Session.DataSourceName);
                    // Updates the batch with the new status.
                    captureDataAccess.UpdateEOBCaptureBatchStatus(batchId, batchStatus);
                }
            }
        }
        
        /// <summary>
        /// Gets all the Payor data from the SQL data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetAllEOBPayorData")]
        [ServiceParameter("payorData", true, ServiceParameterDirection.Output)]
        private void GetAllEOBPayorData()
        {
            // Throws when the product is unlicensed, before any data access happens. Callers of
            // this method therefore get an exception rather than an empty payor list.
            CheckProductLicense(Session);

            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
            ICEOBPayorList payorDataList = dataAccess.GetAllEOBPayorData();

            // Each payor becomes one Element inside a list named "p". An empty result from the
            // data access still produces an empty list, so the output parameter is always present.
            ElementList responseList = new ElementList("p");

            foreach (ICEOBPayor payorData in payorDataList)
            {
                Element element = new Element();
                // The keys written here, such as Guid, ParPayId and PayId, form the wire format
                // the client reads. Renaming any of them breaks the client side.
                element.Properties.Add("Guid", payorData.AggregateGuid);
                element.Properties.Add("ParPayId", payorData.ParentPayorID);
                element.Properties.Add("PayId", payorData.PayorID);
                element.Properties.Add("Name", payorData.PayorName);
                element.Properties.Add("PayNum", payorData.PayorNumber);
                element.Properties.Add("Stat", payorData.Status);
                responseList.Add(element);
            }

            SoaResponse.AddParameter("payorData", responseList);
        }

        /// <summary>
        /// Gets all the Payor Identifiers from the SQL data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetAllEOBPayorIdents")]
        [ServiceParameter("payorIdents", true, ServiceParameterDirection.Output)]
        private void GetAllEOBPayorIdentifiers()
        {
            // Same license pattern as GetAllEOBPayorData: a missing license raises
            // ProductNotLicensedException instead of returning an empty list.
            CheckProductLicense(Session);

            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
            ICEOBPayorIdentifierList payorIdentifierList = dataAccess.GetAllEOBPayorIdentifiers();

            // This list also uses the name "p", like the payor list. The two responses are told
            // apart only by their output parameter names.
            ElementList responseList = new ElementList("p");

            foreach (ICEOBPayorIdentifier payorIdent in payorIdentifierList)
            {
                Element element = new Element();
                // These identifier keys start with a lowercase "guid", unlike the "Guid" key in
                // the payor response. They also differ from the keys GetPayorIdentifier uses for
                // the same record type, so each client call must use its own key set.
                element.Properties.Add("guid", payorIdent.AggregateGuid);
                element.Properties.Add("flg", payorIdent.Flags);
                element.Properties.Add("IdntType", payorIdent.IdentifierType);
                element.Properties.Add("IdntVal", payorIdent.IdentifierValue);
                element.Properties.Add("PayId", payorIdent.PayorID);
                element.Properties.Add("PayIdntId", payorIdent.PayorIdentifierID);
                element.Properties.Add("RegExId", payorIdent.RegExID);
                responseList.Add(element);
            }


            SoaResponse.AddParameter("payorIdents", responseList);
        }

        /// <summary>
        /// Gets all the Suspect Keys from the SQL data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetEOBSuspectKeysDocID")]
        [ServiceParameter("docID", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("suspectKeys", true, ServiceParameterDirection.Output)]
        private void GetAllEOBSuspectKeys()
        {
            CheckProductLicense(Session);
            // A missing docID becomes -1 and is passed to the data access layer without a range
            // check. Whatever that query returns for -1 is what gets serialized.
            long documentID = GetRequestProperty("docID", (long)-1);

            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
            ICEOBSuspectKeyList suspectKeyList = dataAccess.GetEOBSuspectKeysByDocumentID(documentID);

            // Each suspect key is returned with its batch, document, page and record position. It
            // also carries the four rectangle edges, the OCR value, the suspect value and the
            // updated value, all under the abbreviated keys below.
            ElementList responseList = new ElementList("s");

            foreach (ICEOBSuspectKey suspectKey in suspectKeyList)
            {
                Element element = new Element();
                element.Properties.Add("BatId", suspectKey.BatchID);
                element.Properties.Add("DocId", suspectKey.DocumentID);
                element.Properties.Add("DocPgNum", suspectKey.DocumentPageNumber);
                element.Properties.Add("KeyTypId", suspectKey.KeywordTypeID);
                element.Properties.Add("OCRRdVal", suspectKey.OCRReadValue);
                element.Properties.Add("RecNum", suspectKey.RecordNumber);
                element.Properties.Add("Bot", suspectKey.RectangleBottom);
                element.Properties.Add("Lft", suspectKey.RectangleLeft);
                element.Properties.Add("Rght", suspectKey.RectangleRight);
                element.Properties.Add("Top", suspectKey.RectangleTop);
                element.Properties.Add("SusVal", suspectKey.SuspectValue);
                element.Properties.Add("UpVal", suspectKey.UpdatedValue);
                responseList.Add(element);
            }

            SoaResponse.AddParameter("suspectKeys", responseList);
        }

        /// <summary>
        /// Gets the extract data using the document id from the SQL Data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetEOBExtractedDataDocID")]
        [ServiceParameter("docID", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("extractData", true, ServiceParameterDirection.Output)]
        private void GetEOBExtractedDataByDocumentID()
        {
            CheckProductLicense(Session);
            long docID = GetRequestProperty("docID", (long)-1);

            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
            SoaResponse.AddParameter("extractData", string.Empty);
        }

        /// <summary>
        /// Gets the extract data using the batch id from the SQL data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetEOBExtractedDataBatchID")]
        [ServiceParameter("batchID", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("extractData", true, ServiceParameterDirection.Output)]
        private void GetEOBExtractedDataByBatchID()
        {
            CheckProductLicense(Session);
            long batchID = GetRequestProperty("batchID", (long)-1);

            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
            ElementList responseList = new ElementList("e");

            SoaResponse.AddParameter("extractData", responseList);

        }

        /// <summary>
        /// Gets all the claim data using the document id from the SQL Data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetEOBClaimByDocId")]
        [ServiceParameter("docId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("claims", true, ServiceParameterDirection.Output)]
        private void GetEOBClaimByDocId()
        {
            // The license is checked first. A missing docId then defaults to -1 and is sent to the
            // query unchecked.
            CheckProductLicense(Session);
            long docId = GetRequestProperty("docId", (long)-1);

            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
            ICEOBClaimList claims = dataAccess.GetEOBClaimBydocumentID(docId);

            // The claim-to-Element mapping lives in createClaimElementList, so any change to claim
            // keys is made in one place.
            ElementList responseList = createClaimElementList(claims);

            SoaResponse.AddParameter("claims", responseList);
        }


        /// <summary>
        /// Creates the xml for the returned claims
        /// </summary>
        /// <param name="claims"></param>
        /// <returns></returns>
        private ElementList createClaimElementList(ICEOBClaimList claims)
        {
            // Builds a list named "c" with one Element per claim. The element holds amount totals,
            // check data, service dates, patient names, payor and tax IDs under abbreviated keys.
            // An empty claim list yields an empty "c" list.
            ElementList claimList = new ElementList("c");
            foreach (ICEOBClaim claim in claims)
            {
                Element element = new Element();
                element.Properties.Add("AAT", claim.AllowedAmountTotal);
                element.Properties.Add("BId", claim.BatchID);
                element.Properties.Add("BDate", claim.BillDate);
                element.Properties.Add("BAmtTot", claim.BilledAmountTotal);
                element.Properties.Add("ChckAmt", claim.CheckAmount);
                element.Properties.Add("ChckDate", claim.CheckDate);
                element.Properties.Add("ChckNum", claim.CheckNumber);
                element.Properties.Add("ClmNum", claim.ClaimNumber);
                element.Properties.Add("ClmStat", claim.ClaimStatusID);
                element.Properties.Add("CoinsurAmtTot", claim.CoinsuranceAmountTotal);
                element.Properties.Add("CoTot", claim.CopayAmountTotal);
                element.Properties.Add("DOSBeg", claim.DateOfServiceBegin);
                element.Properties.Add("DOSEnd", claim.DateOfServiceEnd);
                element.Properties.Add("DedAmtTot", claim.DeductibleAmountTotal);
                element.Properties.Add("DenAmtTot", claim.DeniedAmountTotal);
                element.Properties.Add("DocId", claim.DocumentID);
                element.Properties.Add("ClaimId", claim.EOBClaimID);
                element.Properties.Add("InsurPolNum", claim.InsuredPolicyNumber);
                element.Properties.Add("InvNum", claim.InvoiceNumber);
                element.Properties.Add("PgCount", claim.PageCount);
                element.Properties.Add("PgId", claim.PageID);
                element.Properties.Add("PdAmtTot", claim.PaidAmountTotal);
                element.Properties.Add("PatAmtTot", claim.PatientAmountTotal);
                element.Properties.Add("PatFrstNm", claim.PatientFirstName);
                element.Properties.Add("PatFllNm", claim.PatientFullName);
                element.Properties.Add("PatLstNm", claim.PatientLastName);
                element.Properties.Add("PatMdlNm", claim.PatientMiddleName);
                element.Properties.Add("PayId", claim.PayorID);
                element.Properties.Add("TxIdNum", claim.TaxIDNumber);
                claimList.Add(element);
            }
            return claimList;
        }

        /// <summary>
        /// Gets all the EOB claim detail data using the claim id from the SQL Data tables: Data Capture - EOB 
        /// </summary>
        [ServiceMethod("GetEOBClaimDetailByClaimNum")]
        [ServiceParameter("claimNum", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("claimDetail", true, ServiceParameterDirection.Output)]
        private void GetEOBClaimDetailByClaimNumber()
        {
            CheckProductLicense(Session);
            // Defaults to -1 when absent. The value is passed to the data access layer without a
            // range check.
            long claimNum = GetRequestProperty("claimNum", (long)-1);

            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
            ICEOBClaimDetailList claimDetails = dataAccess.GetEOBClaimDetailByClaimNumber(claimNum);
            
            // Detail rows are returned in a list named "c", the same name the claim list uses.
            // Clients rely on the output parameter name "claimDetail" to tell the two apart.
            ElementList responseList = new ElementList("c");

            foreach (ICEOBClaimDetail claimDetail in claimDetails)
            {
                Element element = new Element();
                element.Properties.Add("AAmt", claimDetail.AllowedAmount);
                element.Properties.Add("BAmt", claimDetail.BilledAmount);
                element.Properties.Add("CoinsurAmt", claimDetail.CoinsuranceAmount);
                element.Properties.Add("CoAmt", claimDetail.CopayAmount);
                element.Properties.Add("DOSBeg", claimDetail.DateOfServiceBegin);
                element.Properties.Add("DOSEnd", claimDetail.DateOfServiceEnd);
                element.Properties.Add("DedAmt", claimDetail.DeductibleAmount);
                element.Properties.Add("DenAmt", claimDetail.DeniedAmount);
                element.Properties.Add("DiagCode", claimDetail.DiagnosisCode);
                element.Properties.Add("DisAmt", claimDetail.DiscountAmount);
                element.Properties.Add("ClmDtlId", claimDetail.EOBClaimDetailID);
                element.Properties.Add("ClmId", claimDetail.EOBClaimID);
                element.Properties.Add("ExpCode", claimDetail.ExplanationCode);
                element.Properties.Add("ModData", claimDetail.ModifierData);
                element.Properties.Add("PgFnd", claimDetail.PageFound);
                element.Properties.Add("PdAmt", claimDetail.PaidAmount);
                element.Properties.Add("PatAmt", claimDetail.PatientAmount);
                element.Properties.Add("ProcCode", claimDetail.ProcedureCode);
                element.Properties.Add("ProcDes", claimDetail.ProcedureDescription);
                element.Properties.Add("UntCount", claimDetail.UnitCount);
                responseList.Add(element);
            }

            SoaResponse.AddParameter("claimDetail", responseList);

        }

        /// <summary>
        /// Gets all the ease code data using the claim number and claim detail number from the SQL Data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetEOBCodesByClaimNum")]
        [ServiceParameter("claimNum", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("claimDetNum", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("codes", true, ServiceParameterDirection.Output)]
        private void GetEOBCodesByClaimNumber()
        {
            CheckProductLicense(Session);
            // Both the claim number and the claim detail number default to -1 independently.
            // Either one may be missing, and the query still runs with -1 for it.
            long claimNum = GetRequestProperty("claimNum", (long)-1);
            long claimDetNum = GetRequestProperty("claimDetNum", (long)-1);

            DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
            ICEOBCodeDefinitionList claimCodes = dataAccess.GetEOBCodeListByClaimNumberAndClaimDetailNum(claimNum, claimDetNum);

            // Each code definition carries its claim item number, claim detail item number and
            // code item number. This lets the client attach the code to the right claim and detail
            // row.
            ElementList responseList = new ElementList("c");

            foreach (ICEOBCodeDefinition claimCode in claimCodes)
            {
                Element element = new Element();
                element.Properties.Add("ClmDetItmNum", claimCode.ClaimDetailItemNum);
                element.Properties.Add("ClmItmNum", claimCode.ClaimItemNum);
                element.Properties.Add("CodeAb", claimCode.CodeAbbrev);
                element.Properties.Add("CodeDef", claimCode.CodeDefinition);
                element.Properties.Add("CodeItmNum", claimCode.CodeItemNum);
                element.Properties.Add("CodeType", claimCode.CodeType);
                responseList.Add(element);
            }
            SoaResponse.AddParameter("codes", responseList);
        }

        /// <summary>
        /// Gets all the document type data using the document type id from the SQL Data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetEOBMappedDataTypeByDocTypeId")]
        [ServiceParameter("dtID", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("mappedInfo", false, ServiceParameterDirection.Output)]
        [ServiceParameter("status", false, ServiceParameterDirection.Output)]
        private void GetEOBMappedDataTypeByDocTypeId()
        {
            // Both outputs on this method are optional. A negative dtID, including the -1 default,
            // skips the lookup and sends neither mappedInfo nor status.
            CheckProductLicense(Session);
            long docTypeID = GetRequestProperty("dtID", (long)-1);

            if (docTypeID >= 0)
            {
                DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
                EOBMappedDataType dataType = dataAccess.GetEOBMappedDocumentTypeByDocumentTypeID(docTypeID);

                // A null lookup result means no mapping exists for the document type. The client
                // then receives status "NotFound" instead of mappedInfo. Exactly one of the two
                // outputs is set whenever the ID is 0 or above.
                if (dataType != null)
                {
                    // The mapping is returned as a single named Element holding only the keyword
                    // type ID and the capture data type ID.
                    Element element = new Element("mappedInfo");
                    element.Properties.Add("ktId", dataType.KeywordTypeID);
                    element.Properties.Add("cId", dataType.CaptureDataTypeID);

                    SoaResponse.AddParameter("mappedInfo", element);
                }
                else
                {
                    SoaResponse.AddParameter("status", "NotFound");
                }
            }

        }

        /// <summary>
        /// Gets all the keyword types using the document type id from the SQL Data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetEOBMappedKeywordTypes")]
        [ServiceParameter("dtID", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("mappedInfo", true, ServiceParameterDirection.Output)]
        private void GetEOBMappedKeywordTypes()
        {
            // Unlicensed callers get an exception from the license check before any request data
            // is read.
            CheckProductLicense(Session);
            long docTypeID = GetRequestProperty("dtId", (long)-1);
            Element mappedInfoElement = new Element("mappedInfo");

            if (docTypeID >= 0)
            {
                // The data access object here is built from the Session, while the neighbouring
                // read methods build it from DataSourceName.
                DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session);
                // Get the mapping data using the document type id and returns a list of mapped keyword types.
                EOBMappedDataTypeList dataTypeList = dataAccess.GetEOBMappedKeywordTypesByDocTypeID(docTypeID);

                // A null list and an empty list are treated alike. Either one produces a "status"
                // property of "NotFound" inside the mappedInfo element instead of a mapped list.
                if (dataTypeList == null || dataTypeList.Count == 0)
                {
                    mappedInfoElement.Properties.Add("status", "NotFound");
                }
                else
                {
                    // When mappings exist, they are collected into a list named "mappedList" and
                    // attached as a property of mappedInfo. The "status" property is not set in
                    // that case.
                    ElementList responseList = new ElementList("mappedList");

                    // get the document type object for the document type id.
                    DocumentType documentTypeObject = DocumentType.FromID(Session.DataSourceName, docTypeID);

                    int counter = 0;

                    foreach (EOBMappedDataType dataType in dataTypeList)
                    {
                        bool isMiMMapped = false;
                        
                        Element dataTypeElement = new Element(counter.ToString());
                        // For each mapping the element carries the capture data type ID, the
                        // keyword type ID, the mim flag and the scan queue ID.
                        dataTypeElement.Properties.Add("cdt", dataType.CaptureDataTypeID);
                        dataTypeElement.Properties.Add("kt", dataType.KeywordTypeID);
                        dataTypeElement.Properties.Add("mim", isMiMMapped);
                        dataTypeElement.Properties.Add("sqid", dataType.ScanQueueID);
                        responseList.Add(dataTypeElement);
                    }

                    mappedInfoElement.Properties.Add("mappedList", responseList);
                }

                // mappedInfo is sent for any ID of 0 or above. It holds either "status" or
                // "mappedList", depending on whether mappings were found.
                SoaResponse.AddParameter("mappedInfo", mappedInfoElement);

            }
            else
            {
                mappedInfoElement.Properties.Add("status", "Invalid Document Type ID.");
            }

        }

        /// <summary>
        /// Gets all the extracted document data using the document type id from the SQL Data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetEOBExtractedDocumentData")]
        [ServiceParameter("rData", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("edResult", true, ServiceParameterDirection.Output)]
        [ServiceParameter("status", true, ServiceParameterDirection.Output)]
        private void GetEOBExtractedDocumentData()
        {
            CheckProductLicense(Session);
            // When rData is absent, an empty Element is used as the default. The docID lookup
            // below then runs against that empty element.
            Element requestData = GetRequestProperty("rData", new Element());

            long documentId = -1;
            // An empty unnamed list is used as the fallback edResult. It is sent when no extracted
            // document could be produced.
            ElementList extractedData   = new ElementList();

            // Must be a valid ID
            if (Int64.TryParse(requestData.Properties["docID"].ToString(), out documentId))
            {

                try
                {
                    DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session);

                    // The extraction result is stored as an XML string. A null, empty or
                    // whitespace-only string means there is nothing to return, and that case still
                    // reports Success.
                    string extractedDataXml = dataAccess.GetEOBExtractionData(documentId);
                    ExtractedDocument extractedDoc = null;
                    Element extractedDocObjectElement = null;

                    if (!string.IsNullOrWhiteSpace(extractedDataXml))
                    {
                        // The XML is first deserialized into an ExtractedDocument. That object is
                        // then serialized into the Element shape the Canvas client reads. Both
                        // steps must succeed for edResult to be filled.
                        extractedDoc = WCFDataObjectSerializer<ExtractedDocument>.FromXml(extractedDataXml);
                        if (extractedDoc != null)
                        {
                            extractedDocObjectElement = RecognitionObjectSerializer.SerializeExtractedDocument(extractedDoc, false);
                        }
                    }

                    if (extractedDocObjectElement != null)
                    {
                        Element resultElement = new Element();
                        // The serialized document is wrapped under the key "ed" inside the result
                        // element. The client expects edResult.ed, not the document directly.
                        resultElement.Properties.Add("ed", extractedDocObjectElement);

                        SoaResponse.AddParameter("edResult", resultElement);
                    }

                    // Success means only that no exception occurred. It is also sent when the
                    // document had no stored extraction data and edResult falls back to the empty
                    // list.
                    SoaResponse.AddParameter("status", RecognitionStatus.Success);
                }
                catch
                {
                    // Any exception from data access, deserialization or serialization is caught.
                    // It is reported as Fault, and the fallback edResult below is sent.
                    SoaResponse.AddParameter("status", RecognitionStatus.Fault);
                }
            }
            else
            {
                SoaResponse.AddParameter("status", RecognitionStatus.Fault);
            }

            // This guarantees edResult is always present in the response. When a real result was
            // not added above, the empty list fills the slot, so the client can read the parameter
            // without a null check.
            if (SoaResponse.Parameters.Values.ContainsKey("edResult") == false)
            {
                SoaResponse.AddParameter("edResult", extractedData);
            }

        }

        /// <summary>
        /// Gets all the regular expression data from the SQL Data tables: Security Service Options
        /// </summary>
        [ServiceMethod("GetAllRegExData")]
        [ServiceParameter("regExLst", true, ServiceParameterDirection.Output)]
        private void GetAllRegExData()
        {
            // The list is created before the license check. An unlicensed session therefore
            // receives an empty "r" list rather than an exception.
            ElementList regExElementList = new ElementList("r");

            if (HasEOBLicense())
            {
                DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
                ACRegExDataList regExDataList = dataAccess.GetAllACRegExData();

                // The data access result is expected to be non-null here, because IsEmpty is read
                // on it directly.
                if (!regExDataList.IsEmpty)
                {
                    foreach (ACRegExData regExData in regExDataList)
                    {
                        Element element = new Element();
                        // Each regex is returned with its numeric ID, GUID, pattern text and
                        // description. Payor identifiers refer to a regex by the "id" value.
                        element.Properties.Add("id", regExData.RegExID);
                        element.Properties.Add("guid", regExData.GUID);
                        element.Properties.Add("re", regExData.RegEx);
                        element.Properties.Add("dscrpt", regExData.RegExDescription);
                        regExElementList.Add(element);
                    }
                }
            }

            SoaResponse.AddParameter("regExLst", regExElementList);
        }

        /// <summary>
        /// Submits a new payor to the database. Can also edit existing payors.
        /// </summary>
        [ServiceMethod("SubmitPayor")]
        [ServiceParameter("pyrName", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("pyrNum", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("pyrTax", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("pyrID", false, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("idntLst", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("errMsg", true, ServiceParameterDirection.Output)]
        private void SubmitEOBPayorAndIdentifiers()
        {
            // Only the three specific failure branches below replace this value. When the license
            // is missing, or when the save returns true, the client receives this initial value.
            EOBServerResponseErrors error = EOBServerResponseErrors.ServerError;

            if (HasEOBLicense())
            {
                string payorName = GetRequestProperty("pyrName", String.Empty);
                string payorNumber = GetRequestProperty("pyrNum", String.Empty);
                string payorTaxId = GetRequestProperty("pyrTax", String.Empty);
                // pyrID is optional and defaults to 0. It is copied into the payor object as-is
                // and not validated here.
                long payorID = GetRequestProperty("pyrID", (long)0);

                // The payor name is the only payor field that is required. Number and tax ID
                // default to empty strings when absent.
                if (!string.IsNullOrEmpty(payorName))
                {
                    // Creating the payor object and setting the values from the request
                    ICEOBPayor newPayor = new ICEOBPayor()
                        {
                            PayorName = payorName,
                            PayorNumber = payorNumber,
                            FederalTaxID = payorTaxId,
                            PayorID = payorID,
                        };

                    ICEOBPayorIdentifierList newIdentList = new ICEOBPayorIdentifierList();
                    // Iterating over the ident list sets the new ident data from the request
                    foreach (Element payorIdent in GetRequestElementList("idntLst"))
                    {
                        IdentifierDataTypes ident_type = IdentifierDataTypes.Undefined;
                        // The type is read as a string property and parsed into
                        // IdentifierDataTypes. The entry is kept only if the result is something
                        // other than Undefined.
                        Enum<IdentifierDataTypes>.TryParse(payorIdent.GetProperty("idntType") as string, out ident_type);

                        string ident_value = payorIdent.GetProperty("idntVal") as string;
                        long ident_rgx = 0;
                        // The property is read with "as string", so a non-string value becomes
                        // null. long.TryParse then returns false and leaves 0. For example, "7"
                        // gives 7, while "x" or a boxed number gives 0, and the entry is rejected.
                        long.TryParse(payorIdent.GetProperty("idntRgX") as string, out ident_rgx);

                        // An identifier needs a defined type, a non-empty value and a regex ID
                        // above 0. For example, type Undefined with value "12-3456789" and regex 3
                        // is dropped, while a defined type with the same value and regex 3 is
                        // kept.
                        if (ident_type != IdentifierDataTypes.Undefined && !string.IsNullOrEmpty(ident_value) && ident_rgx > 0)
                        {
                            ICEOBPayorIdentifier newIdent = new ICEOBPayorIdentifier()
                               {
                                   IdentifierType = ident_type,
                                   IdentifierValue = ident_value,
                                   RegExID = ident_rgx
                               };
                            newIdentList.Add(newIdent);
                        }
                    }

                    // A payor must come with at least one valid identifier. If every entry was
                    // dropped, nothing is saved and InvalidIdentForPayor is reported.
                    if (EnumerableUtils.HasItems<ICEOBPayorIdentifier>(newIdentList))
                    {
                        DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session);
                        // The payor and all its valid identifiers are saved in a single data
                        // access call. A false return is reported as CouldNotSavePayor.
                        if (!dataAccess.InsertOrUpdatePayorAndIdentifiers(newPayor, newIdentList))
                        {
                            error = EOBServerResponseErrors.CouldNotSavePayor;
                        }
                    }
                    else
                    {
                        error = EOBServerResponseErrors.InvalidIdentForPayor;
                    }
                }
                else
                {
                    error = EOBServerResponseErrors.InvalidPayor;
                }
            }

            SoaResponse.AddParameter("errMsg", error);

        }

        /// <summary>
        /// Gets all the identifiers for a payor
        /// </summary>
        [ServiceMethod("GetIdentsForPayor")]
        [ServiceParameter("ItmNum", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("idntLst", true, ServiceParameterDirection.Output)]
        private void GetPayorIdentifier() {
            // The list is created first, so an unlicensed session gets an empty "i" list instead
            // of an exception.
            ElementList payorIdentifiers = new ElementList("i");

            if (HasEOBLicense())
            {
                DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
                // A missing ItmNum becomes 0 and is passed to the query without a check.
                long payorId = GetRequestProperty("ItmNum", (long)0);
                ICEOBPayorIdentifierList payorIdentifierList = dataAccess.GetEOBPayorIdentifiers(payorId);
                
                if (!payorIdentifierList.IsEmpty) {
                    foreach (ICEOBPayorIdentifier payorIdentifier in payorIdentifierList)
                    {
                        Element element = new Element();
                        // These keys partly match the ones SubmitPayor reads ("idntVal" and
                        // "idntType"). The regex ID, however, is sent as "idntRegEx", while
                        // SubmitPayor expects "idntRgX" on input.
                        element.Properties.Add("idntVal", payorIdentifier.IdentifierValue);
                        element.Properties.Add("idntType", payorIdentifier.IdentifierType);
                        element.Properties.Add("idntRegEx", payorIdentifier.RegExID);
                        element.Properties.Add("guid", payorIdentifier.AggregateGuid);
                        payorIdentifiers.Add(element);
                    }
                }
            }

            SoaResponse.AddParameter("idntLst", payorIdentifiers);
        }

        /// <summary>
        /// Gets all the checks using the doc id from the SQL Data tables: Data Capture - EOB
        /// </summary>
        [ServiceMethod("GetEOBChecks")]
        [ServiceParameter("docId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("chckLst", true, ServiceParameterDirection.Output)]
        private void GetEOBChecks()
        {
            // The list is created before the license check, so unlicensed callers receive an empty
            // "c" list.
            ElementList eobChecks = new ElementList("c");

            if (HasEOBLicense())
            {
                DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session.DataSourceName);
                long documentId = GetRequestProperty("docId", (long)0);
                ICEOBCheckList eobCheckList = dataAccess.GetEOBChecks(documentId);

                // HasItems guards the loop, so an empty result leaves the output as the empty list
                // created above.
                if (EnumerableUtils.HasItems<ICEOBCheck>(eobCheckList))
                {
                    foreach (ICEOBCheck eobCheck in eobCheckList)
                    {
                        Element element = new Element();
                        // Each check is returned with its account number, amount, date, check
                        // number and routing number.
                        element.Properties.Add("AccNum", eobCheck.CheckAccountNumber);
                        element.Properties.Add("ChckAmt", eobCheck.CheckAmount);
                        element.Properties.Add("ChckDate", eobCheck.CheckDate);
                        element.Properties.Add("ChckNum", eobCheck.CheckNumber);
                        element.Properties.Add("RoutNum", eobCheck.CheckRoutingNumber);
                        eobChecks.Add(element);
                    }
                }
            }

            SoaResponse.AddParameter("chckLst", eobChecks);
        }

        /// <summary>
        /// Submits the EOB data
        /// </summary>
        [ServiceMethod("SubmitEOBData")]
        [ServiceParameter("ed", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("docId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("batchId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("success", true, ServiceParameterDirection.Output)]
        private void SubmitEOBData()
        {
            // success starts as true. When the license is missing, or when the document ID, batch
            // ID or deserialized data fails the guard below, the client receives true without any
            // write having happened.
            bool success = true;
            
            if (HasEOBLicense())
            {
                long documentId = GetRequestProperty("docId", (long)0);
                long batchId = GetRequestProperty("batchId", (long)0);
                // The "ed" element is turned back into an ExtractedDocument. This is the reverse
                // of the serialization done in GetEOBExtractedDocumentData.
                ExtractedDocument extractedData = RecognitionObjectSerializer.DeserializeExtractedDocument(GetRequestElement("ed"));
                
                if (extractedData != null && documentId > 0 && batchId > 0)
                {
                    DataCaptureDataAccess dataAccess = new DataCaptureDataAccess(Session);

                    // Claims are written only after the EOB record itself is saved. The checks
                    // below, however, are written whether or not this call returns true.
                    if (dataAccess.InsertOrUpdateEOBRecord(extractedData.EOBRecord))
                    {
                        foreach (EOBClaim claim in extractedData.EOBRecord.ClaimList)
                        {
                            // Each claim is given the record's document ID before its header is
                            // updated. This ties every claim row to the same document as the
                            // parent record.
                            claim.DocumentID = extractedData.EOBRecord.DocumentID;
                            // Writes cascade downward. A claim's details are written only when its
                            // header update returns true, and a detail's codes only when that
                            // detail's update returns true.
                            if (dataAccess.UpdateEOBClaimHeaderRecord(claim))
                            {
                                foreach (EOBClaimDetail detail in claim.ClaimDetailList)
                                {
                                    if (dataAccess.UpdateEOBClaimDetailRecord(claim, detail))
                                    {
                                        foreach (EOBCodeDefinition code in detail.CodeDefinitions)
                                        {
                                            // success holds the result of the most recent code
                                            // definition update. It is replaced again by the
                                            // extraction data update at the end of this block.
                                            success = dataAccess.UpdateEOBCodeDefinitionRecord(claim, detail, code);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Insert EOB Check Details
                    foreach (EOBCheck check in extractedData.EOBCheckList)
                    {
                        // Each check is inserted or updated independently. Its return value is not
                        // checked and does not affect success.
                        dataAccess.InsertOrUpdateEOBCheck(check);
                    }

                    // The value the client receives comes from this final call. Any earlier value
                    // assigned inside the claim loop is replaced here.
                    success = dataAccess.UpdateEOBExtractionData(documentId, batchId, extractedData);
                }
            }

            SoaResponse.AddParameter("success", success);

        }
        
        /// <summary>
        /// Create new snippet documents - if a snippet already exists then update the existing snippet documents
        /// </summary>
        [ServiceMethod("SubmitEOBSnippetDocumentDataList")]
        [ServiceParameter("sdd", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("docId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("batchId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("success", true, ServiceParameterDirection.Output)]
        [ServiceParameter("sdIDs", false, ServiceParameterDirection.Output)]
        private void SubmitEOBSnippetDocumentDataList()
        {
            // success starts false. It stays false when the license is missing, when the inputs
            // fail the guard or when any step inside the try block throws.
            bool success = false;
            
            if (HasEOBLicense())
            {
                long documentId = GetRequestProperty("docId", (long)0);
                long batchId = GetRequestProperty("batchId", (long)0);
                // The "sdd" element list is turned into snippet document data entries, which are
                // sent to the data capture service as one package.
                List<EOBSnippetDocumentData> snipDocData = RecognitionObjectSerializer.DeserializeEOBSnippetDocumentDataList(GetRequestElementList("sdd"));

                if (snipDocData != null && documentId > 0 && batchId > 0)
                {
                    List<long> snippetDocIDs = new List<long>();

                    try
                    {
                        // A new WCF client is created for each call, using the endpoint address
                        // read once from configuration into SyncWcfClientEndPoint.
                        DataCaptureServiceClient dataCaptureClient = ServiceManagerClientFactory.GetServiceClientFromFactory(SyncWcfClientEndPoint);

                        // The channel is opened before the proxy call and closed and disposed
                        // straight after it. Nothing between this line and the close depends on
                        // the client.
                        dataCaptureClient.ServiceModel.Open();

                        EOBSnippetDocumentCreationPackage snippetDocCreationPackage = new EOBSnippetDocumentCreationPackage()
                        {
                            SnippetDocumentDataList = snipDocData,
                            BatchID = batchId,
                            SourceDocumentID = documentId
                        };

                        // The package ties the snippet data to the source document and batch. The
                        // service returns the IDs of the created or updated snippet documents in
                        // ResponseObject.
                        var response = dataCaptureClient.Proxy.SubmitClaimSnippetDataForCreation(snippetDocCreationPackage);

                        dataCaptureClient.ServiceModel.Close();
                        dataCaptureClient.Dispose();

                        // A null response or an empty ID list leaves snippetDocIDs empty. The
                        // method still goes on to refresh processing and report success.
                        if (response != null && EnumerableUtils.HasItems(response.ResponseObject))
                        {
                            snippetDocIDs.AddRange(response.ResponseObject);
                        }

                        // Reprocess the Scan Service Indexing Services.
                        ProcessServiceHelper psh = new ProcessServiceHelper(Session, false);
                        psh.RefreshProcessDocuments(ManualProcess.GLSecurity);

                        // success is set only after both the service call and the refresh complete
                        // without throwing.
                        success = true;
                    }
                    catch
                    {
                        // Any exception is caught and reported as false. Snippet IDs gathered
                        // before the failure are still returned in sdIDs below.
                        success = false;
                    }

                    // sdIDs is sent whenever the guard passed, even on failure, so the client may
                    // receive an empty ID list together with success false.
                    SoaResponse.AddParameter("sdIDs", serializeSnippetDocumentIDs(snippetDocIDs));
                }
            }

            SoaResponse.AddParameter("success", success);

        }

        /// <summary>
        /// Wraps each snippet document ID in its own Element under the key "sdId". For example, IDs
        /// 12 and 15 give two elements with sdId 12 and sdId 15. A null or empty input yields an
        /// empty unnamed list.
        /// </summary>
        private ElementList serializeSnippetDocumentIDs(IList<long> snippetDocIDs)
        {
            ElementList sIdList = new ElementList();

            if (snippetDocIDs != null && EnumerableUtils.HasItems(snippetDocIDs))
            {
                foreach (long snippetDocID in snippetDocIDs)
                {
                    Element snippetIDElement = new Element();
                    snippetIDElement.SetProperty("sdId", snippetDocID);
                    sIdList.Add(snippetIDElement);
                }
            }

            return sIdList;
        }

        /// <summary>
        /// Submits a learning data package to the data capture service
        /// </summary>
        [ServiceMethod("SubmitEOBLearnedData")]
        [ServiceParameter("td", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("pId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("dtId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("bId", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("lt", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("did", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("sqid", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("rpe", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("eobf", true, ServiceParameterDirection.InputOnly)]
        [ServiceParameter("eobk", true, ServiceParameterDirection.InputOnly)]

        [ServiceParameter("success", true, ServiceParameterDirection.Output)]
        private void SubmitEOBLearnedData()
        {
            // success becomes true only after the learned data package has been sent. Every
            // skipped path returns false.
            bool success = false;
            
            if (HasEOBLicense())
            {
                // Each ID defaults to 0 when absent. Only payor, document type and batch IDs are
                // validated below, so a document ID or scan queue ID of 0 is forwarded as-is.
                long payorID = GetRequestProperty("pId", (long)0);
                long documentTypeID = GetRequestProperty("dtId", (long)0);
                long batchId = GetRequestProperty("bId", (long)0);
                long documentId = GetRequestProperty("did", (long)0);
                long sqid = GetRequestProperty("sqid", (long)0);

                // The learning type is read as a long and cast straight to EOBLearningType. Any
                // number is accepted, because a C# enum cast does not check that the value is
                // defined.
                EOBLearningType learningTypeNum = (EOBLearningType)GetRequestProperty("lt", (long)0);
                ParsedLineItemTable definition = RecognitionObjectSerializer.DeserializeParsedLineItemTable(GetRequestElement("td"));
                IList<LearnedEOBFieldData> rEOBFields = RecognitionObjectSerializer.DeserializeLearnedEOBFieldDataList(GetRequestElementList("eobf"));
                IList<LearnedEOBKeywordData> rEOBKWs = RecognitionObjectSerializer.DeserializeLearnedEOBKeywordDataList(GetRequestElementList("eobk"));
                // Page results are keyed by PageID. Two entries in "rpe" with the same PageID make
                // Dictionary.Add throw, and nothing in this method catches that exception.
                IDictionary<long, RecognizedPage> recognizedPageResults = new Dictionary<long,RecognizedPage>();
                foreach (Element elPageResult in GetRequestProperty("rpe", new ElementList()))
                {
                    // Pull apart the page ocr results element
                    RecognizedPage pageResults = RecognitionObjectSerializer.DeserializePageOcrResults(elPageResult);
                    recognizedPageResults.Add(pageResults.PageID, pageResults);
                }

                // Validation happens after all deserialization, so malformed "rpe", "td", "eobf"
                // or "eobk" data can fail the request even when the IDs would have been rejected.
                if (definition != null && payorID > 0 && documentTypeID > 0 && batchId > 0)
                {
                    // Unlike the snippet submission, this client call has no try/catch. Any
                    // failure while opening, sending or closing propagates to the service
                    // framework instead of returning success false.
                    DataCaptureServiceClient dataCaptureClient = ServiceManagerClientFactory.GetServiceClientFromFactory(SyncWcfClientEndPoint);

                    dataCaptureClient.ServiceModel.Open();

                    ClaimTableLearnedData claimTableData = new ClaimTableLearnedData()
                        {
                            TableDefinition = definition
                        };

                    // The package carries the claim table definition, batch, document type, payor,
                    // learning type, document and scan queue IDs. It also carries the recognized
                    // pages and the learned field and keyword lists.
                    EOBLearnedDataPackage learningData = new EOBLearnedDataPackage()
                        {
                            ClaimTableData = claimTableData,
                            BatchID = batchId,
                            DocumentTypeID = documentTypeID,
                            PayorItemNumber = payorID,
                            LearningTypeNum = (long)learningTypeNum,
                            DocumentID = documentId,
                            ScanQueueID = sqid,
                            LearnedPageDictionary = recognizedPageResults,
                            LearnedEOBFieldDataList = rEOBFields,
                            LearnedEOBKeywordDataList = rEOBKWs,
                        };

                    dataCaptureClient.Proxy.SubmitEOBLearnedData(learningData);

                    dataCaptureClient.ServiceModel.Close();
                    dataCaptureClient.Dispose();
                    
                    // True means the proxy call returned without throwing. The service sends no
                    // other result back to this method.
                    success = true;
                }
            }

            SoaResponse.AddParameter("success", success);
        }
        
        /// <summary>
        /// The throwing counterpart of HasEOBLicense, used by the read methods. It raises
        /// ProductNotLicensedException with a message that names the missing product.
        /// </summary>
        private void CheckProductLicense(Meldanix.Core.Session session)
		{
			if (!LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.IntelligentCaptureExplanationOfBenefits))
				throw new Meldanix.Core.License.ProductNotLicensedException(string.Format("Missing license: {0}", ProductType.IntelligentCaptureExplanationOfBenefits));
		}

        /// <summary>
        /// Read once from the application settings when the class is first initialized, and shared
        /// by every call that creates a data capture client. A missing setting leaves it null.
        /// </summary>
        private static readonly string SyncWcfClientEndPoint = System.Configuration.ConfigurationManager.AppSettings["DataCaptureServerWCFEndpointAddress"];

	}
}
