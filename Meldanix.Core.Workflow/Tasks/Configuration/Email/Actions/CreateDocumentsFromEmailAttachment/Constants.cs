/*
 * Holds localization string keys for two validation messages: an unconfigured mapping and a
 * missing document type.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromEmailAttachment
{
    public sealed class Constants
    {
        public const string MappingNotConfigured = "STR_WF_MAPPING_NOT_CONFIGURED";
        public const string NoDocTypeSelected = "STR_RC_WF_NO_DOCUMENT_TYPE";
    }
}
