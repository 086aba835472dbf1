/*
 * Publish action configuration, adding nothing to the generic base class.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.PublishMessage
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
