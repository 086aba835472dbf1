/*
 * Declares the workflow action configuration environment value for the CallWebService action type,
 * passing an empty string as the base class's second argument.
 */
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Workflow.Tasks;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkflowActionCfgCallWebService : Helpers.WorkflowActionCfgValueDefinition
  {
    public WorkflowActionCfgCallWebService()
      : base(ActionType.CallWebService,
             string.Empty,
             EnvironmentValueType.WorkflowActionCfgCallWebService)
    {
    }
  }
}
