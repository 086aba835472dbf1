/*
 * Configuration key strings for email tasks. Each value equals its constant's name, so the stored
 * key text can be read straight from the code.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Email
{
    public static class SharedEmailConstants
    {
        public const string DocTypeID = "DocTypeID";
        public const string InheritKeywords = "InheritKeywords";
        public const string InheritAllKeywords = "InheritAllKeywords";
        public const string SelectedKeywordTypes = "SelectedKeywordTypes";
        public const string FillDocumentHandle = "FillDocumentHandle";
        public const string InheritNotes = "InheritNotes";
        public const string IncludeEmbedded = "IncludeEmbedded";
    }
}
