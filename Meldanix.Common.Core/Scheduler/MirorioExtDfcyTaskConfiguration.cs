using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Settings of the Mirorio external deficiency task: where the next run starts (epoch time),
    /// whether charts are matched with the facility code, and whether a chart must be in analysis.
    /// Kept as an element, as clients send it.
    /// </summary>
    public class MirorioExtDfcyTaskConfiguration : ModelBase, ISchedulerTaskConfiguration {
        public MirorioExtDfcyTaskConfiguration() {
        }

        /// <summary>Settings sent by a client as an element.</summary>
        public MirorioExtDfcyTaskConfiguration(Element element) : base(element) {
        }

        public MirorioExtDfcyTaskConfiguration(long taskId, long startTime, bool useFacilityCode, bool requireChartInAnalysis) {
            TaskID = taskId;
            StartTime = startTime;
            UseFacilityCode = useFacilityCode;
            RequireChartInAnalysis = requireChartInAnalysis;
        }

        public long TaskID {
            get { return GetValue<long>("TaskID"); }
            set { SetValue("TaskID", value); }
        }

        /// <summary>The time (epoch time) from which the next run processes deficiencies.</summary>
        public long StartTime {
            get { return GetValue<long>("StartTime"); }
            set { SetValue("StartTime", value); }
        }

        public bool UseFacilityCode {
            get { return GetValue<bool>("UseFacilityCode"); }
            set { SetValue("UseFacilityCode", value); }
        }

        public bool RequireChartInAnalysis {
            get { return GetValue<bool>("RequireChartInAnalysis"); }
            set { SetValue("RequireChartInAnalysis", value); }
        }

        public Element ToElement() {
            return BackingElement;
        }
    }
}
