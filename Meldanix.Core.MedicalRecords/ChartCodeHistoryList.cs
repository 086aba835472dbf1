/*
 * Holds ChartCodeHistory entries as a typed list and finds the first entry for a chart ID by a
 * linear scan over the list.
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
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords
{
	public class ChartCodeHistoryList : DataObjectList<ChartCodeHistory>
	{
		#region Public Members

        /// <summary>
        /// Returns the first entry for the chart in list order, or null when there is none.
        /// </summary>
        public ChartCodeHistory FindByChartID(long chartID)
        {
            ChartCodeHistory chartCodeHistory = null;

            for (int index = 0; index < Count; index++)
            {
                if (this[index].ChartID == chartID)
                {
                    chartCodeHistory = this[index];
                    // Stopping at the first match makes earlier entries win over later ones for
                    // the same chart; without the break the last match would be returned.
                    break;
                }
            }

            return chartCodeHistory;
        }
        #endregion
	}
}
