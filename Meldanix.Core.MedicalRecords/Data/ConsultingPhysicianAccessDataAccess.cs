/*
 * Loads the consulting-physician access grants for a user that have not yet expired, and hands the
 * session it was built with to each session state it is attached to.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using System;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class ConsultingPhysicianAccessDataAccess : DataAccessBase
    {
        private Session _session;

        /// <summary>
        /// The session must not be null, because its data source name is read before the
        /// constructor body runs.
        /// </summary>
        internal ConsultingPhysicianAccessDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        internal ConsultingPhysicianAccessList GetConsultingPhysicianAccessForUser(long userID)
        {
            // DateTime.Now is local time, and the GreaterThanEquals test keeps a grant whose
            // expiry equals the current moment. The user ID is matched against CONSULTPHYSNUM.
            return _getNonExpiredConsultingPhysicianAccessForUser.ExecuteListAs<ConsultingPhysicianAccessList>(this.NewDataOperation(), userID, DateTime.Now);
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        #region Static queries

        private static IQuery _getNonExpiredConsultingPhysicianAccessForUser =
            Select.From<consltphysacc>().Where.Column(consltphysacc.Columns.CONSULTPHYSNUM).Equals.Value.And.Column(consltphysacc.Columns.ACCESSEXPIREDATE).GreaterThanEquals.Value.EndQuery;

        #endregion
    }
}
