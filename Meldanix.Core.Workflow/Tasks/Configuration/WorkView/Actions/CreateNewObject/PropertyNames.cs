/*
 * Holds the setting keys for creating a new object; each key's text equals its member name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateNewObject
{
    public static class PropertyNames
    {
        /// <summary>
        /// Several classes are named PropertyNames in different namespaces, so code that uses two
        /// of them must qualify one.
        /// </summary>
        public const string ApplicationID = "ApplicationID";
        public const string ClassID = "ClassID";
        public const string AutoRelatedToParent = "AutoRelatedToParent";
        public const string CopyCommonAttributeValues = "CopyCommonAttributeValues";
        public const string CopyAttachedDocuments = "CopyAttachedDocuments";
        public const string DisplayNewObject = "DisplayNewObject";
        public const string CreateAsInactiveObject = "CreateAsInactiveObject";
        public const string SaveIDToPropertyName = "SaveIDToPropertyName";
    }
}
