/*
 * Finds the rendition to release for a document while read and query privilege checks on the
 * document type are overridden. The override lasts only for the using block. A null document,
 * revision or rendition yields null, but a null session fails the guard.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Core;

namespace Meldanix.Epic.ROI.Services
{
    internal static class DocumentExtensions
    {
        private static readonly List<DocumentPrivilege> _documentPrivilegesToOverride = new List<DocumentPrivilege>
        {
            DocumentPrivilege.AllowRead,  //View
            DocumentPrivilege.AllowQuery  //Shuffle
        };

        internal static IRendition? GetRenditionForRelease(this IDocument document, Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            using (session.Security.OverrideDocumentTypePrivilegeChecks(_documentPrivilegesToOverride))
            {
                // The interface overload takes the latest allowed revision.
                return document?.LatestAllowedRevision?.DefaultRendition;
            }
        }

        internal static Rendition? GetRenditionForRelease(this Document document, Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            using (session.Security.OverrideDocumentTypePrivilegeChecks(_documentPrivilegesToOverride))
            {
                // The concrete overload takes LatestRevision, not the latest allowed one.
                return document?.LatestRevision?.DefaultRendition;
            }
        }
    }
}
