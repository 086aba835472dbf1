/*
 * Typed list of DocumentType items; it adds nothing beyond its base list.
 */
namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class DocumentTypeList : Meldanix.Data.Legacy.DataObjectList<DocumentType>
    {

    }
}
