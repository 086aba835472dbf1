/*
 * Reads the whole UI preference table through a select list with no filter and a fixed ascending
 * sort. A session given to the constructor is copied onto each object the instance attaches.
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
using Meldanix.Data;
using Meldanix.Data.Legacy;
using OrderType = Meldanix.Data.Legacy.OrderType;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class UIPreferenceDataAccess : DataAccessBase
    {
        public UIPreferenceDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public UIPreferenceDataAccess(Session session)
            : base(session.DataSourceName)
        {
            this.__Session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this.__Session != null)
            {
                obj.SessionObject = this.__Session;
            }
        }

        /// <summary>
        /// A null WHERE clause applies no filter, so every preference row is returned, ordered by
        /// UIPREFNUM from low to high.
        /// </summary>
        public UIPreferenceList All()
        {
            var where = (WhereClause)null;
            var order = new OrderClause();
            order.Add(uipref.Columns.UIPREFNUM, OrderType.Ascending);

            var result = this.NewDataOperation();

            return result.SelectList<UIPreferenceList>(where, order);
        }

        #region Fields
        /// <summary>
        /// Set only by the session constructor and read in OnSessionAttach. It stays null when the
        /// instance is built from a datasource name.
        /// </summary>
        private Session __Session;
        #endregion
    }
}
