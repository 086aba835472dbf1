/*
 * Loads every chartaccessreason row, sorted ascending by reason text, into a ChartAccessReasonList
 * on the named data source. Each call uses a new data operation.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.Healthcare.Data
{
    /// <summary>
    /// Data Access for Chart Access Reason.
    /// </summary>
    internal class ChartAccessReasonDataAccess
		: DataAccessBase
	{
		public ChartAccessReasonDataAccess(string datasourceName)
			: base(datasourceName) { }

		internal ChartAccessReasonList GetChartAccessReasons()
		{
			return _getChartAccessReasons.ExecuteListAs<ChartAccessReasonList>(NewDataOperation());
		}

		/// <summary>
		/// Takes no parameters, so no rows are filtered out.
		/// </summary>
		private static IQuery _getChartAccessReasons =
			Select.From<chartaccessreason>()
				.OrderAscendingBy.Column(chartaccessreason.Columns.CHTACCREASON)
				.EndQuery;
	}
}
