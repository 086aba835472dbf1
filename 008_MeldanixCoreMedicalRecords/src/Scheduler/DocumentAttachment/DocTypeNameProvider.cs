using Meldanix.Common;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    internal sealed class DocTypeNameProvider : IDocTypeName
    {
        private readonly Session _session;

        public DocTypeNameProvider(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof (session));
            this._session = session;
        }

        /// <summary>
        /// Returns an empty string rather than null when the document type is not found.
        /// </summary>
        public string GetDocumentTypeName(long docTypeID)
        {
            string empty = string.Empty;
            DocumentType documentType = DocumentType.FromID(this._session.DataSourceName, docTypeID);
            if (documentType != null)
                empty = documentType.Name;
            return empty;
        }
    }
}
