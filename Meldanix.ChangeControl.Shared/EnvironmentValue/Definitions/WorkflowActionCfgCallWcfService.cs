/*
 * Declares the workflow action configuration environment value for the CallWCFService action type,
 * passing the base class a fixed identifier string that is lowercased first.
 */
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Workflow.Tasks;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkflowActionCfgCallWcfService : Helpers.WorkflowActionCfgValueDefinition
  {
    public WorkflowActionCfgCallWcfService()
      : base(ActionType.CallWCFService,
             "FD66FD86-1EE8-401E-AAB6-8C1B52E4C7B9".ToLower(),
             EnvironmentValueType.WorkflowActionCfgCallWcfService)
    {
    }
  }
}
