/*
 * Reads and writes SAP ILM retention and legal-hold rows through the database context inherited
 * from DataAccess. SaveArchiveLinkReference creates the retention row for a document and sets the
 * document's retentionactive flag. The retention lookups then find that row by resource name or
 * document id, always filtering on ilmstatus 1. SaveExtraArchiveLinkReference changes dates and
 * legal holds, GetArchiveLinkReference reads them back in SAP date form, and
 * CheckConstraintBeforeDeletion either reports a constraint or sets ilmstatus to 0, after which
 * those lookups no longer match the row. Writes are grouped in one database transaction per call,
 * and status results are HTTP codes or ILMConstraint values cast to int.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;

using Meldanix.Logging;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using FenteLor;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.SAPIntegration.Common.Data.ILM
{
  /// <summary>
  /// Holds no fields of its own; all database work goes through the inherited _dbContext.
  /// </summary>
  public class SAPILMDataAccess : DataAccess
  {
    public SAPILMDataAccess(string dataSourceName) : base(dataSourceName)
    {}
    /// <summary>
    /// Returns the active retention row (ilmstatus 1) for a resource name as an
    /// ArchiveLinkILMReference with dates in SAP format, or null when no row matches; errors are
    /// logged and rethrown.
    /// </summary>
    public ArchiveLinkILMReference GetArchiveLinkReference(string emptyBinResourceName)
    {
      Logger.ILogger.LogTraceProfile(LogLevel.Trace, "=== Start of GetArchiveLinkReference for ResourceName  ===> " + emptyBinResourceName);
      
      try
      {
        ArchiveLinkILMReference alinkilm_ref = null;
        // The LEGALHOLDSTATUS = 1 test sits in the ON clause rather than in WHERE, so a retention
        // row without an active hold is still returned, just without legal-hold data.
        var qry = Meldanix.Data.StaticQuery.Select.Columns(FenteLor.sapilmretention.Columns.All, FenteLor.sapilmlegalhold.Columns.All)
                                            .From<FenteLor.sapilmretention>().LeftOuterJoin<FenteLor.sapilmlegalhold>()
                                            .On.Column(FenteLor.sapilmretention.Columns.SAPDOCID).Equals.Column(FenteLor.sapilmlegalhold.Columns.SAPDOCID).And.Column(FenteLor.sapilmretention.Columns.ARCHIVELINKDOCNUM).Equals.Column(FenteLor.sapilmlegalhold.Columns.ARCHIVELINKDOCNUM).And.Column(FenteLor.sapilmlegalhold.Columns.LEGALHOLDSTATUS).Equals.ConstantValue(1)
                                            .Where.Column(FenteLor.sapilmretention.Columns.EMPTYBINRESOURCE).Equals.Value.And.Column(FenteLor.sapilmretention.Columns.ILMSTATUS).Equals.ConstantValue(1).EndQuery;

        // The resource name binds to the single Value placeholder; SingleOrDefault gives null for
        // no row and throws if more than one active retention row shares the name.
        var aggDataObject = _dbContext.Execute(qry, emptyBinResourceName)
                                      .SingleOrDefault();

        if(aggDataObject != null)
        {
          sapilmretention ilmpayload = aggDataObject.GetDataObject<sapilmretention>();
          // The code treats this as possibly absent when no active hold was joined, which is why
          // legalHoldCaseId below is read with the null-conditional operator.
          sapilmlegalhold legal_hold = aggDataObject.GetDataObject<sapilmlegalhold>();

          // Empty text columns are mapped to null here, the reverse of SaveArchiveLinkReference,
          // which stores missing values as empty strings; legalHoldCaseId is null both when no
          // hold is joined and when its case id is empty.
          alinkilm_ref = new ArchiveLinkILMReference()
          {
            expiration_date = ArchiveLinkILMService.ConvertToSAPDateFormat(ilmpayload.ilmexpirationdate),
            start_of_retention = ArchiveLinkILMService.ConvertToSAPDateFormat(ilmpayload.startofretention),
            compulsory_destruction_date = ArchiveLinkILMService.ConvertToSAPDateFormat(ilmpayload.ilmdestructiondate),
            al_store_date = ArchiveLinkILMService.ConvertToSAPDateFormat(ilmpayload.alstoredate),
            al_sid = !String.IsNullOrEmpty(ilmpayload.alsid) ? ilmpayload.alsid : null,
            al_doc_id = !String.IsNullOrEmpty(ilmpayload.sapdocid) ? ilmpayload.sapdocid : null,
            al_obj_id = !String.IsNullOrEmpty(ilmpayload.alobjid) ? ilmpayload.alobjid : null,
            al_doc_class = !String.IsNullOrEmpty(ilmpayload.aldoclass) ? ilmpayload.aldoclass : null,
            al_doc_type = !String.IsNullOrEmpty(ilmpayload.aldoctype) ? ilmpayload.aldoctype : null,
            al_obj_type = !String.IsNullOrEmpty(ilmpayload.alobjtype) ? ilmpayload.alobjtype : null,
            al_crep_id = !String.IsNullOrEmpty(ilmpayload.alcrepid) ? ilmpayload.alcrepid : null,
            al_table = !String.IsNullOrEmpty(ilmpayload.altable) ? ilmpayload.altable : null,
            al_mime_type = !String.IsNullOrEmpty(ilmpayload.almimetype) ? ilmpayload.almimetype : null,
            origin = !String.IsNullOrEmpty(ilmpayload.ilmorigin) ? ilmpayload.ilmorigin : null,
            resourceName = !String.IsNullOrEmpty(ilmpayload.emptybinresource) ? ilmpayload.emptybinresource : null,
            legalHoldCaseId = String.IsNullOrEmpty(legal_hold?.legalcase) ? null : legal_hold?.legalcase
          };
        }

        Logger.ILogger.LogTraceProfile(LogLevel.Trace, "=== End of GetArchiveLinkReference for ResourceName  ===> " + emptyBinResourceName);
        
        return alinkilm_ref;
      }
      catch(Exception ex)
      {
        Logger.ILogger.LogErrorProfile(LogLevel.Error, ex, "Error during GetArchiveLinkReference for resource " + emptyBinResourceName);
        throw;
      }
    }
    
    /// <summary>
    /// Starts retention for one document and returns an HTTP status: 404 when no row has that
    /// SAPDOCID with a status other than Deleted and retentionactive 0, 200 after setting the flag
    /// and inserting the retention row, and 501 when the loaded document's flag is not 0.
    /// </summary>
    public int SaveArchiveLinkReference(in ArchiveLinkILMReference alinkReference)
    {
      try
      {
        var qry = Meldanix.Data.StaticQuery.Select.From<FenteLor.sapdocument>()
                                    .Where.Column(FenteLor.sapdocument.Columns.SAPDOCID).Equals.Value
                                    .And.Column(FenteLor.sapdocument.Columns.STATUS).NotEquals.Value
                                    .And.Column(FenteLor.sapdocument.Columns.RETENTIONACTIVE).Equals.ConstantValue(0)
                                    .EndQuery;

        // Arguments bind to the Value placeholders in order: the doc id to the SAPDOCID test and
        // Deleted to the STATUS NotEquals test.
        var aggDataObject = _dbContext.Execute(qry, alinkReference.al_doc_id ,SAPDocumentInfo.DocStatus.Deleted)
                                                                              .SingleOrDefault();

        if (aggDataObject == null)
        {
          Logger.ILogger.LogTraceProfile(LogLevel.Warning, "=== SaveArchiveLinkReference for DocId === " + alinkReference.al_doc_id + " returns HttpStatusCode.NotFound ");
          return (int)HttpStatusCode.NotFound;
        }

        var document = aggDataObject.GetDataObject<sapdocument>();

        if(document.retentionactive == 0)
        {
          // Both the flag update and the insert run inside this transaction, and any exception
          // before Commit skips the Commit call.
          using (Meldanix.Data.DatabaseTransaction transaction = _dbContext.BeginTransaction())
          {
              //First update the document
              document.retentionactive = 1L;
              _dbContext.Update(document);

              //Then create the new retention object for the document
              var retention = new sapilmretention();
              // Both key columns are copied from the stored document rather than the request,
              // because every later join matches on SAPDOCID and ARCHIVELINKDOCNUM together.
              retention.archivelinkdocnum = document.archivelinkdocnum;
              retention.sapdocid = document.sapdocid;
              retention.emptybinresource = alinkReference.resourceName;
              // Parsed with the current culture, so the incoming string must be in a form that
              // culture accepts; a null or unparsable value throws before Commit and is logged and
              // rethrown below.
              retention.ilmdestructiondate = System.DateTime.Parse(alinkReference.compulsory_destruction_date,CultureInfo.CurrentCulture);
              retention.alstoredate = System.DateTime.Parse(alinkReference.al_store_date,CultureInfo.CurrentCulture);
              retention.legalholdactive = 0L;
              retention.datecreated = System.DateTime.UtcNow;	
              // Status 1 is the value every retention lookup in this class filters on, so the new
              // row becomes visible to GetArchiveLinkReference and SaveExtraArchiveLinkReference.
              retention.ilmstatus = 1L;
              // Optional ArchiveLink fields fall back to empty strings, so none of these eight
              // fields is left null.
              retention.altable = !String.IsNullOrEmpty(alinkReference.al_table) ? alinkReference.al_table : String.Empty;
              retention.alobjtype = !String.IsNullOrEmpty(alinkReference.al_obj_type) ? alinkReference.al_obj_type : String.Empty;
              retention.aldoctype = !String.IsNullOrEmpty(alinkReference.al_doc_type) ? alinkReference.al_doc_type : String.Empty;
              retention.aldoclass = !String.IsNullOrEmpty(alinkReference.al_doc_class) ? alinkReference.al_doc_class : String.Empty;
              retention.alobjid = !String.IsNullOrEmpty(alinkReference.al_obj_id) ? alinkReference.al_obj_id : String.Empty;
              retention.almimetype = !String.IsNullOrEmpty(alinkReference.al_mime_type) ? alinkReference.al_mime_type : String.Empty;
              retention.alcrepid = !String.IsNullOrEmpty(alinkReference.al_crep_id) ? alinkReference.al_crep_id : String.Empty;
              retention.alsid = !String.IsNullOrEmpty(alinkReference.al_sid) ? alinkReference.al_sid : String.Empty;
              
              _dbContext.Insert(retention
                                , false //do not checkForDuplicateKeys
                                );
              
              //Commit transaction
              transaction.Commit();
          }

          return (int)HttpStatusCode.OK;
        }
        else
        {
          Logger.ILogger.LogTraceProfile(LogLevel.Warning, "=== SaveArchiveLinkReference for DocId === " + alinkReference.al_doc_id + " will return HttpStatusCode.NotImplemented ");
          return (int)HttpStatusCode.NotImplemented;
        }
      }
      catch(Exception ex)
      {
        Logger.ILogger.LogErrorProfile(LogLevel.Error, ex, "=== Error in SaveArchiveLinkReference for DocId === " + alinkReference.al_doc_id);
        throw;
      }
    }
   
    /// <summary>
    /// Applies retention dates and legal-hold changes to the active retention row for
    /// alinkReference.resourceName and fills ilmKeywordsDict with the changed values for the
    /// caller. It returns 500 when no active row exists, 412 when the new expiration date is not in
    /// the future, and otherwise 200 after committing.
    /// </summary>
    public int SaveExtraArchiveLinkReference(in ArchiveLinkILMReference alinkReference, ref Dictionary<string, object> ilmKeywordsDict)
    {
      try
      {
        var qry = Meldanix.Data.StaticQuery.Select.From<FenteLor.sapilmretention>()
                                                .Where.Column(FenteLor.sapilmretention.Columns.EMPTYBINRESOURCE).Equals.Value
                                                .And.Column(FenteLor.sapilmretention.Columns.ILMSTATUS).Equals.ConstantValue(1)
                                                .EndQuery;

        var aggDataObject = _dbContext.Execute(qry, alinkReference.resourceName)
                                      .SingleOrDefault();

        if(aggDataObject == null)
        {
          // This return comes before Clear, so in this case the caller's dictionary keeps whatever
          // it held before.
          return (int)HttpStatusCode.InternalServerError;
        }


        //Start constructing transaction
        using (Meldanix.Data.DatabaseTransaction transaction = _dbContext.BeginTransaction())
        {
          sapilmretention ilmpayload = aggDataObject.GetDataObject<sapilmretention>();
          sapilmlegalhold legalholdobj = null;
          // Cleared first, so on every later path the dictionary holds only what this call adds;
          // the 412 return leaves it empty.
          ilmKeywordsDict.Clear();

          // Dates change only when both strings are present; if either is missing, neither is
          // applied and no date keywords are added.
          if(!String.IsNullOrEmpty(alinkReference.start_of_retention) && !String.IsNullOrEmpty(alinkReference.expiration_date)){

            ilmpayload.startofretention = System.DateTime.Parse(alinkReference.start_of_retention, CultureInfo.CurrentCulture);
            var destruction_date = System.DateTime.Parse(alinkReference.expiration_date, CultureInfo.CurrentCulture);

            //Destruction for the document should have been invoked but this process did not run, so return an error
            if (destruction_date.CompareTo(System.DateTime.UtcNow) <= 0)
            {
              Logger.ILogger.LogTraceProfile(LogLevel.Error, "=== HttpStatusCode.PreconditionFailed error in SaveExtraArchiveLinkReference()  === " + alinkReference.expiration_date);
              return (int)HttpStatusCode.PreconditionFailed;
            }

            ilmpayload.ilmexpirationdate = destruction_date;
            // Keyword dates use the 14-digit yyyyMMddHHmmss pattern; the destruction date comes
            // from the stored row, which this method never changes, while the other two are the
            // values just parsed.
            ilmKeywordsDict.Add("SAP ILM Destruction Date", ilmpayload.ilmdestructiondate.ToString("yyyyMMddHHmmss"));
            ilmKeywordsDict.Add("SAP ILM Retention Active", "1");
            ilmKeywordsDict.Add("SAP ILM Retention Start Date", ilmpayload.startofretention.ToString("yyyyMMddHHmmss"));
            ilmKeywordsDict.Add("SAP ILM Expiration Date", ilmpayload.ilmexpirationdate.ToString("yyyyMMddHHmmss"));
          }
        
          // ADD and REM are compared case-sensitively and cannot both match, so each legal-hold
          // key is added at most once and Add cannot hit a duplicate key.
          if(!String.IsNullOrEmpty(alinkReference.legal_hold) && alinkReference.legal_hold.Equals("ADD"))
          {
            legalholdobj = new sapilmlegalhold();
            legalholdobj.archivelinkdocnum = ilmpayload.archivelinkdocnum;
            legalholdobj.sapdocid = ilmpayload.sapdocid;       
            legalholdobj.legalholdstatus = 1L;
            legalholdobj.legalcase = alinkReference.legalHoldCaseId;
            legalholdobj.datecreated = System.DateTime.UtcNow;
            ilmpayload.legalholdactive = 1L;
            // Stored as a boxed long, unlike the string "1" used for the retention-active keyword.
            ilmKeywordsDict.Add("SAP ILM LegalHold Active", ilmpayload.legalholdactive);
            ilmKeywordsDict.Add("SAP ILM LegalHold CaseID", legalholdobj.legalcase);
            _dbContext.Insert(legalholdobj
                                , false //do not checkForDuplicateKeys
                                );
          }

          if(!String.IsNullOrEmpty(alinkReference.legal_hold) && alinkReference.legal_hold.Equals("REM"))
          {
             //For removal we need to update the legalholdstatus to 0
            qry = Meldanix.Data.StaticQuery.Select.From<FenteLor.sapilmlegalhold>()
                                                .Where.Column(FenteLor.sapilmlegalhold.Columns.ARCHIVELINKDOCNUM).Equals.Value
                                                .And.Column(FenteLor.sapilmlegalhold.Columns.SAPDOCID).Equals.Value
                                                .And.Column(FenteLor.sapilmlegalhold.Columns.LEGALHOLDSTATUS).Equals.ConstantValue(1)
                                                .EndQuery;

            // Binds the retention row's document number and id; if no active hold row exists,
            // nothing changes and no legal-hold keywords are added.
            var aggDataObject_legalhold = _dbContext.Execute(qry, ilmpayload.archivelinkdocnum, ilmpayload.sapdocid)
                                                    .SingleOrDefault();

            if(aggDataObject_legalhold != null){
                legalholdobj = aggDataObject_legalhold.GetDataObject<sapilmlegalhold>();
                legalholdobj.legalholdstatus = 0L;
                legalholdobj.datemodified = System.DateTime.UtcNow;
                ilmpayload.legalholdactive = 0L;
                ilmKeywordsDict.Add("SAP ILM LegalHold Active", ilmpayload.legalholdactive);
                ilmKeywordsDict.Add("SAP ILM LegalHold CaseID", String.Empty);
                _dbContext.Update(legalholdobj);
            }
          }

          //Then save SQL object
          ilmpayload.datemodified = System.DateTime.UtcNow;
          // Kept at 1 so the row stays visible to the ilmstatus 1 lookups; the row is updated even
          // when neither the dates nor a hold changed.
          ilmpayload.ilmstatus = 1L;
          _dbContext.Update(ilmpayload);
          transaction.Commit();

          // SAPDOCID is added only alongside other keywords, so an empty dictionary means no
          // keyword values changed.
          if(ilmKeywordsDict.Any())
          {
            ilmKeywordsDict.Add("SAPDOCID",ilmpayload.sapdocid);
          }

          return (int)HttpStatusCode.OK;
        }
      }
      catch(Exception ex)
      {
        Logger.ILogger.LogErrorProfile(LogLevel.Error, ex, "Error during UpdateAdditionalALinkProperties for " + alinkReference.resourceName);
        throw;
      }
    }

    /// <summary>
    /// Decides whether a document may be deleted and returns an ILMConstraint as int: NONE when it
    /// has no active retention or when no constraint holds, and EXPIRATIONDATE or LEGALHOLD with a
    /// message in responseMsg otherwise. When the checks pass, it also clears the retention and any
    /// active hold in one transaction, so a later call for the same id returns NONE at once.
    /// </summary>
    public int CheckConstraintBeforeDeletion(string sapdocid, out string responseMsg)
    {
      try
      {
        //By default means that there is no error, do the delete ops.
        var ilmconstraint = ILMConstraint.NONE;
        responseMsg = String.Empty;
        // The ILMSTATUS test in WHERE drops documents without a matching retention row even though
        // that join is outer; the legal-hold join keeps its status test in ON, so documents
        // without an active hold still match.
        var qry = Meldanix.Data.StaticQuery.Select.Columns(FenteLor.sapdocument.Columns.All, FenteLor.sapilmretention.Columns.All, FenteLor.sapilmlegalhold.Columns.All)
                                            .From<FenteLor.sapdocument>().LeftOuterJoin<FenteLor.sapilmretention>()
                                            .On.Column(FenteLor.sapdocument.Columns.SAPDOCID).Equals.Column(FenteLor.sapilmretention.Columns.SAPDOCID).And.Column(FenteLor.sapdocument.Columns.ARCHIVELINKDOCNUM).Equals.Column(FenteLor.sapilmretention.Columns.ARCHIVELINKDOCNUM)
                                            .LeftOuterJoin<FenteLor.sapilmlegalhold>().On.Column(FenteLor.sapilmretention.Columns.SAPDOCID).Equals.Column(FenteLor.sapilmlegalhold.Columns.SAPDOCID).And.Column(FenteLor.sapilmretention.Columns.ARCHIVELINKDOCNUM).Equals.Column(FenteLor.sapilmlegalhold.Columns.ARCHIVELINKDOCNUM).And.Column(FenteLor.sapilmlegalhold.Columns.LEGALHOLDSTATUS).Equals.ConstantValue(1)
                                            .Where.Column(FenteLor.sapdocument.Columns.SAPDOCID).Equals.Value.And.Column(FenteLor.sapdocument.Columns.RETENTIONACTIVE).Equals.ConstantValue(1)
                                            .And.Column(FenteLor.sapilmretention.Columns.ILMSTATUS).Equals.ConstantValue(1)
                                            .EndQuery;

        var aggDataObject = _dbContext.Execute(qry, sapdocid)
                                      .SingleOrDefault();

        // A document that is not retention-active, or has no active retention row, has nothing
        // restricting its deletion.
        if(aggDataObject == null)
        {
          return (int)ilmconstraint;
        }
          
        sapdocument doc = aggDataObject.GetDataObject<sapdocument>();
        sapilmretention ilmpayload = aggDataObject.GetDataObject<sapilmretention>();
        sapilmlegalhold legalholdobj = aggDataObject.GetDataObject<sapilmlegalhold>();

        //Make sure that the payload records exist
        if(doc == null || ilmpayload == null)
        {
          return (int)ilmconstraint;
        }

        var ilmdestructiondateexp = ilmpayload.ilmexpirationdate;
        
        //First check ilm destruction date expiration for document sapdocid
        if (ilmdestructiondateexp.CompareTo(_dbContext.GetDatabaseDateTimeOffset().DateTime) > 0)
        {
          responseMsg = "ILM ExpirationDate constraint '" + ArchiveLinkILMService.ConvertToSAPDateFormat(ilmpayload.ilmexpirationdate) + "' is active; document is locked for deletion";
          ilmconstraint = ILMConstraint.EXPIRATIONDATE;
          return (int)ilmconstraint;
        }

        // Reached only once the expiration date has passed; because the join already requires
        // status 1, any loaded hold is active.
        if(legalholdobj is not null && legalholdobj.legalholdstatus == 1)
        {
          responseMsg = "ILM Legal Hold constraint '" + legalholdobj.legalcase + "' is active; document is locked for deletion";
          ilmconstraint = ILMConstraint.LEGALHOLD;
          return (int)ilmconstraint;
        }    

       //Construct and execute transaction here, set retention and status to 0
        using (Meldanix.Data.DatabaseTransaction transaction = _dbContext.BeginTransaction())
        {
          //First update the document
          doc.retentionactive = 0L;

          //Then update retention object for the document
          ilmpayload.datemodified = System.DateTime.UtcNow;
          // Setting ilmstatus to 0 takes the row out of every ilmstatus 1 lookup, which ends the
          // retention for this document.
          ilmpayload.ilmstatus = 0L;
          ilmpayload.legalholdactive = 0L;

          if(legalholdobj is not null)
          {
            legalholdobj.datemodified = System.DateTime.UtcNow;
            legalholdobj.legalholdstatus = 0L;
            _dbContext.Update(legalholdobj);
          }

          _dbContext.Update(doc);
          _dbContext.Update(ilmpayload);

          //Commit transaction
          transaction.Commit();
        }

        return (int)ilmconstraint;
      }
      catch(System.Exception)
      {
        // Rethrows without logging, unlike the other methods in this class.
        throw;
      }
    }
    /// <summary>
    /// Lists retention rows due for destruction: the document is retention-active and not Deleted,
    /// the row has status 1, its expiration date is not after its destruction date, and its
    /// destruction date is earlier than the database's current time.
    /// </summary>
    public List<sapilmretention> CompulsoryDestructionOfObject()
    {
      try
      {
        var qry = Meldanix.Data.StaticQuery.Select.Columns(FenteLor.sapilmretention.Columns.All)
                                            .From<FenteLor.sapdocument>().LeftOuterJoin<FenteLor.sapilmretention>()
                                            .On.Column(FenteLor.sapdocument.Columns.SAPDOCID).Equals.Column(FenteLor.sapilmretention.Columns.SAPDOCID).And.Column(FenteLor.sapdocument.Columns.ARCHIVELINKDOCNUM).Equals.Column(FenteLor.sapilmretention.Columns.ARCHIVELINKDOCNUM)
                                            .LeftOuterJoin<FenteLor.sapilmlegalhold>().On.Column(FenteLor.sapilmretention.Columns.SAPDOCID).Equals.Column(FenteLor.sapilmlegalhold.Columns.SAPDOCID).And.Column(FenteLor.sapilmretention.Columns.ARCHIVELINKDOCNUM).Equals.Column(FenteLor.sapilmlegalhold.Columns.ARCHIVELINKDOCNUM)
                                            .Where.Column(FenteLor.sapdocument.Columns.RETENTIONACTIVE).Equals.ConstantValue(1)
                                            .And.Column(FenteLor.sapdocument.Columns.STATUS).NotEquals.ConstantValue(SAPDocumentInfo.DocStatus.Deleted)
                                            .And.Column(FenteLor.sapilmretention.Columns.ILMEXPIRATIONDATE).LessThanEquals.Column(FenteLor.sapilmretention.Columns.ILMDESTRUCTIONDATE) //make sure expiry date <= destruction date
                                            .And.Column(FenteLor.sapilmretention.Columns.ILMDESTRUCTIONDATE).LessThan.Value
                                            .And.Column(FenteLor.sapilmretention.Columns.ILMSTATUS).Equals.ConstantValue(1)
                                            .EndQuery;

        // The database time binds to the single Value placeholder in the ILMDESTRUCTIONDATE
        // LessThan test; an empty result gives an empty list, not null.
        var retResults = _dbContext.Execute(qry, _dbContext.GetDatabaseDateTimeOffset().DateTime);
        // Count() sizes the list to the row count before the loop adds one entry per row.
        var results = new List<sapilmretention>(retResults.Count());

        foreach(var result in retResults)
        {
          var retentpayload = result.GetDataObject<sapilmretention>();
          results.Add(retentpayload);
        }

        return results;
      }
      catch(Exception ex)
      {
        Logger.ILogger.LogErrorProfile(LogLevel.Error, ex, "Error during CheckILMDestructionDateExp == ");
        throw;
      }    
    }

    /// <summary>
    /// Exposes the base class's static ConfigInfo through an instance method.
    /// </summary>
    public SAPConfigInfo ConfigInfo() => DataAccess.ConfigInfo;
    
  }//end of class
}
