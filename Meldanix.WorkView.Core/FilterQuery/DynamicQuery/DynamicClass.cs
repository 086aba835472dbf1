using System.Linq;

using Meldanix.Data;
using Meldanix.WorkView.FilterQuery.DynamicQuery;

namespace Meldanix.WorkView.Core.FilterQuery.DynamicQuery
{
    /// <summary>
    /// Base class for items present inside static bulk query
    /// </summary>
    internal abstract class DynamicClass
        : IDynamicClass
    {
        /// <summary>
        /// Column to be added into Bulk SQL statement
        /// </summary>
        protected DatabaseColumn _databaseColumn;

        /// <summary>
        /// Creates a new instance of Dynamic Bulk SQL item.
        /// </summary>
        public DynamicClass()
        {

        }

        /// <summary>
        /// column to be added into Bulk SQL statement
        /// </summary>
        public DatabaseColumn DatabaseColumn
        {
            get
            {
                return _databaseColumn;
            }
        }

        /// <summary>
        /// Table associated with Dynamic Bulk SQL item.
        /// </summary>
        public Table Table { get; set; }

        /// <summary>
        /// Column alias since same column name can be requested from different tables
        /// </summary>
        public string Alias { get; set; }
    }
}
