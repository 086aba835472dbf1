namespace Meldanix.WorkView.Core;

/// <summary>
/// Resolves the value of an attribute mapping during an import.
/// </summary>
public interface IAttributeMappingResolver
{
    /// <summary>
    /// Resolves the value of a mapping.
    /// </summary>
    /// <param name="session">The session</param>
    /// <param name="mapping">The mapping to resolve</param>
    /// <param name="context">The import context</param>
    /// <returns>The resolved value</returns>
    object ResolveValue(ISession session, IAttributeMapping mapping, IImportContext context);
}
