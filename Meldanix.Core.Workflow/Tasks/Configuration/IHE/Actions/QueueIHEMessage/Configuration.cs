/*
 * Configuration type for the QueueIHEMessage action; it adds nothing to the generic base.
 */
using Meldanix.Workflow.Tasks;

#nullable enable

namespace Meldanix.Core.Workflow.Tasks.Configuration.IHE.Actions.QueueIHEMessage
{
    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration() : base()
        {
        }
    }
}
