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
        // The configuration's default and report name the property mode PropertyName, and the action
        // runs a configured constant (Const) as Static: the same modes.
        PropertyName = Property,
        Static = Const,
    }
}
