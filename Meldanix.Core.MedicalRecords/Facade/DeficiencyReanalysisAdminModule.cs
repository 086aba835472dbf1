/*
 * Handles administration of deficiency-based reanalysis for a session: it lists active reanalysts,
 * assigns or unassigns deficiencies for a chosen reanalyst, and searches deficiencies that are
 * already assigned. Construction fails with a localized configuration error unless the data source
 * has deficiency-based reanalysis enabled. Search results go through the confidentiality filter
 * before they are returned, and the wrapper reports counts from before and after that filter.
 */
using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Canvas;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Workflow;
using Meldanix.Core;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Serialization;
using Meldanix.Core.Scheduler;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Drawing;
using Meldanix.Services;
using Meldanix.Services.Common;
using Meldanix.Types;
using Meldanix.Localization;

namespace Meldanix.Core.MedicalRecords.Facade
{
	internal class DeficiencyReanalysisAdminModule : MRMModuleBase
	{
		/// <summary>
		/// Limits the display columns for this module to the deficiency reanalysis context.
		/// </summary>
		protected override UIContextType[] AllowedDisplayColumns => new UIContextType[1] { UIContextType.DeficiencyReanalysis };

		internal DeficiencyReanalysisAdminModule(Session session)
			: base(session, MedicalRecordsContextType.DeficiencyReanalysisAdmin)
		{
			// The setting is read for the session's data source each time a module is built, so
			// switching it off blocks new instances.
			if (!MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).UseDeficiencyBasedReanalysis)
			{
				throw new Exception(Strings.GetString("STR_RC_CONFIGERROR"));
			}
		}

		internal UserInfoList GetUsersToAssign()
		{
			return MedicalUserInfo.GetActiveReanalysts(Session);
		}

		/// <summary>
		/// The list of failure reasons comes straight from
		/// Deficiency.AssignDeficienciesToReanalyst; this method adds nothing to it.
		/// </summary>
		internal List<ChangeDeficiencyFailureReason> AssignDeficienciesToReanalyst(long reanalystID, IEnumerable<IDeficiency> deficiencies)
		{
			return Deficiency.AssignDeficienciesToReanalyst(Session, reanalystID, deficiencies);
		}

		internal void UnassignDeficienciesFromReanalyst(IEnumerable<Tuple<long, DeficiencyType>> deficiencyIDs)
		{
			Deficiency.UnassignDeficienciesFromReanalyst(Session, deficiencyIDs);
		}

		internal SearchResultsWrapper<List<IDeficiency>> ExecuteDeficiencySearch(IEnumerable<SearchField> fields)
		{
			ReanalysisDeficiencySearch reanalysisDeficiencySearch = new ReanalysisDeficiencySearch(Session);
			long initialResultsCount;
			List<IDeficiency> list = reanalysisDeficiencySearch.SearchAssigned(fields, out initialResultsCount);
			// Three counts are kept: the search's own initial count, the size before
			// confidentiality filtering, and the size after it. For example, 50 initial, 40
			// returned and 5 filtered out gives (50, 40, 35).
			long unfilteredCount = list.Count;
			// The list is passed to the filter and its Count is read again afterward, so the final
			// count reflects whatever the filter removed.
			MRMConfidentialityHelper.FilterDeficiencies(Session, list, ConfidentialityFilterType.PatientsChartsandDocuments);
			return new SearchResultsWrapper<List<IDeficiency>>(initialResultsCount, unfilteredCount, list.Count, list);
		}

		internal ElementList NewSearch(out ChartMetaDataList searchableMetaData)
		{
			// The out metadata and the returned serialized search fields both come from the same
			// DeficiencyReanalysis metadata, so they describe the same fields.
			searchableMetaData = ChartMetaData.GetSearchableChartMetaData(Session.DataSourceName, UIContextType.DeficiencyReanalysis);
			return SearchField.Serialize(searchableMetaData.ToSearchFields(Session, UIContextType.DeficiencyReanalysis));
		}

		internal DisplayColumnList GetDisplayColumnsForChangeDeficiencyReanalystFailures()
		{
			return DisplayColumns.GetChangeDeficiencyReanalystFailureReasonColumns(Session.DataSourceName);
		}
	}
}
