/*
 * Opens charts for reanalysis and claims them for the session user. GetChart first runs the base
 * load, whose access check grants the chart when any analysis row is in Reanalysis or
 * ReanalysisInProgress status. It then reloads the rows, refuses the chart with an exception if
 * another reanalyst holds a queued row, and finally assigns each unclaimed Reanalysis row to the
 * current user. Lookups by name, patient, medical record or patient index return null here.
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
    internal class ReanalysisContext : MedicalRecordsContext
    {
        public ReanalysisContext(Session session)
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
                ChartAnalysisList reanalysisRows = ChartAnalysis.GetAnalysisList(Session, chart.ID);

                // Checked before any row is claimed. After AssignAnyUnassignedRowsToCurrentUser
                // the user would own a queued row, and the check would pass even when another
                // reanalyst also holds one.
                this.VerifyCurrentUserAssignedToChart(reanalysisRows, chart);

                AssignAnyUnassignedRowsToCurrentUser(reanalysisRows);
            }
            catch (MedicalRecordsAnalystAssignedException)
            {
                // Rethrown so the conflict reaches the caller; any other failure is logged and the
                // chart becomes null.
                throw;
            }
            catch (Exception e)
            {
                ErrorViewerWriter.Write(e);
                chart = null;
            }
            return chart;
        }

        /// <summary>
        /// Throws when some queued row has a reanalyst and no queued row belongs to the current
        /// user. Example: rows held by 0 and 42 throw for user 7; for user 42 the check passes and
        /// sets ReanalystID; rows all at 0 pass. Rows outside the two queue statuses are ignored.
        /// </summary>
        private void VerifyCurrentUserAssignedToChart(ChartAnalysisList reanalysisRows, Chart chart)
        {
            bool isAssigned = false;
            bool isCurrentReanalyst = false;

            foreach (ChartAnalysis reanalysisRow in reanalysisRows)
            {
                bool isStillInQueue = (reanalysisRow.Status == ChartAnalysisStatus.Reanalysis ||
                    reanalysisRow.Status == ChartAnalysisStatus.ReanalysisInProgress);

                bool isCurrentUser = (reanalysisRow.ReanalystID == Session.User.ID);

                if (isStillInQueue && isCurrentUser)
                {
                    isCurrentReanalyst = true;
                    chart.ReanalystID = Session.User.ID; // This isn't really used but resolves bugs in some places
                }
                if (!isAssigned && isStillInQueue && reanalysisRow.ReanalystID != 0)
                {
                    isAssigned = true;
                }
            }
            if (isAssigned && !isCurrentReanalyst)
            {
                throw new MedicalRecordsAnalystAssignedException(
                    string.Format("Reanalyst {0} ({1}) is not assigned to this chart.",
                        Session.User.DisplayName, Session.User.ID));
            }
        }

        private void AssignAnyUnassignedRowsToCurrentUser(ChartAnalysisList reanalysisRows)
        {
            foreach (ChartAnalysis reanalysisRow in reanalysisRows)
            {
                // Only Reanalysis counts here, so an unclaimed row already in ReanalysisInProgress
                // is left alone.
                bool isStillInQueue = (reanalysisRow.Status == ChartAnalysisStatus.Reanalysis);
                bool isUnassigned = (reanalysisRow.ReanalystID == 0);

                if (isStillInQueue && isUnassigned)
                {
                    reanalysisRow.AssignReanalyst(Session.User.ID);
                }
            }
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
                ChartAnalysisDataAccess da = new ChartAnalysisDataAccess(Session);

                ChartAnalysisList analysisList = da.GetAnalysisList(chart.ID);

                for (int i = 0; i < analysisList.Count; i++)
                {
                    ChartAnalysis ca = analysisList[i];

                    // The first row in either queue status grants the chart; a failed lookup is
                    // logged and leaves AccessRights as it was loaded.
                    if (ca.Status == ChartAnalysisStatus.Reanalysis ||
                        ca.Status == ChartAnalysisStatus.ReanalysisInProgress)
                    {
                        this.grantAccess(chart);
                        break;
                    }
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
