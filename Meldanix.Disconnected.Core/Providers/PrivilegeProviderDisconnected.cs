/*
 * Answers privilege questions for the current user of the disconnected client by delegating to
 * PermissionHelper. Document-type and restricted-keyword checks go through
 * HasDocumentTypePrivilege, while keyword decryption is a client privilege check.
 */
using Meldanix.Common.Core;

namespace Meldanix.Disconnected.Core.Providers
{
    internal class PrivilegeProviderDisconnected : IPrivilegeProvider
    {
        private readonly IDataSource _datasource;

        public PrivilegeProviderDisconnected(IDataSource dataSource)
        {
            _datasource = dataSource;
        }

        /// <summary>
        /// Determines whether the current user can do the specified operation on the specified document type.
        /// </summary>
        public bool HasPrivilegeForDocumentType(long documentTypeID, DocumentPrivilege documentPrivilege)
        {
            return PermissionHelper.HasDocumentTypePrivilege(documentPrivilege, documentTypeID);
        }

        public bool HasPrivilegeForDocument(long documentTypeID, DocumentPrivilege documentPrivilege)
        {
            return false;
        }

        public bool CanAccessRestrictedKeywords(Meldanix.Keywords.IKeywordTypeContainer keywordTypeContainer)
        {
            // Restricted keyword access is checked as the AccessRestrictedKeywords document
            // privilege, passing the container itself rather than an ID.
            return PermissionHelper.HasDocumentTypePrivilege(DocumentPrivilege.AccessRestrictedKeywords, keywordTypeContainer);
        }

        public bool CanAccessEncryptedKeywords()
        {
            // Decryption is checked as a client-wide privilege, so it does not depend on any
            // document type.
            return PermissionHelper.HasClientPrivilege(Meldanix.ClientPrivilege.DecryptKeywordData);
        }        
    }
}
