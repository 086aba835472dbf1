/*
 * Defines the data access for filter entry attributes: reads return a list of interface objects,
 * while inserts and updates take the schema row type for a named data source.
 */
using Schema = FenteLor;
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// CRUD access for filter entry attributes. The user number defaults to 0.
    /// </summary>
    internal interface IFilterEntryAttributeDataAccess
    {
        ICoreObjectList<IFilterEntryAttribute> GetFilterEntryAttributes(string dataSourceName, long userNum = 0);
        void InsertFilterEntryAttribute(string dataSourceName, Schema.rmfilterentryattribute filterEntryAttribute);
        void UpdateFilterEntryAttribute(string dataSourceName, Schema.rmfilterentryattribute filterEntryAttribute);
        /// <summary>
        /// Unlike the other three members, this takes no data source name, only the attribute
        /// itself.
        /// </summary>
        void DeleteFilterEntryAttribute(IFilterEntryAttribute filterEntryAttribute);
    }
}
