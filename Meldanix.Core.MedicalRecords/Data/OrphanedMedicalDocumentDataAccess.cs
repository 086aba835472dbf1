/*
 * Stores, reads and deletes rows in mrorphandocs matched on item number. A Session passed to the
 * constructor is handed to the data layer on attach. When only a data source name is given, no
 * session is set and attach leaves the state unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;

namespace Meldanix.Core.MedicalRecords.Data
{
    internal class OrphanedMedicalDocumentDataAccess : DataAccessBase
    {
        private Session _session;
        public OrphanedMedicalDocumentDataAccess(string datasourceName) : base(datasourceName) { }
        public OrphanedMedicalDocumentDataAccess(Session session): this(session.DataSourceName)
        {
            _session = session;
        }
        protected internal override void OnSessionAttach(ISessionState obj)
        {
            if (_session != null)
                obj.SessionObject = _session;
        }

        internal void Insert(OrphanedMedicalDocument data)
        {
            NewDataOperation().Insert(data);
        }
        internal OrphanedMedicalDocument GetOrphanedMedicalDocument(long documentID)
        {
            // documentID fills the query's single ITEMNUM placeholder, and the row is mapped to
            // OrphanedMedicalDocument.
            return _getOrphanedMedicalDocument.ExecuteAs<OrphanedMedicalDocument>(NewDataOperation(), documentID);
        }
        internal bool Delete(OrphanedMedicalDocument data)
        {
            // Deletes through the loaded object itself, so the caller must have read or built it
            // first.
            return NewDataOperation().Delete(data);
        }
        internal bool Delete(long documentID)
        {
            // Removes rows by item number alone, so no object needs to be loaded.
            WhereClause where = new WhereClause();
            where.Add(mrorphandocs.Columns.ITEMNUM, documentID);
            return NewDataOperation().Delete<OrphanedMedicalDocument>(where);
        }

        private static IQuery _getOrphanedMedicalDocument =
            Select
            .From<mrorphandocs>()
            .Where.Column(mrorphandocs.Columns.ITEMNUM).Equals.Value
            .EndQuery;
    }
}
