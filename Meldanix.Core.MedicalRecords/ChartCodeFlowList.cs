/*
 * Typed list of ChartCodeFlow objects that adds a lookup by chart number.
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
	public class ChartCodeFlowList : DataObjectList<ChartCodeFlow>
	{
		#region Public Members

        public ChartCodeFlow FindByChartID(long chartID)
        {
            // Returns what Find gives for the first flow whose ChartID matches; other queues of
            // the same chart are not considered.
            return Find(delegate(ChartCodeFlow c)
            {
                return c.ChartID == chartID;
            });
        }

		#endregion
	}
}
