/*
 * Workflow rule that answers True when the current work item's ID is found in an active form set
 * of the session's data source, and False otherwise.
 */
using Meldanix.Common;
using Meldanix.Core.MedicalRecords;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using HealthcareFormManager = Meldanix.Core.MedicalRecords.HealthcareFormManager;

namespace Meldanix.Core.Workflow.Tasks.MedicalFormPackets.Rules.DocumentExistsWithinActivePacket
{
  using Meldanix.Core.Workflow.Tasks.Configuration.MedicalFormPackets.Rules.DocumentExistsWithinActivePacket;

  internal class Execution : ExecutionBase<Configuration, IWorkItem>
  {
    public Execution()
    {
    }

    public override ExecutionResult Execute(ISession session, IWorkItem item, IQueue queue, Configuration configuration, ITaskExecutionArgs args)
    {
      Guard.VerifyArgumentNotNull(session, nameof(session));
      Guard.VerifyArgumentNotNull(item, nameof(item));
      Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
      Guard.VerifyArgumentNotNull(args, nameof(args));

      // Only the data source name and the item ID feed the lookup, so the configuration is checked
      // for null but has no effect on the answer.
      if (!HealthcareFormManager.FormSet.DocumentExistsWithinActiveFormSet(session.DataSourceName, item.ID))
      {
        return ExecutionResult.False;
      }
      return ExecutionResult.True;
    }
  }
}
