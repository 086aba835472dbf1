/*
 * Configuration key strings for creating a document from an email; each key's text equals its
 * constant's name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentFromEmail
{
    public static class Constants
    {
        public const string EmailTargetFileFormat = "EmailTargetFileFormat";
        public const string SaveAsNewDocument = "SaveAsNewDocument";
    }
}
