/*
 * Defines two shared chart serializers for reanalysis views. Both start from the base chart
 * serializer and add the attending physician, the facility ID, the reanalyst ID and the reanalyst
 * display name. The stateful variant also emits the hold reason, the hold flag and a corrections
 * flag. It reads that flag from an AnalysisChartSerializerState passed in at serialization time,
 * while the plain variant needs no state object. Both are built once, when the class is first
 * used, and every caller gets the same instance.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using Meldanix.Common.MedicalRecords;
using DataConstants = Meldanix.Common.MedicalRecords.DataConstants;
using Meldanix.Types.Serialization;
using Meldanix.Core.Healthcare;
using Meldanix.Logging;
using Meldanix.Core.MedicalRecords;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.MedicalRecords.Serialization
{
    public static class ReanalysisChartSerializer
    {
        public static ElementSerializer<Chart> ReanalysisChart
        {
            get
            {
                return _reanalysisChartSerializer;
            }
        }

        public static ElementSerializer<Chart> ReanalysisChartWithState
        {
            get
            {
                return _reanalysisChartSerializerWithState;
            }
        }

        /// <summary>
        /// The static initializers run before either property getter first reads these fields, so
        /// the getters never return an unbuilt serializer.
        /// </summary>
        private static ElementSerializer<Chart> _reanalysisChartSerializer =
            ChartSerializer.GetBaseChart()
                .AddProperty("AttendingPhysicianID")
                .AddValue("FacilityID", (Chart cht) =>
                {
                    // A chart with no facility serializes FacilityID as 0 instead of failing on
                    // the null Facility reference.
                    long facilityID = 0;

                    if (cht.Facility != null)
                    {
                        facilityID = cht.Facility.ID;
                    }

                    return facilityID;
                })
                .AddProperty(DataConstants.ReanalysisChart.ReanalystID)
                .AddDisplayName(DataConstants.ReanalysisChart.ReanalysisUser, DataConstants.ReanalysisChart.ReanalystID, "STR_RC_NOT_APPLICABLE")
                .CreateSerializer();

        /// <summary>
        /// Same fields as the plain serializer plus the hold reason, the hold flag and the
        /// corrections flag, so serializing with it requires the state object described below.
        /// </summary>
        private static ElementSerializer<Chart> _reanalysisChartSerializerWithState =
            ChartSerializer.GetBaseChart()
                .AddProperty("AttendingPhysicianID")
                .AddValue(DataConstants.AnalysisChart.SuspendedReason, (Chart c) => c.HoldReason)
                .AddValue("Suspended", (Chart c) => c.IsOnHold)
                .AddValue("FacilityID", (Chart cht) =>
                {
                    // Same fallback as the plain serializer: a chart without a facility gives 0.
                    long facilityID = 0;

                    if (cht.Facility != null)
                    {
                        facilityID = cht.Facility.ID;
                    }

                    return facilityID;
                })
                .AddProperty(DataConstants.ReanalysisChart.ReanalystID)
                .AddDisplayName(DataConstants.ReanalysisChart.ReanalysisUser, DataConstants.ReanalysisChart.ReanalystID, "STR_RC_NOT_APPLICABLE")
                .AddValue(DataConstants.AnalysisChart.HasCorrections, (Chart c, object o) =>
                {
                    // The flag is sent as text, so Convert.ToString turns true into "True" and
                    // false into "False".
                    return Convert.ToString(getHasCorrectionTask(c, o));
                })
                .CreateSerializer();

        /// <summary>
        /// Asks the state's correction tasks whether any task exists for this chart's ID. A missing
        /// state, a state of another type, or a state with null CorrectionTasks throws
        /// ArgumentException, so this serializer cannot run without a filled
        /// AnalysisChartSerializerState.
        /// </summary>
        private static bool getHasCorrectionTask(Chart chart, object o)
        {
            AnalysisChartSerializerState state = o as AnalysisChartSerializerState;
            if (state == null)
            {
                throw new ArgumentException(string.Format("A AnalysisChartSerializerState must be passed as the state object when serializing type '{0}'. [example: CreateElement(item,CodingChartSerializerState)]", chart.GetType()));
            }
            if (state.CorrectionTasks == null)
            {
                throw new ArgumentException(string.Format("The CorrectionTasks property must not be null when serializing type '{0}'.", chart.GetType()));
            }

            return state.CorrectionTasks.HasTaskForChart(chart.ID);
        }
    }
}
