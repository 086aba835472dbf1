
namespace Meldanix.Core.DocumentPackets
{
  /// <summary>
  /// Descibes items in the final packet
  /// </summary>
  public class FinalPacketItem
  {
    /// <summary>
    /// Gets the Rend of the document
    /// </summary>
    public Rendition Rend { get; private set; }

    /// <summary>
    /// Gets the Page range for the rend in the packet
    /// </summary>
    public PageRangeSet PageRange { get; private set; }

    /// <summary>
    /// Gets a value indicating whether this item is the TOC
    /// </summary>
    public bool IsTableOfContents { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="FinalPacketItem"/> class
    /// </summary>
    /// <param name="rend">Rend of the document</param>
    /// <param name="pageRange">page range of the rend in the packet</param>
    /// <param name="isTableOfContents">Boolean value indicating whether item is the TOC</param>
    public FinalPacketItem(Rendition rend, PageRangeSet pageRange,
      bool isTableOfContents = false)
    {
      Rend = rend;
      PageRange = pageRange;
      IsTableOfContents = isTableOfContents;
    }

    /// <summary>
    /// The <see cref="FinalPacketItem"/> that stands for the table of contents
    /// </summary>
    public static readonly FinalPacketItem TableOfContents =
      new FinalPacketItem(null, null, true);
  }
}
