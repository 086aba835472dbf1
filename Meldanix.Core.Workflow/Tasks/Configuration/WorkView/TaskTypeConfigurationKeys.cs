namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    /// <summary>
    /// Setting keys under which the WorkView display object actions store their task type
    /// configuration (the same names as the display object action's PropertyNames).
    /// </summary>
    internal static class TaskTypeConfigurationKeys
    {
        public const string ObjectDisplaySource = "ObjectDisplaySource";
        public const string DisplayObjectType = "DisplayObjectType";
        public const string PropertyName = "PropertyName";
        public const string ApplicationID = "ApplicationID";
        public const string ClassID = "ClassID";
        public const string ComponentGUID = "ComponentGUID";
        public const string Flags = "Flags";
    }
}
