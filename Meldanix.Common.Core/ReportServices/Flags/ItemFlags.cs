/*
 * Item flag bits that can be combined; setting both gives 3, and None is 0.
 */
using System;

namespace Meldanix.Common.Core.ReportServices.Flags {
    [Flags]
    public enum ItemFlags {
        None = 0,
        CachedForUnauthenticatedUsers = 0x1,
        CopyDataProviders = 2,
    }
}
