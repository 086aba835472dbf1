namespace Meldanix.WorkView.Core;

/// <summary>
/// Attribute mapping with a fixed value.
/// </summary>
public interface IAttributeValueMapping : IAttributeMapping
{
    /// <summary>
    /// Gets the value.
    /// </summary>
    string Value { get; }
}
