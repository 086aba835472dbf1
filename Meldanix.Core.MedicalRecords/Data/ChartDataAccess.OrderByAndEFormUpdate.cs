/*
 * Builds the SQL ORDER BY text for chart queries from a WorkOrder, passes this object's session to
 * attaching session state, and writes one column of a chart row back by its ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
	public partial class ChartDataAccess : DataAccessBase
	{
		private static string getOrderByClause(WorkOrder order, string chartAlias, string chartCodeFlowAlias)
		{
			string orderByClause = string.Empty;
			switch (order)
			{
				case WorkOrder.FirstAvailable:
					orderByClause = string.Format("ORDER BY {0}.{1} DESC", chartAlias, chart.Columns.DISCHARGEDATE);
					break;
				case WorkOrder.OldestDischargeDate:
					orderByClause = string.Format("ORDER BY {0}.{1} ASC", chartAlias, chart.Columns.DISCHARGEDATE);
					break;
				case WorkOrder.ShortestLengthOfStay:
					orderByClause = string.Format("ORDER BY {0}.{1} ASC", chartAlias, chart.Columns.LENGTHOFSTAY);
					break;
				case WorkOrder.LongestLengthOfStay:
					orderByClause = string.Format("ORDER BY {0}.{1} DESC", chartAlias, chart.Columns.LENGTHOFSTAY);
					break;
				case WorkOrder.CodingEntryDate:
					// Only this case sorts on the code-flow alias, so the query must join that
					// table under chartCodeFlowAlias; higher PROCESSPRIORITY comes first, and ties
					// go to the oldest ENTRYDATE.
					orderByClause = string.Format("ORDER BY {0}.{1} DESC, {0}.{2} ASC", chartCodeFlowAlias, chartcodeflow.Columns.PROCESSPRIORITY, chartcodeflow.Columns.ENTRYDATE);
					break;
				case WorkOrder.NoSort:
				// NoSort and any unlisted value fall back to MPINUMBER order, so the returned
				// clause is never empty.
				default:
					orderByClause = string.Format("ORDER BY {0}.{1}", chartAlias, chart.Columns.MPINUMBER);
					break;
			}
			return orderByClause;
		}

		protected internal override void OnSessionAttach(ISessionState obj)
		{
			// With no session held here, obj keeps whatever session it already had.
			if (_session != null)
			{
				obj.SessionObject = _session;
			}
		}

		internal long UpdateVirtualEFormID(Chart cht)
		{
			WhereClause whereClause = new WhereClause();
			whereClause.Add((string)chart.Columns.CHTNUM, (object)cht.ID);
			// Only the WFITEMNUM column is written, on the row whose CHTNUM equals cht.ID.
			return NewDataOperation().Update<Chart>(cht, whereClause, new string[1]
			{
				(string)chart.Columns.WFITEMNUM
			});
		}
	}
}
