using System.Drawing;

namespace Meldanix.Rendering.Print
{
  /// <summary>
  /// Page state handed to callbacks. PageIndex and NotePageIndex stay at -1 until set. Layout
  /// treats PageIndex 0 as the first page for FirstPageOnly, and odd indexes as back pages for
  /// duplex margins.
  /// </summary>
  public class Context
  {
    /// <summary>
    ///     The total page count
    /// </summary>
    public int PageCount { get; internal set; }

    /// <summary>
    ///     The 0 based page index in the source PDF
    /// </summary>
    public int SourcePageIndex { get; internal set; }

    /// <summary>
    ///     The total page count in the source document
    /// </summary>
    public int SourcePageCount { get; internal set; }

    /// <summary>
    ///     The 0 based page index in the destination canvas
    /// </summary>
    public int PageIndex { get; internal set; } = -1;
        
    /// <summary>
    ///     The 0 based page index of the note page
    /// </summary>
    public int NotePageIndex { get; internal set; } = -1;

    /// <summary>
    ///     The size of the page
    /// </summary>
    public Size PageSize { get; internal set; }

    /// <summary>
    /// These two are publicly settable, unlike the page values, which only the engine assigns.
    /// </summary>
    public OutputSettings OutputSettings { get; set; }

    public ContentPageSettings ContentPageSettings { get; set; }

    public ContextEvent ContextEvent { get; internal set; }
  }
}
