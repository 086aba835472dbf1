/*
 * Reads, inserts, updates and deletes MPIXItemData rows, each keyed by the document ID held in the
 * ITEMNUM column. Every method takes a fresh data operation from the base class, so nothing is
 * kept between calls except the optional session. When the class is built from a Session,
 * OnSessionAttach hands that session to the objects passed to it. When it is built from a data
 * source name alone, those objects are left without one.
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
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class MPIXItemDataDataAccess : DataAccessBase
    {
        /// <summary>
        /// Null when the string constructor is used, which is why OnSessionAttach checks it before
        /// assigning.
        /// </summary>
        private Session _session;

        public MPIXItemDataDataAccess(string datasourceName) : base(datasourceName)
        {
        }

        /// <summary>
        /// Chains to the string constructor with the session's data source name, so a null session
        /// throws before the field is ever set.
        /// </summary>
        public MPIXItemDataDataAccess(Session session) : this(session.DataSourceName)
        {
            this._session = session;
        }

        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (this._session != null)
            {
                obj.SessionObject = this._session;
            }
        }

        internal void Insert(MPIXItemData data)
        {
            NewDataOperation().Insert(data);
        }

        /// <summary>
        /// Removes rows whose ITEMNUM equals the given document ID and returns the data operation's
        /// result unchanged.
        /// </summary>
        public bool Delete(long documentID)
        {
            WhereClause where = new WhereClause();
            where.Add(mpixitemdata.Columns.ITEMNUM, documentID);

            return NewDataOperation().Delete<MPIXItemData>(where);
        }

        public MPIXItemData FromDocumentID(long documentID)
        {
            WhereClause where = new WhereClause();
            where.Add(mpixitemdata.Columns.ITEMNUM, documentID);
            return NewDataOperation().Select<MPIXItemData>(where);
        }
        /// <summary>
        /// Chooses between insert and update from IsNew: new objects go through the base Save, and
        /// existing ones are updated where ITEMNUM equals DocumentID, so DocumentID must already be
        /// set for the update to reach the intended row.
        /// </summary>
        internal void Save(MPIXItemData data)
        {
            if (data.IsNew)
            {
                //Perform an insert
                base.Save(data);
            }
            else
            {
                //Perform an update
                WhereClause where = new WhereClause();
                where.Add(mpixitemdata.Columns.ITEMNUM, data.DocumentID);

                //Invoke the Update on the underlying DataOperation
                NewDataOperation().Update<MPIXItemData>(data, where);
            }
        }

	}
}
