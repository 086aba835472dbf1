namespace Meldanix.Core.FullText.IFilter
{
    /// <summary>
    /// Kind of break between a chunk and the previous one; values are ordered from no break up to
    /// chapter.
    /// </summary>
    public enum CHUNK_BREAKTYPE
    {
      /// <summary>
      /// No break between this chunk and the previous one
      /// </summary>
      CHUNK_NO_BREAK  = 0,
      /// <summary>
      /// The chunk ends on a word
      /// </summary>
      CHUNK_EOW,
      /// <summary>
      /// The chunk ends on a sentence
      /// </summary>
      CHUNK_EOS,
      /// <summary>
      /// The chunk ends on a paragraph
      /// </summary>
      CHUNK_EOP,
      /// <summary>
      /// The chunk ends on a chapter
      /// </summary>
      CHUNK_EOC
    }
}
