/*
 * Declares the workflow action configuration environment value for the CallWebServiceSoap action
 * type, passing an empty string as the base class's second argument.
 */
using Meldanix.Common.Core.ChangeControl.EnvironmentValue;
using Meldanix.Workflow.Tasks;

namespace Meldanix.ChangeControl.Shared.EnvironmentValue.Definitions
{
  public class WorkflowActionCfgCallWebServiceSoap : Helpers.WorkflowActionCfgValueDefinition
  {
    public WorkflowActionCfgCallWebServiceSoap()
      : base(ActionType.CallWebServiceSoap,
             string.Empty,
             EnvironmentValueType.WorkflowActionCfgCallWebServiceSoap)
    {
    }
  }
}
