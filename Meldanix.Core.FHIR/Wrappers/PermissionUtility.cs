using Meldanix.Common;

namespace Meldanix.Core.FHIR.Wrappers
{
    /// <summary>
    /// A utility class designed to work with the User and Document classes in Meldanix.Core.dll
    /// </summary>
    internal sealed class PermissionUtility : IPermissionUtility
    {
        /// <summary>
        /// Determines if a document exists by searching for it with an override
        /// of the document privilege checks, since the current user
        /// may not have document privileges.
        /// </summary>
        /// <param name="session">The session to search in</param>
        /// <param name="docID">The ID of the Document to search for</param>
        /// <returns>True if the document exists</returns>
        public bool DoesDocumentExist(Session session, long docID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            Document doc = null;
            // The override is scoped to this one document and to VIEW, and it is disposed before
            // the result is checked, so existence can be tested even for a user who could not open
            // the document.
            using (session.Security.OverrideDocumentPrivilegeChecks(docID, DocumentPrivilege.VIEW))
            {
                doc = Document.FromID(session, docID);
            }

            return doc != null;
        }

        /// <summary>
        /// Determines if multiple privileges are active for the authenticated user.
        /// If the user does not have all the requested privileges, false is returned.
        /// </summary>
        /// <param name="session">The session to search in</param>
        /// <param name="privileges">The list of client privileges to check</param>
        /// <returns>True if all the privileges are active for the authenticated user</returns>
        public bool HasPrivilege(Session session, params ClientPrivilege[] privileges)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(privileges, nameof(privileges));

            foreach (ClientPrivilege priv in privileges)
            {
                if (!User.AccessPermissions(session, priv))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines if the Purge action is allowed on a particular document for the authenticated user.
        /// A Doc Lock override is used to call the Is Action Allowed method since the authenticated user
        /// may be restricted from document lock privileges.
        /// </summary>
        /// <param name="session">The session to check in</param>
        /// <param name="document">The document object to check for purge action</param>
        /// <returns>True if purging the document is allowed for the authenticated user</returns>
        public bool IsPurgeAllowed(Session session, IDocument document)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(document, nameof(document));
            // IsActionAllowed exists only on the concrete Document, so other IDocument
            // implementations are rejected.
            Guard.VerifyArgumentNotFalse(document is Document, nameof(document));

            // The lock override covers only the PURGE action and is released when the using block
            // ends. The answer then reflects purge rights without the user's own lock
            // restrictions.
            using (session.Security.OverrideExternalClinicalDocumentLockSecurity(global::Meldanix.DocLock.DocumentLockActions.Purge))
            {
                var typedDoc = document as Document;
                return typedDoc.IsActionAllowed(global::Meldanix.DocLock.DocumentLockActions.Purge).IsAllowed;
            }
        }
    }
}
