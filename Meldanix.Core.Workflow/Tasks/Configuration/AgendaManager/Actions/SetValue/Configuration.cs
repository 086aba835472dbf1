/*
 * Gives this namespace its own type for the service's generic argument, adding nothing to the
 * entity configuration.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.SetValue
{
    public class Configuration : Entity.Actions.SetValue.Configuration
    {
    }
}
