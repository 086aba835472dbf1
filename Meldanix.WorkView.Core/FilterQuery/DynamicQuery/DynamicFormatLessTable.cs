/*
 * Binds a dynamic query table to the rmformatlesstext definition with no owning query, so Load
 * skips counts and RightJoinConditionColumn returns its MEMOID column.
 */
using Meldanix.Data;
using FenteLor;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Core.FilterQuery.DynamicQuery;


namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    internal class DynamicFormatLessTable : Table
    {
        public DynamicFormatLessTable(IClass cls, IDataObjectHelper dataObjectHelper) : base(cls, null!, dataObjectHelper)
        {
            _tabledefinition = TableDefinitionManager.GetTableDefinition<rmformatlesstext>(true);
        }
    }
}
