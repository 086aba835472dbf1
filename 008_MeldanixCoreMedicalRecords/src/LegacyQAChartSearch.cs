using Meldanix.Core.MedicalRecords.Data;
namespace Meldanix.Core.MedicalRecords
{
	/// <summary>
	/// QA chart search, limited to the unassigned pool.
	/// </summary>
	public class LegacyQAChartSearch : LegacyChartSearch
	{
		public LegacyQAChartSearch(Session session)
			: base(session)
		{
		}

		public ChartList GetUnassignedCharts(ChartSearchProperties properties)
		{
			LegacyQAChartSearchDataAccess legacyQAChartSearchDataAccess = new LegacyQAChartSearchDataAccess(base.Session);
			return legacyQAChartSearchDataAccess.GetUnassignedCharts(properties);
		}
	}
}
