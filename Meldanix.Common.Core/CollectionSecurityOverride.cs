/*
 * Names collection security overrides as bit flags; each member owns one bit, so values combine
 * with | and test with &.
 */
using System;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// With Flags, 3 prints "AllAttributes, CheckoutDocumentsByQuery"; having no zero member, 0
    /// prints "0".
    /// </summary>
    [Flags]
    public enum CollectionSecurityOverride
    {
        AllAttributes = 1 << 0,
        CheckoutDocumentsByQuery = 1 << 1,
        Manage = 1 << 2,
        DocumentType = 1 << 3,
        IsFlagSet = 1 << 4,
        DocumentTypeCollection = 1 << 5,
        DocumentQuery = 1 << 6,
        TemplateSecurity = 1 << 7,
        ListGet = 1 << 8,
        ListAdd = 1 << 9,
        AllowDocumentPackagingTemplateAndDocPacketKeywordRead = 1 << 10,
    }
}
