/*
 * Asks FormSet to complete the pending and in-progress form sets for the work item's document,
 * passing only the data source name and the document's ID. The work item is first converted to its
 * document through the task utilities, so the ID passed is the document's. The task returns
 * ExecutionResult.None and makes no branch decision.
 */
namespace Meldanix.Core.Workflow.Tasks.MedicalFormPackets.Actions.CompleteFormPackets;

using Meldanix.Common;
using Meldanix.Core.MedicalRecords.HealthcareFormManager;
using Meldanix.Workflow.Tasks;

using Meldanix.Workflow;


using Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Actions.CompleteFormPackets;

    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        /// <summary>
        /// Supplies the conversion from work item to document used in Execute.
        /// </summary>
        private readonly ITaskExecutionUtils _taskExecutionUtils;

        public Execution(ITaskExecutionUtils taskExecutionUtils)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            this._taskExecutionUtils = taskExecutionUtils;
        }

        public override ExecutionResult Execute(ISession sessionIn,
                                       IWorkItem item,
                                       IQueue queue,
                                       Configuration configuration,
                                       ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(sessionIn, nameof(sessionIn));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            var session = (Session)sessionIn;
            var document = (Document)this._taskExecutionUtils.WorkItems.GetWorkItemAs<IDocument>(item);
            FormSet.CompletePendingAndInProgressFormSetsForDocument(session.DataSourceName, document.ID);
            return ExecutionResult.None;
        }
    }
