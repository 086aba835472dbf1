/*
 * Configuration class for the set-property-value entity action; it adds nothing.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
