/*
 * Serves the missing-correction tab. It gathers correction types and document types for a
 * document, lists a chart's correction tasks after confidentiality filtering, creates chart
 * correction tasks and reads journal entries. CreateChartCorrectionTask declines to create a task
 * when the request type requires zero deficiencies and notes and the document already has notes.
 * It reports that outcome through its return value.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.DocumentComposition.Core;
using Meldanix.Localization;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using static System.Convert;

namespace Meldanix.Core.MedicalRecords.Facade
{
  class CorrectionModule : MRMModuleBase
  {
    internal CorrectionModule(Session session)
      : base(session, MedicalRecordsContextType.MedicalRecordsMissingCorrectionTab)
    {

    }

    /// <summary>
    /// Returns the non-form document types. Correction types come back through typesList as Element
    /// objects with an ID property, and the allowed target document types come back through
    /// changeToDocTypeList. For a documentID of 0 or below, changeToDocTypeList stays empty.
    /// </summary>
    internal DocumentTypeList GetCorrectionTypesWithDocumentTypes(long documentID, out ElementList typesList, out DocumentTypeList changeToDocTypeList)
    {
      var correctionTypes = CorrectionTask.GetCorrectionTypesForDocument(this.Session, documentID);
      changeToDocTypeList = new();
      typesList = new("CorrectionTypes");
      foreach (var correctionType in correctionTypes)
      {
        Element element = new();
        element.Properties.Add("ID", ToInt64(correctionType));
        typesList.Add(element);
      }

      if (documentID > 0)
      {
        bool isForm;
        changeToDocTypeList.AddRange(MedicalRecordsDocument.GetDocumentTypesToChangeTo(Session, documentID, out isForm));
      }

      return MedicalRecordsDocumentType.GetNonFormDocumentTypes(base.Session);
    }

    /// <summary>
    /// Filters with the Documents filter type, whereas the other task lists in these modules use
    /// PatientsChartsandDocuments.
    /// </summary>
    internal CorrectionTaskList GetCorrectionTasksCount(long chartID)
    {
      var taskList = CorrectionTask.GetAllFacilityCorrectionTasks(Session, chartID);
      MRMConfidentialityHelper.FilterCorrectionTasks(Session, taskList, ConfidentialityFilterType.Documents);

      return taskList;
    }

    /// <summary>
    /// Returns true when creation was skipped because notes exist on a document whose request type
    /// needs zero deficiencies and notes. Returns false once Create has been called. Because of the
    /// &amp;&amp; short-circuit, HasNotes is queried only when the request type requires it.
    /// </summary>
    internal bool CreateChartCorrectionTask(CorrectionTask correctionTask, string correctionText, bool assignCorrectionTask)
    {
      bool hasNotes = false;
      if (correctionTask.RequestType.RequiresZeroDeficienciesAndNotes() && CorrectionTask.HasNotes(Session, correctionTask.DocumentID))
      {
        hasNotes = true;
      }

      if (!hasNotes)
      {
        correctionTask.Create(correctionText, assignCorrectionTask);
      }

      return hasNotes;
    }

    internal JournalList GetJournalList(long taskID, long objectTypeId)
    {
      return Journal.GetJournalEntries(Session, taskID, objectTypeId);
    }

    internal CorrectionTaskList GetCorrectionTasksCount(long chartID, MedicalRecordsContextType contextType)
    {
      var taskList = CorrectionTask.GetAllFacilityCorrectionTasks(Session, chartID);

      MRMConfidentialityHelper.FilterCorrectionTasks(Session, taskList, ConfidentialityFilterType.Documents);

      // Tab IDs are filled after filtering, so only the tasks left in the list receive them.
      taskList.PopulateTabIDs(Session, chartID, contextType);

      return taskList;
    }
  }
}
