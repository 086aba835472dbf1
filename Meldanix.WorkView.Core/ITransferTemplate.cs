namespace Meldanix.WorkView.Core;

/// <summary>
/// Defines a template used to transfer objects to and from XML.
/// </summary>
public interface ITransferTemplate : ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName
{
    /// <summary>
    /// Gets or sets the name of the root element.
    /// </summary>
    string RootElementName { get; set; }

    /// <summary>
    /// Gets the instance mappings of the template.
    /// </summary>
    ICoreObjectList<IInstanceMapping> InstanceMappings { get; }
}
