/*
 * Holds the configuration key for negating the attachment-exists rule.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Rules.AttachmentExists
{
    internal class Constants
    {
        public const string IsNotAttachmentExists = "IsNotAttachmentExists";
    }
}
