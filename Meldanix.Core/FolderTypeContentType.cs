using System;

namespace Meldanix.Core
{
    /// <summary>
    /// What a folder type holds, from the low four bits of its flags (see
    /// <see cref="FolderType.FolderContentType"/>).
    /// </summary>
    [Flags]
    public enum FolderTypeContentType : long
    {
        References = 0x0,
        DynamicDocumentType = 0x1,
        Static = 0x2,
        DynamicDocumentTypeGroup = 0x4,
        DocumentOnly = 0x8
    }
}
