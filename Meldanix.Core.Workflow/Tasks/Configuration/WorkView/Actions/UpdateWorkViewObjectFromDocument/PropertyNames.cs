/*
 * Holds the setting keys for updating an object from a document.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.UpdateWorkViewObjectFromDocument
{
    public static class PropertyNames
    {
        /// <summary>
        /// Its texts match keys of the create-from-document and object-exists classes, including
        /// "RMDocTypeAssocs" and "RMFilters".
        /// </summary>
        public const string DocTypeAssocs = "RMDocTypeAssocs";
        public const string DocumentTypes = "DocumentTypes";
        public const string Filters = "RMFilters";
        public const string WVDTACount = "WVDTACount";
        public const string SaveObjectIDToProperty = "SaveObjectIDToProperty";
        public const string ObjectIDPropertyName = "ObjectIDPropertyName";
    }
}
