/*
 * Configuration class for the create-related-entity action; it adds nothing.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.CreateRelatedEntity
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
