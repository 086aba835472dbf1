/*
 * Holds configuration key strings for the generate-supporting-document action.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager.Actions.GenerateSupportingDocument
{
    public static class Constants
    {
        /// <summary>
        /// The key text is "SupportingDocumentTypeId", which is longer than the constant's name.
        /// </summary>
        public const string SupportingDocTypeId = "SupportingDocumentTypeId";
        public const string MakeFirstAttachment = "MakeFirstAttachment";
        public const string SupportingDocHandleProp = "SupportingDocHandleProp";
        public const string SaveDocHandleToProperty = "SaveDocHandleToProperty";
    }
}
