using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.MedicalRecords;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Types;
using Meldanix.Workflow;
using Extensions = Meldanix.EnumerableUtils;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Provides services for Chart Holds admin list
    /// </summary>
    internal class ChartHoldAdminModule : MRMModuleBase
    {
        /// <summary>
        /// No context privilege is asked here: the hold queues are offered by their administration privileges.
        /// </summary>
        internal ChartHoldAdminModule(Session session)
            : base(session)
        {
        }

        #region - - - - - - Properties - - - - - -
        protected override UIContextType[] AllowedDisplayColumns
        {
            get { return new UIContextType[] { UIContextType.ChartHolds }; }
        }
        #endregion

        #region - - - - - - Methods - - - - - -

        /// <summary>
        /// Gets the chart holds.
        /// </summary>
        /// <param name="queueType">QueueType identifies if it is a System queue holds etc</param>
        /// <returns>List of chart holds</returns>
        internal SearchResultsWrapper<ChartHoldList> GetChartHolds(ChartHoldQueueType queueType)
        {
            var charts = ChartHold.GetChartHoldsForAdmin(Session, queueType);
            // The total is taken before confidentiality filtering, so the wrapper can show both.
            var total = charts.Count;
            MRMConfidentialityHelper.FilterChartHolds(Session, charts, ConfidentialityFilterType.PatientsChartsandDocuments);
            return new SearchResultsWrapper<ChartHoldList>(total, charts.Count, charts);
        }

        /// <summary>
        /// Removes the chart holds.
        /// </summary>
        /// <param name="holds">The holds.</param>
        /// <param name="message">The message.</param>
        /// <returns>list with remaining chart holds</returns>
        internal ChartHoldList RemoveChartHoldsForAdmin(ChartHoldList holds, string message)
        {
            return ChartHold.AdminRemoveHolds(Session, holds, message);
        }

        /// <summary>
        /// Gets the chart holds for the session.
        /// </summary>
        /// <returns>List of chart hold queues</returns>
        internal ElementList GetAdminChartHoldsForSession()
        {
            var chartHoldQueues = new ElementList("ChartHoldQueueType");
            foreach (ChartHoldQueueType chartHoldQueueType in Enum.GetValues(typeof(ChartHoldQueueType)))
            {
                // Only queue types the user holds the admin privilege for are listed.
                if (Privilege.HasPrivilege(Session, chartHoldQueueType.AsAdminMedicalRecordsPrivilegeType()))
                {
                    //Handle cases where the queue type isn't something that should be added
                    if (chartHoldQueueType == ChartHoldQueueType.PendingTranscriptionIntegrityErrors)
                    {
                        // The pending transcription integrity errors queue is shown only when
                        // workflow is licensed and at least one medical records queue exists.
                        bool isWFLicensedAndHasMRMQueues = WorkflowUtility.IsWorkflowLicensed(Session) && WorkflowUtility.GetMRMQueues(Session, MRMQueueType.MedicalRecords).Count() > 0;
                        if (!isWFLicensedAndHasMRMQueues)
                        {
                            continue;
                        }
                    }

                    chartHoldQueues.Add(adminChartHoldQueue(Session, chartHoldQueueType));
                }
            }
            return chartHoldQueues;
        }
        #endregion

        #region - - - - - - Private Helpers - - - - - -

        /// <summary> 
        /// creates an element for the chart hold queue type.
        /// </summary>
        /// <param name="chartHoldQueueType">Type of the chart hold queue.</param>
        /// <returns>Element containing the chartHoldQueueType, name, and the queue's chart count.</returns>
        private static Element adminChartHoldQueue(Session session, ChartHoldQueueType chartHoldQueueType)
        {
            var element = new Element("ChartHoldQueueType");
            element.Properties.Add("ID", (int)chartHoldQueueType);
            element.Properties.Add("Name", chartHoldQueueType.LocalizeString());
            element.Properties.Add("ChartCount", getAdminHoldQueueChartCount(session, chartHoldQueueType));
            return element;
        }

        /// <summary>
        /// Gets the count for the chart hold admin queue.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="chartHoldQueueType">Type of the chart hold queue.</param>
        /// <returns>A string containing the admin chart hold queue count.</returns>
        private static string getAdminHoldQueueChartCount(Session session, ChartHoldQueueType chartHoldQueueType)
        {
            var medicalSystemSettings = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName);
            // A null count tells the client that queue counts are turned off in system settings.
            if(!medicalSystemSettings.ShowQueueCounts)
            {
                return null;
            }
            var chartHolds = ChartHold.GetChartHoldsForAdmin(session, chartHoldQueueType);
            long totalChartHoldsFiltered = MRMConfidentialityHelper.FilterChartHolds(session, chartHolds, ConfidentialityFilterType.PatientsChartsandDocuments);
            // Confidential holds are added back into the count, so it reflects all holds in the
            // queue: 8 visible and 2 filtered shows as "10".
            return (chartHolds.Count + totalChartHoldsFiltered).ToString();
        }
        #endregion
    }
}
