/*
 * Serves review queue charts for unassigned searches only. The list and the total come from two
 * separate queries, and the list is marked truncated when the total is larger than the list or is
 * -1.
 */
using System.Linq;
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using System;
using System.Collections.Generic;
namespace Meldanix.Core.MedicalRecords
{
	internal class ReviewQueueChartSearch : UnitySearchBase<Chart, ChartList>
	{
		public ReviewQueueChartSearch(Session session)
			: base(session)
		{
		}

		internal override ChartList SearchAssigned(IEnumerable<SearchField> fields, out long actualResultsCount)
		{
			// Assigned review queue searches throw NotSupportedException.
			throw new NotSupportedException();
		}

		internal override ChartList SearchUnassigned(IEnumerable<SearchField> fields)
		{
			ReviewQueueChartSearchDataAccess reviewQueueChartSearchDataAccess = new ReviewQueueChartSearchDataAccess(base.Session);
			ChartList chartList = reviewQueueChartSearchDataAccess.GetCharts(fields);
			// The total comes from a second data access instance and a separate query. For
			// example, a total of 80 against 50 returned charts, or -1, sets IsTruncated.
			chartList.SearchResultsCount = getChartMaxResults(fields);
			chartList.IsTruncated = chartList.SearchResultsCount > chartList.Count || chartList.SearchResultsCount == -1;
			return chartList;
		}

		private long getChartMaxResults(IEnumerable<SearchField> fields)
		{
			ReviewQueueChartSearchDataAccess reviewQueueChartSearchDataAccess = new ReviewQueueChartSearchDataAccess(base.Session);
			return reviewQueueChartSearchDataAccess.GetChartMaxResults(fields);
		}
	}
}
