/*
 * Handles work on individual correction tasks in the available-tasks context. It lists the tasks
 * open to the session, assigns or unassigns the current user, and completes or rejects a task in
 * several ways. Every task action first loads the task by ID and does nothing, or returns false,
 * when no task is found. The completion paths make their document change first, such as placing a
 * deficiency or changing the document type. Only then do they mark the task complete with the
 * journal text.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Canvas;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Localization;
using System;
using System.Linq;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Facade
{
  class CorrectionTaskModule : MRMModuleBase
  {
    internal CorrectionTaskModule(Session session)
      : base(session, MedicalRecordsContextType.MedicalRecordsCorrectionAvailableTasks)
    {
    }

    internal SearchResultsWrapper<CorrectionTaskList> GetAvailableCorrectionTasks()
    {
      CorrectionTaskList tasks = CorrectionTask.GetAvailableCorrectionTasks(this.Session);
      // The count is taken before confidentiality filtering. For example, 8 tasks with 2 filtered
      // out gives counts of 8 and 6.
      long originalCount = tasks.Count;

      MRMConfidentialityHelper.FilterCorrectionTasks(this.Session, tasks, ConfidentialityFilterType.PatientsChartsandDocuments);

      return new SearchResultsWrapper<CorrectionTaskList>(originalCount, tasks.Count, tasks);
    }

    internal void AssignUser(long taskID)
    {
      CorrectionTask correctionTask = CorrectionTask.GetCorrectionTask(this.Session, taskID);
      if (correctionTask != null)
      {
        // The task is always assigned to the session user. Assigning to someone else goes through
        // CorrectionsAdminModule.AssignToOther.
        correctionTask.AssignUser(this.Session.User.ID);
      }
    }

    internal void UnassignUser(long taskID)
    {
      CorrectionTask correctionTask = CorrectionTask.GetCorrectionTask(this.Session, taskID);
      if (correctionTask != null)
      {
        correctionTask.UnassignUser();
      }
    }

    internal bool CheckAutoRejectTask(long taskID)
    {
      CorrectionTask task = CorrectionTask.GetCorrectionTask(Session, taskID);

      // Returns false for a missing task without calling TryRejectTaskIfHasNotes. Otherwise it
      // returns that call's result, with the localized auto-reject text as the note.
      return task != null && CorrectionTask.TryRejectTaskIfHasNotes(Session, task, Strings.GetString("STR_RC_CORRECTION_TASK_AUTO_REJECT_NOTES"));
    }

    internal void MarkTaskComplete(long taskID, long documentID, long addedDocumentTypeID, string journalText)
    {
        var task = CorrectionTask.GetCorrectionTask(this.Session, taskID);
        if (task != null)
        {
            task.MarkTaskComplete(journalText, documentID, addedDocumentTypeID);
        }
    }

    internal void MarkTaskRejected(long taskID, string journalText)
    {
        var task = CorrectionTask.GetCorrectionTask(this.Session, taskID);
        if (task != null)
        {
            task.MarkTaskRejected(journalText);
        }
    }

    internal JournalList GetCorrectionTaskJournalList(long objectId)
    {
      // The object type is fixed at 1 here, while CorrectionModule.GetJournalList takes it from
      // the caller.
      long objectTypeId = 1;
      return Journal.GetJournalEntries(Session, objectId, objectTypeId);
    }

    internal void CreateDeficiencyFromTask(long taskID, string journalText, long? primaryOwnerID, long? secondaryOwnerID)
    {
      CorrectionTask task = CorrectionTask.GetCorrectionTask(this.Session, taskID);
      if (task != null)
      {
          // The chart and document come from the task, so the deficiency is placed on the task's
          // own document.
          Chart chart = Chart.FromId(this.Session, task.ChartID);
          Document doc = Document.FromID(this.Session, task.DocumentID);

        // Shift the primary to a secondary if secondary-only deficiencies are allowed, the primary is a resident and no secondary is given
        var settings = MedicalSystemSettings.GetMedicalSystemSettings(this.Session.DataSourceName);
        // primaryOwnerID.Value is read only when a primary owner is given.
        if (settings.AllowSecondaryOnlyDeficiencies && primaryOwnerID.HasValue && Physician.FromID(this.Session, primaryOwnerID.Value).IsResident && !secondaryOwnerID.HasValue)
        {
          // Example: primary 42 is a resident, no secondary is given, and the setting is on, so
          // the placement gets primary null and secondary 42. If a secondary is given, both IDs
          // stay as passed.
          secondaryOwnerID = primaryOwnerID.Value;
          primaryOwnerID = null;
        }

        AutomaticDocumentDeficiencyType.PlaceDeficiencyOnDocument(this.Session, chart, doc, primaryOwnerID, secondaryOwnerID);
        // The task is completed only after the deficiency is placed, with no document or document
        // type IDs.
        task.MarkTaskComplete(journalText, null, null);
      }
    }

    /// <summary>
    /// Returns whether the task's document is a form. changeDocTypeList starts empty, so a missing
    /// task yields an empty list and false.
    /// </summary>
    internal bool GetCorrectionTaskDocumentTypeToChangeTo(long taskID, out DocumentTypeList changeDocTypeList)
    {
      bool isForm = false;
      changeDocTypeList = new();
      CorrectionTask task = CorrectionTask.GetCorrectionTask(this.Session, taskID);
      if(task != null)
      {
        Chart chart = Chart.FromId(this.Session, task.ChartID);
        changeDocTypeList = MedicalRecordsDocument.GetDocumentTypesToChangeTo(this.Session, task.DocumentID, out isForm);

        // Removes the task's current document type, so it is not offered as a target.
        changeDocTypeList.Remove(changeDocTypeList.Find(task.DocumentTypeID));
      }

      return isForm;
    }

    internal void ChangeCorrectionTaskDocumentType(long taskID, string journalText, long newDocTypeID)
    {
      CorrectionTask task = CorrectionTask.GetCorrectionTask(this.Session, taskID);
      if (task != null)
      {
        bool isForm;
        // The document type is changed before the task is marked complete, and the journal records
        // journalText.
        MedicalRecordsDocument.ChangeDocType(this.Session, task.DocumentID, newDocTypeID, out isForm);
        task.MarkTaskComplete(journalText, null, null);
      }
    }

    internal void MarkDeleteDocumentTaskComplete(long taskID, string journalText)
    {
      CorrectionTask task = CorrectionTask.GetCorrectionTask(this.Session, taskID);
      if (task != null)
      {
        // Uses the task's delete-document completion rather than MarkTaskComplete.
        task.MarkDeleteDocumentTaskComplete(journalText);
      }
    }
  }
}
