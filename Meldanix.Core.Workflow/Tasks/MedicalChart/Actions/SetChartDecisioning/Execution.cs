/*
 * Sets a chart's analysis and coding decisioning from the workflow task configuration. Execute
 * finds the backing chart, either loaded from a chart work item or looked up by a document's ID,
 * then reads four flags through ExecutionProps. It folds each flag pair into a nullable value and
 * passes both to the chart. The result and status start as failure and become True and OK only
 * once a chart has been found and updated.
 */
using Meldanix.Common;
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.WorkflowWrapper;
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
        /// Sets the decisioning of the item's chart: a question left unchecked is passed on as
        /// undecided, a checked one with its after-discharge value.
        /// </summary>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetChartDecisioning.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Session session = (Session)sessionIn;

            // These defaults stand when the item is neither a chart work item nor a document, so
            // such an item returns False with status Error without throwing.
            ExecutionResult result = ExecutionResult.False;
            args.LastExecutionStatus = LastExecutionStatus.Error;

            Chart backingChart = null;

            if (item is IChartWorkItem)
            {
                backingChart = (item as ChartWorkItem).LoadBackingChart(session);
            }
            else if (item is Document doc)
            {
                // Charts are matched by the document's ID. Zero matches or more than one match
                // throw rather than picking a chart.
                ChartList chartList = new ChartList().GetChartsByWFItemnum(session, doc.ID);

                if (chartList.Count == 1)
                {
                    backingChart = chartList[0];
                }
                else
                {
                    throw new TaskTypeConfigurationException(string.Format("Failed to locate the chart associated with workflow document ({0})", doc.ID));
                }
            }

            if (backingChart != null)
            {
                ExecutionProps props = new ExecutionProps(session, configuration.TaskConfiguration);

                // Example: RequiresAnalysis true with RequiresAnalysisAfterDischarge false gives
                // false. RequiresAnalysis false gives null whatever the after-discharge value is.
                bool? requiresAnalysisAfterDischarge = props.RequiresAnalysis ? props.RequiresAnalysisAfterDischarge : (bool?)null;
                bool? requiresCodingAfterDischarge = props.RequiresCoding ? props.RequiresCodingAfterDischarge : (bool?)null;

                // False only tells that the flag did not change; the chart then needs no save.
                backingChart.SetChartDecisioningFromWorkflow(requiresAnalysisAfterDischarge, requiresCodingAfterDischarge);
                // Reached only with a chart in hand, so True and OK always come together.
                result = ExecutionResult.True;
                args.LastExecutionStatus = LastExecutionStatus.OK;
            }

            return result;
        }

        /// <summary>
        /// Reads the decisioning flags from the task configuration; each one stays false when its
        /// key is missing. The session argument is not used.
        /// </summary>
        private class ExecutionProps
        {
            /// <summary>
            /// Each key is read on its own, so a configuration holding only some keys still sets
            /// those flags.
            /// </summary>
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

            /// <summary>
            /// The after-discharge flags matter only when their matching Requires flag is true, as
            /// Execute ignores them otherwise.
            /// </summary>
            public bool RequiresAnalysisAfterDischarge { get; private set; }
            public bool RequiresCodingAfterDischarge { get; private set; }
        }
    }
}
