/*
 * Bit flags an IFilter is initialized with, combined by bitwise OR to choose text normalization
 * and attribute handling.
 */
using System;

namespace Meldanix.Core.FullText.IFilter
{
    [Flags()]
    internal enum IFILTER_INIT
    {
        NONE                        = 0x0,
        CANON_PARAGRAPHS            = 0x1,
        HARD_LINE_BREAKS            = 0x2,
        CANON_HYPHENS               = 0x4,
        CANON_SPACES                = 0x8,
        APPLY_INDEX_ATTRIBUTES      = 0x10,
        /// <summary>
        /// Declared out of numeric order, but each member is still a distinct single bit.
        /// </summary>
        APPLY_CRAWL_ATTRIBUTES      = 0x100,
        APPLY_OTHER_ATTRIBUTES      = 0x20,
        INDEXING_ONLY               = 0x40,
        SEARCH_LINKS                = 0x80,
        FILTER_OWNED_VALUE_OK       = 0x200
    }
}
