/*
 * Lists all external chart deficiency types with an unfiltered SelectList. The Session constructor
 * stores its session so that OnSessionAttach can pass it to the data layer's session state. The
 * data-source-name constructor leaves it null, so no session object is attached.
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
    internal class ExternalChartDeficiencyTypeDataAccess : DataAccessBase
    {
        #region Private Members

        /// <summary>
        /// Null unless the Session constructor ran.
        /// </summary>
        private Session _session;

        #endregion

        #region Constructors

        public ExternalChartDeficiencyTypeDataAccess(
            string datasourceName)
            : base(datasourceName)
        {
        }

        public ExternalChartDeficiencyTypeDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }
        #endregion

        #region Properties

        protected Session Session
        {
            get { return _session; }
        }

        #endregion

        #region External Chart Deficiency Type Methods

        internal ExternalChartDeficiencyTypeList GetExternalChartDeficiencyTypes()
        {
            // No WhereClause is passed, so every deficiency type row comes back.
            return NewDataOperation().SelectList<ExternalChartDeficiencyTypeList>();
        }

        #endregion

        #region Overrides

        protected internal override void OnSessionAttach(
            Meldanix.Data.Legacy.ISessionState obj)
        {
            // Assigns only when a session was stored, so SessionObject stays as it was for
            // instances built from a name.
            if (_session != null) obj.SessionObject = _session;
        }

        #endregion
    }
}
