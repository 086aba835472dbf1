/*
 * Execute checks its arguments but does no work on the item. It leaves the run marked incomplete,
 * writes a trace message saying the action is skipped and can be removed from the configuration,
 * and returns ExecutionResult.None.
 */
using Meldanix.Workflow;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AddToMedicalRecordChart;

namespace Meldanix.Workflow.Core.Tasks.Actions.AddToMedicalRecordChart
{
    /// <summary>
    /// Execution of the add to medical record chart task type.
    /// </summary>
    internal class Execution : ExecutionBase<TaskConfiguration, IWorkItem>
    {
        #region Constructors
        public Execution() { }

        #endregion

        #region Methods
        public override ExecutionResult Execute(Meldanix.ISession session, IWorkItem item, IQueue queue, TaskConfiguration configuration, ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, "session");
            Guard.VerifyArgumentNotNull(item, "item");
            // The queue is not checked because it is allowed to be null, and this method never
            // reads it.
            Guard.DoNotVerify(queue);
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            Guard.VerifyArgumentNotNull(args, "args");

            var result = ExecutionResult.None;
            // The status stays Incomplete because nothing is done to the item on any call.
            args.LastExecutionStatus = LastExecutionStatus.Incomplete;
            args.WorkflowTrace.Write("The functionality performed by this action now occurs automatically within the OnBase system. Its execution is being skipped. This action can be safely removed from your configuration.");
      
            return result;
        }
        #endregion
    }
}
