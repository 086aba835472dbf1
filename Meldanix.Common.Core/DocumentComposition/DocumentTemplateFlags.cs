/*
 * Template options as bit flags; each member is a distinct power of two, so they combine freely.
 */
using System;

namespace Meldanix.Common.Core.DocumentComposition {
    [Flags]
    public enum DocumentTemplateFlags {
        ForcePreview = 0x1,
        InheritKeywords = 0x2,
        ViewDocumentAfterArchiving = 0x4,
        ForcedDocType = 0x8,
        DisableImportDialog = 0x10,
    }
}
