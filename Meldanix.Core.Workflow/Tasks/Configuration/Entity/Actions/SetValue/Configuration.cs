/*
 * An empty subclass of GenericTaskConfigurationBase that exists only as a distinct configuration
 * type.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
