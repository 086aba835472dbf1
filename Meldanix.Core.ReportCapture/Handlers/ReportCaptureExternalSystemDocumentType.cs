/*
 * Wraps a doctypexextsystem record that links an external system to an OnBase document type, with
 * a flags value and a name. Each property reads and writes the wrapped record directly, so changes
 * land on that record. The static lookups each create a fresh data access object for the given
 * session and return whatever list it produces: by document type IDs, by external system, or by
 * both together.
 */
using System.Collections.Generic;
using Meldanix.Common;

namespace Meldanix.Core.ReportCapture.Handlers
{
    using DA = FenteLor.doctypexextsystem;
    using RCDataAccess = Meldanix.Core.ReportCapture.Handlers.RCDataAccessBase.ReportCaptureExternalSystemDocumentTypeDataAccess;

    public class ReportCaptureExternalSystemDocumentType
    {
        private readonly DA _extSysDocType;

        internal Session Session { get; }

        /// <summary>
        /// Both arguments are checked for null up front, so an instance always has a session and a
        /// record to read from.
        /// </summary>
        public ReportCaptureExternalSystemDocumentType(Session session, DA extSysDocType)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(extSysDocType, nameof(extSysDocType));
            this.Session = session;
            _extSysDocType = extSysDocType;
        }

        public long ExternalSystemID
        {
            get
            {
                return _extSysDocType.extsystemnum;
            }

            set
            {
                _extSysDocType.extsystemnum = value;
            }
        }

        public long OnBaseDocumentTypeID
        {
            get
            {
                return _extSysDocType.itemtypenum;
            }

            set
            {
                _extSysDocType.itemtypenum = value;
            }
        }

        /// <summary>
        /// The raw flags value is passed through as is; this class does not interpret any bits.
        /// </summary>
        public long Flags
        {
            get
            {
                return _extSysDocType.flags;
            }

            set
            {
                _extSysDocType.flags = value;
            }
        }

        public string Name
        {
            get
            {
                return _extSysDocType.extsysvalname;
            }

            set
            {
                _extSysDocType.extsysvalname = value;
            }
        }

        /// <summary>
        /// docTypeIDs holds OnBase document type IDs; the data access layer builds the matching
        /// list of external mappings.
        /// </summary>
        public static ReportCaptureExternalSystemDocumentTypeList GetExternalDocumentTypeForOnBaseDocumentTypes(Session session, IEnumerable<long> docTypeIDs)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetExternalDocumentTypeForOnBaseDocumentTypes(docTypeIDs);
        }

        public static ReportCaptureExternalSystemDocumentTypeList GetExternalDocumentTypeForExternalSystem(Session session, ExternalSystem externalSystem)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetExternalDocumentTypeForExternalSystem(externalSystem);
        }

        public static ReportCaptureExternalSystemDocumentTypeList GetExternalDocumentType(Session session, IEnumerable<long> docTypeIDs, ExternalSystem externalSystem)
        {
            var rcda = new RCDataAccess(session);
            return rcda.GetExternalDocumentType(docTypeIDs, externalSystem);
        }
    }
}
