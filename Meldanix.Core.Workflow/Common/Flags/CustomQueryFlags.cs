using System;

namespace Meldanix.Core.Workflow.Common.Flags
{
    /// <summary>
    /// The bits of a custom query's flags field (CUSTOMQUERY.CQFLAGS) that the configuration
    /// repository reads, at the places the core custom query keeps them (Meldanix.Core.CustomQuery.CQFlags).
    /// </summary>
    [Flags]
    public enum CustomQueryFlags : long
    {
        HTML = 0x100,
        DocumentType = 0x800,
        DocumentGroupType = 0x1000,
        KeywordType = 0x2000,
        WorkflowFilter = 0x4000,
        // The first bit above the core's CQFlags (UserDefined = 0x1000000).
        IntelligentGeneric = 0x2000000,
    }
}
