namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration.Actions.CreateDiscussionThread
{
    /// <summary>
    /// Names of the create discussion thread action's settings, as its execution reads them.
    /// </summary>
    internal static class PropertyName
    {
        public const string SubjectProperty = "SubjectProperty";
        public const string BodyProperty = "BodyProperty";
        public const string Flags = "Flags";
    }
}
