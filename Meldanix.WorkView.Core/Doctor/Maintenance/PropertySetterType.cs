namespace Meldanix.WorkView.Core.Doctor.Maintenance;

/// <summary>
/// Contains a value indicating how new objects get a value
/// </summary>
public enum PropertySetterType
{
    /// <summary>
    /// Value is copied over from another attribute
    /// </summary>
    Attribute = 1,
    /// <summary>
    /// Value is retrieved from a template object
    /// </summary>
    Template = 2,
    /// <summary>
    /// Value is a constant for all records
    /// </summary>
    Constant = 3,
    /// <summary>
    /// Value is set from a trigger
    /// </summary>
    Trigger = 4,
    /// <summary>
    /// Value is set via a calculation
    /// </summary>
    Calculation = 5
}
