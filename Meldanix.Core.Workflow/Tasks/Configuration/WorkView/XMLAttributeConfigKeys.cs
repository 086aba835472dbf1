namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    /// <summary>
    /// Setting keys of the WorkView actions' XML attribute configuration. They name the same
    /// settings as <see cref="TaskTypeConfigurationKeys"/>: the display object for input action
    /// writes its flags under one and reads them under the other.
    /// </summary>
    internal static class XMLAttributeConfigKeys
    {
        public const string PropertyName = TaskTypeConfigurationKeys.PropertyName;
        public const string ComponentGUID = TaskTypeConfigurationKeys.ComponentGUID;
        public const string Flags = TaskTypeConfigurationKeys.Flags;
    }
}
