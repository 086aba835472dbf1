/*
 * Declares the workflow action configuration environment value for the SendWebRequest action type,
 * passing an empty string as the base class's second argument.
 */
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Workflow.Tasks;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkflowActionCfgSendWebRequest : Helpers.WorkflowActionCfgValueDefinition
  {
    public WorkflowActionCfgSendWebRequest()
      : base(ActionType.SendWebRequest,
             string.Empty,
             EnvironmentValueType.WorkflowActionCfgSendWebRequest)
    {
    }
  }
}
