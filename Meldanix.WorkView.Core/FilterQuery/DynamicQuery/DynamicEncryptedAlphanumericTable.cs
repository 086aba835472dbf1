/*
 * Binds a dynamic query table to the rmencryptedalpha definition with no owning query, so Load
 * skips counts and RightJoinConditionColumn returns its MEMOID column.
 */
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using FenteLor;
using Meldanix.WorkView.Providers;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class DynamicEncryptedAlphanumericTable : Table
    {
        public DynamicEncryptedAlphanumericTable(IClass cls, IDataObjectHelper dataObjectHelper) : base(cls, null!, dataObjectHelper)
        {
            _tabledefinition = TableDefinitionManager.GetTableDefinition<rmencryptedalpha>(true);
        }
    }
}
