/*
 * Holds a session and a growing list of ad hoc OCR document statuses that callers add one at a
 * time; SessionObject and Session read and write the same session field.
 */
using Meldanix.Data.Legacy;
using System.Collections.Generic;

namespace Meldanix.Core.Data
{
    public class AdHocOcrDocumentQuery : ICoreSessionState, ISessionState
    {
        private Session _session;
        /// <summary>
        /// Starts empty, so AddStatus can append without a null check, and duplicates are kept.
        /// </summary>
        private IList<AdHocOcrDocumentStatus> _statusList = new List<AdHocOcrDocumentStatus>();

        public AdHocOcrDocumentQuery(Session session)
        {
            _session = session;
        }

        public void AddStatus(AdHocOcrDocumentStatus status)
        {
            _statusList.Add(status);
        }

        #region ICoreSessionState Members

        /// <summary>
        /// Gets or sets the session object.
        /// </summary>
        public object SessionObject
        {
            get
            {
                return _session;
            }
            set
            {
                // Any value that is not a Session sets the field to null, because the as cast
                // yields null instead of throwing.
                _session = value as Session;
            }
        }

        public Session Session
        {
            get
            {
                return _session;
            }
            set
            {
                _session = value;
            }
        }
        #endregion
    }
}
