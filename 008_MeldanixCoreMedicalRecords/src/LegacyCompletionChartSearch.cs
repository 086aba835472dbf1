using Meldanix.Core.MedicalRecords.Data;
namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// Completion charts can only be searched as assigned on this interface.
	/// </summary>
	public class LegacyCompletionChartSearch : LegacyChartSearch
	{
		public LegacyCompletionChartSearch(Session session)
			: base(session)
		{
		}

		public ChartList GetAssignedCharts(ChartSearchProperties properties)
		{
			LegacyCompletionChartSearchDataAccess legacyCompletionChartSearchDataAccess = new LegacyCompletionChartSearchDataAccess(base.Session);
			return legacyCompletionChartSearchDataAccess.GetAssignedCharts(properties);
		}
	}
}
