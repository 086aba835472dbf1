/*
 * Declares the workflow action configuration environment value for the DisplayURL action type,
 * passing an empty string as the base class's second argument.
 */
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Workflow.Tasks;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkflowActionCfgDisplayUrl : Helpers.WorkflowActionCfgValueDefinition
  {
    public WorkflowActionCfgDisplayUrl()
      : base(ActionType.DisplayURL,
             string.Empty,
             EnvironmentValueType.WorkflowActionCfgDisplayUrl)
    {
    }
  }
}
