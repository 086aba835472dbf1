namespace Meldanix.WorkView.Core;

/// <summary>
/// Attribute mapping that resolves its value by looking up an object.
/// </summary>
public interface IAttributeLookupMapping : IAttributeMapping
{
    /// <summary>
    /// Gets or sets the name of the class to look up.
    /// </summary>
    string LookupClassName { get; set; }

    /// <summary>
    /// Gets or sets the data address of the value.
    /// </summary>
    string ValueDataAddress { get; set; }

    /// <summary>
    /// Gets or sets the mappings used as keys for the lookup.
    /// </summary>
    ICoreObjectList<IAttributeMapping> KeyMappings { get; set; }
}
