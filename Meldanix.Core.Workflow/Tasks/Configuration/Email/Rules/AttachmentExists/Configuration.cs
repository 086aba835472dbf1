/*
 * Configuration class for the attachment-exists email rule; it adds nothing.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Rules.AttachmentExists
{
    public class Configuration : GenericTaskConfigurationBase
    {
    }
}
