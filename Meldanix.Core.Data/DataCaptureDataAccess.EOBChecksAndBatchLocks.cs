namespace Meldanix.Core.Data
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Meldanix.Common.Core;
  using Meldanix.Core.Batch;
  using static Meldanix.Core.Document;
  using Meldanix.Data;
  using Meldanix.Data.DynamicQuery;
  using Meldanix.Data.StaticQuery;
  using Meldanix.Data.Legacy;
  using FenteLor;
  using Meldanix.Common.DataCapture;
  using Select = Meldanix.Data.DynamicQuery.Select;

  /// <summary>
  /// Object that contains all the DB level methods related to DataCapture
  /// </summary>
  public partial class DataCaptureDataAccess : DataAccessBase
  {
    #region Public Members

    /// <summary>
    /// Sets the EOB code definition to update.
    /// </summary>
    /// <param name="claim">The eob claim.</param>
    /// <param name="detail">The detail.</param>
    /// <param name="codeDefinition">definition to update</param>
    /// <returns></returns>
    public bool UpdateEOBCodeDefinitionRecord(EOBClaim claim,
      EOBClaimDetail detail, EOBCodeDefinition codeDefinition)
    {
      if (claim == null)
        throw new ArgumentNullException("eobClaim");

      if (detail == null)
        throw new ArgumentNullException("claimDetail");

      if (codeDefinition == null)
        throw new ArgumentNullException("codeDefinition");


      // Returns true when no definition with this code item number is stored, so a missing row
      // counts as success and nothing is inserted.
      bool recordUpdated = true;

      var whereClauseCondition = new WhereClause();
      whereClauseCondition.Add(rcmcapturecodes.Columns.CODEITEMNUM,
        codeDefinition.CodeItemNum);
      // The stored record is loaded and then changed, so columns not set below keep their stored
      // values.
      ICEOBCodeDefinition definitionFromDatabase
        = NewDataOperation().Select<ICEOBCodeDefinition>(whereClauseCondition);

      if (definitionFromDatabase != null)
      {
        definitionFromDatabase.CodeAbbrev = codeDefinition.Code;
        definitionFromDatabase.CodeDefinition = codeDefinition.CodeDefinition;
        definitionFromDatabase.CodeType = (long)codeDefinition.ClassifiedCodeType;

        long rowsAffected = NewDataOperation().Update(definitionFromDatabase, whereClauseCondition);
        // Any affected row count other than exactly one is reported as failure, including zero
        // rows.
        if (rowsAffected != 1)
          recordUpdated = false;
      }

      return recordUpdated;
    }

    /// <summary>
    /// Upserts the eob check.
    /// </summary>
    /// <param name="check">The check to be inserted or updated.</param>
    /// <returns>
    /// True if the passed in eob check is inserted or updated.
    /// </returns>
    public bool InsertOrUpdateEOBCheck(EOBCheck check)
    {
      // The check id decides the path: no stored row means an insert, and an existing row means an
      // update of that row.
      bool success = true;

      var whereClause = new WhereClause();
      whereClause.Add(rcmcapturecheck.Columns.RCMCAPCHECKNUM, check.EOBCheckId);
      ICEOBCheck existingCheck = NewDataOperation().Select<ICEOBCheck>(whereClause);

      if (existingCheck == null)
      {
        success = InsertEOBCheckRecord(check);
      }
      else
      {
        success = UpdateEOBCheckRecord(existingCheck, check);
      }

      return success;
    }

    /// <summary>
    /// Method to update the EOB Check in the database.
    /// </summary>
    /// <param name="existingCheck">The existing check.</param>
    /// <param name="updatedCheck">The updated check.</param>
    /// <returns></returns>
    private bool UpdateEOBCheckRecord(ICEOBCheck existingCheck,
                                      EOBCheck updatedCheck)
    {
      if (updatedCheck == null)
      {
        throw new ArgumentNullException("check");
      }

      bool success = true;

      // A null existing check skips the update and still returns true.
      if (existingCheck != null)
      {
        existingCheck.CheckAccountNumber = updatedCheck.CheckAccountNumber;
        existingCheck.CheckRoutingNumber = updatedCheck.CheckRoutingNumber;
        existingCheck.CheckAmount = updatedCheck.CheckAmount;
        // Dates below the database minimum (for example an unset DateTime.MinValue) are stored as
        // the empty-time value instead of the raw date.
        existingCheck.CheckDate = updatedCheck.CheckDate < DATABASE_MIN_DATETIME
          ? BelviZaEmptyTime.Value
          : updatedCheck.CheckDate;
        existingCheck.CheckNumber = updatedCheck.CheckNumber;

        var whereClause = new WhereClause();
        whereClause.Add(rcmcapturecheck.Columns.RCMCAPCHECKNUM,
                updatedCheck.EOBCheckId);

        long rowsAffected
          = NewDataOperation().Update(existingCheck, whereClause);

        // Returns false unless exactly one row was updated.
        if (rowsAffected != 1)
        {
          success = false;
        }
      }

      return success;
    }

    /// <summary>
    /// Updates the EOB extraction data in the database.
    /// </summary>
    /// <param name="documentId">The document id.</param>
    /// <param name="batchId">The batch id.</param>
    /// <param name="extractedDoc">The extracted doc.</param>
    /// <returns></returns>
    public bool UpdateEOBExtractionData(long documentId, long batchId,
                                        ExtractedDocument extractedDoc)
    {
      if (extractedDoc == null)
      {
        throw new ArgumentNullException("extractedDoc");
      }

      bool success = true;
      var whereClause = new WhereClause();
      whereClause.Add(rcmcaptureextracteddata.Columns.ITEMNUM, documentId);
      // The row is read before it is deleted because its blob number is needed afterwards to
      // delete the matching blob row.
      rcmcaptureextracteddata extractedData
          = NewDataOperation().Select<rcmcaptureextracteddata>(whereClause);

      // Only need to delete the blob.  Don't need to delete header data 
      // because it will get overwritten when the new xml is stored
      NewDataOperation().Delete<rcmcaptureextracteddata>(whereClause);

      if (extractedData != null)
      {
        var blobWhereClause = new WhereClause();
        blobWhereClause.Add(rcmcapextractedblob.Columns.OBBLOBNUM,
                extractedData.obblobnum);
        NewDataOperation().Delete<rcmcapextractedblob>(blobWhereClause);
      }

      // The old row and blob are already deleted at this point, so a failed store leaves the
      // document with no extracted data, and false is returned.
      if (StoreEOBExtractionData(documentId, batchId, extractedDoc) <= 0)
      {
        success = false;
      }

      return success;
    }

    /// <summary>
    /// Method to Lock a batch for a given product context
    /// </summary>
    /// <param name="batchId">The batch id.</param>
    /// <param name="productContext">The product context such as
    /// eClaims or Payment Posting</param>
    /// <param name="reacquireLock">Boolean that says whether the lock should
    /// be reacquired</param>
    /// <returns>Returns true if the batch has be locked, false if not.
    /// </returns>
    public bool LockBatch(long batchId,
            ProductContext productContext,
            bool reacquireLock)
    {
      var lockManager = new LockManager(_session);
      var batch = BatchScan.FromID(_session, batchId);

      // A failed batch lookup above is thrown before this try block, so it is not turned into a
      // false return.
      try
      {
        // Only these contexts may lock, and all of them take the same manual lock. Any other
        // context throws, is caught below, and returns false.
        switch (productContext)
        {
          case ProductContext.ERA:
          case ProductContext.ERROR_RESOLUTION:
          case ProductContext.GENERAL_BATCH:
          case ProductContext.EOB:
          case ProductContext.EPROCESSING:
          case ProductContext.EPROCESSING_KEYING:
          case ProductContext.EPROCESSING_VERIFY:
          case ProductContext.PAYMENT_POSTING:
            break;
          default:
            throw new NotImplementedException(
              string.Format("Batch locking does not apply for product context '{0}'.",
                productContext));
        }

        LockType lockType = LockType.Manual;

        // reacquireLock is passed through unchanged to the batch lock call.
        batch.Lock(lockType, reacquireLock);
      }
      catch (BatchLockedException ex)
      {
        DCLoggingManager.Logger.Error(
          string.Format("Meldanix.Core.BatchLockedException on batch # '{0}' during locking.",
            batch.ID),
          ex);

        return false;
      }
      catch (InvalidOperationException ex)
      {
        DCLoggingManager.Logger.Error(
         string.Format("InvalidOperationException on batch # '{0}' during locking.",
           batch.ID),
         ex);

        return false;
      }
      catch (LockedByAnotherUserException ex)
      {
        DCLoggingManager.Logger.Error(
          string.Format("Meldanix.Core.LockedByAnotherUserException on batch # '{0}' during locking.",
            batch.ID),
          ex);

        return false;
      }
      catch (Exception ex)
      {
        DCLoggingManager.Logger.Error(
          string.Format("Exception on batch # '{0}' during locking.", batch.ID),
          ex);

        return false;
      }

      return true;
    }

    /// <summary>
    /// Method to unlock a batch
    /// </summary>
    /// <param name="batchId">The batch id.</param>
    /// <param name="productContext">The product context such as
    /// eClaims or Payment Posting</param>
    /// <returns>Returns true if the batch has be unlocked, false if not.
    /// </returns>
    public bool UnlockBatch(long batchId, ProductContext productContext)
    {
      var lockManager = new LockManager(_session);
      IBatch batch = BatchScan.FromID(_session, batchId);

      try
      {
        // Unlocking accepts the same set of contexts as LockBatch.
        switch (productContext)
        {
          case ProductContext.ERA:
          case ProductContext.ERROR_RESOLUTION:
          case ProductContext.GENERAL_BATCH:
          case ProductContext.EOB:
          case ProductContext.EPROCESSING:
          case ProductContext.EPROCESSING_KEYING:
          case ProductContext.EPROCESSING_VERIFY:
          case ProductContext.PAYMENT_POSTING:
            break;
          default:
            throw new NotImplementedException(
              string.Format("Batch unlocking does not apply for product context '{0}'.",
                productContext));
        }

        LockType lockType = LockType.Manual;
        batch.Unlock(lockType);
      }
      catch (ApplicationException ex)
      {
        DCLoggingManager.Logger.Error(
          string.Format("ApplicationException on batch # '{0}' during unlocking.",
            batch.ID),
          ex);

        return false;
      }
      catch (Exception ex)
      {
        DCLoggingManager.Logger.Error(
          string.Format("Exception on batch # '{0}' during unlocking.", batch.ID),
          ex);

        return false;
      }

      return true;
    }

    /// <summary>
    /// Get the count of payor rows
    /// </summary>
    /// <returns></returns>
    public long GetPayorRowCount()
    {
      long payorCount = 0;
      Dictionary<long, long> payorrows = new Dictionary<long, long>();
      foreach (AggregateDataObject payorDataObject in _getPayorRowsQuery.ExecuteList(NewDataOperation()))
      {
        rcmcapturepayordata adata = payorDataObject.GetDataObject<rcmcapturepayordata>();
        // Dictionary.Add throws on a duplicate key, so the query must return each payor item
        // number only once.
        payorrows.Add(adata.payoritemnum, (long)payorDataObject.GetSqlCount(((DatabaseColumn)rcmcapturepayordata.Columns.PAYORITEMNUM)).Value);
        }
      // The loop adds each entry's count to the total, so the result is the sum over all entries.
      // With no rows it stays 0.
      foreach (KeyValuePair<long, long> thispayor in payorrows)
      { payorCount += thispayor.Value; }

      return payorCount;
    }

    /// <summary>
    /// Get the count of EOB Learned Data Rows
    /// </summary>
    /// <returns></returns>
    public long GetEOBLearnedDataRowCount()
    {
      long? eobDataCount = 0;
      IEnumerable<AggregateDataObject> eobLearnedRows = _getEOBLearnedDataRowQuery.ExecuteList(NewDataOperation());
      // An empty or null result returns 0 right away.
      if (eobLearnedRows != null && eobLearnedRows.HasItems())
      {
        // Only the first aggregate row is read, so the query is expected to return its count in a
        // single row.
        eobDataCount = eobLearnedRows.First().GetSqlCount(((DatabaseColumn)rcmcapextractedblob.Columns.OBBLOBNUM));
      }
      else { return 0; }
      // A null SQL count, such as one taken over no rows, is reported as 0.
      if (eobDataCount == null) { return 0; }
      return eobDataCount.Value;
    }
    #endregion
    #region Private Methods
    /// <summary>
    /// Gets the layout match identifiers.
    /// </summary>
    private IQuery GetICAPVendorIdentifierSearchQuery(string searchValue)
    {
      var query = new DynamicQuery();
      var select = Select.From<ailayoutidentifiers>().End;
      Where where;
      // Any asterisk in the search value switches the match from equality to LIKE. The value
      // itself is bound later, because only a value placeholder is added here.
      if (searchValue.Contains("*"))
      {
        where = Where
            .Column(ailayoutidentifiers.Columns.IDENTIFIERVALUE)
            .Like.Value.End;
      }
      else
      {
        where = Where
            .Column(ailayoutidentifiers.Columns.IDENTIFIERVALUE)
            .Equals.Value.End;
      }
      query.Add(select);
      query.Add(where);
      return query.Compile();
    }
    #endregion
  }
}
