/*
 * Searches reanalysis charts. The assigned search queries each slice of authorized facilities,
 * removes repeats of the same chart and reanalyst, reports the unique count, and returns at most
 * MaximumResults charts. The unassigned search passes the cap to the data access and returns its
 * list.
 */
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
using System.Linq;
namespace Meldanix.Core.MedicalRecords
{
	internal class ReanalysisChartSearch : UnitySearchBase<Chart, ChartList>
	{
		internal ReanalysisChartSearch(Session session)
			: base(session)
		{
		}

		internal override ChartList SearchAssigned(IEnumerable<SearchField> fields, out long actualResultsCount)
		{
			MedicalFacilityList authorizedFacilities = MedicalFacility.GetAuthorizedFacilities(base.Session);
			ReanalysisChartSearchDataAccess dataAccess = new ReanalysisChartSearchDataAccess(base.Session);
			ChartList chartList = new ChartList();
			// Each facility slice is queried separately and its results are appended in order.
			foreach (IEnumerable<MedicalFacility> item in authorizedFacilities.Slice())
			{
				chartList.AddRange(dataAccess.GetAssignedCharts(fields, item));
			}
			// A repeat is a chart whose ID and ReanalystID pair has already been seen. The first
			// one is kept, and the same chart with different reanalysts stays.
			chartList = removeDuplicateCharts(chartList);
			// The count is taken after de-duplication but before the cap. For example, 130 unique
			// charts with MaximumResults 100 report 130 and return 100.
			actualResultsCount = chartList.Count;
			ChartList cappedCharts = new ChartList();
			// Convert.ToInt32 throws OverflowException when MaximumResults is outside the int
			// range.
			cappedCharts.AddRange(chartList.Take(Convert.ToInt32(base.MaximumResults)));
			return cappedCharts;
		}

		internal override ChartList SearchUnassigned(IEnumerable<SearchField> fields)
		{
			return new ReanalysisChartSearchDataAccess(base.Session)
			{
				MaxResultsAllowed = base.MaximumResults
			}.GetUnassignedCharts(fields);
		}

		private static ChartList removeDuplicateCharts(ChartList chartList)
		{
			// Only the keys matter here. The dictionary works as a seen-set and the stored chart
			// is never read.
			Dictionary<Tuple<long, long>, Chart> seenCharts = new Dictionary<Tuple<long, long>, Chart>();
			ChartList uniqueCharts = new ChartList();
			foreach (Chart item in chartList)
			{
				Tuple<long, long> key = Tuple.Create(item.ID, item.ReanalystID);
				if (!seenCharts.ContainsKey(key))
				{
					uniqueCharts.Add(item);
					seenCharts.Add(key, item);
				}
			}
			return uniqueCharts;
		}
	}
}
