namespace Meldanix.WorkView.Core;

/// <summary>
/// Attribute mapping that resolves its value from a context path.
/// </summary>
public interface IAttributeContextMapping : IAttributeMapping
{
    /// <summary>
    /// Gets the context path.
    /// </summary>
    string ContextPath { get; }

    /// <summary>
    /// Gets the data address of the value.
    /// </summary>
    string ValueDataAddress { get; }
}
