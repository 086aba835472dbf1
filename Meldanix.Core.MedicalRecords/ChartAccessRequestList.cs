/*
 * Holds chart access requests and adds a paging helper that copies a slice into a new list.
 */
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
using FenteLor;
using System;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
    public class ChartAccessRequestList : DataObjectList<ChartAccessRequest>
	{
		/// <summary>
		/// Copies up to n items starting at startIndex, with the end clamped to Count. Start 10
		/// with n 5 on a 12-item list yields items 10 and 11, and a start at or past Count yields
		/// an empty list.
		/// </summary>
		internal ChartAccessRequestList GetRange(int startIndex, int n)
		{
			ChartAccessRequestList items = new ChartAccessRequestList();
			int max = Math.Min(startIndex + n, Count);
			for (int i = startIndex; i < max; i++)
			{
				items.Add(this[i]);
			}
			return items;
		}
	}
}
