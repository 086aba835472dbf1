/*
 * Configuration class for the set-property-from-email-metadata action; it adds nothing to its
 * base.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.SetPropertyFromEmailMetadata
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
