/*
 * Marks a span of characters in one chunk: chunk id, start offset, length.
 */
namespace Meldanix.Core.FullText.IFilter
{
    internal struct FILTERREGION
    {
        public int idChunk;
        public int cwcStart;
        public int cwcExtent;
    };
}
