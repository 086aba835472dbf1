/*
 * Loads hl7message rows for HL7MsgTemplate from the data source named by a session. It keeps that
 * session so OnSessionAttach can pass it to objects that implement ISessionState.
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
    public class HL7MsgTemplateDataAccess : DataAccessBase
    {
        #region Fields

        private Session _session;

        #endregion

        #region Constructors

        /// <summary>
        /// A null session throws when DataSourceName is read for the base constructor, before
        /// _session is assigned.
        /// </summary>
        public HL7MsgTemplateDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }


        #endregion

        #region Internal Data Methods


        /// <summary>
        /// Retrieves the list of hl7message objects
        /// <returns>HL7MsgTemplateList</returns>
        /// </summary>
        internal HL7MsgTemplateList GetMessageTemplates()
        {
            // The greater-than-zero filter on hl7messagenum drops rows keyed 0 or below, so stored
            // keys 0, 2 and 5 yield two templates.
            WhereClause clause = new WhereClause();
            clause.Add(hl7message.Columns.HL7MESSAGENUM, 0, Meldanix.Data.Operator.GreaterThan);
            return NewDataOperation().SelectList<HL7MsgTemplateList>(clause);
        }


        #endregion


        #region Protected methods

        /// <summary>
        /// When implemented by a derivee, performs the operation to attach this object 
        /// to the given session.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Hands the object the stored session; the setter in HL7MsgTemplate casts it back to
            // Session.
            obj.SessionObject = _session;
        }

        protected Session Session
        {
            get { return _session; }
        }
        #endregion
    }
}
