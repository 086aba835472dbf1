/*
 * Inserts, deletes and reads MRNXItemData rows matched on the item number column, using a new data
 * operation for each call. A Session passed to the second constructor supplies the data source
 * name and is handed to the data layer on attach. With the string constructor no session is
 * stored.
 */
using System.Collections.Generic;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    [Obsolete("Deprecated, Do not use")]
    internal class MRNXItemDataDataAccess : DataAccessBase
    {
        private Session _session;
        public MRNXItemDataDataAccess(string datasourceName) : base(datasourceName) { }
        public MRNXItemDataDataAccess(Session session): this(session.DataSourceName)
        {
            _session = session;
        }
        /// <summary>
        /// When the object was built from a data source name alone, _session is null and the
        /// session state is left as it is.
        /// </summary>
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
                obj.SessionObject = _session;
        }

        internal void Insert(MRNXItemData data)
        {
            NewDataOperation().Insert(data);
        }
        /// <summary>
        /// documentID is compared with the ITEMNUM column; the bool is whatever the data
        /// operation's Delete reports.
        /// </summary>
        internal bool Delete(long documentID)
        {
            WhereClause where = new WhereClause();
            where.Add(mrnxitemdata.Columns.ITEMNUM, documentID);
            return NewDataOperation().Delete<MRNXItemData>(where);
        }
        /// <summary>
        /// Uses the same ITEMNUM filter as Delete, so the two methods always address the same rows.
        /// </summary>
        public MRNXItemData FromDocumentID(long documentID)
        {
            WhereClause where = new WhereClause();
            where.Add(mrnxitemdata.Columns.ITEMNUM, documentID);
            return NewDataOperation().Select<MRNXItemData>(where);
        }    
    }
}
