using System;

namespace Meldanix.Core.FullText.IFilter
{
    /// <summary>
    /// Flags returned by a filter on initialization.
    /// </summary>
    [Flags()]
    internal enum IFILTER_FLAGS
    {
        /// <summary>
        /// Additional properties are available through OLE property storage
        /// </summary>
        IFILTER_FLAGS_OLE_PROPERTIES = 1
    };
}
