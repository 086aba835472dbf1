/*
 * Queries hl7destination for HL7ExportDestination using the data source named by a session. It
 * keeps the session to hand on to objects passed to OnSessionAttach.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Kiosk.Data
{
    public class HL7ExportDestinationDataAccess : DataAccessBase
    {
        #region Fields

        private Session _session;

        #endregion

        #region Constructors

        /// <summary>
        /// session.DataSourceName is read in the base call, so a null session throws
        /// NullReferenceException before the body runs.
        /// </summary>
        public HL7ExportDestinationDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }


        #endregion

        #region Internal Data Methods


        /// <summary>
        /// Retrieves the list of hl7destination objects
        /// <returns>HL7ExportDestinationList</returns>
        /// </summary>
        internal HL7ExportDestinationList GetMessageTemplates()
        {
            // Only rows with hl7destnum greater than zero are returned: a row keyed 0 is skipped
            // and a row keyed 1 is kept.
            WhereClause clause = new WhereClause();
            clause.Add(hl7destination.Columns.HL7DESTNUM, 0, Meldanix.Data.Operator.GreaterThan);
            return NewDataOperation().SelectList<HL7ExportDestinationList>(clause);
        }


        #endregion


        #region Protected methods

        /// <summary>
        /// When implemented by a derivee, performs the operation to attach this object 
        /// to the given session.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Assigns the stored session to the object's SessionObject, which in
            // HL7ExportDestination casts it back to Session.
            obj.SessionObject = _session;
        }

        protected Session Session
        {
            get { return _session; }
        }
        #endregion
    }
}
