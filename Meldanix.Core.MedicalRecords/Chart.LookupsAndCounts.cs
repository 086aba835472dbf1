/*
 * Part of the Chart class that looks up charts, documents, messages and metadata values, and
 * counts chart queue items. GetPrintTemplateDocs gathers chart and unattached patient documents,
 * groups them by the template's document-type sequence, grants read overrides, and then applies
 * confidentiality filtering. The static finders and the count methods build a fresh data access
 * object on each call and hand it the session, so each call issues its own query. The workflow
 * helpers share the instance's Session, ID, virtual eForm document and the _queueProvider and
 * _lifeCycleProvider fields to find the queues and lifecycles that hold the chart.
 */
using Meldanix;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Workflow;
using Meldanix.Workflow.Providers;
using Strings = Meldanix.Localization.Strings;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
  public partial class Chart : CoreDataObjectContainerSessionBased<FenteLor.chart>, IDataIndexed, IDataIndexedById, IDataIndexedByName, ISearchResult, IChart
  {
    #region IModelContainer Methods
    /// <summary>
    /// Builds the print list for a template. Each template document type maps to its sequence ID,
    /// and each sequence ID gets its own bucket. A template that repeats a document type ID or a
    /// sequence ID makes Dictionary.Add throw ArgumentException. Documents whose type is not in the
    /// template are dropped.
    /// </summary>
    private MedicalRecordsDocumentList GetPrintTemplateDocs(PrintTemplate template)
    {
      // Maps a document type ID to the template sequence ID under which its documents are grouped.
      var docTypes = new Dictionary<long, long>();
      // Holds one list per sequence ID. Every bucket is created up front, so the indexing at the
      // Add calls below cannot miss.
      var docs = new Dictionary<long, MedicalRecordsDocumentList>();

      foreach (var docType in template.GetTemplateDocTypes(Session))
      {
        docTypes.Add(docType.ID, docType.SequenceID);
        docs.Add(docType.SequenceID, new MedicalRecordsDocumentList());
      }

      var dataAccess = new Data.DocumentDataAccess(Session);
      // First source: documents the data layer returns for this chart and template.
      foreach (var doc in dataAccess.GetChartDocumentsForPrintTemplate(ID, template.ID))
      {
        if (docTypes.ContainsKey(doc.DocumentTypeID))
        {
          var sequenceId = docTypes[doc.DocumentTypeID];
          docs[sequenceId].Add(doc);
        }
      }

      //Match Unattached Patient Documments as well if charts doc type is in template
      foreach (var doc in MedicalRecordsDocument.GetPatientDocuments(this))
      {
        if (docTypes.ContainsKey(doc.DocumentTypeID))
        {
          var sequenceId = docTypes[doc.DocumentTypeID];
          docs[sequenceId].Add(doc);
        }
      }

      var groupedDocList = new MedicalRecordsDocumentList();

      // Flattens the buckets into one list, in the dictionary's key enumeration order.
      foreach (var key in docs.Keys)
      {
        groupedDocList.AddRange(docs[key]);
      }

      // Overrides the read privilege check for each gathered document and registers each override
      // key with the session's security map, before the confidentiality filter runs.
      foreach (var doc in groupedDocList)
      {
        var privOverrride = Session.Security.OverrideDocumentPrivilegeChecks(doc.ID, DocumentPrivilege.Read);
        Session.Security.AddKeyToSecurityMapList(privOverrride);
      }
      // The filter receives the list itself, and that same list is what gets returned.
      MRMConfidentialityHelper.FilterDocuments(Session, groupedDocList);
      return groupedDocList;

    }
    #endregion
    #region IMRMFunction Methods
    /// <summary>
    /// Expression-bodied, so each read of Messages queries the chart's routing messages again
    /// rather than caching them.
    /// </summary>
    public RouteChartMessageList Messages => RouteChartMessage.GetMessages(Session, this.ID);

    /// <summary>
    /// Creates a coding-routed message tied to this chart, the MRMS coding queue and a workflow
    /// queue, then sends it at once.
    /// </summary>
    public void SendWorkflowCodingMessage(long toUserID, string message, long mrmsCodingQueueID, long workflowQueueID)
    {
      var chartMessage = new RouteChartMessage(Session, RoutingType.Coding)
      {
        ChartID = this.ID,
        CodingQueueID = mrmsCodingQueueID,
        ToUserID = toUserID,
        Text = message,
        WorkflowQueueID = workflowQueueID
      };
      chartMessage.Send();
    }

    /// <summary>
    /// Same as SendWorkflowCodingMessage, except WorkflowQueueID is left unset.
    /// </summary>
    public void SendMRMSCodingMessage(long toUserID, string message, long mrmsCodingQueueID)
    {
      var chartMessage = new RouteChartMessage(Session, RoutingType.Coding) {
        CodingQueueID = mrmsCodingQueueID,
        ChartID = this.ID, ToUserID = toUserID, Text = message };
      chartMessage.Send();
    }

    /// <summary>
    /// Looks the ID up in a freshly fetched message list. An ID that is not found is ignored
    /// without an error.
    /// </summary>
    public void MarkMessageAsRead(long messageID)
    {
      RouteChartMessage chartMessage = Messages.Find(messageID);
      if (chartMessage != null)
      {
        chartMessage.UpdateStatus(ChartMessageStatus.Read);
      }
    }

    /// <summary>
    /// Deletion is a status change to Deleted, not a removal. An unknown ID does nothing.
    /// </summary>
    public void DeleteMessage(long messageID)
    {
      RouteChartMessage chartMessage = Messages.Find(messageID);
      if (chartMessage != null)
      {
        chartMessage.UpdateStatus(ChartMessageStatus.Deleted);
      }
    }
    #endregion
    #region public static members
    /// <summary>
    /// Resolves a chart from its ID number and assigning authority through ChartIdentifier.
    /// </summary>
    public static Chart GetChart(Session session, string chartIDNumber, string assigningAuthority = "")
    {
      return ChartIdentifier.FromChartIDNumber(session, chartIDNumber, assigningAuthority);
    }

    /// <summary>
    /// Variant that also narrows the lookup to a given medical control system.
    /// </summary>
    public static Chart GetChart(Session session, string chartIDNumber, string assigningAuthority,
      MedicalControlSystem mcs)
    {
      return ChartIdentifier.FromChartIDNumber(session, chartIDNumber, assigningAuthority, mcs);
    }

    /// <summary>
    /// Returns every chart matching the ID number, with no control-system restriction.
    /// </summary>
    public static ChartList GetChartsNoMRControlSys(Session session, string chartIDNumber,
      string assigningAuthority = "")
    {
      return ChartIdentifier.GetChartsFromIDNumber(session, chartIDNumber, assigningAuthority);
    }

    public static Chart GetChartNoMRControlSys(Session session, string chartIDNumber, string assigningAuthority = "")
    {
      return ChartIdentifier.FromChartIDNumberNoMRControlSys(session, chartIDNumber, assigningAuthority);
    }

    /// <summary>
    /// Non-positive chart or queue IDs return false without querying. A user counts as assigned
    /// when a code flow exists for that user.
    /// </summary>
    public static bool IsUserAssignedToCodingChart(Session session, long chartID, long queueID)
    {
      if (chartID > 0 && queueID > 0)
      {
        // On a workflow coding system, queueID names a workflow queue: it is resolved to an
        // IQueue, and the lookup uses SystemCodingLifeCycleID. Otherwise queueID goes straight
        // into the lookup and no queue is passed.
        if (WorkflowUtility.IsWorkflowCodingSystem(session))
        {
          var workflowProvider = ServiceProvider.GetRequiredService<IMRMQueueProvider>();
          IQueue queue = workflowProvider.GetQueue(session.DataSourceName, queueID);
          return ChartCodeFlow.GetChartCodeFlowForUser(session, chartID, SystemCodingLifeCycleID, session.User.ID, queue) != null;
        }

        return ChartCodeFlow.GetChartCodeFlowForUser(session, chartID, queueID, session.User.ID, null) != null;
      }

      return false;
    }

    /// <summary>
    /// True when some analysis row for the chart is in Analysis status and names the current user
    /// as analyst.
    /// </summary>
    public static bool IsUserAssignedToAnalysisChart(Session session, long chartID)
    {
      var dataAccess = new ChartAnalysisDataAccess(session);
      var chart = dataAccess.GetAnalysisList(chartID)
        .FirstOrDefault(c => c.Status == ChartAnalysisStatus.Analysis & c.AnalystID == session.User.ID);
      return chart != null;
    }

    /// <summary>
    /// True when a reanalysis row that is in progress, or in reanalysis, names the current user as
    /// reanalyst.
    /// </summary>
    public static bool IsUserAssignedToReanalysisChart(Session session, long chartID)
    {
      var rows = ChartAnalysis.GetReanalysisInProgressOrReanalysisRows(session, chartID);

      return rows.FirstOrDefault(reanalystRow => reanalystRow.ReanalystID == session.User.ID) != null;
    }
    #endregion
    #region internal static members
    /// <summary>
    /// Goes through the medical records context for the given privilege, so the lookup uses that
    /// privilege's context.
    /// </summary>
    internal static Chart GetChart(Session session, MedicalRecordsPrivilegeType privilege, long chartNum)
    {
      return MedicalRecordsContext.GetMedRecContext(session, privilege).GetChart(chartNum);
    }

    /// <summary>
    /// Loads the chart without extended properties.
    /// </summary>
    public static Chart FromId(Session session, long id)
    {
      return FromId(session, id, false);
    }
    public static Chart FromId(Session session, long id, bool retrieveExtendedProps)
    {
      var chartDataAccess = new ChartDataAccess(session);
      return chartDataAccess.GetChart(id, retrieveExtendedProps);
    }

    /// <summary>
    /// The IDs are copied into an array, and the query is limited to the MRMS control system.
    /// </summary>
    public static ChartList GetMRMSCharts(Session session, IEnumerable<long> chartIDs)
    {
      var chartDataAccess = new ChartDataAccess(session);
      return chartDataAccess.GetChartsForMRControlSys(chartIDs.ToArray(), MedicalControlSystem.MRMS);
    }

    public static ChartList GetChartsNoMRControlSys(Session session, IEnumerable<long> chartIDs)
    {
      var chartDataAccess = new ChartDataAccess(session);
      return chartDataAccess.GetChartsNoMRControlSys(chartIDs);
    }

    public static ChartList GetChartsByAccountNumbers(Session session, IEnumerable<string> accountNumbers)
    {
      var chartDataAccess = new ChartDataAccess(session);
      return chartDataAccess.GetChartsByAccountNumbers(accountNumbers);
    }

    public static ChartList GetChartsByMRN(Session session, IEnumerable<string> mrnList)
    {
      var chartDataAccess = new ChartDataAccess(session);
      return chartDataAccess.GetChartsByMRN(mrnList);
    }

    /// <summary>
    /// As the name says, this lookup does not apply facility security; the data layer returns a
    /// single chart for the MRN and account pair.
    /// </summary>
    public static Chart GetChartsByMRNAccountNumberWithoutFacilitySecurity(Session session, string mrn, string accountNumber)
    {
      var chartDataAccess = new ChartDataAccess(session);
      return chartDataAccess.GetChartsByMRNAccountNumberWithoutFacilitySecurity(mrn, accountNumber);
    }

    public static ChartList GetChartsWithUnassignedDeficiencies(Session session, string accountNumber)
    {
      var chartDataAccess = new ChartDataAccess(session);
      return chartDataAccess.GetChartsWithUnassignedDeficiencies(accountNumber);
    }
    #endregion
    #region internal methods
    /// <summary>
    /// Persists this chart through a new ChartDataAccess on the current session.
    /// </summary>
    internal void Save()
    {
      var dataAccess = new ChartDataAccess(Session);
      dataAccess.Save(this);
    }
    public bool CheckUserPrivileges()
    {
      return true;
    }

    /// <summary>
    /// Returns a chart metadata value as display text. Stored column values are checked first, by
    /// exact, case-sensitive name. Known names with no stored column are resolved from the chart
    /// extension, the medical record, consulting physicians or diagnoses. Any other name throws
    /// InvalidOperationException.
    /// </summary>
    public string GetColumnValue(string columnName)
    {
      Guard.StringIsNotNullOrEmpty(columnName, nameof(columnName));
      object value = null;
      // A stored column wins over the computed fallbacks in the switch.
      ColumnValue col = dataObject.ColumnValues.FirstOrDefault(column => column.ColumnName == columnName);
      if (col != null)
      {
        value = col.Value;
      }
      else
      {
        // When the chart extension or medical record is absent, the value stays null or empty.
        // Convert.ToString turns a null object into an empty string, so callers get empty text
        // either way.
        switch (columnName)
        {
          case "chtdisposition":
            if (ChartExtension != null)
            {
              value = ChartExtension.ChartExtension.PatientDisposition;
            }
            break;
          case "totalcharges":
            if (ChartExtension != null)
            {
              value = ChartExtension.ChartExtension.TotalCharges;
            }
            break;
          case "financialclass":
            if (ChartExtension != null)
            {
              value = ChartExtension.ChartExtension.FinancialClass;
            }
            break;
          case "admitsrc":
            value = string.Empty;
            if (ChartExtension != null)
            {
              value = ChartExtension.ChartExtension.AdmitSource;
            }
            break;
          case "referphysnum":
            if (ChartExtension != null)
            {
              value = ChartExtension.ChartExtension.ReferringPhysicianID;
            }
            break;
          case "medservicenum":
            value = string.Empty;
            if (ChartExtension != null)
            {
              value = ChartExtension.ChartExtension.ServiceID;
            }
            break;
          case "primcarephysnum":
            if (ChartExtension != null)
            {
              value = ChartExtension.ChartExtension.PrimaryCarePhysicianID;
            }
            break;
          case "ptroom":
            value = string.Empty;
            if (ChartExtension != null)
            {
              value = ChartExtension.ChartExtension.PatientRoom;
            }
            break;
          case "medpayornum":
            value = string.Empty;
            if (ChartExtension != null)
            {
              value = ChartExtension.ChartExtension.PayorID;
            }
            break;
          case "hl7root":
            if (MedicalRecord != null)
            {
              value = MedicalRecord.AssigningAuthorityCode;
            }
            break;
          // One consulting physician gives that ID. Two or more give the STR_RC_MULTIPLE resource
          // string. None gives empty text.
          case "consultphysnum":
            value = string.Empty;
            int consultingPhysCount = ConsultingPhysicianIDs.Count();
            if (consultingPhysCount == 1)
            {
              value = ConsultingPhysicianIDs[0];
            }
            else if (consultingPhysCount > 1)
            {
              value = Strings.GetString("STR_RC_MULTIPLE");
            }
            break;
          // Diagnoses are only read for a saved chart (ID > 0), and procedure-type entries are
          // excluded. For example, two non-procedure diagnoses plus one procedure yield the
          // STR_RC_MULTIPLE string, not a description.
          case "diagcode":
            value = string.Empty;
            if (ID > 0)
            {
              var diagnoses = Diagnosis.GetDiagnoses(Session.DataSourceName, ID).Where(d => d.Type != DiagnosisType.Procedure);
              int diagnosesCount = diagnoses.Count();
              if (diagnosesCount == 1)
              {
                value = diagnoses.First().Description;
              }
              else if (diagnosesCount > 1)
              {
                value = Strings.GetString("STR_RC_MULTIPLE");
              }
            }
            break;
          case "hl7source":
            if (MedicalRecord != null)
            {
              value = MedicalRecord.HL7Source;
            }
            break;
          // A column name that is neither stored nor listed here is treated as a caller error.
          default:
            throw new InvalidOperationException("Unrecognized ChartMetadataType");
        }
      }
      // Dates are returned as date-only text in the configured date format. A DateTime that
      // IsBelviZaNull reports as empty returns null rather than a formatted string.
      if (value is DateTime)
      {
        DateTime utcTime = (DateTime)value;
        if (utcTime.IsBelviZaNull())
        {
          return null;
        }
        //as displayed in admin app
        return utcTime.ToString(Meldanix.Common.DateTimeFormatUtility.GetDateFormatString(DateTimeFormat.Date));
      }
      // Non-date values, including numeric IDs, are turned into text with Convert.ToString.
      return Convert.ToString(value);
    }

    /// <summary>
    /// Whitelist: true only for the twenty ChartUser custom fields and the index fields listed. Any
    /// other metadata type returns false.
    /// </summary>
    public bool IsValidAutoFillField(ChartMetaDataType type)
    {
      //Assuming you can auto fill fields that are on the chart. Will skip the user fields that 
      //may no longer exist on the chart (ie if it was dropped)
      switch (type)
      {
        // Chart Custom Fields
        case ChartMetaDataType.ChartUser1:
        case ChartMetaDataType.ChartUser2:
        case ChartMetaDataType.ChartUser3:
        case ChartMetaDataType.ChartUser4:
        case ChartMetaDataType.ChartUser5:
        case ChartMetaDataType.ChartUser6:
        case ChartMetaDataType.ChartUser7:
        case ChartMetaDataType.ChartUser8:
        case ChartMetaDataType.ChartUser9:
        case ChartMetaDataType.ChartUser10:
        case ChartMetaDataType.ChartUser11:
        case ChartMetaDataType.ChartUser12:
        case ChartMetaDataType.ChartUser13:
        case ChartMetaDataType.ChartUser14:
        case ChartMetaDataType.ChartUser15:
        case ChartMetaDataType.ChartUser16:
        case ChartMetaDataType.ChartUser17:
        case ChartMetaDataType.ChartUser18:
        case ChartMetaDataType.ChartUser19:
        case ChartMetaDataType.ChartUser20:
        // Index Fields
        case ChartMetaDataType.UserNumber:
        case ChartMetaDataType.UserName:
        case ChartMetaDataType.CodingWorkflowQueueID:
        case ChartMetaDataType.MedServiceNum:
        case ChartMetaDataType.PhysicianUserID:
        case ChartMetaDataType.PrimaryCarePhysicianNumber:
        case ChartMetaDataType.ReferPhysicianNumber:
        case ChartMetaDataType.ConsultPhysNum:
        case ChartMetaDataType.MedPayorNum:
        case ChartMetaDataType.PtRoom:
        case ChartMetaDataType.ChartDisposition:
        case ChartMetaDataType.FinancialClass:
        case ChartMetaDataType.AdmitSource:
        case ChartMetaDataType.TotalCharges:
        case ChartMetaDataType.PatientID:
        case ChartMetaDataType.DiagCode:
        case ChartMetaDataType.HL7Root:
        case ChartMetaDataType.HL7Source:
        case ChartMetaDataType.QATypeID:
          return true;
        default:
          return false;
      }
    }
    #endregion
    #region internal members
    /// <summary>
    /// Throws the localized access-denied exception when AccessGranted is false; otherwise it
    /// returns without effect.
    /// </summary>
    private void checkAccess()
    {
      if (!AccessGranted)
      {
        throw new MedicalRecordsNoPermissionException(Strings.GetString("STR_RC_MEDICAL_CHART_ACCESS_DENIED"));
      }
    }
    /// <summary>
    /// Moves this chart's analysis row for the given analyst from Analysis to PostAnalysis status.
    /// The remaining arguments are passed as -1 and false.
    /// </summary>
    void UpdateToPostAnalysis(long analystID)
    {
      var dataAccess = new ChartAnalysisDataAccess(Session);
      dataAccess.UpdateAnalysis_Status(ID, analystID, -1, ChartAnalysisStatus.Analysis, ChartAnalysisStatus.PostAnalysis, false, -1);
    }

    /// <summary>
    /// If the chart is in multiple coding queues (or if another deficiency queues are setup), then we can't just remove the chart 
    /// from the coding workflow queue. MRMS needs to know about ALL queues that the chart exists in. So we'll still need to transition
    /// the chart out of the coding workflow in that case. Otherwise, if the chart is only in one coding queue, we can just remove the
    /// chart from the coding workflow and that will complete it from that queue.
    /// </summary>
    void transitionChartOutOfSystemCodingLifeCycle()
    {
      // The chart is transitioned out of the system coding lifecycle only when no other active
      // coding workflow lifecycle still holds it. TransitionChart is given null.
      if (!chartExistsInACodingWorkflowLifecycle(this))
      {
        ChartCodeFlow cf = ChartCodeFlow.GetChartCodeFlow(Session, ID, SystemCodingLifeCycleID);
        cf.TransitionChart(null);
      }
    }

    /// <summary>
    /// Check for active coding workflow lifecyles, other than the coding systemlifecycle, that this chart is included in. 
    /// </summary>
    private bool chartExistsInACodingWorkflowLifecycle(Chart chart)
    {
      // Stays false unless an active, incomplete coding code flow is found in one of the chart's
      // queues.
      bool codingLifeCycleFound = false;

      var chartWorkflowQueues = getWorkflowQueuesChartExistsIn(Session.DataSourceName, chart);
      // Collects the lifecycle IDs of all MRM coding queues into a set, so each queue the chart is
      // in can be classed as coding or not.
      var mrcodingWorkflowLifeCycles = new HashSet<long>(
        ServiceProvider.GetRequiredService<IMRMQueueProvider>()
          .GetMRMQueues(Session, MRMQueueType.Coding)
          .Convert(codingQueue => codingQueue.LifeCycleID));

      // Example: the chart sits in queue A (coding lifecycle 7, coding complete) and queue B
      // (coding lifecycle 9, incomplete). A is skipped, B sets the flag, and the loop stops.
      foreach (var chartWorkflowQueue in chartWorkflowQueues)
      {
        if (mrcodingWorkflowLifeCycles.Contains(chartWorkflowQueue.LifeCycleID))
        {
          var chartCodeFlow = ChartCodeFlow.GetChartCodeFlow(Session, ID, chartWorkflowQueue.ID, chartWorkflowQueue.LifeCycleID);

          // A missing code flow or finished coding does not count as active membership.
          if (chartCodeFlow == null || chartCodeFlow.IsCodingComplete)
          {
            continue; // Go to check the next mapped coding lifecycle.
          }

          codingLifeCycleFound = true;
          break;
        }
      }

      return codingLifeCycleFound;
    }

    /// <summary>
    /// Get the queues the chart exists in. workitemtype=1 => EForm Doc Queues, workitemtype=4 => chart queues
    /// </summary>
    private ICoreObjectList<IQueue> getWorkflowQueuesChartExistsIn(string dataSourceName, Chart chart)
    {
      // Combines the queues holding the chart's virtual eForm document, when one exists, with the
      // queues holding the chart's own work item.
      var workflowQueues = new CoreObjectList<IQueue>();
      var queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
      var virtualEForm = getVirtualEformForChart(Session, chart);
      if (virtualEForm != null)
      {
        workflowQueues.AddRange(queueProvider.GetQueuesForItem(dataSourceName, virtualEForm));
      }
      workflowQueues.AddRange(queueProvider.GetQueuesForItem(dataSourceName, CreateChartWorkItem()));
      return workflowQueues;
    }

    /// <summary>
    /// Remove the chart from the workflow lifecycle.
    /// </summary>
    private void RemoveChartFromWorkflowLifecycle(long workflowQueueID)
    {
      // Non-positive queue IDs are rejected before any provider call.
      if (workflowQueueID <= 0)
      {
        throw new MedicalRecordsInvalidOptionException("Invalid Workflow Queue ID.");
      }

      var workflowQueue = _queueProvider.GetQueue(Session.DataSourceName, workflowQueueID);
      var lifecycle = _lifeCycleProvider.GetLifeCycle(Session.DataSourceName, workflowQueue.LifeCycleID);

      // Legacy eForm queues track the chart through its virtual eForm document, so that document
      // is removed. If there is none, nothing is removed.
      if (workflowQueue.WorkItemType == WorkItemType.EForm && workflowQueue is ILegacyQueue)
      {
        var eformDoc = getVirtualEformForChart(Session, this);
        if (eformDoc != null)
        {
          lifecycle.RemoveItemFromLifeCycle(Session, eformDoc, false, false);
          return;
        }
      }
      else if (workflowQueue.WorkItemType == WorkItemType.Chart && workflowQueue is IUnityQueue)
      {
        lifecycle.RemoveItemFromLifeCycle(Session, CreateChartWorkItem(), false, false);
      }
    }

    /// <summary>
    /// Document query security checks are overridden only for this lookup. The using block ends the
    /// override once the document is fetched.
    /// </summary>
    private static Document getVirtualEformForChart(Session session, Chart chart)
    {
      using (session.Security.OverrideDocumentQuerySecurityChecks())
      {
        return Document.FromID(session, chart.VirtualEFormDocumentID);
      }
    }

    /// <summary>
    /// Log the chart removal from the workflow lifecycle.
    /// </summary>
    private void logChartRemovalFromWorkflowLifecycle(IQueue queue)
    {
      // A null queue gives lifecycle ID -1 to the provider. Any lifecycle or queue that cannot be
      // resolved is logged as the STR_RC_UNKNOWN text.
      var queueLifeCycleID = queue?.LifeCycleID ?? -1;
      var lifecycle = _lifeCycleProvider.GetLifeCycle(Session.DataSourceName, queueLifeCycleID);
      var lifecycleString = lifecycle == null ? Strings.GetString("STR_RC_UNKNOWN") : lifecycle.ToString();
      var queueString = queue == null ? Strings.GetString("STR_RC_UNKNOWN") : queue.ToString();

      // Writes a deficiency transaction entry of type ExitedWorkflowLifeCycle for this chart. Its
      // text is built from the lifecycle and queue strings.
      var log = new DeficiencyTransactionLog(Session, ID, DeficiencyTransactionLogAction.ExitedWorkflowLifeCycle)
      {
        ChartID = ID,
        StringValue = string.Format(Strings.GetString("STR_RC_MEDICAL_CHART_QUEUE_IDENTIFIER"), lifecycleString, queueString)
      };
      log.Save();
    }

    /// <summary>
    /// Wraps this chart's ID as a workflow work item, for queue and lifecycle lookups.
    /// </summary>
    public IWorkItem CreateChartWorkItem()
    {
      return new WorkflowWrapper.ChartWorkItem(ID);
    }
    #endregion
    #region queue counts
    /// <summary>
    /// Retreives the chart queue item count for analysis queue.
    /// </summary>
    /// <returns>chart queue item count for the analysis queue.</returns>
    public static long GetAnalysisChartCount(Session session)
    {
      // Counted for the current user only.
      var dataAccess = new ChartDataAccess(session);
      return dataAccess.GetAnalysisChartCount(session.User.ID);
    }

    /// <summary>
    /// Retreives the chart queue item count for analysis queue.
    /// </summary>
    /// <returns>chart queue item count for the analysis queue.</returns>
    public static long GetAnalysisUnassignedChartCount(Session session)
    {
      var dataAccess = new ChartDataAccess(session);
      // Counts charts not assigned to anyone, so no user ID is passed.
      return dataAccess.GetAnalysisUnassignedChartCount();
    }
    /// <summary>
    /// Retreives the chart queue item count for Reanalysis queue.
    /// </summary>
    /// <returns>chart queue item count for the reanalysis queue.</returns>
    public static long GetReanalysisChartCount(Session session)
    {
      var dataAccess = new ChartDataAccess(session);
      // This variant passes no user ID, unlike the analysis and completion counts.
      return dataAccess.GetReanalysisChartCount();
    }

    /// <summary>
    /// Retreives the chart queue item count for Reanalysis queue.
    /// </summary>
    /// <returns>chart queue item count for the reanalysis queue.</returns>
    public static long GetReanalysisUnassignedChartCount(Session session)
    {
      var dataAccess = new ChartDataAccess(session);
      return dataAccess.GetReanalysisUnassignedChartCount();
    }

    /// <summary>
    /// Retreives the chart queue item count for Completion queue.
    /// </summary>
    /// <returns>chart queue item count for the completion queue.</returns>
    public static long GetCompletionChartCount(Session session)
    {
      var dataAccess = new ChartDataAccess(session);
      // Counted for the current user.
      return dataAccess.GetCompletionChartCount(session.User.ID);
    }

    /// <summary>
    /// Unity SDK: Retreives the chart queue item count for coding queue.
    /// </summary>
    /// <returns>chart queue item count for the coding queue.</returns>
    public static long GetCodingChartCountUnity(Session session, CodingQueue codingQueue)
    {
      var dataAccess = new ChartDataAccess(session);
      // Uses the coding queue's ID, so a null codingQueue throws NullReferenceException before the
      // query.
      return dataAccess.GetCodingChartCountUnity(session.User.ID, codingQueue.ID);
    }

    /// <summary>
    /// Workflow Unity: Retreives the chart queue item count for coding queue.
    /// </summary>
    /// <returns>chart queue item count for the coding queue.</returns>
    public static long GetWorkflowCodingChartCountUnity(Session session, IQueue codingQueue)
    {
      var dataAccess = new ChartDataAccess(session);
      // Passes the whole workflow queue, with the current user's ID.
      return dataAccess.GetWorkflowCodingChartCountUnity(session.User.ID, codingQueue);
    }

    /// <summary>
    /// Retreives the chart queue item count for the current input queue.
    /// </summary>
    /// <returns>chart queue item count for the input queue.</returns>
    public static long GetWorkflowCodingUnassignedChartCount(Session session, IQueue codingQueue)
    {      
      var dataAccess = new ChartDataAccess(session);
      // Unassigned variant: only the queue is passed, with no user.
      return dataAccess.GetWorkflowCodingUnassignedChartCount(codingQueue);
    }

    /// <summary>
    /// Retreives the chart queue item count for analysis queue.
    /// </summary>
    /// <returns>chart queue item count for the analysis queue.</returns>
    public static long GetWorkflowAnalysisChartCount(Session session, IQueue analysisQueue)
    {
      var dataAccess = new ChartDataAccess(session);
      // Counted for the current user within the given workflow analysis queue.
      return dataAccess.GetWorkflowAnalysisChartCount(session.User.ID, analysisQueue);
    }
    /// <summary>
    /// Retreives the chart queue item count for analysis queue.
    /// </summary>
    /// <returns>chart queue item count for the analysis queue.</returns>
    public static long GetWorkflowAnalysisUnassignedChartCount(Session session, IQueue analysisQueue)
    {
      var dataAccess = new ChartDataAccess(session);
      // Counts charts in the given analysis queue that no analyst holds.
      return dataAccess.GetWorkflowAnalysisUnassignedChartCount(analysisQueue);
    }

    /// <summary>
    /// Retreives the chart queue item count for QA queue.
    /// </summary>
    /// <returns>chart queue item count for the QA queue.</returns>
    public static long GetQAChartCount(Session session)
    {
      var dataAccess = new ChartDataAccess(session);
      // Counted for the current user.
      return dataAccess.GetQAChartCount(session.User.ID);
    }

    /// <summary>
    /// Retreives the chart queue item count for QA queue.
    /// </summary>
    /// <returns>chart queue item count for the QA queue.</returns>
    public static long GetQAUnassignedChartCount(Session session)
    {
      var dataAccess = new ChartDataAccess(session);
      // Unassigned QA charts; no user filter is applied.
      return dataAccess.GetQAUnassignedChartCount();
    }
    #endregion
  }
}
