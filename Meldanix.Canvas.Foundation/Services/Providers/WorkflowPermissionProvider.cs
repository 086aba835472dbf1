/*
 * Answers the document viewer's permission checks by delegating to WorkflowServerUtils with the
 * session captured at construction. Client privileges are checked for the session's user alone,
 * while document privileges are checked against a specific core Document.
 */
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core;
using Document = Meldanix.Core.Document;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class WorkflowPermissionProvider : Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces.IPermissionProvider
    {
        private readonly Session _session;

        public WorkflowPermissionProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _session = session;
        }
        public bool HasPermissions(ClientPrivilege privilege)
        {
            return WorkflowServerUtils.UserHasClientPrivilege(_session, privilege);
        }
        public bool HasPermissions(IDocument document, DocumentPrivilege privilege)
        {
            // Any non-null argument whose runtime type is not Meldanix.Core.Document throws
            // InvalidCastException here, before the null guard runs.
            var d = (Document)(object)document;

            Guard.VerifyArgumentNotNull(document, nameof(document));
            return WorkflowServerUtils.UserHasDocumentPrivilege(_session, d, privilege);            
        }
        
    }
}
