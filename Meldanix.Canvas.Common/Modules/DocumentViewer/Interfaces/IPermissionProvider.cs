/*
 * Checks either a document privilege on a specific document, or a client privilege that needs no
 * document.
 */
using Meldanix.Types;

namespace Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces
{
    public interface IPermissionProvider
    {
        bool HasPermissions(IDocument document, DocumentPrivilege privilege);
        bool HasPermissions(ClientPrivilege privelege);
    }
}
