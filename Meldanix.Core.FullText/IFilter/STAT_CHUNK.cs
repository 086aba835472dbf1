/*
 * Declares the chunk description that IFilter.GetChunk fills, laid out in native field order.
 */
using System.Runtime.InteropServices;

namespace Meldanix.Core.FullText.IFilter
{
    /// <summary>
    /// Describes one chunk a filter returns (filter.h).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct STAT_CHUNK
    {
        public int idChunk;
        /// <summary>
        /// Enums are marshalled as four-byte unsigned values to keep the native field size.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public CHUNK_BREAKTYPE breakType;
        [MarshalAs(UnmanagedType.U4)]
        public CHUNKSTATE flags;
        public int locale;
        public FULLPROPSPEC attribute;
        public int idChunkSource;
        public int cwcStartSource;
        public int cwcLenSource;
    }
}
