/*
 * Catalog flags take single bits, so Default and IsReadOnly can be combined.
 */
using System;

namespace Meldanix.Common.Core.FullText {
    [Flags]
    public enum CatalogFlags {
        Default = 0x1,
        IsReadOnly = 0x2,
    }
}
