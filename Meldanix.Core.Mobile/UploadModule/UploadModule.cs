using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Mobile.UploadModule
{
    /// <summary>
    /// Module encapsulating operations common to uploading a new document and uploading a revision.
    /// </summary>
    public class UploadModule
    {
        #region Fields

        protected readonly Session Session;

        #endregion

        /// <summary>
        /// Builds a new instance of <see cref="UploadModule"/>.
        /// </summary>
        /// <param name="session">The current session.</param>
        public UploadModule(Session session)
        {
            Session = session;
        }

        /// <summary>
        /// Gets a collection of all <see cref="DocumentType"/> objects the user has Create Document Privilege for,
        /// that also have a defined <see cref="DocumentTypeGroup"/>.
        /// </summary>
        public IEnumerable<DocumentType> GetDocTypesForUpload()
        {
            // Both filters run lazily each time the result is enumerated, querying privileges and
            // groups per document type again on every pass.
            var result = DocumentType.GetDocumentTypes(this.Session)
                .Where(x => User.GetDocumentTypePrivileges(Session, Meldanix.DocumentPrivilege.CreateDoc, x.ID))
                .Where(x => x.GetDocumentTypeGroup(this.Session) != null);

            return result;
        }
    }
}
