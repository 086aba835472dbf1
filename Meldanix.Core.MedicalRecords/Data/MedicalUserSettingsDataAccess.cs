/*
 * Reads the medical settings row for a session's user, matched on the user's ID in USERNUM, and
 * attaches the constructor's session to objects through OnSessionAttach. The only constructor
 * requires a Session, and a null one throws when its data source name is read.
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
using Meldanix.Core.MedicalRecords.MedicalIdentifiers;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class MedicalUserSettingsDataAccess : DataAccessBase
    {
        private Session _session;

        public MedicalUserSettingsDataAccess(Session session) : base(session.DataSourceName)
        {
            this._session = session;
        }

        /// <summary>
        /// The user comes from the session argument, not the stored field, so the two can refer to
        /// different users.
        /// </summary>
        internal MedicalUserSettings GetMedicalUserSettings(Session session)
        {
            WhereClause where = new WhereClause();
            where.Add(medusersettings.Columns.USERNUM, session.User.ID);
            return NewDataOperation().Select<MedicalUserSettings>(where);
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if(this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }
    }
}
