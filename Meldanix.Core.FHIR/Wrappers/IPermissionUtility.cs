/*
 * Session-based checks for whether a document exists, whether the client holds privileges, and
 * whether a document may be purged.
 */
using Meldanix;


namespace Meldanix.Core.FHIR.Wrappers
{
    public interface IPermissionUtility
    {
        bool DoesDocumentExist(Session session, long docID);
        bool HasPrivilege(Session session, params ClientPrivilege[] privileges);
        bool IsPurgeAllowed(Session session, IDocument document);
    }
}
