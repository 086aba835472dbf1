/*
 * Holds the setting keys for displaying an object; each key's text equals its member name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.DisplayObject
{
    public static class PropertyNames
    {
        public const string ObjectDisplaySource = "ObjectDisplaySource";
        public const string DisplayObjectType = "DisplayObjectType";
        public const string PropertyName = "PropertyName";
        public const string ApplicationID = "ApplicationID";
        public const string ClassID = "ClassID";
        /// <summary>
        /// ComponentGUID is the only key here that does not recur in the other WorkView action
        /// classes.
        /// </summary>
        public const string ComponentGUID = "ComponentGUID";
    }
}
