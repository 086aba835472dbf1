/*
 * An empty subclass of GenericTaskConfigurationBase that serves only as a separate configuration
 * type.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.CheckValue
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
