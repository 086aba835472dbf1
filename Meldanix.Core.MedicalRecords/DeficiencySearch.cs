/*
 * Gathers pending chart and document deficiencies into one list. The list is sorted newest first
 * and cut to the system's chart search result limit, while the reported count is the uncut total
 * from two count queries.
 */
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using System;
using System.Collections.Generic;
using System.Linq;
namespace Meldanix.Core.MedicalRecords
{
	internal class DeficiencySearch
	{
		private Session _session;

		protected Session Session => _session;

		/// <summary>
		/// Read from the medical system settings on every access.
		/// </summary>
		protected long MaxResultsAllowed => MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).MaxChartSearchResultLimit;

		internal DeficiencySearch(Session session)
		{
			_session = session;
		}

		internal List<IDeficiency> GetPendingDeficiencies(IEnumerable<SearchField> fields, out long actualResultsCount)
		{
			DeficiencySearchDataAccess deficiencySearchDataAccess = new DeficiencySearchDataAccess(Session);
			// The sum of the document and chart count queries is the total before the cap, so it
			// can exceed the length of the returned list.
			actualResultsCount = deficiencySearchDataAccess.GetPendingDocumentDeficienciesCount(fields);
			actualResultsCount += deficiencySearchDataAccess.GetPendingChartDeficienciesCount(fields);
			ChartDeficiencyList pendingChartDeficiencies = deficiencySearchDataAccess.GetPendingChartDeficiencies(fields);
			DocumentDeficiencyList pendingDocumentDeficiencies = deficiencySearchDataAccess.GetPendingDocumentDeficiencies(fields);
			List<IDeficiency> list = new List<IDeficiency>(pendingChartDeficiencies.Count + pendingDocumentDeficiencies.Count);
			list.AddRange(pendingChartDeficiencies);
			list.AddRange(pendingDocumentDeficiencies);
			// List.Sort isn't stable, so deficiencies with equal DateAdded values may come back in
			// either order.
			list.Sort(new IDeficiencyDateAddedDescComparer());
			// If the limit is larger than the list, every item is returned. A limit of 0 or less
			// returns an empty list.
			return list.Take((int)MaxResultsAllowed).ToList();
		}

		public class IDeficiencyDateAddedDescComparer : Comparer<IDeficiency>
		{
			public override int Compare(IDeficiency x, IDeficiency y)
			{
				// Swapping the arguments puts later DateAdded values first.
				return DateTime.Compare(y.DateAdded, x.DateAdded);
			}
		}
	}
}
