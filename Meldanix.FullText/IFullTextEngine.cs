using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Threading;

using Meldanix.FullText.Models;

namespace Meldanix.FullText;

/// <summary>
/// Full-text indexing and searching interface
/// </summary>
/// <remarks> Provides access to the Full-text index/search engine</remarks>
public interface IFullTextEngine
{
    /// <summary>
    /// Attempts to create an index at the given location.
    /// If no index is at the location and it cannot be created, an exception will be thrown.
    /// If a index already exists, the call will succeed.
    /// </summary>
    /// <param name="index">Index to create</param>
    void CreateIndex(Index index);

    /// <summary>
    /// Executes a full-text index job
    /// </summary>
    /// <param name="indexJob">Job specifications for the work to do</param>
    /// <param name="cancellationToken">A token indicating that cancellation of the operation is preferred</param>
    ProcessWorkResultStatus ProcessWork(FullTextIndexJob indexJob, CancellationToken cancellationToken);

    /// <summary>
    /// Executes a clean catalog job
    /// </summary>
    /// <param name="indexJob">Job specifications for the work to do</param>
    /// <param name="cancellationToken">A token indicating that cancellation of the operation is preferred</param>
    ProcessWorkResultStatus CleanCatalog(FullTextIndexJob indexJob, CancellationToken cancellationToken);

    /// <summary>
    /// Searches a previously built index for a particular search term, returning info for the best matching documents
    /// </summary>
    /// <param name="fullTextSearchJob">Details of the search and what indexes to search on</param>
    /// <param name="maxResults">An optional maximum number of results to obtain from a search.</param>
    /// <param name="filter">An additional filter to be applied to the full-text results</param>
    /// <returns>Results of the search operation</returns>
    SearchResultList Search(FullTextSearchJob fullTextSearchJob, int? maxResults, ISecurityFilter? filter);

    /// <summary>
    /// Gets the offset of all the hits for the given term in the given full-text document
    /// </summary>
    /// <param name="indexLocation">Index to lookup the content in</param>
    /// <param name="fullTextObjectID">Object ID of the document</param>
    /// <param name="searchTerm">Search term to hit on</param>
    /// <returns>Integer array of word offsets in the document</returns>
    int[] GetSearchHitWordOffsets(string indexLocation, long fullTextObjectID, string searchTerm);

    /// <summary>
    /// Finds the pages where the search term appears on in the document, returning a list of pages.
    /// </summary>
    /// <param name="indexLocation">Index to lookup the content in</param>
    /// <param name="fullTextObjectID">Object ID of the document</param>
    /// <param name="searchTerm">Search term to hit on</param>
    /// <param name="identifier">Identifier of the object coordinate data</param>
    /// <returns>Page numbers where the search term appears</returns>
    List<int> GetPagesWithHits(string indexLocation, long fullTextObjectID, string searchTerm, ContentIndexIdentifier identifier);
    
    /// <summary>
    /// Finds the first page where the search term appears on in the document.
    /// </summary>
    /// <param name="indexLocation">Index to lookup the content in</param>
    /// <param name="fullTextObjectID">Object ID of the document</param>
    /// <param name="searchTerm">Search term to hit on</param>
    /// <param name="identifier">Identifier of the object coordinate data</param>
    /// <returns>Page number where the search term appears first</returns>
    int GetFirstPageWithHits(string indexLocation, long fullTextObjectID, string searchTerm, ContentIndexIdentifier identifier);

    /// <summary>
    /// Issues a standard highlight call against the dtSearch engine
    /// </summary>
    /// <param name="index">Index to lookup the term in</param>
    /// <param name="fullTextObjectID">Content to highlight</param>
    /// <param name="searchTerm">Term to highlight</param>
    /// <param name="docStream">Stream to pass to dtSearch for coordinate processing</param>
    string HighlightStandard(Index index, long fullTextObjectID, string searchTerm, Stream docStream);

    /// <summary>
    /// Gets the matched and near-match coordinate boxes for a certain term on a given rendition and page.
    /// </summary>
    /// <param name="index">The full-text Index</param>
    /// <param name="fullTextObjectID">The rendition object ID</param>
    /// <param name="page">The 1-based page number within the rendition that we're looking for matching coordinates on</param>
    /// <param name="searchTerm">The search term (could contain boolean operators)</param>
    /// <param name="identifier">Identifier of the object coordinate data</param>
    /// <returns>A list of matching coordinates</returns>
    List<Rectangle> GetMatchingPaginatedCoordinates(Index index, long fullTextObjectID, long page, string searchTerm, ContentIndexIdentifier identifier);
}
