/*
 * Holds the setting keys for deleting an object; each key's text equals its member name,
 * ApplicationID and ClassID included.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DeleteObject
{
    public static class PropertyNames
    {
        public const string ObjectDeleteSource= "ObjectDeleteSource";
        public const string PropertyName = "PropertyName";
        public const string ApplicationID = "ApplicationID";
        public const string ClassID = "ClassID";
    }
}
