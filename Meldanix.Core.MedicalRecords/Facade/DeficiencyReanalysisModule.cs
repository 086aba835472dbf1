/*
 * Serves a reanalyst working their own deficiencies: it searches unassigned ones, loads their
 * current view, assigns and unassigns, routes deficiencies or charts to another user with a
 * message, saves messages and resubmits. Like the admin module, construction fails unless
 * deficiency-based reanalysis is enabled for the data source. RouteDeficiency and
 * SaveDeficiencyMessage act only when the current user is the deficiency's reanalyst: routing
 * throws an insufficient-privileges error, while saving returns null. ConvertDeficiencies turns
 * the rows of an ElementList into (ID, type) pairs, which the assign and unassign calls take as
 * input.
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
	internal class DeficiencyReanalysisModule : MRMModuleBase
	{
		internal DeficiencyReanalysisModule(Session session)
			: base(session, MedicalRecordsContextType.DeficiencyReanalysis)
		{
			if (!MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).UseDeficiencyBasedReanalysis)
			{
				throw new Exception(Strings.GetString("STR_RC_CONFIGERROR"));
			}
		}

		internal SearchResultsWrapper<IList<IDeficiency>> GetMoreDeficiencies(IEnumerable<SearchField> fields)
		{
			ReanalysisDeficiencySearch reanalysisDeficiencySearch = new ReanalysisDeficiencySearch(Session);
			long initialResultsCount;
			IList<IDeficiency> list = reanalysisDeficiencySearch.SearchUnassigned(fields, out initialResultsCount);
			// The count before confidentiality filtering is taken here so the wrapper can report
			// the search count, the pre-filter count and the post-filter count separately.
			long unfilteredCount = list.Count;
			MRMConfidentialityHelper.FilterDeficiencies(Session, list, ConfidentialityFilterType.PatientsChartsandDocuments);
			return new SearchResultsWrapper<IList<IDeficiency>>(initialResultsCount, unfilteredCount, list.Count, list);
		}

		internal List<ChangeDeficiencyFailureReason> UnassignDeficiencies(ElementList deficiencyList)
		{
			IEnumerable<Tuple<long, DeficiencyType>> deficiencyIDs = ConvertDeficiencies(deficiencyList);
			return Deficiency.UnassignDeficienciesForReanalysis(Session, deficiencyIDs);
		}

		internal List<ChangeDeficiencyFailureReason> AssignDeficienciesToSelf(ElementList deficiencyList)
		{
			IEnumerable<Tuple<long, DeficiencyType>> deficiencyIDs = ConvertDeficiencies(deficiencyList);
			return Deficiency.AssignDeficienciesToSelf(Session, deficiencyIDs);
		}

		internal SearchResultsWrapper<IList<IDeficiency>> GetDeficiences()
		{
			List<IDeficiency> list = Deficiency.GetDeficienciesForReanalysisDeficiencyView(Session);
			// The view has no separate search count, so the same pre-filter count fills both of
			// the first two slots. After two filters, confidentiality and then secure documents,
			// 20 fetched with 3 and 2 removed gives (20, 20, 15).
			long count = list.Count;
			MRMConfidentialityHelper.FilterDeficiencies(Session, list, ConfidentialityFilterType.PatientsChartsandDocuments);
			list.FilterSecureDocumentDeficiencies(Session);
			return new SearchResultsWrapper<IList<IDeficiency>>(count, count, list.Count, list);
		}

		internal ChartList SearchAndAssignChartDeficiencies(string accountNumber, out long numAssigned)
		{
			ChartList chartsWithUnassignedDeficiencies = Chart.GetChartsWithUnassignedDeficiencies(Session, accountNumber);
			// Deficiencies are assigned automatically only when exactly one chart matches the
			// account number. With zero or several matches numAssigned is 0 and the charts are
			// returned unassigned; AssignChartDeficiencies then takes one chart's ID.
			if (chartsWithUnassignedDeficiencies.Count == 1)
			{
				Chart chart = chartsWithUnassignedDeficiencies.First();
				numAssigned = chart.AssignDeficienciesToReanalyst(Session.User.ID);
			}
			else
			{
				numAssigned = 0L;
			}
			return chartsWithUnassignedDeficiencies;
		}

		internal void RouteDeficiency(long dfcyID, long userID, string message, DeficiencyType dfcyType)
		{
			IDeficiency deficiency = Deficiency.GetDeficiency(Session, dfcyID, dfcyType);
			// The ownership check comes before both the reassignment and the message, so a
			// rejected call changes nothing and sends nothing.
			if (deficiency.ReanalystID != Session.User.ID)
			{
				throw new Exception(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
			}
			// The deficiency is reassigned and logged as Routed before the routing message is sent
			// to the target user.
			Deficiency.AssignDeficiencyForReanalysis(Session, deficiency, userID, DeficiencyTransactionLogAction.Routed);
			new RouteDeficiencyChartMessage(Session, RoutingType.ReanalysisDeficiency)
			{
				DeficiencyID = deficiency.ID,
				ChartID = deficiency.ChartID,
				ToUserID = userID,
				Text = message,
				Flags = 32L
			}.Send();
		}

		internal Chart AssignChartDeficiencies(long chartID, out long numAssigned)
		{
			Chart chart = Chart.FromId(Session, chartID);
			numAssigned = chart.AssignDeficienciesToReanalyst(Session.User.ID);
			return chart;
		}

		internal IDeficiency SaveDeficiencyMessage(long deficiencyID, DeficiencyType deficiencyType, string message, string dictationJobID)
		{
			// Dictation deficiencies are loaded as ChartDeficiency so the dictation job ID can be
			// stored with the message; for all other types dictationJobID is ignored and only the
			// message is updated.
			if (deficiencyType.IsDictationDeficiency())
			{
				ChartDeficiency deficiency = ChartDeficiency.GetDeficiency(Session, deficiencyID);
				// A missing deficiency, or one owned by another reanalyst, gives null with no
				// update made.
				if (deficiency == null || deficiency.ReanalystID != Session.User.ID)
				{
					return null;
				}
				deficiency.DictationJobID = dictationJobID;
				deficiency.DeficiencyMessage = message;
				deficiency.UpdateDeficiencyMessageAndDictationJobID();
				return deficiency;
			}
			IDeficiency deficiency2 = Deficiency.GetDeficiency(Session, deficiencyID, deficiencyType);
			if (deficiency2 == null || deficiency2.ReanalystID != Session.User.ID)
			{
				return null;
			}
			deficiency2.DeficiencyMessage = message;
			deficiency2.UpdateDeficiencyMessage();
			return deficiency2;
		}

		internal IDeficiency GetNextDeficiency()
		{
			return Deficiency.AssignNextDeficiencyForReanalysis(Session);
		}

		internal void RouteChart(long chartID, long userID, string message)
		{
			// The chart is reassigned first, logged with NoAction rather than Routed as deficiency
			// routing is, and then the message is sent.
			ChartAnalysis.ReassignChartsForReanalysis(Session, new long[1] { chartID }, userID, DeficiencyTransactionLogAction.NoAction);
			new RouteChartMessage(Session, RoutingType.Reanalysis)
			{
				ChartID = chartID,
				ToUserID = userID,
				Text = message
			}.Send();
		}

		internal ElementList ReanalysisDeficiencyNewSearch(out ChartMetaDataList searchableMetaData)
		{
			// This search needs the NewChartSearch privilege as well, and builds its fields from
			// NewChartSearch metadata rather than the reanalysis context.
			CheckPrivilegeForContext(MedicalRecordsContextType.NewChartSearch);
			searchableMetaData = ChartMetaData.GetSearchableChartMetaData(Session.DataSourceName, UIContextType.NewChartSearch);
			return SearchField.Serialize(searchableMetaData.ToSearchFields(Session, UIContextType.NewChartSearch));
		}

		internal void ResubmitDeficiency(long deficiencyID, DeficiencyType deficiencyType)
		{
			IDeficiency deficiency = Deficiency.GetDeficiency(Session, deficiencyID, deficiencyType);
			deficiency.Resubmit();
		}

		internal UserInfoList GetUsersForReanalysis(long chartID)
		{
			UserInfoList reanalystUsers = MedicalUserInfo.GetReanalystUsers(Session, chartID);
			// Removes the current user from the candidate list so a chart is not routed back to
			// them; when they are not in the list, FirstOrDefault gives null and null is passed to
			// Remove.
			reanalystUsers.Remove(reanalystUsers.FirstOrDefault((UserInfo a) => a.ID == Session.User.ID));
			return reanalystUsers;
		}

		private IEnumerable<Tuple<long, DeficiencyType>> ConvertDeficiencies(ElementList deficiencies)
		{
			return deficiencies.Convert(delegate(Element element)
			{
				long deficiencyID = Convert.ToInt64(element.GetProperty(Deficiency.ColumnName.ID));
				// A type string that does not parse still produces a pair instead of dropping the
				// row: ID "17" with an unknown type yields (17, (DeficiencyType)(-1)).
				if (!Enum<DeficiencyType>.TryParse(element.GetProperty(Deficiency.ColumnName.Type).ToString(), out var enumEntry))
				{
					enumEntry = (DeficiencyType)(-1);
				}
				return Tuple.Create(deficiencyID, enumEntry);
			});
		}
	}
}
