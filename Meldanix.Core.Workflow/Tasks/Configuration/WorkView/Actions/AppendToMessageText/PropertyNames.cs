/*
 * Holds the setting keys for appending message text; each key's text equals its member name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.AppendToMessageText
{
    public static class PropertyNames
    {
        public const string ApplicationID= "ApplicationID";
        public const string ClassID = "ClassID";
        public const string ClearMessageTextFirst = "ClearMessageTextFirst";
    }
}
