/*
 * Typed list holding DKTDocument items; it adds no members of its own.
 */
namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class DKTDocumentList : Meldanix.Data.Legacy.DataObjectList<DKTDocument>
    {

    }
}
