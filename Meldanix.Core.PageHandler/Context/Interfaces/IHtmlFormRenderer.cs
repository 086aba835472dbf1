namespace Meldanix.Core.PageHandler.Context.Interfaces;

/// <summary>
/// Renders HTML based documents.
/// </summary>
public interface IHtmlFormRenderer
{
    /// <summary>
    /// Says which render method applies to the document.
    /// </summary>
    bool IsEForm { get; }

    PageHandlerResults RenderMhtDocument();

    PageHandlerResults RenderElectronicFormDocument();

    /// <summary>
    /// Each method renders one kind of HTML based document.
    /// </summary>
    PageHandlerResults RenderHtmlDocument();
}
