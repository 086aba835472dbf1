/*
 * Builds two shared, reusable chart serializers from the base chart definition: a plain one and
 * one that needs a state object. Both add the attending physician, the queue ID, and a queue name
 * fetched from the Workflow queue provider only on Workflow analysis systems. Both also add the
 * analyst ID, the analysis user display name, days since discharged, and the facility number
 * renamed to FacilityID. The with-state serializer also adds the hold reason and hold flag, and
 * shows non-positive queue IDs as "Unassigned". It also fills HasCorrections from an
 * AnalysisChartSerializerState, which the caller must build for the charts and pass in, or
 * serialization throws.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using DataConstants = Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Types.Serialization;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    /// <summary>
    /// Class for generating charts from the Analysis view
    /// </summary>
    public static class AnalysisChartSerializer
    {
        /// <summary>
        /// Gets the Analysis chart serializer
        /// </summary>
        public static ElementSerializer<Chart> AnalysisChart
        {
            // Returns the one instance built during static initialization, so every caller shares
            // the same serializer.
            get { return _analysisChartSerializer; }
        }

        /// <summary>
        /// Gets the Analysis chart serializer with state
        /// </summary>
        public static ElementSerializer<Chart> AnalysisChartWithState
        {
            // Use this only together with an AnalysisChartSerializerState, because its
            // HasCorrections value reads that state for each chart.
            get { return _analysisChartSerializerWithState; }
        }

        /// <summary>
        /// The state object is required only by the with-state serializer; calling it without
        /// AnalysisChartSerializerState throws an ArgumentException.
        /// </summary>
        private static bool getHasCorrectionTask(Chart chart, object o)
        {
            // The `as` cast gives null both for a missing state and for an object of another type,
            // so both cases reach the same exception.
            var state = o as AnalysisChartSerializerState;
            if (state == null)
            {
                throw new ArgumentException(
                  string.Format(
                    "An AnalysisChartSerializerState must be passed as the state object when serializing type '{0}'. [example: CreateElement(item,CodingChartSerializerState)]",
                    chart.GetType()));
            }

            // This is checked separately from the type check so that a state without a task list
            // gets its own message instead of a NullReferenceException.
            if (state.CorrectionTasks == null)
            {
                throw new ArgumentException(
                  string.Format(
                    "The CorrectionTasks property must not be null when serializing type '{0}'.",
                    chart.GetType()));
            }
            // Reads the task list loaded and confidentiality-filtered in the state constructor,
            // and the caller converts the bool to a string for the element.
            return state.CorrectionTasks.HasTaskForChart(chart.ID);
        }
        /// <summary>
        /// No column here reads the state object, so this serializer works without one.
        /// </summary>
        private static readonly ElementSerializer<Chart> _analysisChartSerializer =
            ChartSerializer.GetBaseChart()
                           .AddProperty("AttendingPhysicianID")
                           .AddProperty(DataConstants.AnalysisChart.QueueID)
                           .AddValue(DataConstants.AnalysisChart.QueueName,
                                     p =>
                                     {
                                         // An empty name is returned when analysis does not run
                                         // through Workflow or the queue is not found.
                                         string value = string.Empty;
                                         // Outside Workflow analysis systems the queue provider is
                                         // never called and the name stays empty.
                                         if (WorkflowUtility.IsWorkflowAnalysisSystem(p.Session))
                                         {
                                             // Unlike the with-state serializer, every QueueID,
                                             // including zero or a negative value, is passed to
                                             // the provider here, and the service is resolved
                                             // again for each chart.
                                             var queue = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>().GetQueue(p.Session.DataSourceName, p.QueueID);
                                             if (queue != null)
                                             {
                                                 value = queue.NameLocalized;
                                             }
                                         }
                                         return value;
                                     })
                           .AddProperty(DataConstants.AnalysisChart.AnalystID)
                           .AddDaysSinceDischargedColumn()
                           .AddDisplayName(DataConstants.AnalysisChart.AnalysisUser,
                                            DataConstants.AnalysisChart.AnalystID, "STR_RC_NOT_APPLICABLE")
                           .AddProperty(DataConstants.AnalysisChart.FacilityNumber)
                           .RenameTo("FacilityID")
                           .CreateSerializer();

        /// <summary>
        /// Starts from the same base as the plain serializer, but days since discharged comes
        /// before the analyst columns here. Suspended reason, the suspended flag and HasCorrections
        /// are extra columns.
        /// </summary>
        private static readonly ElementSerializer<Chart> _analysisChartSerializerWithState =
            ChartSerializer.GetBaseChart()
                           .AddProperty("AttendingPhysicianID")
                           .AddProperty(DataConstants.AnalysisChart.QueueID)
                           .AddValue(DataConstants.AnalysisChart.QueueName,
                                     p =>
                                     {
                                         // Stays empty for non-Workflow systems, matching the
                                         // plain serializer.
                                         string value = string.Empty;
                                         // For example, QueueID 7 asks the provider for queue 7
                                         // and shows its localized name, while 0 or -1 shows
                                         // "Unassigned".
                                         if (WorkflowUtility.IsWorkflowAnalysisSystem(p.Session))
                                         {
                                             // A queue ID of zero or less counts as no queue and
                                             // shows as "Unassigned" without calling the queue
                                             // provider.
                                             if (p.QueueID > 0)
                                             {
                                                 // Only reached for a positive ID, so the provider is
                                                 // never asked for a queue that cannot exist.
                                                 var queue = Meldanix.Common.Core.ServiceProvider.GetRequiredService<Meldanix.Workflow.Providers.IQueueProvider>().GetQueue(p.Session.DataSourceName, p.QueueID);
                                                 if (queue != null)
                                                 {
                                                     value = queue.NameLocalized;
                                                 }
                                             }
                                             else
                                             {
                                                 // This text is a fixed literal, while real queue
                                                 // names come from NameLocalized.
                                                 value = "Unassigned";
                                             }
                                         }
                                         // The result is one of three things: empty, the queue's
                                         // localized name, or "Unassigned".
                                         return value;
                                     })
                           .AddDaysSinceDischargedColumn()
                           .AddValue(DataConstants.AnalysisChart.SuspendedReason, c => c.HoldReason)
                           .AddValue("Suspended", c => c.IsOnHold)
                           .AddProperty(DataConstants.AnalysisChart.AnalystID)
                           .AddDisplayName(DataConstants.AnalysisChart.AnalysisUser,
                                            DataConstants.AnalysisChart.AnalystID, "STR_RC_NOT_APPLICABLE")
                           .AddProperty(DataConstants.AnalysisChart.FacilityNumber)
                           .RenameTo("FacilityID")
                           .AddValue(DataConstants.AnalysisChart.HasCorrections, (c, o) => Convert.ToString(getHasCorrectionTask(c, o)))
                           .CreateSerializer();
    }

    /// <summary>
    /// Holds state information for use by AnalysisChartSerializer
    /// </summary>
    public class AnalysisChartSerializerState
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="session">Current OnBase session</param>
        /// <param name="chartIDs">List of Chart IDs</param>
        public AnalysisChartSerializerState(Session session, IEnumerable<long> chartIDs)
        {
            // Only active tasks are loaded, and are then filtered by document confidentiality, so
            // HasCorrections is false for tasks the user cannot see.
            CorrectionTasks = CorrectionTask.GetActiveTasks(session, chartIDs);
            // The filter's result is not assigned, so it acts on the list already stored in
            // CorrectionTasks and must run after the load.
            MRMConfidentialityHelper.FilterCorrectionTasks(session, CorrectionTasks, ConfidentialityFilterType.Documents);
        }

        /// <summary>
        /// Tasks
        /// </summary>
        public CorrectionTaskList CorrectionTasks
        {
            get;
            // The private setter means only the constructor sets the list, though
            // getHasCorrectionTask still checks it for null.
            private set;
        }
    }
}
