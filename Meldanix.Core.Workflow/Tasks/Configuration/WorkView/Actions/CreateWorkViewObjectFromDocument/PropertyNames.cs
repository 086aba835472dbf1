/*
 * Holds the setting keys for creating an object from a document.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateWorkViewObjectFromDocument
{
    public static class PropertyNames
    {
        /// <summary>
        /// The stored key is "RMDocTypeAssocs", the same text the update-from-document action uses.
        /// </summary>
        public const string DocTypeAssociations = "RMDocTypeAssocs";
        public const string IsWVObjectDisplayed = "IsWVObjectDisplayed";
        public const string SaveObjectIDToProperty = "SaveObjectIDToProperty";
        public const string ObjectIDPropertyName = "ObjectIDPropertyName";
    }
}
