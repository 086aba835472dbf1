/*
 * Holds the setting keys for logging an event; each text matches its member name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.LogEvent
{
    public static class PropertyNames
    {
        public const string ApplicationID= "ApplicationID";
        public const string ClassID = "ClassID";
        public const string EventTypeID = "EventTypeID";
    }
}
