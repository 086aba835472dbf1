/*
 * Looks up, inserts and deletes disk group path alias rows. Each row is keyed by disk group,
 * logical platter, physical platter and file path. The public methods take a PhysicalPlatter and
 * break it into those key values, then pass them to private helpers. The helpers run one of two
 * static queries built once for the class, and every call gets a fresh data operation from
 * NewDataOperation.
 */
using System.Diagnostics.CodeAnalysis;

using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.PlatterManagement.DataAccess.Interfaces;
using Meldanix.PlatterManagement.DataObjects;
using FenteLor;

using Meldanix.Data.StaticQuery;

namespace Meldanix.PlatterManagement.DataAccess
{
    [ExcludeFromCodeCoverage]
    public class DgPathAliasDataAccess : DataAccessBase, IDGPathAliasDataAccess
    {
        public DgPathAliasDataAccess(string datasource) : base(datasource) { }

        #region Gets
        /// <summary>
        /// The array is filled in the same order as the Where clause of _diskgroupPathAliasQuery:
        /// disk group, logical platter, physical platter, file path. Reordering either the array or
        /// the query would bind values to the wrong columns.
        /// </summary>
        private DgPathAlias GetAlias(long diskgroupId, long logicalPlatterId, long physicalPlatterId, string filepath)
        {
            return _diskgroupPathAliasQuery.ExecuteAs<DgPathAlias>(NewDataOperation(),
                new object[] { diskgroupId, logicalPlatterId, physicalPlatterId, filepath });
        }

        /// <summary>
        /// The platter's own ID supplies the physical platter key, next to its DiskgroupId and
        /// LogicalPlatterId.
        /// </summary>
        public DgPathAlias GetAlias(PhysicalPlatter platter, string filePath)
        {
            return GetAlias(platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, filePath);
        }
        #endregion

        #region Adds
        /// <summary>
        /// The whole alias object is handed to a new data operation's Insert, and that call's
        /// result is returned unchanged.
        /// </summary>
        public bool AddAlias(DgPathAlias alias)
        {
            return NewDataOperation().Insert(alias);
        }
        #endregion

        #region Deletes
        private bool DeleteAlias(long diskgroupId, long logicalPlatterId, long physicalPlatterId, string filepath)
        {
            long deleteResult = _deleteDgPathAlias.Execute(NewDataOperation(),
                new object[] { diskgroupId, logicalPlatterId, physicalPlatterId, filepath });
            // Only a count of exactly one counts as success, so deleting no rows, or more than
            // one, returns false.
            return 1 == deleteResult;
        }

        public bool DeleteAlias(PhysicalPlatter platter, string filePath)
        {
            return DeleteAlias(platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, filePath);
        }
        #endregion

        #region Static Queries
        /// <summary>
        /// Get DGPathAlias base on DGNum, logicalPlatterNum, physicalPlatterNum and filePath
        /// </summary>
        private static IQuery _diskgroupPathAliasQuery = Select
            .From<dgpathalias>()
            .Where.Column(dgpathalias.Columns.DISKGROUPNUM).Equals.Value
                .And.Column(dgpathalias.Columns.LOGICALPLATTERNUM).Equals.Value
                .And.Column(dgpathalias.Columns.PHYSICALPLATTERNUM).Equals.Value
                .And.Column(dgpathalias.Columns.FILEPATH).Equals.Value
            .EndQuery;

        /// <summary>
        /// Shares the four-column key and its order with _diskgroupPathAliasQuery, so the delete
        /// arguments follow the same order as the lookup arguments.
        /// </summary>
        private static IModifierQuery<dgpathalias> _deleteDgPathAlias = Meldanix.Data.Delete<dgpathalias>.Where
            .Column(dgpathalias.Columns.DISKGROUPNUM).Equals.Value.And
            .Column(dgpathalias.Columns.LOGICALPLATTERNUM).Equals.Value.And
            .Column(dgpathalias.Columns.PHYSICALPLATTERNUM).Equals.Value.And
            .Column(dgpathalias.Columns.FILEPATH).Equals.Value
            .EndQuery;
        #endregion
    }
}
