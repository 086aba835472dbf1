/*
 * Gives the data layer a Session that every instance must have. The data source name comes from
 * that session, which is also handed over whenever session state attaches and can be read back
 * through the Session property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Data.Legacy;
using Meldanix.Data;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class MRMDataAccessBaseSessionAware : DataAccessBase
    {
        private Session _session;

        internal MRMDataAccessBaseSessionAware(Session session) : base(session.DataSourceName)
        {
            Common.Guard.VerifyArgumentNotNull(session, "Session");
            _session = session;
        }

        /// <summary>
        /// The session is assigned with no null check, unlike the classes where the session is
        /// optional.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }
        
        internal Session Session
        {
            get
            {
                return _session;
            }
        }
    }   
}
