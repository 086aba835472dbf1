/*
 * Combinable retrieval filter bits; None is zero and DisplayableByDefault's 32 is the next bit,
 * 0x20.
 */
using System;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    [Flags]
    public enum DocumentRetrievalFilterFlags
    {
        None = 0x00,
        Overdue = 0x01,
        Important = 0x02,
        Viewed = 0x04,
        NotViewed = 0x08,
        Rejected = 0x10,
        DisplayableByDefault = 32,
    }
}
