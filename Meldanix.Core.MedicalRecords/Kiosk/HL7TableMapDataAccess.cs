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
#region Using directives

using Meldanix.Data.Legacy;
using FenteLor;

#endregion

namespace Meldanix.Core.MedicalRecords.Kiosk
{
        /// <summary>
    /// Handles data access of HL7 table map data
    /// </summary>
    internal class HL7TableMapDataAccess : DataAccessBase
    {
        #region Fields

        private Session _session;

        #endregion

        #region Constructors

        /// <summary>
        /// Session must not be null; its DataSourceName is read before the body runs.
        /// </summary>
        public HL7TableMapDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// When implemented by a derivee, performs the operation to attach this object 
        /// to the given session.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            // Each loaded object gets this access object's session so it can issue further
            // queries.
            obj.SessionObject = _session;
        }

        protected Session Session
        {
            get { return _session; }
        }
        #endregion

        #region Internal Data Methods

        /// <summary>
        /// Retrieves the list of translation objects based upon their
        /// table id...
        /// <param name="tableID">tableID (int)</param>
        /// <returns>HL7TableMapList</returns>
        /// </summary>
        internal HL7TableMapList GetTranslationTable(long tableId)
        {
            WhereClause clause = new WhereClause();
            clause.Add(hl7tablemap.Columns.HL7TABLENUM, tableId, Meldanix.Data.Operator.Equal);
            // Selects with an equality filter only; no ordering is applied.
            return NewDataOperation().SelectList<HL7TableMapList>(clause);
        }


        #endregion
    }
}
