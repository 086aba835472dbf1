/*
 * Typed list of DocumentApproval items, with no members beyond its base.
 */
using Meldanix.Data;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class DocumentApprovalList : Meldanix.Data.Legacy.DataObjectList<DocumentApproval>
    {
    }
}
