/*
 * Builds, once at type initialization, the chart serializer for the pre-analysis list by adding
 * analyst, queue, hold and facility values to the base chart fields. The HasCorrections value
 * needs a state object at serialization time. getHasCorrectionTask checks that object and looks up
 * whether the chart has a correction task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common.MedicalRecords;
using DataConstants = Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Types.Serialization;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    public static class PreanalysisChartSerializer
    {
        /// <summary>
        /// The chart's HoldReason and IsOnHold are written under the suspended-reason and Suspended
        /// keys, and the FacilityNumber property is written under FacilityID.
        /// </summary>
        private static ElementSerializer<Chart> _preanalysisChartSerializer = ChartSerializer.GetBaseChart()
                .AddProperty("AttendingPhysicianID")
                .AddProperty(DataConstants.AnalysisChart.QueueID)
                .AddValue(DataConstants.AnalysisChart.SuspendedReason, (Chart c) => { return c.HoldReason; })
                .AddValue("Suspended", (Chart c) => { return c.IsOnHold; })
                .AddProperty(DataConstants.AnalysisChart.AnalystID)
                .AddDisplayName(DataConstants.AnalysisChart.AnalysisUser, DataConstants.AnalysisChart.AnalystID, "STR_RC_NOT_APPLICABLE")
                .AddProperty(DataConstants.AnalysisChart.FacilityNumber).RenameTo("FacilityID")
                .AddValue<string>(DataConstants.AnalysisChart.HasCorrections, (c,o) => 
                { 
                    // The bool is written in its string form, "True" or "False".
                    return System.Convert.ToString(getHasCorrectionTask(c, o)); 
                })
                .CreateSerializer();

        public static ElementSerializer<Chart> PreanalysisChart
        {
            get { return _preanalysisChartSerializer; }
        }
        
        /// <summary>
        /// Throws ArgumentException when the state object is not an AnalysisChartSerializerState or
        /// its CorrectionTasks is null. Serializing with this serializer therefore fails unless a
        /// correctly built state is passed.
        /// </summary>
        private static bool getHasCorrectionTask(Chart chart, object o)
        {
            var state = o as AnalysisChartSerializerState;
            if (state == null)
                throw new System.ArgumentException(string.Format("An AnalysisChartSerializerState must be passed " +
                    "as the state object when serializing type '{0}'. [example: CreateElement(item,CodingChartSerializerState)]", chart.GetType()));

            if (state.CorrectionTasks == null)
                throw new System.ArgumentException(string.Format("The CorrectionTasks property must not be null when serializing type '{0}'.",
                    chart.GetType()));

            return state.CorrectionTasks.HasTaskForChart(chart.ID);
        }
    }
}
