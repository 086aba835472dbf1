/*
 * Reads and inserts disk-group file path alias rows, and reads, inserts and updates newdocuments
 * rows, each call on a new data operation from NewDataOperation. Both queries are static, built
 * once in the static constructor and shared by all instances; the alias lookup matches on five
 * columns, the newdocuments lookup on item number.
 */
using System.Diagnostics.CodeAnalysis;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

namespace Meldanix.PlatterManagement.DataAccess
{
    [ExcludeFromCodeCoverage]
    public class DgFileNetPathAliasDataAccess : DataAccessBase, IDGFileNetPathAliasDataAccess
    {
        #region Private Fields

        private static IQuery _dgFileNetPathAliasQuery;
        private static IQuery _getNewDocumentsQuery;
        
        static DgFileNetPathAliasDataAccess()
        {
            _dgFileNetPathAliasQuery = Select
                .From<dgfnpathalias>()
                .Where.Column(dgfnpathalias.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(dgfnpathalias.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(dgfnpathalias.Columns.PHYSICALPLATTERNUM).Equals.Value
                .And.Column(dgfnpathalias.Columns.OFFSET).Equals.Value
                .And.Column(dgfnpathalias.Columns.FILEPATH).Equals.Value
                .EndQuery;

            _getNewDocumentsQuery = Select
                .From<newdocuments>()
                .Where.Column(newdocuments.Columns.ITEMNUM).Equals.Value
                .EndQuery;
            
            // Set once on the shared static query, so every later alias lookup from any instance
            // runs with parameterization suppressed; the newdocuments query keeps its default.
            _dgFileNetPathAliasQuery.SuppressParameterization = true;
        }
        
        #endregion

        public DgFileNetPathAliasDataAccess(string datasource) : base(datasource)
        {
        }

        private DgFileNetPathAlias GetAlias(long diskgroupId, long logicalPlatterId, long physicalPlatterId,
            long offset, string filepath)
        {
            // Arguments fill the query's Value placeholders in order: disk group, logical platter,
            // physical platter, offset, then file path; reordering them silently matches the wrong
            // columns.
            return _dgFileNetPathAliasQuery.ExecuteAs<DgFileNetPathAlias>(NewDataOperation(),
                diskgroupId, logicalPlatterId, physicalPlatterId, offset, filepath);
        }

        public DgFileNetPathAlias GetAlias(PhysicalPlatter platter, long offset, string filePath)
        {
            // The platter's ID is passed as the physical platter number.
            return GetAlias(platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, offset, filePath);
        }

        public bool AddAlias(DgFileNetPathAlias alias)
        {
            return NewDataOperation().Insert(alias);
        }

        public MigrateNewDocuments GetMigrateNewDocuments(long itemnum)
        {
            return _getNewDocumentsQuery.ExecuteAs<MigrateNewDocuments>(NewDataOperation(), itemnum);
        }

        public bool AddMigrateNewDocuments(MigrateNewDocuments mnd)
        {
            return NewDataOperation().Insert(mnd);
        }

        public long UpdateMigrateNewDocument(MigrateNewDocuments mnd)
        {
            WhereClause whereClause = new WhereClause();
            // The update touches only the newdocuments row whose ITEMNUM equals the document's
            // DocumentID.
            whereClause.Add((string)newdocuments.Columns.ITEMNUM, mnd.DocumentID);
            return NewDataOperation().Update(mnd, whereClause);
        }
    }
}
