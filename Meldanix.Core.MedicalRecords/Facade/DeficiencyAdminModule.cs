/*
 * Supports deficiency administration. It runs a metadata-driven search over pending deficiencies,
 * reassigns deficiencies in bulk to another physician and deletes them in bulk, and supplies the
 * lists and columns those screens need. Search results pass through FilterDeficiencies and then
 * FilterSecureDocumentDeficiencies. The value from FilterSecureDocumentDeficiencies is returned as
 * secureTabDeficiencyCount. Bulk operations take pairs of deficiency ID and DeficiencyType and
 * return failure reasons.
 */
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
using Meldanix.Localization;
using System;
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Facade
{
  class DeficiencyAdminModule : MRMModuleBase
  {
    internal DeficiencyAdminModule(Session session)
              : base(session, MedicalRecordsContextType.MedicalRecordsAdministrationDeficiencies)
    {
    }

    protected override UIContextType[] AllowedDisplayColumns
    {
        get
        {
            return new[] { UIContextType.MedicalRecordsAdministrationDeficienciesSearch };
        }
    }

    internal SearchResultsWrapper<List<IDeficiency>> ExecuteDeficiencySearch(IEnumerable<SearchField> fields, out long secureTabDeficiencyCount)
    {
      DeficiencySearch search = new DeficiencySearch(this.Session);
      long totalDeficiencies;
      List<IDeficiency> deficiencies = search.GetPendingDeficiencies(fields, out totalDeficiencies);
      // This count is taken before either filter, while deficiencies.Count in the wrapper is read
      // after both. For example, a total of 300 with 50 returned and 5 removed gives 300, 50 and
      // 45.
      long deficiencyCount = deficiencies.Count;

      MRMConfidentialityHelper.FilterDeficiencies(this.Session, deficiencies, ConfidentialityFilterType.PatientsChartsandDocuments);
      // Runs after the confidentiality filter, so it only works on entries that filter left in the
      // list.
      secureTabDeficiencyCount = deficiencies.FilterSecureDocumentDeficiencies(this.Session);

      return new SearchResultsWrapper<List<IDeficiency>>(totalDeficiencies, deficiencyCount, deficiencies.Count, deficiencies);
    }

    internal Meldanix.Types.ElementList NewSearch(out ChartMetaDataList searchableMetaData)
    {
      searchableMetaData = ChartMetaData.GetSearchableChartMetaData(this.Session.DataSourceName, UIContextType.MedicalRecordsAdministrationDeficienciesSearch);
      return SearchField.Serialize(searchableMetaData.ToSearchFields(this.Session, UIContextType.MedicalRecordsAdministrationDeficienciesSearch));
    }

    /// <summary>
    /// Each tuple pairs a deficiency ID with its DeficiencyType, so one call can carry deficiencies
    /// of different types.
    /// </summary>
    internal List<ChangeDeficiencyFailureReason> ReassignDeficiencies(IEnumerable<Tuple<long, DeficiencyType>> deficiencyIDs, long newPhysicianID)
    {
      return Deficiency.ReassignDeficiencies(Session, deficiencyIDs, newPhysicianID);
    }

    internal List<IDeficiency> GetPendingDeficienciesForPhysician(long physicianID)
    {
      return Deficiency.GetPendingDeficienciesForPhysician(Session, physicianID);
    }

    internal PhysicianList GetNonresidentPhysicians()
    {
      return Physician.GetNonresidentPhysicians(this.Session, true);
    }

    internal List<DeleteDeficiencyFailureReason> DeleteDeficiencies(IEnumerable<Tuple<long, DeficiencyType>> deficiencyIDs, out long successCount)
    {
      // successCount comes back through the out parameter alongside the failure list, so callers
      // can report both outcomes.
      return Deficiency.DeleteDeficiencies(this.Session, deficiencyIDs, out successCount);
    }

    internal DisplayColumnList GetDisplayColumnsForDeleteDeficienciesFailures()
    {
      return DisplayColumns.GetDeleteDeficienciesFailuresColumns(Session.DataSourceName);
    }
  }
}
