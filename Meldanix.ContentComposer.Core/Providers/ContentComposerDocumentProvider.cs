using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.ContentComposer.Core.Providers{
    public class ContentComposerDocumentProvider : IContentComposerDocumentProvider{
        /// <summary>
        /// All three arguments are validated: item number and process id must be positive, and the
        /// file name must contain non-whitespace text.
        /// </summary>
        public IContentComposerDocument Create(long itemnum, string fileName, long processId){
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(itemnum, nameof(itemnum));
            Meldanix.Common.Guard.StringIsNotNullOrWhitespace(fileName, nameof(fileName));
            Meldanix.Common.Guard.VerifyArgumentGreaterThanZero(processId, nameof(processId));

            return new ContentComposerDocument(itemnum, fileName, processId);
        }

        /// <summary>
        /// Request a list of any documents that are part of a ContentComposer Process
        /// </summary>
        /// <param name="session"></param>
        /// <param name="processId">Primary Key to Content Composer process table</param>
        /// <returns></returns>
        public IEnumerable<IContentComposerDocument> GetDocumentsForProcess(Meldanix.ISession session, long processId){
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(processId, nameof(processId));

            // A fresh data access object is built per call from the session, so this provider
            // holds no state and works as a singleton.
            var dataAccess = new ContentComposerDataAccess(session);

            return dataAccess.GetDocumentsForProcess(processId);
        }
    }
}
