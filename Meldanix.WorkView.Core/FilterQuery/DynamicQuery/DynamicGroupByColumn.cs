using Meldanix.WorkView.FilterQuery.DynamicQuery;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    /// <summary>
    ///Column item present inside group by list of static bulk query
    /// </summary>
    internal abstract class DynamicGroupByColumn
        : DynamicColumn, IDynamicGroupByColumn
    {
        public DynamicGroupByColumn(WVSQLFunction selectFunction)
            : base(selectFunction)
        {

        }
    }
}
