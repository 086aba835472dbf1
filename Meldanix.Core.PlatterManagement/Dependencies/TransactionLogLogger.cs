/*
 * Writes an S3-file-repaired transaction log entry for a document, recording the name of the user
 * looked up by number and the file number. Document view privilege checks are overridden while the
 * document is loaded and the entry saved, and the override ends with the using block.
 */
using static Meldanix.Core.Audit.LogTransactionItem;
using Meldanix.PlatterManagement.Dependencies;

namespace Meldanix.Core.PlatterManagement.Dependencies
{
    class TransactionLogLogger : ITransactionLogLogger
    {
        Session _session;
        public TransactionLogLogger( Session session ) {
            _session = session;
        }

        public void LogS3FileRepaired( long documentId, long fileNum, long userNum ) {
            var userInfo = UserInfo.FromID( _session, userNum );
            using (_session.Security.OverrideDocumentTypePrivilegeChecks(DocumentPrivilege.ViewDocument)) {
                var tlItem = new DocumentProcessS3FileRepaired( userInfo.Name, fileNum );
                tlItem.Document = Document.FromID( _session, documentId );
                tlItem.Session = _session;
                tlItem.Save();
            }

        }
    }
}
