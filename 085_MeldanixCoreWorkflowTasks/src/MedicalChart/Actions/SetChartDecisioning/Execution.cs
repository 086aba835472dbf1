using Meldanix.Common;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetChartDecisioning;
using Meldanix.Workflow;
using Meldanix.Workflow.Services;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.MedicalChart.Actions.SetChartDecisioning
{
    internal class Execution : ExecutionBase<Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetChartDecisioning.Configuration, IWorkItem>
    {
        public Execution()
        { }

        /// <summary>
        /// Reads the decisioning flags from the task configuration; each one stays false when its
        /// key is missing. The session argument is not used.
        /// </summary>
        private class ExecutionProps
        {
            public ExecutionProps(Session session, ITaskConfiguration config)
            {
                if (config.TryGetValue("RequiresAnalysis", out bool requiresAnalysis))
                {
                    this.RequiresAnalysis = requiresAnalysis;
                }

                if (config.TryGetValue("RequiresCoding", out bool requiresCoding))
                {
                    this.RequiresCoding = requiresCoding;
                }
                if (config.TryGetValue("RequiresAnalysisAfterDischarge", out bool requiresAnalysisAfterDischarge))
                {
                    this.RequiresAnalysisAfterDischarge = requiresAnalysisAfterDischarge;
                }

                if (config.TryGetValue("RequiresCodingAfterDischarge", out bool requiresCodingAfterDischarge))
                {
                    this.RequiresCodingAfterDischarge = requiresCodingAfterDischarge;
                }
            }

            public bool RequiresAnalysis { get; private set; }
            public bool RequiresCoding { get; private set; }

            public bool RequiresAnalysisAfterDischarge { get; private set; }
            public bool RequiresCodingAfterDischarge { get; private set; }
        }
    }
}
