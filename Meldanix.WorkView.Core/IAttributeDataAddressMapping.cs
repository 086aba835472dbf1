namespace Meldanix.WorkView.Core;

/// <summary>
/// Attribute mapping that resolves its value from a source data address.
/// </summary>
public interface IAttributeDataAddressMapping : IAttributeMapping
{
    /// <summary>
    /// Gets the source data address.
    /// </summary>
    string SourceDataAddress { get; }
}
