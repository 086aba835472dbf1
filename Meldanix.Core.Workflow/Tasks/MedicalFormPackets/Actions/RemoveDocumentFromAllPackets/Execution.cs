/*
 * Asks FormSet to remove the work item from all form sets, passing the data source name and the
 * item's own ID. The item is not converted to a document first. The task returns
 * ExecutionResult.None.
 */
namespace Meldanix.Core.Workflow.Tasks.MedicalFormPackets.Actions.RemoveDocumentFromAllPackets;

using Meldanix.Common;
using Meldanix.Core.MedicalRecords.HealthcareFormManager;
using Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Actions.RemoveDocumentFromAllPackets;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

    internal class Execution : ExecutionBase<Configuration, IWorkItem>
    {
        public Execution() {}

        public override ExecutionResult Execute(ISession session,
                                       IWorkItem item,
                                       IQueue queue,
                                       Configuration configuration,
                                       ITaskExecutionArgs args)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The session is not cast to Session here, because the interface's DataSourceName is
            // all the call needs.
            FormSet.RemoveDocumentFromAllFormSets(session.DataSourceName, item.ID);
            return ExecutionResult.None;
        }
    }
