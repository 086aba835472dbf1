namespace Meldanix.Workflow.Shared.Tasks
{
    /// <summary>
    /// Where a Display URL parameter takes its value from (the Mapping element's child: Keyword,
    /// Property or Value). Value, Const and Text are the same constant-value kind under the names
    /// the callers use.
    /// </summary>
    public enum DisplayURLParameterMappingType : long
    {
        Keyword = 0,
        Property = 1,
        Value = 2,
        Const = Value,
        Text = Value
    }
}
