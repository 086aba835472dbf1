using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using Meldanix.Common.Core.IDOL;
using Meldanix.Common.DataCapture;
using Meldanix.Drawing;

namespace Meldanix.Core.IDOL;

/// <summary>
/// Represent a document fetchable using the Compatibility View API.
/// </summary>
public interface ICompatibilityView
{
    /// <summary>
    /// Gets the value of the last fetched document.
    /// </summary>
    long DocumentID { get; }

    /// <summary>
    /// Get highlighted page of document based off of given highlight modifications.
    /// </summary>
    /// <param name="rend">Document revision and rendition to get highlighted page for</param>
    /// <param name="page">Page in the given rendition to fetch highlight for (1-based)</param>
    /// <param name="highlights">List of highlight modification to make to resulting image</param>
    /// <returns>Image of resultant highlighted page</returns>
    /// <exception cref="ImagingCompatibilityServiceDocumentNotFoundException">Thrown if the document/rendition is not found</exception>
    StreamedResponse GetHighlightedPage(Rendition rend, long page, List<IImageModification> highlights);

    /// <summary>
    /// Gets the pages with highlights
    /// </summary>
    /// <param name="parameters">HighlightParameters</param>
    /// <returns>List of integers, the pages with the highlights</returns>
    /// <exception cref="ImagingCompatibilityServiceDocumentNotFoundException">Thrown if id is not found</exception>
    List<int> GetPagesWithHits(HighlightParameters parameters);

    /// <summary>
    /// Returns a highlighted image of the requested page, along with the first page with hits.
    /// </summary>
    /// <param name="parameters">HighlightParameters</param>
    /// <returns>HighlightResult, containing the stream to be broken into a json body and request, and the first page with hits</returns>
    /// <exception cref="ImagingCompatibilityServiceDocumentNotFoundException">Thrown if the id is not found</exception>
    HighlightResult Highlight(HighlightParameters parameters);
}
