/*
 * Declares filter view attribute reads with an optional user number defaulting to 0, and insert
 * and update of rmfilterviewattribute rows for a data source. Delete takes the attribute object
 * itself.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.WorkView.Data
{
    internal interface IFilterViewAttributeDataAccess
    {
        ICoreObjectList<IFilterViewAttribute> GetFilterViewAttributes(string dataSourceName, long userNum = 0);
        void InsertFilterViewAttribute(string dataSourceName, rmfilterviewattribute filterViewAttribute);
        void UpdateFilterViewAttribute(string dataSourceName, rmfilterviewattribute filterViewAttribute);
        void DeleteFilterViewAttribute(IFilterViewAttribute filterViewAttribute);
    }
}
