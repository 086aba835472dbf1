using Meldanix.Data;
using Meldanix.WorkView.FilterQuery.DynamicQuery;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    /// <summary>
    /// Column item present inside static bulk query
    /// </summary>
    internal abstract class DynamicColumn
      : DynamicClass, IDynamicColumn
    {
        /// <summary>
        /// Aggregate function to be applied when creating Bulk SQL statement
        /// </summary>
        private WVSQLFunction _selectFunction;

        /// <summary>
        /// Creates a new instance of Dynamic Bulk SQL column.
        /// </summary>
        /// <param name="selectFunction">function</param>
        public DynamicColumn(WVSQLFunction selectFunction)
        {
            _selectFunction = selectFunction;
        }

        /// <summary>
        /// Aggregate function to be applied when creating Bulk SQL statement
        /// </summary>
        public WVSQLFunction SqlFunction
        {
            get
            {
                return _selectFunction;
            }
        }
    }
}
