/*
 * Checks client-level and document-type privileges for the session given at construction.
 */
using Meldanix.Common;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class PermissionProvider : Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces.IPermissionProvider
    {
        private readonly Session _session;

        public PermissionProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _session = session;
        }

        public bool HasPermissions(ClientPrivilege privelege)
        {
            // This overload goes through the override-aware check, while the document overload
            // uses the plain AccessPermissions check.
            return User.AccessPermissionsWithOverrides(_session, privelege);
        }

        public bool HasPermissions(IDocument document, DocumentPrivilege privilege)
        {
            Guard.VerifyArgumentNotNull(document, nameof(document));

            // Requires the privilege on the document itself, and then either the DatatypeSetup
            // client privilege or the same privilege on the document's type ID. The &&
            // short-circuits, so a failed document check skips the rest.
            return User.GetDocumentTypePrivileges(_session, privilege, (Document)document)
                && (User.AccessPermissions(_session, ClientPrivilege.DatatypeSetup)
                || User.GetDocumentTypePrivileges(_session, privilege, document.DocumentType.ID));
        }
    }
}
