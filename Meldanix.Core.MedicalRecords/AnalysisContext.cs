/*
 * Opens charts for analysis work. GetChart loads through the base class, whose call to
 * applyAccessRights lands on the override here, and then checks the chart's analysis rows. A row
 * in Analysis status claimed by another analyst stops the load with an exception; otherwise that
 * row's analyst is copied onto the chart. Access is granted outright for the unknown, coding and
 * stalled statuses, and otherwise only while some analysis row is still in Analysis status.
 * Lookups by name, patient, medical record or patient index return null in this context.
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
using Meldanix.Localization;



namespace Meldanix.Core.MedicalRecords
{
    internal class AnalysisContext : MedicalRecordsContext
    {
        public AnalysisContext(Session session)
            : base(session)
        { }

        public override Chart GetChart(long chartID)
        {
            Chart chart = base.GetChart(chartID);

            if (chart == null)
            {
                return null;
            }

            try
            {
                ChartAnalysisDataAccess da = new ChartAnalysisDataAccess(Session);

                ChartAnalysisList reAnalysisList = da.GetAnalysisList(chartID);

                // Find returns the first row in Analysis status, or null when there is none, in
                // which case the chart is returned untouched.
                ChartAnalysis reAnalysis = reAnalysisList.Find(delegate(ChartAnalysis a) { return (a.Status == ChartAnalysisStatus.Analysis); });

                if (reAnalysis != null)
                {
                    // A row with analyst ID 0 passes as unclaimed. For example, a row held by user
                    // 12 blocks user 30 but lets user 12 through.
                    if (reAnalysis.AnalystID != 0 && reAnalysis.AnalystID != Session.User.ID)
                    {
                        throw new MedicalRecordsAnalystAssignedException(Strings.GetString("STR_RC_DIFFERENT_ANALYST_ASSIGNED"));
                    }
                    else
                    {
                        chart.AnalystID = reAnalysis != null ? reAnalysis.AnalystID : 0;
                    }
                }
            }
            catch (MedicalRecordsAnalystAssignedException)
            {
                // Rethrown so the caller learns of the analyst conflict; every other failure is
                // logged and turns the result into null.
                throw;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                chart = null;
            }

            return chart;
        }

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
                // Charts in these four statuses open without reading the analysis rows.
                if (
                    chart.Status == ChartStatus.Unknown ||
                    chart.Status == ChartStatus.InCoding ||
                    chart.Status == ChartStatus.StalledUnknown ||
                    chart.Status == ChartStatus.StalledCoding)
                {
                    this.grantAccess(chart);
                }
                else
                {
                    ChartAnalysisDataAccess da = new ChartAnalysisDataAccess(Session);

                    ChartAnalysisList analysisList = da.GetAnalysisList(chart.ID);

                    for (int i = 0; i < analysisList.Count; i++)
                    {
                        if (analysisList[i].Status == ChartAnalysisStatus.Analysis)
                        {
                            this.grantAccess(chart);
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                // The logged failure yields null to callers that read this return value; the base
                // GetChart does not read it and keeps the chart it loaded.
                chart = null;
            }

            return chart;
        }
    }
}
