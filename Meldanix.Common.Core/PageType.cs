/*
 * Page flags with one bit each, from IsBlankPage (1) to BaseMedia (16384); there is no zero
 * member, so an empty value prints as 0.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum PageType
    {
        IsBlankPage = 1 << 0,
        IsPageCountCalculated = 1 << 1,
        Tiff = 1 << 2,
        Multipage_TIFF = 1 << 3,
        Image = 1 << 4,
        Single = 1 << 5,
        Multi = 1 << 6,
        Invalid = 1 << 7,
        Child = 1 << 8,
        Parent = 1 << 9,
        RawStreamPage = 1 << 10,
        Annotations = 1 << 11,
        ExternalCommercial = 1 << 12,
        HtmlDocumentReadOnly = 1 << 13,
        BaseMedia = 1 << 14,
    }
}
