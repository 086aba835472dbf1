/*
 * Workflow rule that returns True when Chart.DoesUniqueChartOrPatientExist finds a match for the
 * item's document, and False otherwise. The item is turned into a document through the injected
 * work-item utilities. An item that yields no document raises a configuration exception instead of
 * a False result.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.MedicalRecords;

namespace Meldanix.Core.Workflow.Tasks.MedicalChart.Rules.ChartExists
{
    internal class Execution : ExecutionBase<Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.ChartExists.Configuration, IWorkItem>
    {
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            _taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn, IWorkItem item, IQueue queue, Meldanix.Core.Workflow.Tasks.Configuration.MedicalChart.Rules.ChartExists.Configuration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            Session session = (Session)sessionIn;

            // The result of GetWorkItemAs is cast to the concrete Document class, so any other
            // IDocument implementation throws InvalidCastException here.
            Document doc = (Document)_taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);

            if (doc == null)
            {
                throw new TaskTypeConfigurationException("Document type has not been configured");
            }

            if (!Chart.DoesUniqueChartOrPatientExist(session, doc))
            {
                return ExecutionResult.False;
            }

            return ExecutionResult.True;
        }
    }
}
