/*
 * Gives this namespace its own type for the service's generic argument, inheriting every entity
 * configuration member unchanged.
 */
using Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.SetPropertyValue
{
    public class Configuration : Entity.Actions.SetPropertyValue.Configuration
    {
    }
}
