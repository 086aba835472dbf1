/*
 * Supports correction-task administration. It searches correction tasks using metadata-driven
 * search fields, assigns selected tasks to another user or unassigns them, and supplies the user
 * list, the search form and the failure grid columns. The AllowedDisplayColumns override limits
 * display columns to the corrections administration search context. AssignToOther returns the
 * failure reasons produced by CorrectionTask.AssignCorrections.
 * GetDisplayColumnsForChangeCorrectionFailures supplies the column set for change correction
 * failures.
 */
using System;
using System.Linq;
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Canvas;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Serialization;

namespace Meldanix.Core.MedicalRecords.Facade
{
  using System.Collections.Generic;
  using Meldanix.Data.Legacy;
  using Meldanix.Localization;
  using Types;
  class CorrectionsAdminModule : MRMModuleBase
  {
    internal CorrectionsAdminModule(Session session)
        : base(session, MedicalRecordsContextType.MedicalRecordsCorrectionsAdmin)
    {
    }

    protected override UIContextType[] AllowedDisplayColumns
    {
        get
        {
            return new[] { UIContextType.MedicalRecordsCorrectionsAdministrationSearch };
        }
    }

    /// <summary>
    /// userID is the target user for the selected tasks, not the session user.
    /// </summary>
    internal List<ChangeCorrectionFailureReason> AssignToOther(ElementList tasks, long userID)
    {
        return CorrectionTask.AssignCorrections(Session, tasks, userID);
    }

    internal UserInfoList GetUsersToAssign()
    {
      return MedicalUserInfo.GetCorrectionUsers(this.Session);
    }

    internal SearchResultsWrapper<CorrectionTaskList> CorrectionsAdminSearch(IEnumerable<SearchField> searchFields)
    {
      CorrectionSearch search = new CorrectionSearch(this.Session);
      long totalCorrections;
      var correctionTasksList = search.GetCorrectionTasksAdministration(searchFields, out totalCorrections);
      // The wrapper gets three counts: the total from the search's out parameter, the rows
      // returned, and the rows left after confidentiality filtering. For example, a total of 500
      // with 100 returned and 4 filtered out gives 500, 100 and 96.
      int correctionsCount = correctionTasksList.Count;

      MRMConfidentialityHelper.FilterCorrectionTasks(this.Session, correctionTasksList, ConfidentialityFilterType.PatientsChartsandDocuments);

      return new SearchResultsWrapper<CorrectionTaskList>(totalCorrections, correctionsCount, correctionTasksList.Count, correctionTasksList);
    }

    internal void UnassignCorrections(ElementList tasks)
    {
      CorrectionTask.UnassignCorrections(Session, tasks);
    }

    internal Meldanix.Types.ElementList NewSearch(out ChartMetaDataList searchableMetaData)
    {
      // The searchable metadata for this context goes back through the out parameter and is also
      // serialized as search fields. The caller therefore gets both the metadata and the search
      // form.
      searchableMetaData = ChartMetaData.GetSearchableChartMetaData(this.Session.DataSourceName, UIContextType.MedicalRecordsCorrectionsAdministrationSearch);
      return SearchField.Serialize(searchableMetaData.ToSearchFields(this.Session, UIContextType.MedicalRecordsCorrectionsAdministrationSearch));
    }

    internal Meldanix.Common.Canvas.DisplayColumnList GetDisplayColumnsForChangeCorrectionFailures()
    {
      return Meldanix.Core.MedicalRecords.DisplayColumns.GetChangeCorrectionFailuresColumns(Session.DataSourceName);
    }
  }
}
