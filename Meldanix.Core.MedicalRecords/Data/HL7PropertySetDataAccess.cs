/*
 * Inserts HL7 property sets through a fresh data operation on each call; the class offers no
 * update, delete or lookup. The Session constructor stores its session so that OnSessionAttach
 * hands it to the data layer's session state. The data-source-name constructor leaves it null, and
 * nothing is attached.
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
using FenteLor;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class HL7PropertySetDataAccess : DataAccessBase
    {
        #region Private Members

        /// <summary>
        /// Null unless the instance was built from a Session.
        /// </summary>
        private Session _session;

        #endregion

        #region Constructors

        public HL7PropertySetDataAccess(
            string datasourceName)
            : base(datasourceName)
        {
        }

        public HL7PropertySetDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }
        #endregion

        #region HL7 Property Set Methods

        internal void Insert(HL7PropertySet set)
        {
            NewDataOperation().Insert<HL7PropertySet>(set);
        }

        #endregion

        #region Overrides

        protected internal override void OnSessionAttach(
            Meldanix.Data.Legacy.ISessionState obj)
        {
            // Leaves SessionObject alone when no session was stored.
            if (_session != null) obj.SessionObject = _session;
        }

        #endregion
    }
}
