/*
 * Binds a dynamic query table to the rmtext definition with no owning query, so Load never reads a
 * count and RightJoinConditionColumn resolves to its TEXTID column.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Core.FilterQuery.DynamicQuery;
using Meldanix.Data.DynamicQuery;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class DynamicTextTable : Table
    {
        public DynamicTextTable(IClass cls, IDataObjectHelper dataObjectHelper) : base(cls, null!, dataObjectHelper)
        {
            _tabledefinition = TableDefinitionManager.GetTableDefinition<rmtext>(true);
        }
    }
}
