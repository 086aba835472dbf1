/*
 * Reads every analyst work rule from a data source as one list, using data operations created by
 * the base class. A Session passed to the constructor is kept and later attached to the legacy
 * session state.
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
    internal class AnalystWorkRuleDataAccess : DataAccessBase
    {
        private Session _session;

        public AnalystWorkRuleDataAccess(string datasourceName) : base(datasourceName) { }

        public AnalystWorkRuleDataAccess(Session session) : base(session.DataSourceName)
        {
            _session = session;
        }

        protected Session Session
        {
            get { return _session; }
        }

        protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
        {
            // Only the Session constructor sets _session, so with the name-only constructor the
            // state object is left unchanged here.
            if (null != _session)
            {
                obj.SessionObject = _session;
            }
        }

        public AnalystWorkRuleList GetAnalystWorkRules()
        {
            return NewDataOperation()
                .SelectList<AnalystWorkRuleList>();
        }
    }
}
