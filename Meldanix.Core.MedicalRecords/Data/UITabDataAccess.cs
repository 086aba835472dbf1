/*
 * Loads every UI tab as one UITabList through a new data operation, sorted ascending by
 * SEQUENCENUM. Either constructor names the data source, but only the session constructor stores a
 * session. OnSessionAttach copies that session onto each object passed to it, so tabs read through
 * a name-only instance keep whatever SessionObject they already had.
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
    /// <summary>
    /// Reads UI tabs, which callers get in display sequence.
    /// </summary>
    internal class UITabDataAccess : DataAccessBase
    {
        public UITabDataAccess(string datasourceName)
            : base(datasourceName)
        {
        }

        public UITabDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        public UITabList All()
        {
            // Null where clause loads every tab, ordered by SEQUENCENUM.
            var where = (WhereClause)null;
            var order = new OrderClause();
            // The lowest SEQUENCENUM comes first. There is no second sort column, so the order
            // among tabs with equal numbers is left to the database.
            order.Add(uitab.Columns.SEQUENCENUM, OrderType.Ascending);

            var result = this.NewDataOperation();

            return result.SelectList<UITabList>(where, order);
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        #region Fields
        private Session _session;
        #endregion
    }
}
