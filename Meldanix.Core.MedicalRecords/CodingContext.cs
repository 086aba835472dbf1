/*
 * Opens a chart for coding only while at least one of its analysis rows is in Coding status.
 * GetChart adds nothing to the base load, so all the base lookups run through the override below.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
    internal class CodingContext : MedicalRecordsContext
    {
        public CodingContext(Session session) : base(session)
        { }

        public override Chart GetChart(long chartID)
        {
            Chart chart = base.GetChart(chartID);

            if (chart == null)
            {
                return null;
            }

            return chart;
        }

        protected override Chart applyAccessRights(Chart chart)
        {
            try
            {
                ChartAnalysisDataAccess da = new ChartAnalysisDataAccess(Session);

                ChartAnalysisList analysisList = da.GetAnalysisList(chart.ID);

                for (int i = 0; i < analysisList.Count; i++)
                {
                    // The first Coding row is enough; later rows are not inspected.
                    if (analysisList[i].Status == ChartAnalysisStatus.Coding)
                    {
                        this.grantAccess(chart);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // A failed lookup is logged and the chart is returned with AccessRights as it was
                // loaded, since nothing here clears the flag first.
                ErrorViewerWriter.Write(e);
            }

            return chart;
        }
    }
}
