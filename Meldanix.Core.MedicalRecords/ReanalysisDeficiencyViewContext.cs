/*
 * Opens a chart for the reanalysis deficiency view only when the reanalysis deficiency view query
 * returns at least one deficiency for it. Loading by chart ID keeps the base behaviour, while
 * lookups by name, patient, medical record or patient index return null in this context.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords
{
    internal class ReanalysisDeficiencyViewContext : MedicalRecordsContext
    {
        public ReanalysisDeficiencyViewContext(Session session)
            : base(session)
        { }

        /// <summary>
        /// Returning null rather than an empty list means callers must check for null.
        /// </summary>
        public override Chart GetChart(string chartName, string assigningAuthority)
        {
            return null;
        }

        public override ChartList GetCharts(string lastName, string firstName)
        {
            return null;
        }

        public override ChartList GetChartsForMPI(string MasterPatientIndexNumber)
        {
            return null;
        }

        public override ChartList GetChartsForMR(long mrNumber, bool extendedProps, bool ignoreSecurity)
        {
            return null;
        }

        public override ChartList GetChartsForMR(string MedicalRecordNumber)
        {
            return null;
        }

        protected override Chart applyAccessRights(Chart chart)
        {
            try
            {
                var reanalysisDeficiencies = Deficiency.GetDeficienciesForReanalysisDeficiencyView(
                    Session, chart.ID);

                // An empty result leaves AccessRights as it was loaded rather than clearing it; a
                // failed query is logged and the chart is still returned.
                if (reanalysisDeficiencies.Count > 0)
                {
                    this.grantAccess(chart);
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
            }

            return chart;
        }
    }
}
