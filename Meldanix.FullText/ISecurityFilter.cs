using System.Diagnostics.CodeAnalysis;

using Meldanix.FullText.Models;

namespace Meldanix.FullText;

/// <summary>
/// Security filter for full-text search results
/// </summary>
/// <remarks> Secures the results obtained from the Full-text search engine</remarks>
public interface ISecurityFilter
{
    /// <summary>
    /// Passes search results to the security layer and obtains a secured list of search results.
    /// </summary>
    /// <param name="currentResults">The current list of results</param>
    /// <param name="omitSummary">Whether or not to include excerpt data in possible document object</param>
    /// <returns>List of secured resutls</returns>
    SearchResultList SecureResults(SearchResultList? currentResults, bool omitSummary);
}
