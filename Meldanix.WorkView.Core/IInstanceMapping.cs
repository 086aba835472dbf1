using Schema = FenteLor;
using Meldanix.WorkView.Internal;

namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines a mapping between a class and an element of a transfer document.
/// </summary>
public interface IInstanceMapping : ICoreObjectIndexedById, IDataAddress, IDataObjectContainer<Schema.rminstancemapping>
{
    /// <summary>
    /// Gets the name of the mapped class.
    /// </summary>
    string ClassName { get; }

    /// <summary>
    /// Gets the XPath of the mapping.
    /// </summary>
    string XPath { get; }

    /// <summary>
    /// Gets or sets the attribute mappings.
    /// </summary>
    ICoreObjectList<IAttributeMapping> AttributeMappings { get; set; }

    /// <summary>
    /// Gets or sets the child instance mappings.
    /// </summary>
    ICoreObjectList<IInstanceMapping> Mappings { get; set; }
}
