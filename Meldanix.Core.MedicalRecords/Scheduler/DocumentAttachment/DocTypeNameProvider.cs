/*
 * Turns document type IDs into their names by looking each one up, through DocumentType.FromID, in
 * the data source of the session passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    internal sealed class DocTypeNameProvider : IDocTypeName
    {
        /// <summary>
        /// Each lookup reads only this session's DataSourceName, so one provider serves a single
        /// data source.
        /// </summary>
        private readonly Session _session;

        public DocTypeNameProvider(Session session)
        {
            // A null session throws here, at construction, so later lookups never reach a null
            // reference.
            Guard.VerifyArgumentNotNull(session, nameof (session));
            this._session = session;
        }

        /// <summary>
        /// Returns an empty string rather than null when the document type is not found.
        /// </summary>
        public string GetDocumentTypeName(long docTypeID)
        {
            string documentTypeName = string.Empty;
            DocumentType documentType = DocumentType.FromID(this._session.DataSourceName, docTypeID);
            if (documentType != null)
                documentTypeName = documentType.Name;
            return documentTypeName;
        }
    }
}
