/*
 * Reuses the entity Set Value configuration unchanged for the external-access action.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue;

namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess.Actions.SetValue
{
    public class Configuration : Entity.Actions.SetValue.Configuration
    {
    }
}
