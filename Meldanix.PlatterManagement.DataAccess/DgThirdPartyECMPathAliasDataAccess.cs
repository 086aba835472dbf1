/*
 * Looks up and inserts path alias rows for third-party ECM content, and reads an item's type
 * number. An alias row is keyed by disk group, logical platter, physical platter, offset, item
 * page number and file path. The public GetAlias method always pins the page number to 0. The two
 * select queries are static and shared by all instances. The static constructor changes a setting
 * on the alias query once, before any instance can run it.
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
    public class DgThirdPartyECMPathAliasDataAccess : DataAccessBase, IDGThirdPartyECMPathAliasDataAccess
    {
        /// <summary>
        /// Six positional values are filled from the argument array in this column order, ending
        /// with FILEPATH.
        /// </summary>
        private static IQuery _dgThirdPartyECMPathAliasQuery = Select.From<dgtpecmpathalias>().Where.Column(dgtpecmpathalias.Columns.DISKGROUPNUM).Equals.Value
                                                                                             .And.Column(dgtpecmpathalias.Columns.LOGICALPLATTERNUM).Equals.Value
                                                                                             .And.Column(dgtpecmpathalias.Columns.PHYSICALPLATTERNUM).Equals.Value
                                                                                             .And.Column(dgtpecmpathalias.Columns.OFFSET).Equals.Value
                                                                                             .And.Column(dgtpecmpathalias.Columns.ITEMPAGENUM).Equals.Value
                                                                                             .And.Column(dgtpecmpathalias.Columns.FILEPATH).Equals.Value
                                                                                             .EndQuery;

        private static IQuery _itemDocTypeQuery = Select.Columns(itemdata.Columns.ITEMTYPENUM)
                                                        .From<itemdata>().Where.Column(itemdata.Columns.ITEMNUM).Equals.Value.EndQuery;

        /// <summary>
        /// Only the alias query gets SuppressParameterization set to true; _itemDocTypeQuery keeps
        /// its default.
        /// </summary>
        static DgThirdPartyECMPathAliasDataAccess()
        {
            _dgThirdPartyECMPathAliasQuery.SuppressParameterization = true;
        }

        public DgThirdPartyECMPathAliasDataAccess(string datasource) : base(datasource) { }

        private DgThirdPartyECMPathAlias GetAlias(long diskgroupId, long logicalPlatterId, long physicalPlatterId, long offset, long itempagenum, string filepath)
        {
            return _dgThirdPartyECMPathAliasQuery.ExecuteAs<DgThirdPartyECMPathAlias>(NewDataOperation(), new object[] { diskgroupId, logicalPlatterId, physicalPlatterId, offset, itempagenum, filepath });
        }

        /// <summary>
        /// The item page number is always passed as 0, so this lookup matches only rows whose
        /// ITEMPAGENUM is 0.
        /// </summary>
        public DgThirdPartyECMPathAlias GetAlias(PhysicalPlatter platter, long offset, string filePath)
        {
            return GetAlias(platter.DiskgroupId, platter.LogicalPlatterId, platter.ID, offset, 0, filePath);
        }

        public bool AddAlias(DgThirdPartyECMPathAlias alias)
        {
            return NewDataOperation().Insert(alias);
        }

        /// <summary>
        /// Selects only ITEMTYPENUM for the given item number. If no itemdata row comes back, for
        /// example when itemNum 42 has no row, the result is 0. A stored type of 0 therefore can't
        /// be told apart from a missing item.
        /// </summary>
        public long GetItemDocType(long itemNum)
        {
            itemdata itemData = _itemDocTypeQuery.Execute<itemdata>(NewDataOperation(), new object[] { itemNum });

            return itemData != null ? itemData.itemtypenum : 0;
        }
    }
}
