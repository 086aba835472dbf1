/*
 * Configuration type for the UnLinkMRN action; it adds nothing to the generic task configuration
 * base.
 */
using Meldanix.Workflow.Tasks;

#nullable enable

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMRN
{
    public class Configuration : GenericTaskConfigurationBase
    {
        public Configuration() : base()
        {
        }
    }
}
