namespace Meldanix.WorkView.Core;

/// <summary>
/// Provides resolvers for attribute mappings.
/// </summary>
public interface IAttributeMappingResolverFactory
{
    /// <summary>
    /// Gets the resolver for a mapping.
    /// </summary>
    /// <param name="mapping">The mapping</param>
    /// <returns>The resolver</returns>
    IAttributeMappingResolver GetResolver(IAttributeMapping mapping);
}
