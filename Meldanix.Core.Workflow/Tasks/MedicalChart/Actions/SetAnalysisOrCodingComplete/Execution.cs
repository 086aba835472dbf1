/*
 * Workflow action that finds the chart behind a work item and asks that chart to finish its
 * workflow analysis or coding step. Three boolean switches read from the task configuration shape
 * that step. A chart work item loads its backing chart directly, while a document must map to
 * exactly one chart through its workflow item number. The result stays False with an Error status
 * unless the chart reports completion, which sets True and OK together.
 */
using Meldanix.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.WorkflowWrapper;
using Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetAnalysisOrCodingComplete;
using Meldanix.Core.Workflow.Tasks.MedicalChart;
using Meldanix.Data.Legacy;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.MedicalChart.Actions.SetAnalysisOrCodingComplete
{
    internal class Execution : ExecutionBase<Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetAnalysisOrCodingComplete.Configuration, IWorkItem>
    {
        public Execution()
        {}

        /// <summary>
        /// Executes this action
        /// </summary>
        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Actions.SetAnalysisOrCodingComplete.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Session session = (Session)sessionIn;

            // These defaults stand for every outcome that does not reach a completed finish,
            // including an item that is neither a chart work item nor a Document.
            ExecutionResult result = ExecutionResult.False;
            args.LastExecutionStatus = LastExecutionStatus.Error;
            
            Chart backingChart = null;

            if (item is IChartWorkItem)
            {
                backingChart = (item as ChartWorkItem).LoadBackingChart(session);
            }
            else if (item is Document doc)
            {
                ChartList chartList = new ChartList();
                chartList = chartList.GetChartsByWFItemnum(session, doc.ID);

                // Zero charts and several charts for the document are both treated as a
                // configuration error, not as a plain False result.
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
                ExecutionProps props = new ExecutionProps(configuration.TaskConfiguration);

                // The call takes the coding switch before the analysis switch, the reverse of the
                // order ExecutionProps reads them.
                bool completed = backingChart.FinishWorkflowAnalysisOrCodingFromWorkflow(queue, props.CompleteIfUnassigned, props.CompleteInCoding, props.CompleteInAnalysis);

                if (completed)
                {
                    result = ExecutionResult.True;
                    args.LastExecutionStatus = LastExecutionStatus.OK;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the three switches from the task configuration; any key that TryGetValue does not
        /// yield stays false.
        /// </summary>
        private class ExecutionProps
        {
            public ExecutionProps(ITaskConfiguration config)
            {
                if (config.TryGetValue("CompleteIfUnassigned", out bool completeIfUnassigned))
                {
                    this.CompleteIfUnassigned = completeIfUnassigned;
                }
                if (config.TryGetValue("CompleteInAnalysis", out bool completeInAnalysis))
                {
                    this.CompleteInAnalysis = completeInAnalysis;
                }
                if (config.TryGetValue("CompleteInCoding", out bool completeInCoding))
                {
                    this.CompleteInCoding = completeInCoding;
                }
            }

            public bool CompleteIfUnassigned { get; private set; }
            public bool CompleteInCoding { get; private set; }
            public bool CompleteInAnalysis { get; private set; }
        }
    }
}
