/*
 * Bit flags for folder templates; a value of 3 means both flags are set.
 */
using System;

namespace Meldanix.Core
{
    [Flags]
    public enum FolderTemplateFlags : ulong
    {
        ShowAllDocuments = (1 << 0), //1
        RestrictedToSpecifiedUserGroups = (1 << 1) //2
    }
}
