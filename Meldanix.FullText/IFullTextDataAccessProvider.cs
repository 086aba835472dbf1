using System.Diagnostics.CodeAnalysis;

namespace Meldanix.FullText;

/// <summary>
/// Provides a full text data access implementation for a particular environment.
/// </summary>
public interface IFullTextDataAccessProvider
{
    /// <summary>
    /// Gets the name of the datasource used by this data accessor
    /// </summary>
    string DataSourceName { get; }

    /// <summary>
    /// Gets an implementation of IFullTextDataAccess.
    /// </summary>
    /// <returns>An implementation of IFullTextDataAccess.</returns>
    IFullTextDataAccess Get();
}
