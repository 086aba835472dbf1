namespace Meldanix.WorkView.Enumerations
{
    /// <summary>
    /// Explicit non-contiguous values; persisted numbers must not change.
    /// </summary>
    public enum SourceType
    {
        None = 0,
        ConstantValue = 3,
        AttributeValue = 100,
        TemplateValue = 101,
        PropertyValue = 103,
        Attribute = AttributeValue,
        Template = TemplateValue,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Constant = 104,
        Data = 105,
        Property = 106,
        Undefined = 107,
        Unknown = 108,
    }
}
