/*
 * Batch-scanning service actions read request parameters, pass them to the indexing, routing and
 * process helpers, and write their results into the SOA response. ApplyAEKeywordsToUnityForm
 * builds an indexing form instance from keyword values, saves it, adds it to the form repository
 * and returns its ID. RenderIndexingFormInstance looks up a stored instance by ID, writes it as
 * HTML, then disposes it and removes it from the repository. The remaining actions parse
 * comma-separated document or batch ID lists and hand each ID to ProcessServiceHelper,
 * ScanProcessManager or DocumentRouter. NotifyAcquisitionComplete has a static overload so other
 * callers can write the same scanning audit entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Meldanix.Canvas.Services.BatchScanningIndexing;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.UnityForms;
using Meldanix.Common.Forms;
using Meldanix.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Audit;
using Meldanix.Core.Batch.Routing;
using static Meldanix.Core.DocumentProperties;
using Meldanix.Core.Forms;
using Meldanix.Core.License;
using Meldanix.Logging;
using Meldanix.Public;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Services.Common.Services.Http;
using Meldanix.Types;
using Version = System.Version;
using Utility = Meldanix.Core.Forms.Utility;
using Keyword = Meldanix.Common.Core.Keywords.Keyword;
using KeywordRecord = Meldanix.Common.Core.Keywords.KeywordRecord;

namespace Meldanix.Canvas.Services
{
  using static Meldanix.Core.Batch.Routing.ScanProcessManager;

  internal partial class BatchProcessService : ServiceClassBase
  {
    [ServiceMethod("ComparePrimaryAndSecondaryIndexingKeywords")]
    [ServiceParameter("docId", true), ServiceParameter("kList"), ServiceParameter("ufKwds")]
    [ServiceParameter("keywords", dir:ServiceParameterDirection.Out)]
    public void ComparePrimaryAndSecondaryIndexingKeywords()
    {
      // If no document matches docId, Document.FromID yields null and the method adds no output
      // parameter at all.
      long docId = GetRequestProperty("docId", 0L);
      var doc = Document.FromID(Session, docId);
      if (doc != null)
      {
        var keywords = new KeywordRecordList();
        // A kList element list takes precedence; the ufKwds form element is read only when kList
        // is absent.
        var elementList = GetRequestElementList("kList");
        if (elementList != null)
        {
          keywords = getKeywordRecordListFromElementList(Session, doc.DocumentType, elementList);
        }
        else
        {
          var unityForm = GetRequestElement("ufKwds");
          // Missing form properties fall back to template 0, revision 0 and empty XML data.
          var templateID = unityForm.ContainsProperty("templateID") ? Convert.ToInt64(unityForm.GetProperty("templateID")) : 0;
          var revNum = unityForm.ContainsProperty("revNum") ? Convert.ToInt64(unityForm.GetProperty("revNum")) : 0;
          var kXmlData = unityForm.ContainsProperty("kXmlData") ? Convert.ToString(unityForm.GetProperty("kXmlData")) : string.Empty;
          keywords = SecondaryIndexing.GetKeywordRecordListFromXmlData(Session, doc.DocumentType, kXmlData, templateID, revNum);
        }

        // The comparison result is passed back unchanged as the keywords output parameter.
        ElementList theirElements = SecondaryIndexing.ComparePrimaryAndSecondaryIndexingKeywords(Session, doc, keywords);
        SoaResponse.AddParameter("keywords", theirElements);
     }
    }

    [ServiceMethod("ApplyAEKeywordsToUnityForm")]
    [ServiceParameter("aeKeywordValues", true), ServiceParameter("templateid", true), ServiceParameter("instanceID"), ServiceParameter("xmldata"), ServiceParameter("docid", true), ServiceParameter("dtid"), ServiceParameter("revNum", true), ServiceParameter("keepKeywords"), ServiceParameter("clearKeywords"), ServiceParameter("replaceKeywords"), ServiceParameter("noAutoFill"), ServiceParameter("instanceID", dir:ServiceParameterDirection.Out), ServiceParameter("title", dir:ServiceParameterDirection.Out), ServiceParameter("revisionNum", out_: true, dir:ServiceParameterDirection.Out)]
    public void ApplyAEKeywordsToUnityForm()
    {
      // Without the Unity license this action logs the error and returns with no output, unlike
      // GetDocsAwaitingAdHocAdvancedCapture, which throws.
      if (!LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicensePresent(ProductType.Unity))
      {
        DiagnosticsLogger.WriteErrorMessage($"Missing license: {ProductType.Unity}");
        return;
      }
      long templateid = Convert.ToInt64(GetRequestProperty("templateid", 0L));
      long revNum = Convert.ToInt64(GetRequestProperty("revNum", 0L));
      string instanceId = GetRequestProperty("instanceID", string.Empty);
      string xml = GetRequestProperty("xmldata", string.Empty);
      bool replaceKeywords = Convert.ToBoolean(GetRequestProperty("replaceKeywords", false));
      bool clearKeywords = Convert.ToBoolean(GetRequestProperty("clearKeywords", false));

      ElementList aeKeywordValues = GetRequestElementList("aeKeywordValues");

      // Empty form XML or a non-positive template ID ends the call silently, with no output
      // parameters.
      if (StringUtils.IsNullOrEmpty(xml) || templateid <= 0L)
      {
        return;
      }

      IUnityFormRepository repository = new FormTemplateRepository(Session);
      UnityForm template = repository.GetFormTemplateByID(templateid);
      if (template == null)
      {
        return;
      }

      var dtId = Convert.ToInt64(GetRequestProperty("dtid", 0L));

      // A dtid of 0, the default when it is not sent, means the document type comes from the
      // template's object type.
      if (dtId == 0)
      {
        dtId = template.ObjectTypeID;
      }

      DocumentType dt = DocumentType.FromID(Session, dtId);
      // docid defaults to 0, so doc may be null; the instance load below falls back to document ID
      // 0 in that case.
      Document doc = Document.FromID(Session, System.Convert.ToInt64(this.GetRequestProperty("docid", 0L)));
      ElementList extraKeywordElements = getUnityFormKeywordsAlongWithExtraKeywords(Session, dt, doc, templateid, revNum, xml);
      // When no extra keyword elements are found, a null record list is passed to the data
      // adapter.
      KeywordRecordList keywordRecordList = extraKeywordElements != null ? getKeywordRecordListFromElementList(Session, dt, extraKeywordElements) : null;

      // Clearing blanks every keyword value in place before the adapter is built, so the adapter
      // starts from empty values.
      if (clearKeywords && keywordRecordList != null)
      {
        foreach (KeywordRecord recordToClear in keywordRecordList)
        {
          foreach (Keyword keywordToClear in recordToClear.Keywords)
          {
            keywordToClear.SetNormalizedString(string.Empty);
          }
        }
      }

      UnityFormKeywordPanelDataAdapter dataAdapter = new UnityFormKeywordPanelDataAdapter(Session, template, keywordRecordList, null, keepKeywords: false, replaceKeywords: replaceKeywords);
      FormReader formReader = new FormReader(template, dataAdapter, false, repository);
      XmlFormInput xmlFormInput = new XmlFormInput(xml);
      // Form data is saved only when keywords are not being cleared; in clear mode the XML input
      // is still used for the field updates below.
      if (!clearKeywords)
      {
        formReader.SaveFormData(instanceId, xmlFormInput);
      }


      var extraMIKGKeywordRecords = new KeywordRecordList();
      // Each element carries an id and a value. Values whose id is not a keyword type of the
      // chosen document type are ignored. A value that cannot go into a form field is collected
      // into the multi-instance keyword group list instead.
      foreach (Element keywordElement in aeKeywordValues)
      {       
        long id = Convert.ToInt64(keywordElement.GetProperty("id").ToString());
        string value = keywordElement.GetProperty("value").ToString();

        if (dt.KeywordTypes.Any<KeywordType>(type => type.ID == id))
        {
          if (!dataAdapter.TryAddAEValueToFormField(clearKeywords, xmlFormInput, id, value))
          {
            dataAdapter.TryAddAEValueToMIKGList(dt, id, value, ref extraMIKGKeywordRecords);
          }
        }     
      }

      // The collected group records are added to the repeaters only after the loop, so all
      // leftover values are applied together.
      dataAdapter.TryAddAEAMIKGListToRepeaters(extraMIKGKeywordRecords);

      // The instance is saved and added to the repository under its ID, and that ID is returned as
      // instanceID. The revisionNum output is the template's revision, not the revNum request
      // value.
      using (IndexingFormInstance instance = IndexingFormInstance.LoadIndexingInstanceFromInstanceID(instanceId, template, dataAdapter, doc?.ID ?? 0))
      {
        instance.Save(true, dataAdapter, repository, null);
        repository.AddFormInstance(instance.ID, instance);
        SoaResponse.AddParameter("instanceID", instance.ID);
        SoaResponse.AddParameter("title", template.TitleLocalized);
        SoaResponse.AddParameter("revisionNum", template.RevisionNum);
      }
    }

    [ServiceMethod("NotifyAcquisitionComplete")]
    [ServiceParameter("batchID", true), ServiceParameter("documentIDs")]
    [ServiceParameter("appendToBatch")]
    private void NotifyAcquisitionComplete()
    {
      // A missing batchID gives -1, which is expected to find no batch; the static overload then
      // returns without logging.
      long batchID = GetRequestProperty("batchID", -1L);
      IEnumerable<long> documentIDs = convertToDocumentIDEnumerable(GetRequestProperty("documentIDs", string.Empty));
      bool appendToBatch = GetRequestProperty("appendToBatch", false);
      BatchScan batch = BatchScan.FromID(Session, batchID);
      NotifyAcquisitionComplete(Session, batch, documentIDs, appendToBatch, false);
    }

    /// <summary>
    /// Writes a single scanning audit entry for the documents of the batch whose IDs are in
    /// documentIDs. Inside RescanProcess with appendToDocument it logs a scan-more-pages entry;
    /// otherwise it logs AppendToDocument, AppendToBatch or ScanningEnded, checked in that order.
    /// </summary>
    internal static void NotifyAcquisitionComplete(Session session, IBatch batch, IEnumerable<long> documentIDs, bool appendToBatch, bool appendToDocument)
    {
      Guard.VerifyArgumentNotNull(documentIDs, "documentIDs");

      if (batch == null)
      {
        return;
      }

      long pageCount = 0;
      long docId = 0;
      long docTypeId = 0;
      long totalPageCount = 0;
      // Materialising the IDs once keeps the lazy parsing iterator from being run again for each
      // Contains check in the loop.
      IReadOnlyCollection<long> docIDs = documentIDs.ToReadOnlyCollection();
      using (DocumentResults documents = batch.Documents)
      {
        if (documents != null)
        {
          foreach (Document document in documents)
          {
            if (docIDs.Contains(document.ID))
            {
              // docId and docTypeId keep the values of the last matching document, and only those
              // are logged for AppendToDocument.
              docId = document.ID;
              docTypeId = document.DocumentTypeID;
              // pageCount rises once per matching document, so it holds the count of matched
              // documents; totalPageCount holds their summed page counts.
              pageCount++;
              // The privilege override lets the rendition and page data be read even when the user
              // lacks modify rights on the document type.
              using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>
                {
                  DocumentPrivilege.ModifyDoc,
                  DocumentPrivilege.ModifyDocProperties
                }))
              {
                Rendition defaultRendition = document.DefaultRenditionOfLatestRevision;
                // OLE file types we need to get the page count from the document properties.
                if (defaultRendition.FileTypeID == 16)
                {
                  QueryParameters queryParameters = new QueryParameters() { GetPageCountForOLE = true };
                  DocumentProperties properties = DocumentProperties.GetDocumentProperties(session, defaultRendition, DocumentProperties.QueryFlags.Invalid, queryParameters);
                  totalPageCount += properties.RenderingInfo.PageCount;
                }
                else
                {
                  totalPageCount += defaultRendition.Pages.LongCount();
                }
              }
            }
          }
        }
      }

      ProcessServiceHelper psh = new ProcessServiceHelper(session, false);
      RescanProcess rpc = psh.CurrentRescanProcess;

      if (rpc != null && appendToDocument)
      {
        rpc.LogScanMorePagesQA(docId);
      }
      else
      {
        if (appendToDocument)
        {
          // Example: two matched documents of 3 and 5 pages give pageCount 2 and totalPageCount 8,
          // which the other branches log as extraInfo1 and extraInfo2.
          ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.AppendToDocument, extraInfo1: docTypeId, extraInfo2: totalPageCount, docID: docId);
        }
        else if (appendToBatch)
        {
          ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.AppendToBatch, extraInfo1: pageCount, extraInfo2: totalPageCount);
        }
        else
        {
          ScanningLogAuditEntry.LogBatchAction(batch, ScanningLogAuditEntry.Actions.ScanningEnded, extraInfo1: pageCount, extraInfo2: totalPageCount);
        }
      }
    }

    /// <summary>
    /// Parses a comma-separated ID string lazily and skips parts that are not valid Int64 values,
    /// so "5,x,7" yields 5 and 7 and an empty string yields nothing.
    /// </summary>
    private IEnumerable<long> convertToDocumentIDEnumerable(string stringIDs)
    {
      string[] ids = stringIDs.Split(',').ToArray();
      foreach (string id in ids)
      {
        if (Int64.TryParse(id, out long longID))
        {
          yield return longID;
        }
      }
    }

    /// <summary>
    /// Each call builds a new core context and session from the request's authentication context,
    /// so the repository and session returned are not shared between calls.
    /// </summary>
    private static IUnityFormRepository GetFormRepository(HttpServiceContext context)
    {
      return new FormTemplateRepository(GetSession(context));
    }

    private static ICoreContext GetCoreContext(HttpServiceContext context)
    {
      return context.AuthenticationContext.CreateCoreContext();
    }

    private static Session GetSession(HttpServiceContext context)
    {
      // The "as" cast yields null if the core context's session is not a Session.
      return GetCoreContext(context).Session as Session;
    }

    /// <summary>
    /// Renders the stored form instance named by the id query value as an HTML page, or answers
    /// NotFound when the repository does not hold it.
    /// </summary>
    public static void RenderIndexingFormInstance(HttpServiceContext context)
    {
      IUnityFormRepository repository = GetFormRepository(context);
      string instanceId = context.Get("id");

      if (repository.TryGetFormInstance(instanceId, out FormInstance instance))
      {
        string root = context.Get("root");

        Version executingVersion = Assembly.GetExecutingAssembly().GetName().Version;
        string staticResourcePath = root + string.Format("{0}?v={1},{2},{3},{4}&resourceid=",
          "CANVAS/Core/UnityForm/GetUnityFormResource/HttpServiceHandler.ashx",
          executingVersion.Major,
          executingVersion.Minor,
          executingVersion.Build,
          executingVersion.Revision
          );
        // Dynamic resources get no version stamp.
        string dynamicResourcePath = root + "CANVAS/Core/UnityForm/GetUnityFormResource/HttpServiceHandler.ashx" + "?resourceid=";

        FormWriterSettings settings = new FormWriterSettings()
        {
          ReadOnly = instance.ReadOnly,
          StaticResourcePath = staticResourcePath,
          DynamicResourcePath = dynamicResourcePath,
          HttpServiceRoot = root,
          ResourceProvider = repository,
          SupressSubmit = true
        };

        // This creates a second core context; the repository above holds one of its own.
        Session session = GetSession(context);
        IUser user = Utility.GetIUser(session);
        SecuredTemplate securedTemplate = instance.Form.CreateSecuredTemplate(user, instance, null);
        // The cast assumes the stored instance is an IndexingFormInstance; any other FormInstance
        // type throws InvalidCastException here.
        IndexingFormInstance indexingInstance = (IndexingFormInstance)instance;
        IndexingView indexingView = IndexingView.CreateView(new FormContext(instance, user, repository, securedTemplate), indexingInstance.ExcludeFromInteractiveDataCaptureByKeyTypeID, indexingInstance.ScanQueueSupportsIDC);

        // Zonal OCR data is loaded only for an instance that is tied to a document and only when
        // IsAI_II_Licensed passes.
        if (indexingInstance.IndexedDocumentID > 0 && IsAI_II_Licensed(session))
        {
          indexingView.GetZonalOCRData(indexingInstance.IndexedDocumentID, session);
        }
      
        context.Response.CacheControl = "no-cache";
        context.Response.ContentType = "text/html";
        context.Response.StatusCode = Meldanix.Common.OnBaseUtility.ConvertToInt32(HttpStatusCodes.OK);

        // Disposing the writer flushes the rendered HTML into the response stream before the
        // instance is released.
        using (StreamWriter writer = new StreamWriter(context.Response.Stream))
        {
          indexingView.Render(writer, settings);
        }

        // dispose the instance and remove it from the repository
        instance.Dispose();
        // Disposal and removal come only after rendering because the view reads from the instance
        // while it writes.
        repository.RemoveFormInstance(instanceId);
      }
      else
      {
        context.Response.StatusCode = Meldanix.Common.OnBaseUtility.ConvertToInt32(HttpStatusCodes.NotFound);
      }
    }

    [ServiceMethod("RemoveCustomActions")]
    [ServiceParameter("docIDs", true), ServiceParameter("processTypeID", true)]
    private void RemoveCustomActions()
    {

      // Expected format is "docID|customActionID" pairs joined by commas; "12|3,15|7" becomes
      // {12:3, 15:7}.
      string docIDsAndCustomActionIDs = GetRequestProperty("docIDs", string.Empty);
      long processTypeID = GetRequestProperty("processTypeID", 0L);

      if (docIDsAndCustomActionIDs != string.Empty && processTypeID > 0)
      {
        Dictionary<long, long> docIDActionList = new Dictionary<long, long>();
        string[] splitKeyIDs = docIDsAndCustomActionIDs.Split(',');
        foreach (string piped in splitKeyIDs)
        {
          string[] splits = piped.Split('|');
          long customActionID = -1;
          long docID = -1;
          // Pairs with the wrong number of parts, unparseable numbers or a non-positive document
          // ID are skipped, and any parsed action ID is accepted.
          if (splits.Count() == 2 && long.TryParse(splits[0], out docID) && docID > 0 && long.TryParse(splits[1], out customActionID))
          {
            // Dictionary.Add throws ArgumentException if the same document ID appears twice in the
            // list.
            docIDActionList.Add(docID, customActionID);
          }
        }
        try
        {
          ProcessServiceHelper psh = new ProcessServiceHelper(Session, false);
          // The numeric processTypeID is cast straight to ManualProcess.
          psh.RemoveCustomActions((ManualProcess)processTypeID, docIDActionList);
        }
        catch (Exception e)
        {
          Meldanix.Logging.DiagnosticsLogger.WriteError(e);
          throw e;
        }
      }
    }

    [ServiceMethod("MarkDocumentForStatus")]
    [ServiceParameter("docIDs", true), ServiceParameter("status", true), ServiceParameter("processTypeID", true)]
    private void MarkDocumentForStatus()
    {

      // docIDs is a comma-separated list; non-numeric and non-positive IDs are skipped.
      string docIDs = this.GetRequestProperty("docIDs", string.Empty);
      // The status value is passed on as given, including the default 0 when it is absent.
      long status = this.GetRequestProperty("status", 0L);
      long processTypeID = this.GetRequestProperty("processTypeID", 0L);

      if (docIDs != string.Empty && processTypeID > 0)
      {
        string[] splitKeyIDs = docIDs.Split(',');
        foreach (string nextStr in splitKeyIDs)
        {
          long id = -1;
          if (Int64.TryParse(nextStr, out id) && id > 0)
          {
            try
            {
              // Each document gets its own helper. The first failure is logged and rethrown, so
              // documents before it keep their new status and the rest are not processed.
              ProcessServiceHelper psh = new ProcessServiceHelper(Session, false);
              psh.SetDocumentStatus(id, status, (ManualProcess)processTypeID);
            }
            catch (Exception e)
            {
              Meldanix.Logging.DiagnosticsLogger.WriteError(e);
              throw e;
            }
          }
        }
      }
    }    

    [ServiceMethod("SendDocumentToTarget")]
    [ServiceParameter("docIDs", true), ServiceParameter("evalID", true), ServiceParameter("processTypeID", true)]
    private void SendDocumentToTarget()
    {

      // Same parsing and per-document error handling as MarkDocumentForStatus, with evalID passed
      // as the target evaluation ID.
      string docIDs = this.GetRequestProperty("docIDs", string.Empty);
      long evalID = this.GetRequestProperty("evalID", 0L);
      long processTypeID = this.GetRequestProperty("processTypeID", 0L);

      if (docIDs != string.Empty && processTypeID > 0)
      {
        string[] splitKeyIDs = docIDs.Split(',');
        foreach (string nextStr in splitKeyIDs)
        {
          long id = -1;
          if (Int64.TryParse(nextStr, out id) && id > 0)
          {
            try
            {
              ProcessServiceHelper psh = new ProcessServiceHelper(Session, false);
              psh.SetBatchDocumentTarget(id, evalID, (ManualProcess)processTypeID);
            }
            catch (Exception e)
            {
              Meldanix.Logging.DiagnosticsLogger.WriteError(e);
              throw e;
            }
          }
        }
      }
    }

    /// <summary>
    /// Skip a batch or batch document to the next status with out taking the step and auditing. 
    /// This will not log a transition audit event.
    /// It will check if the Batch or batch Document is locked. If it is already locked, it will not move it.
    /// It will also check to make sure the Batch/BatchDocumentSet is in a valid Queue.
    /// </summary>
    [ServiceMethod("SkipBatchToNextStatus")]
    [ServiceParameter("batches", true), ServiceParameter("batchesStatus", dir: ServiceParameterDirection.Out), ServiceParameter("lockedBatches", dir: ServiceParameterDirection.Out)]
    public void SkipBatchToNextStatus()
    {
      // When no scan queues come back, the call returns with no output parameters. Otherwise a
      // batch is handled only if its queue is in this list.
      ScanQueueList sqList = ScanQueue.GetScanQueues(this.Session);

      if (sqList.Count > 0)
      {
        string batches = GetRequestProperty("batches", String.Empty);
        if (StringUtils.IsNullOrEmpty(batches))
        {
          return;
        }
        else
        {
          // It is expected for the batches to be a string in the format 
          // "batchID|BatchDocumentSetID:batchID|BatchDocumentSetID" 
          // The BatchDocumentSetID is only needed if it is nested.
          using (Session.Security.OverrideBatchQuerySecurityChecks()) // An agent may or may not be assigned to the queue therefore we need to allow for getting the result based off the permissins of the queue not the user to properly make sure the queue is correct
          {

            StringBuilder batchesStatusUpdated = new StringBuilder();
            StringBuilder lockedBatches = new StringBuilder();
            // Example: "101:102|55" skips batch 101 as a whole and routes document set 55 of batch
            // 102.
            foreach (string s in batches.ToString().Split(':'))
            {
              string[] retrieveParamsArray = s.Split('|');
              long batchID = -1;
              long batchDocumentSetID = -1;

              // If the first (and maybe only index is the batchID)
              if (retrieveParamsArray.Length == 1)
              {
                Int64.TryParse(s, out batchID);
              }
              else if (retrieveParamsArray.Length > 1)
              {
                Int64.TryParse(retrieveParamsArray[0], out batchID);
                // An unparseable or zero set ID leaves batchDocumentSetID at or below 0, so that
                // entry takes the whole-batch path.
                Int64.TryParse(retrieveParamsArray[1], out batchDocumentSetID);
              }

              if (batchID > -1) // if Batch ID was not retrievable or not passed in just move on to the next item
              {
                BatchScan currentBatch = BatchScan.FromID(this.Session, batchID);

                if (currentBatch != null && sqList.ContainsID(currentBatch.ScanQueue.ID))
                {
                  if (batchDocumentSetID <= 0)
                  {
                    BatchLockStatus batchLockStatus = null;
                    // The skip goes ahead only if TryLock succeeds and reports that the batch was
                    // not locked before; otherwise the batch ID goes into the locked list.
                    if (currentBatch.TryLock(LockType.BatchSkip, out batchLockStatus) && batchLockStatus != null && batchLockStatus.Status == LockStatus.NotLocked)
                    {
                      currentBatch.LogSkipBatchToNextStatusAction();
                      ScanProcessManager.SkipCurrentStep(this.Session, currentBatch);
                      // The status is read after SkipCurrentStep, so each "id:status" entry shows
                      // the status the batch moved to.
                      batchesStatusUpdated.AppendFormat("{0}:{1},", currentBatch.ID, currentBatch.Status);

                      currentBatch.TryUnlock(LockType.BatchSkip);
                    }
                    else
                    {
                      lockedBatches.AppendFormat("{0},", currentBatch.ID);
                    }
                  }
                  else //Nested batches
                  {
                    BatchDocumentSet bds = BatchDocumentSet.FromID(this.Session, batchDocumentSetID);
                    LockableItem skipBatchLockable = null;
                    // A nested set is routed only when its batch holds no BatchSkip lock; a locked
                    // batch or a missing set adds nothing to either output list.
                    bool bdsIsLocked = currentBatch.IsLocked(LockType.BatchSkip, out skipBatchLockable);
                    if (bds != null && !bdsIsLocked)
                    {
                      LockableItem lockedBDS = null;
                      if (bds.TryLock(this.Session, out lockedBDS) && lockedBDS != null && lockedBDS.LockStatus == LockStatus.NotLocked)
                      {
                        // Skipping is a manual transition, so a waiting step lets the set go on to
                        // the next node; the set lock is released afterwards.
                        DocumentRouter.RouteDocumentSet(this.Session, bds, isManualTransition: true);
                        bds.TryUnlock(this.Session);
                      }
                      else
                      {
                        // A set that cannot be locked reports its batch ID, not the set ID, in
                        // lockedBatches.
                        lockedBatches.AppendFormat("{0},", currentBatch.ID);
                      }
                    }
                  }                  
                }
              }
            }
            // The trailing comma is trimmed from batchesStatus, giving "101:5,103:7".
            // lockedBatches keeps its trailing comma and is sent only when not empty. A routed
            // nested set adds nothing to either list.
            SoaResponse.AddParameter("batchesStatus", batchesStatusUpdated.ToString().TrimEnd(','));
            if (lockedBatches.ToString().IsNotNullOrEmpty())
            {
              SoaResponse.AddParameter("lockedBatches", lockedBatches.ToString());
            }
          }          
        }
      }
    }

    [ServiceMethod("GetDocsAwaitingAdHocAdvancedCapture")]
    [ServiceParameter("documents", dir: ServiceParameterDirection.Out)]
    private void GetDocsAwaitingAdHocAdvancedCapture()
    {
      // Unlike the Unity check above, a missing license here throws InvalidLicensingException to
      // the caller.
      if (!LicenseManager.GetLicenseManager(Session.DataSourceName).IsProductLicensed(ProductType.AdvancedCaptureAdHocDocs))
      {
        throw new InvalidLicensingException(string.Format("Missing license: {0}", ProductType.AdvancedCaptureAdHocDocs));
      }

      Meldanix.Core.Data.BatchDataAccess batchData = new Meldanix.Core.Data.BatchDataAccess(Session);
      DocumentList docs = batchData.GetDocsAwaitingAdHocAdvancedCapture();

      if (docs != null)
      {
        Types.ElementList elementList = new Types.ElementList("documents");
        foreach (Document doc in docs)
        {
          // Each document becomes a "doc" element holding its number, name, date, type number,
          // status and default rendition file type.
          Element docElement = new Element("doc");
          docElement.Properties.Add("inum", doc.ID);
          docElement.Properties.Add("iname", doc.Name);
          docElement.Properties.Add("idate", doc.DocumentDate);
          docElement.Properties.Add("itnum", doc.DocumentTypeID);
          docElement.Properties.Add("status", doc.Status);
          // The file type is read under the privilege override so the latest revision's rendition
          // can be reached without modify rights.
          using (Session.Security.OverrideDocumentTypePrivilegeChecks(
            new List<DocumentPrivilege>
            {
                DocumentPrivilege.ModifyDoc,
                DocumentPrivilege.ModifyDocProperties
            }))
          {
            docElement.Properties.Add("filetype", doc.DefaultRenditionOfLatestRevision.FileTypeID);
          }
          elementList.Add(docElement);
        }
        // If the data access returns null, no documents parameter is added.
        SoaResponse.AddParameter("documents", elementList);
      }
    }

    [ServiceMethod("StartDocumentSeparation")]
    [ServiceParameter("batchnum", true), ServiceParameter("statusStepID"), ServiceParameter("docReview"), ServiceParameter("srcIsQueue"), ServiceParameter("isLocked", dir: ServiceParameterDirection.Out)]
    private void StartDocumentSeparation()
    {
      bool documentReview = GetRequestProperty("docReview", false);
      bool srcIsQueue = GetRequestProperty("srcIsQueue", false);
      ProcessServiceHelper psh = new ProcessServiceHelper(Session, documentReview);

      // Any document separation process already open on the helper is closed and transitioned
      // before the new one starts.
      psh.CloseAndTransitionProcess(ManualProcess.DocumentSeparation, false, false, 0, null);
      // batchnum and statusStepID default to 0 when absent, and the lock result from StartProcess
      // is returned as isLocked.
      bool isLocked = psh.StartProcess(ManualProcess.DocumentSeparation, GetRequestProperty("batchnum", 0L), GetRequestProperty("statusStepID", 0L));

      if (psh?.CurrentDocumentSeparationProcess != null)
      {
        // srcIsQueue is applied to the process created by StartProcess, so it must come after the
        // start call.
        psh.CurrentDocumentSeparationProcess.QueueProcessing = srcIsQueue;
      }

      SoaResponse.AddParameter("isLocked", isLocked);
    }
  }
}
