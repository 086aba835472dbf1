namespace Meldanix.WorkView.Core;

/// <summary>
/// Attribute mapping that resolves its value from a source XPath.
/// </summary>
public interface IAttributeXPathMapping : IAttributeMapping
{
    /// <summary>
    /// Gets the source XPath.
    /// </summary>
    string SourceXPath { get; }
}
