using System;
using Meldanix.Common.Core.Keywords;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.DataCapture;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using static Meldanix.Data.Legacy.StaticQueryExt;
using Meldanix.Data.StaticQuery;
using Meldanix.Keywords;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.Data
{
  /// <summary>
  /// Object that provides database access through the OnBase data layer.
  /// </summary>
	public partial class DataCaptureDataAccess : DataAccessBase
	{
		#region Public Functions

    /// <summary>
    /// Deletes AI Quick Form Field records for the specified
    /// 
    /// </summary>
    /// <param name="scanQueueId"></param>
    /// <param name="documentTypeId"></param>
    public void RemoveQuickFormFields(long scanQueueId, long documentTypeId)
    {
      WhereClause constraint = new WhereClause();
      constraint.Add(zoneocrquickformfields.Columns.QUEUENUM, scanQueueId);
      constraint.Add(zoneocrquickformfields.Columns.ITEMTYPENUM, documentTypeId);
      // Fields are removed for one scan queue and document type pair. The quick form row itself is
      // not touched.
      NewDataOperation().Delete<AIQuickFormField>(constraint);
    }

    /// <summary>
    /// Delete AI Quick Form record from AI Quick Forms Table.
    /// The data record is identified by Batch Classificaiton ID and Document Type ID.
    /// </summary>
    /// <param name="scanQueueId"></param>
    /// <param name="docId"></param>
    /// <returns>true if the record was successfully deleted</returns>
    public bool RemoveQuickTemplateDataScanIdDocId(long scanQueueId, long docId)
    {
      WhereClause constraint = new WhereClause();
      constraint.Add(zoneocrquickforms.Columns.QUEUENUM, scanQueueId);
      constraint.Add(zoneocrquickforms.Columns.ITEMTYPENUM, docId);
      return NewDataOperation().Delete<AIQuickForm>(constraint);
    }

    /// <summary>
    /// Delete AI Quick Form record from AI Quick Forms Table.
    /// The data record is identified by Batch Classification ID.
    /// </summary>
    /// <param name="scanQueueId"></param>
    /// <returns>true if records were successfully deleted</returns>
    public bool RemoveQuickTemplateDataScanId(long scanQueueId)
    {
      WhereClause constraint = new WhereClause();
      constraint.Add(zoneocrquickforms.Columns.QUEUENUM, scanQueueId);
      // Only the quick form delete decides the result. The field delete for the same scan queue
      // still runs, and its outcome is not reported.
      bool result = NewDataOperation().Delete<AIQuickForm>(constraint);

      WhereClause constraint2 = new WhereClause();
      constraint2.Add(zoneocrquickformfields.Columns.QUEUENUM, scanQueueId);
      NewDataOperation().Delete<AIQuickFormField>(constraint2);

      return result;
    }

    /// <summary>
    /// Update or Insert AI Quick Forms Record
    /// This function use batch classification ID and Document Type ID to identify the record
    /// If the records is exist, Update it, if not, insert the new record
    /// </summary>
    /// <param name="scanQueueId"></param>
    /// <param name="documentTypeId"></param>
    /// <param name="autoNameString"></param>
    /// <returns>true if the insert/update was successful, otherwise false</returns>
    public bool SaveQuickFormData(
      long scanQueueId,
      long documentTypeId,
      string autoNameString,
      long reviewStatus,
      string guid
    )
    {
      DataOperation dataOp = NewDataOperation();

      // The lookup and the update or insert below share one DataOperation. The row is matched on
      // scan queue and document type only.
      AIQuickForm existingData =
        Select.From<zoneocrquickforms>().Where.
          Column(zoneocrquickforms.Columns.QUEUENUM).Equals.Value.And.
          Column(zoneocrquickforms.Columns.ITEMTYPENUM).Equals.Value.
          EndQuery.ExecuteAs<AIQuickForm>(
            dataOp,
            scanQueueId,
            documentTypeId
          );

      if (existingData != null)
      {
        //We have a record that matches this batch class. id and document type id
        //therefore, we update it
        existingData.FormAutoNameString = autoNameString;
        existingData.FormReviewStatus = reviewStatus;

        WhereClause constraint = new WhereClause();
        constraint.Add(zoneocrquickforms.Columns.QUEUENUM, scanQueueId);
        constraint.Add(zoneocrquickforms.Columns.ITEMTYPENUM, documentTypeId);
        // Success requires exactly one affected row. If the pair matches zero rows or several
        // rows, false is returned.
        if (dataOp.Update(existingData, constraint) != 1)
        {
          //Error on the update, return false
          return false;
        }
      }
      else
      {
        //No existing data/we don't have matching form, create a new one
        AIQuickForm newData = new AIQuickForm();
        newData.ScanQueueID = scanQueueId;
        newData.DocumentTypeID = documentTypeId;
        newData.FormAutoNameString = autoNameString;
        newData.FormReviewStatus = reviewStatus;
        // Format "B" gives a braced, hyphenated GUID, uppercased. For example,
        // {1A2B3C4D-0000-4000-8000-00000000000A}.
        newData.GUID = Guid.NewGuid().ToString("B").ToUpper();
        
        if (!dataOp.Insert(newData))
        {
          //Error on the insert, return false
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Get a collection of AIQuickFormFields (indexing fields) that match the specified 
    /// scan queue ID and document type ID
    /// </summary>
    /// <param name="scanQueueId"></param>
    /// <param name="documentTypeId"></param>
    /// <returns></returns>
    public AIQuickFormFieldList GetQuickFormFieldDataByScanQandDocTypeID(
      long scanQueueId, 
      long documentTypeId
    )
    {
      return _aiQuickFormFieldsByScanQueueAndDocumentTypeQuery
        .ExecuteListAs<AIQuickFormFieldList>(
          NewDataOperation(),
          scanQueueId,
          documentTypeId
        );
    }

    /// <summary>
    /// Save AI Quick form field. Using scan queue ID, document type ID, and key type ID
    /// To determine whether record exist or not.
    /// If exist, we won't update the record, since it can't be updated.
    /// If not exist, insert a new record.
    /// </summary>
    /// <param name="scanQueueId">Batch Classificatio ID</param>
    /// <param name="documentTypeId">File Format (Document Type) ID</param>
    /// <param name="keywordTypeId">Keyword Type ID</param>
    /// <param name="verifyRegExId">Keyword ID corresponding to a KeywordType</param>
    /// <param name="floatingValue">Keyword remembering Value </param>
    /// <returns>true if the save was successful, otherwise false</returns>
    public bool SaveQuickFormField(
      long scanQueueId,
      long documentTypeId,
      long keywordTypeId,
      long verifyRegExId,
      bool floatingValue,
      string guid
    )
    {
      DataOperation dataOp = NewDataOperation();

      AIQuickFormField existingData = 
        Select.From<zoneocrquickformfields>().Where.
          Column(zoneocrquickformfields.Columns.QUEUENUM).Equals.Value.And.
          Column(zoneocrquickformfields.Columns.ITEMTYPENUM).Equals.Value.And.
          Column(zoneocrquickformfields.Columns.KEYTYPENUM).Equals.Value.
          EndQuery.ExecuteAs<AIQuickFormField>(
            dataOp,
            scanQueueId,
            documentTypeId,
            keywordTypeId
          );

      // An existing field for the same scan queue, document type and keyword type is never
      // changed. The call returns false, so a false result can mean either a duplicate or a failed
      // insert.
      if (existingData == null)
      {
        //No existing data/we don't have matching field, create a new one
        AIQuickFormField newData = new AIQuickFormField();
        newData.ScanQueueID = scanQueueId;
        newData.DocumentTypeID = documentTypeId;
        newData.KeywordTypeID = keywordTypeId;
        newData.VerificationRegExID = verifyRegExId;
        newData.FloatingValue = floatingValue;
        // The GUID uses the same braced, uppercase form as quick forms.
        newData.GUID = Guid.NewGuid().ToString("B").ToUpper();

        if (!dataOp.Insert(newData))
        {
          //Error on the insert, return false
          return false;
        }
      }
      else
      {
        //We have existing data that matches this configuration
        //We don't allow updates for these records
        return false;
      }

      return true;
    }

    /// <summary>
    /// Get the AIForm ID associated with a document.
    /// </summary>
    /// <param name="documentId"></param>
    /// <returns>A long representing the AI Form ID associated with a document. Returns 0 if no AI Form ID is associated with the document.</returns>
    public long GetAIFormIDFromDocumentID(long documentId)
    {
      AggregateDataObject queryResult = _getAIFormQueryByDocumentId.Execute(
        NewDataOperation(),
        documentId);

      // 0 means the document has no associated AI form.
      return queryResult == null ? 0 :
        queryResult.GetDataObject<zoneocrdoc>().zoneocrformnum;
    }

    /// <summary>
    /// Gets the AI Form NoteText for a document.
    /// </summary>
    /// <param name="documentId"></param>
    /// <returns>The notext for the AI Form associated with this document.</returns>
    public string GetAIFormNoteTextFromDocumentID(long documentId)
    {
      AggregateDataObject queryResult = _getAIFormNoteTextFromDocumentIdQuery.Execute(
        NewDataOperation(),
        documentId);

      // An empty string is returned when no form is associated, so callers cannot tell a missing
      // form from an empty note.
      return queryResult == null ? string.Empty :
        queryResult.GetDataObject<zoneocrform>().notetext;
    }

    /// <summary>
    /// Gets the AI data fields for a batch.
    /// </summary>
    /// <param name="batchId"></param>
    /// <returns></returns>
    public AIDataFieldList GetAIDataFieldsByBatchID(long batchId)
    {
      return _aiFormDataFieldBasedOnBatchIdQuery.ExecuteListAs<AIDataFieldList>(NewDataOperation(), batchId);
    }

    /// <summary>
    /// Matches the data provided to the criteria to update the AI data field accordingly.
    /// </summary>
    /// <param name="dataField"></param>
    /// <param name="userModified"></param>
    /// <param name="updatedValue"></param>
    public void UpdateAIDataFields(AIDataField dataField, bool userModified, string updatedValue)
    {
      // The row must match on all five columns, including the OCR read value and link, as the
      // caller last read them. If any of these changed, no row is updated, and nothing reports
      // that.
      WhereClause constraint = new WhereClause();
      constraint.Add(zoneocrdatafield.Columns.ITEMNUM, dataField.DocumentID, Connector.And);
      constraint.Add(zoneocrdatafield.Columns.BATCHNUM, dataField.BatchID, Connector.And);
      constraint.Add(zoneocrdatafield.Columns.KEYTYPENUM, dataField.KeywordTypeID, Connector.And);
      constraint.Add(zoneocrdatafield.Columns.OCRREADVALUE, dataField.OCRReadValue, Connector.And);
      constraint.Add(zoneocrdatafield.Columns.KEYWORDLINK1, dataField.KeywordValueLink1, Connector.And);

      AIDataField updateData = new AIDataField();
      // The review time comes from the data source clock, not the local machine, so times stay
      // consistent across workstations.
      updateData.ReviewTime = DataSource.GetDataSourceTime(_session.DataSourceName);
      updateData.UserModified = userModified;
      updateData.UpdatedValue = updatedValue;
      // Only review time, user modified and updated value are written. The key and OCR columns of
      // updateData are left out of the update.
      NewDataOperation().Update(
        updateData,
        constraint,
        zoneocrdatafield.Columns.REVIEWTIME,
        zoneocrdatafield.Columns.USERMODIFIED,
        zoneocrdatafield.Columns.UPDATEDVALUE);
    }

    /// <summary>
    /// Finds the indexing field.
    /// </summary>
    /// <param name="aiDataFieldList"></param>
    /// <param name="aiFormFieldList"></param>
    /// <param name="parentId"></param>
    /// <param name="objectId"></param>
    /// <param name="value"></param>
    /// <param name="keywordType"></param>
    /// <param name="matchingField"></param>
    /// <param name="matchingInstance"></param>
    public static void FindIndexingField(AIDataFieldList aiDataFieldList,
      AIFormFieldList aiFormFieldList, long parentId, long objectId,
      string value, KeywordType keywordType,
      out AIFormField matchingField, out AIDataField matchingInstance)
    {
      matchingField = new AIFormField();
      matchingInstance = new AIDataField();
      AIDataField valueMatch = null;
      AIDataField lineItemMatch = null;
      AIDataField control = new AIDataField();
      foreach (AIDataField aiDataField in aiDataFieldList)
      {
        // A data field is considered only when its keyword type equals objectId. Each later hit
        // overwrites the earlier one, so the last qualifying row in list order wins.
        if (aiDataField.KeywordTypeID == objectId)
        {    // matching AIDataField found, compare values to confirm
          // A row whose KeywordValueLink1 equals parentId counts as a line item and skips value
          // comparison. When objectId is 0, no row is taken as a line item.
          if ((objectId != 0) &&
            (parentId == aiDataField.KeywordValueLink1))
          {   // line item field
            lineItemMatch = aiDataField;
            continue;
          }

          //Normalize both the ocrValue and updatedValue
          string ocrValue = aiDataField.OCRReadValue;
          string updatedValue = aiDataField.UpdatedValue;
          // Both values are normalized for the keyword type before comparison. Either one is
          // blanked if it does not parse, so a malformed OCR or updated value never matches on its
          // raw text.
          ValidateOCRValueAndUpdatedValue(keywordType, ref ocrValue, ref updatedValue);
          // Keyword type -6 is accepted without comparing values. Every other type must pass
          // CompareKeys against the supplied value. When objectId is 0, no value match is ever
          // recorded.
          if (objectId != 0 &&
              (aiDataField.KeywordTypeID == -6 ||
               AdvancedCaptureUtility.CompareKeys(keywordType.DataType, value, objectId, ocrValue, updatedValue)))
          {
            valueMatch = aiDataField;
            continue;
          }
        }
      }

      // A line item match takes precedence over a value match. If neither was found,
      // matchingInstance is null, not the empty object created at the start.
      matchingInstance = lineItemMatch != null ? lineItemMatch : valueMatch;

      // The form field lookup runs only when a form field list is given and objectId is nonzero.
      // Otherwise matchingField stays the empty AIFormField created at entry.
      if ((aiFormFieldList != null) && (objectId != 0))
      {    // AIFormField check
        control = matchingInstance;
        if (matchingInstance != null)
        {
          foreach (AIFormField field in aiFormFieldList)
          {
            // With a matched instance, the form field is found by the instance's FormFieldID. The
            // first field with that ID in list order is returned. If none has that ID,
            // matchingField stays empty and the keyword type fallback below is not tried.
            if (field.ID == control.FormFieldID)
            {
              matchingField = field;
              return;
            }
          }
        }
        else
        {
          // With no matched instance, the fallback is the first form field of the requested
          // keyword type.
          foreach (AIFormField field in aiFormFieldList)
          {
            if (field.KeywordTypeID == objectId)
            {
              matchingField = field;
              return;
            }
          }
        }
      }
    }

    /// <summary>
    /// Both arguments are rewritten in place. A value that fails normalization for this keyword
    /// type becomes an empty string. A null or empty updated value is left as it is rather than
    /// tested.
    /// </summary>
    private static void ValidateOCRValueAndUpdatedValue
      (KeywordType keywordType, ref string ocrValue, ref string updatedValue)
    {
      // Verify that the OCRValue and UpdatedValue are viable
      IKeywordValue kv =
        KeywordValueUtility.CreateKeywordValue(keywordType);

      if (!kv.TrySetNormalizedValue(ocrValue, FailureOptions.None))
      {
        ocrValue = string.Empty;
      }
      // Updated value is allowed to be empty/blank/null
      if (StringUtils.IsNotNullOrEmpty(updatedValue) &&
        !kv.TrySetNormalizedValue(updatedValue, FailureOptions.None))
      {
        updatedValue = string.Empty;
      }
    }

    /// <summary>
    /// Inserts the OCR format.
    /// </summary>
    /// <param name="ocrFormat"></param>
    /// <returns>true if successful, false otherwise</returns>
    public bool InsertOCRFormat(OCRFormat ocrFormat)
    {
      // The insert result is passed straight through.
      if (NewDataOperation().Insert(ocrFormat))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Get the OCR Format ID associated with the specified document type.
    /// </summary>
    /// <param name="documentTypeId"></param>
    /// <returns>A long representing the OCR Format ID.</returns>
    public long GetOcrFormatIDByDocumentTypeID(long documentTypeId)
    {
      FenteLor.doctypeext dte = _getOcrFormatIdByDocTypeId.Execute<FenteLor.doctypeext>
        (NewDataOperation(), documentTypeId);
      // A missing extension row and a non-positive format number both map to 0.
      if ((dte != null) && (dte.ocrformatnum > 0))
      {
        return dte.ocrformatnum;
      }
      else
      {
        return 0;
      }
    }

    /// <summary>
    /// Gets the OCR Format IDs keyed by document type ID.
    /// </summary>
    /// <returns></returns>
    public IDictionary<long,long> GetOcrFormatIDsByDocumentTypeID()
    {
      IDictionary <long,long> ocrFormatIDbyDocTypeID = new Dictionary<long,long>();
      foreach (FenteLor.doctypeext dte in _getAllDocTypeExts.ExecuteList<FenteLor.doctypeext>(NewDataOperation()))
      {
        long itemTypeNum = dte.itemtypenum;
        long ocrFormatNum = dte.ocrformatnum;
        // If a document type appears more than once, the first row read keeps its format ID.
        // Unlike the single lookup, zero or negative format numbers are kept as they are.
        if (!ocrFormatIDbyDocTypeID.ContainsKey(itemTypeNum))
        {
          ocrFormatIDbyDocTypeID.Add(itemTypeNum, ocrFormatNum);
        }        
      }
      
      return ocrFormatIDbyDocTypeID;
    }

    /// <summary>
    /// Get an OCR Format that has a specified ID.
    /// </summary>
    /// <param name="ocrFormatId"></param>
    /// <returns>An OCRFormat object.</returns>
    public OCRFormat GetOcrFormatByOcrFormatID(long ocrFormatId)
    {
      return _getOcrFormatByOcrFormatId.ExecuteAs<OCRFormat>(
        NewDataOperation(), ocrFormatId);
    }

    /// <summary>
    /// Gets all ad hoc awaiting documents
    /// </summary>
    /// <returns>returns a list of ad hoc documents</returns>
    public AdHocOcrDocumentList GetAwaitingAdHocOcrDocuments()
    {
      AdHocOcrDocumentList documentListAwaiting = new AdHocOcrDocumentList();
      // Only documents in Awaiting status are listed.
      documentListAwaiting.AddRange(
        _getAdHocOcrDocuments.ExecuteListAs<AdHocOcrDocumentList>
        (NewDataOperation(), AdHocOcrDocumentStatus.Awaiting));
      return documentListAwaiting;
    }

    /// <summary>
    /// Count of awaiting Ad Hoc OCR Documents
    /// </summary>
    /// <returns>the count of awaiting Ad Hoc OCR Documents</returns>
    public long GetAwaitingAdHocOcrDocumentCount()
    {
      // The full list is loaded just to count it.
      return GetAwaitingAdHocOcrDocuments().Count;
    }

    /// <summary>
    /// Gets all ad hoc incomplete documents
    /// </summary>
    /// <returns>returns a list of ad hoc documents</returns>
    public AdHocOcrDocumentList GetIncompleteAdHocOcrDocuments()
    {
      AdHocOcrDocumentList finalList = new AdHocOcrDocumentList();
      DataOperation databaseOp = NewDataOperation();
      // Processing documents are listed before pending ones in the combined result.
      AdHocOcrDocumentList documentListStranded =
        _getAdHocOcrDocuments.ExecuteListAs<AdHocOcrDocumentList>
        (databaseOp, AdHocOcrDocumentStatus.Processing);
      AdHocOcrDocumentList documentListPending =
        _getAdHocOcrDocuments.ExecuteListAs<AdHocOcrDocumentList>
        (databaseOp, AdHocOcrDocumentStatus.Pending);
      finalList.AddRange(documentListStranded);
      finalList.AddRange(documentListPending);
      return finalList;
    }

    /// <summary>
    /// Find all stranded ad hoc OCR documents for a given workstation.
    /// If you do not want to match the registered workstation, pass in 0 as the registeredNum.
    /// Note: Pending documents will always show for all workstations That is why you can pass in 0
    /// </summary>
    /// <param name="registeredNum"></param>
    /// <returns></returns>
    public AdHocOcrDocumentList 
      GetStrandedAdHocOcrDocumentsForWorkstation(long registeredNum)
    {
      // The row must match the register number, and its flags must equal either of the two
      // statuses. The values bind in order: registeredNum, then Pending, then Processing.
      IQuery strandedDocumentsForWorkstation = 
        Select.From<FenteLor.adhococr>().Where.
        Column(FenteLor.adhococr.Columns.REGISTERNUM).Equals.Value.And.
        BeginScope.Column(FenteLor.adhococr.Columns.FLAGS).Equals.Value.Or.
        Column(FenteLor.adhococr.Columns.FLAGS).Equals.Value.
        EndScope.
        EndQuery;

      DataOperation databaseOp = NewDataOperation();
      // The argument order must follow the placeholder order of the query above.
      return strandedDocumentsForWorkstation.ExecuteListAs<AdHocOcrDocumentList>
        (databaseOp, registeredNum, AdHocOcrDocumentStatus.Pending, AdHocOcrDocumentStatus.Processing);
    }

    /// <summary>
    /// Determines whether the given document is queued for ad hoc OCR.
    /// </summary>
    /// <param name="documentId"></param>
    /// <returns>true if the document is queued, otherwise false</returns>
    public bool IsDocumentQueuedForAdHocOCR(long documentId)
    {
      // A document counts as queued whenever a row exists, whatever its status.
      return (GetAdHocDocumentByID(documentId) != null);
    }

    /// <summary>
    /// Inserts the ad hoc ocr document.
    /// </summary>
    /// <param name="documentId"></param>
    /// <returns>true if successful, otherwise false</returns>
    public bool InsertAdHocOcrDocument(long documentId)
    {
      AdHocOcrDocument aoDoc =
        AdHocOcrDocument.CreateNewAdHocOcrDocument(documentId);

      // A null from CreateNewAdHocOcrDocument is reported as a failed insert.
      if ((aoDoc != null) && NewDataOperation().Insert(aoDoc))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Get particular document from,adhoc ocr table.
    /// </summary>
    /// <param name="documentId"></param>
    internal AdHocOcrDocument GetAdHocDocumentByID(long documentId)
    {
      return _getAdHocOcrDocument.ExecuteAs<AdHocOcrDocument>(
        NewDataOperation(), documentId);
    }

    /// <summary>
    /// Update the ad hoc ocr document.
    /// </summary>
    /// <param name="documentId"></param>
    /// <param name="newStatus"></param>
    /// <param name="registerNum"></param>
    /// <returns>true if row is successfully updated, otherwise false</returns>
    internal bool UpdateAdHocOcrDocument(long documentId, 
      AdHocOcrDocumentStatus newStatus, long registerNum)
    {
      bool result = true;
      // The read and the update use separate DataOperations. Success requires exactly one affected
      // row. A missing document also returns false.
      AdHocOcrDocument existingData = _getAdHocOcrDocument.ExecuteAs<AdHocOcrDocument>(
        NewDataOperation(), documentId);;
      if (existingData != null)
      {
        existingData.AdHocOcrDocumentStatus = newStatus;
        existingData.RegisterNum = registerNum;
        if (NewDataOperation().Update(existingData) != 1)
        {
          result = false;
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Removes the ad hoc ocr document.
    /// </summary>
    /// <param name="documentId"></param>
    /// <returns>the removed document if the row is successfully deleted, otherwise null</returns>
    internal AdHocOcrDocument RemoveAdHocOcrDocument(long documentId) 
    {
      // Only a document currently in Processing status is removed. For any other status, or a
      // missing row, null is returned and nothing is deleted.
      AdHocOcrDocument existingData = _getAdHocOcrDocumentWithStatus.ExecuteAs<AdHocOcrDocument>(
          NewDataOperation(), documentId, AdHocOcrDocumentStatus.Processing);
      if (existingData != null && !NewDataOperation().Delete(existingData))
      {
        // A failed delete returns null, the same as when nothing was found.
        existingData = null;
      }

      return existingData;
    }

    /// <summary>
    /// Insert AI Form Template and its record into zoneocrforms table
    /// associated with a zone property column.
    /// </summary>
    /// <param name="template"></param>
    /// <returns></returns>
    public long InsertAIForm(zoneocrform template)
    {
      // A failed insert returns 0, so 0 here means the form was not stored.
      long formnum = 0;
      if (NewDataOperation().Insert(template))
      {
        // zoneocrformnum is read back from the template after the insert. The two links below
        // depend on that key being populated by the insert.
        formnum = template.zoneocrformnum;
        // Associate ZonedAIForm with current document type
        // This information will be used to reference ZonedAIForm definition
        // By the Onbase application
        InsertAIFormByDocumentType(formnum, template.itemtypenum);
        // Associate ZonedAIForm with Generic Object 0
        InsertAIFormByDocumentType(formnum, 0);
      }
      return formnum;
    }

    private bool InsertAIFormByDocumentType(long formId, long documentTypeId)
    {
      DataOperation dataOp = NewDataOperation();
      DataObjectList<itemtypexzoneform> list = _aiQuickFormsByDocumentTypeQuery.ExecuteList<itemtypexzoneform>
        (dataOp, documentTypeId);
      // The new link goes after the highest existing seqnum for this document type. With links at
      // 0, 1 and 4, the new one gets 5. With no existing links, the start value of -1 yields 0.
      long seqnum = -1;
      foreach (itemtypexzoneform data in list)
      {
        // If the form is already linked to this document type, nothing is inserted and false is
        // returned. This makes repeat calls harmless.
        if (data.zoneocrformnum == formId)
        {
          // existing entry, don't add new record, return false
          return false;
        }
        else if (data.seqnum > seqnum)
        {
          seqnum = data.seqnum;
        }
      }
      seqnum++;

      itemtypexzoneform newrecord = new itemtypexzoneform();
      newrecord.zoneocrformnum = formId;
      newrecord.itemtypenum = documentTypeId;
      newrecord.seqnum = seqnum; // last one in the sequence

      return NewDataOperation().Insert(newrecord);
    }

    /// <summary>
    /// Insert
    /// </summary>
    /// <param name="zfident"></param>
    /// <returns></returns>
    public long InsertAIFormIdentZone(zoneformident zfident)
    {
      // 0 signals a failed insert. On success, the key is read back from the inserted object.
      if (NewDataOperation().Insert(zfident))
      {
        return zfident.zoneformidentnum;
      }
      return 0;
    }

    /// <summary>
    /// Inserts an AI form field zone.
    /// </summary>
    /// <param name="zffield"></param>
    /// <returns></returns>
    public long InsertAIFormFieldZone(zoneformfields zffield)
    {
      // 0 signals a failed insert. On success, the key is read back from the inserted object.
      if (NewDataOperation().Insert(zffield))
      {
        return zffield.zoneformfieldnum;
      }
      return 0;
    }
    #endregion

    #region Capture Phase 3 SDE Methods

    /// <summary>
    /// Method used to get ICAPVendorList filtered based on the erp id and partial vendor id
    /// </summary>
    /// <param name="erpId"></param>
    /// <param name="partialVendorDataValue"></param>
    /// <returns>ICAPVendorList used to populate the ic vendororder drop down drop down</returns>
    public ICAPVendorList GetVendorDataDropDownList(long erpId, string partialVendorDataValue)
    {
      // ERP IDs of 0 or below select the queries that span all ERPs. A null or empty partial value
      // selects the unfiltered list.
      if (erpId > 0)
      {
        // Make the filtered ICAP Vendor query for the specific ERP
        if (StringUtils.IsNotNullOrEmpty(partialVendorDataValue))
        {
          // Query is query against ERP and partial vendor data value
          return _getVendorDataDropDownListWithErpId.ExecuteListAs
            <ICAPVendorList>(NewDataOperation(), erpId, partialVendorDataValue + "*");
        }
        else
        {
          // Query is query against ERP only to return all ICAP Vendor values
          return _getAllVendorDataDropDownListWithErpId.ExecuteListAs
            <ICAPVendorList>(NewDataOperation(), erpId);
        }
      }
      else // erpid is 0
      {
        // Make the unfiltered ICAP Vendor Query for all ERPs
        if (StringUtils.IsNotNullOrEmpty(partialVendorDataValue))
        {
          // Query is given just the partial vendor data value
          return _getVendorDataDropDownList.ExecuteListAs
            <ICAPVendorList>(NewDataOperation(), partialVendorDataValue + "*");
        }
        else
        {
          // Query is a dumb query for all ICAP Vendor values
          return _getAllVendorDataDropDownList.ExecuteListAs
            <ICAPVendorList>(NewDataOperation());
        }
      }
    }

    /// <summary>
    /// Method used to get ICAPVendorList filtered based on the erp id and partial vendor Label
    /// </summary>
    /// <param name="erpId"></param>
    /// <param name="partialVendorLabelValue"></param>
    /// <returns>ICAPVendorList used to populate the ic vendorlabel drop down drop down</returns>
    public ICAPVendorList GetVendorLabelDropDownList(long erpId, string partialVendorLabelValue)
    {
      // ERP IDs of 0 or below search all ERPs. The label text gets the same "*" suffix as vendor
      // data.
      if (erpId > 0)
      {
        // Make the filtered ICAP Vendor Label query for the specific ERP
        if (StringUtils.IsNotNullOrEmpty(partialVendorLabelValue))
        {
          // Query is query against ERP and partial vendor label value
          return _getVendorLabelDropDownListWithErpId.ExecuteListAs
            <ICAPVendorList>(NewDataOperation(), erpId, partialVendorLabelValue + "*");
        }
        else
        {
          // Query is query against ERP only to return all ICAP Vendor Label values
          return _getAllVendorLabelsDropDownListWithErpId.ExecuteListAs
            <ICAPVendorList>(NewDataOperation(), erpId);
        }
      }
      else // erpid is 0
      {
        // Make the unfiltered ICAP Vendor Label Query for all ERPs
        if (StringUtils.IsNotNullOrEmpty(partialVendorLabelValue))
        {
          // Query is given just the partial vendor label value
          return _getVendorLabelDropDownList.ExecuteListAs
            <ICAPVendorList>(NewDataOperation(), partialVendorLabelValue + "*");
        }
        else
        {
          // Query is a dumb query for all ICAP Vendor Label values
          return _getAllVendorLabelsDropDownList.ExecuteListAs
            <ICAPVendorList>(NewDataOperation());
        }
      }
    }

    /// <summary>
    /// Returns a collection of ICMappedDataTypes of type DT
    /// </summary>
    /// <returns></returns>
    public ICMappedDataTypeList GetAPMappedDocumentTypes()
    {
      // The three arguments 0, 9999 and 0 are bound positionally into the query and must keep this
      // order.
      return _getAPMappedDocumentTypes.ExecuteListAs<ICMappedDataTypeList>
          (NewDataOperation(), 0L, 9999L, 0L);
      // The 0, 9999, 0 are needed to get this to work.
    }

    /// <summary>
    /// Returns a collection of ICMappedDataTypes of type KT
    /// </summary>
    /// <returns></returns>
    public ICMappedDataTypeList GetAPMappedKeywordTypes()
    {
      // Same positional arguments as the document type query.
      return _getAPMappedKeywordTypes.ExecuteListAs<ICMappedDataTypeList>
        (NewDataOperation(), 0L, 9999L, 0L);
      // The 0, 9999, 0 are needed to get this to work.
    }

    /// <summary>
    /// Returns a ICMappedDocumentType from a document type id
    /// </summary>
    /// <returns></returns>
    public ICMappedDataType GetICMappedDocumentTypeByDocumentTypeID(long documentTypeID)
    {
      return _getMappedDocumentTypeByDocumentTypeId.ExecuteAs<ICMappedDataType>
        (NewDataOperation(), documentTypeID);
    }

    /// <summary>
    /// Returns a ICMappedDocumentType from a document type id and scan queue id
    /// </summary>
    /// <returns></returns>
    public ICMappedDataType GetICMappedDocumentTypeByScanQueueAndDocumentTypeID(long scanQueueId, long documentTypeID)
    {
      return _getMappedDocumentTypeByScanQueueAndDocumentTypeId.ExecuteAs<ICMappedDataType>
        (NewDataOperation(), scanQueueId, documentTypeID);
    }

    /// <summary>
    /// Returns a ICMappedDocumentType from a document type id
    /// </summary>
    /// <returns></returns>
    public ICMappedDataType GetKeywordTypeByCaptureTypeIdAndDocumentTypeID(long captureTypeID, long documentTypeID)
    {
      return _getKeywordTypeIdByCaptureTypeIdAndDocumentTypeID.ExecuteAs<ICMappedDataType>
        (NewDataOperation(), captureTypeID, documentTypeID);
    }

    /// <summary>
    /// Returns a list of ICLearnedTag records by the vendor id 
    /// </summary>
    /// <returns></returns>
    public ICLearnedTagList GetICLearnedTagsByLayoutNum(long vendorNum)
    {
      return _getICLearnedTagsByLayoutNum.ExecuteListAs<ICLearnedTagList>
        (NewDataOperation(), vendorNum);
    }

    /// <summary>
    /// Returns a list of ICLearnedTag records by the vendor id , keytype numm and tagtext
    /// </summary>
    /// <returns></returns>
    public ICLearnedTag GetICLearnedTagsByLayoutNumKeyTypeAndTagText(long layoutNum, long keywordTypeID, string tagText)
    {
      return _getICLearnedTagsByLayoutNumKeyTypeAndTagText.ExecuteAs<ICLearnedTag>
        (NewDataOperation(), layoutNum, keywordTypeID, tagText);
    }

    /// <summary>
    /// Returns all data from the ic learned tables table that has the passed in
    /// document type number and passed in vendor num
    /// </summary>
    /// <returns></returns>
    public ICLearnedTableDefiniton GetICLearnedTableDefinitionByDocTypeAndLayoutNum(long itemTypeNum, long layoutNum)
    {
      return _getICLearnedTableDefinitionByDocTypeAndVendorID.ExecuteAs<ICLearnedTableDefiniton>
        (NewDataOperation(), itemTypeNum, layoutNum);
    }

    /// <summary>
    /// Gets all line items that have line item learning
    /// </summary>
    /// <returns></returns>
    public ICLearnedTableDefinitonList GetAllVendorLineIemTableLearning()
    {
      // The query has no filter, so every row of aitablestats is returned.
      return Select.From<FenteLor.aitablestats> ().EndQuery.ExecuteListAs<ICLearnedTableDefinitonList>
         (NewDataOperation());
    }

    #endregion
  }
}
