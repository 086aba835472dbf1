/*
 * Holds the setting keys for closing an object, each text equal to its name; ApplicationID and
 * ClassID recur across WorkView actions.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CloseObject
{
    public static class PropertyNames
    {
        public const string ApplicationID= "ApplicationID";
        public const string ClassID = "ClassID";
        public const string ObjectIDSource = "ObjectIDSource";
        public const string PropertyName = "PropertyName";
    }
}
