namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// Whether a launch mapping takes a constant or a property value.
    /// </summary>
    public enum LaunchTypeMappingType : long
    {
        Const = 0,
        ContantValue = Const,
        Property = 1,
        PropertyName = 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Static = 3,
    }
}
