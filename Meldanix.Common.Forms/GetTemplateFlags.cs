/*
 * Declares combinable bit flags passed to GetCreatableFormTemplatesForFormType; None (0) sets no
 * flag.
 */
using System;

namespace Meldanix.Common.Forms
{
    [Flags]
    public enum GetTemplateFlags
    {
        None = 0,
        IncludeRetired = 1,
        IncludeSavedUnpublished = 2,
        PublicOnly = 4,
        IgnoreVisibility = 8
    }
}
