/*
 * Script hook points as bit flags, so one value can name several hooks at once.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum ScriptHooks
    {

        /// <summary>
        /// Each member is its own bit, from 1 up to 512, so combined values stay distinct.
        /// </summary>
        PostArchiveReindexing = 1 << 0,
        DocumentChanged = 1 << 1,
        FileAddedToDocument = 1 << 2,
        DocumentCreated = 1 << 3,
        PreVersionStamp = 1 << 4,
        PostStore = 1 << 5,
        PreStore = 1 << 6,
        PostFetch = 1 << 7,
        CrossReferenced = 1 << 8,
        ImageCrossReference = 1 << 9,
    }
}
