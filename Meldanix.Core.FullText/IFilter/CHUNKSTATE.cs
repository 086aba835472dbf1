namespace Meldanix.Core.FullText.IFilter
{
    /// <summary>
    /// The chunk state that specifies its relevance to the document and how to
    /// interpret the attributes of the chunk.
    /// </summary>
    public enum CHUNKSTATE
    {
        /// <summary>
        /// A chunk is either text or a value; the filter-owned flag marks a value whose storage the
        /// filter keeps.
        /// </summary>
        CHUNK_TEXT              = 0x1 // chunk is a text type
        , CHUNK_VALUE           = 0x2 // chunk is a value type
        , CHUNK_FILTER_OWNED_VALUE = 0x4// chunk is a value type and FILTER owns value type
    };
}
