/*
 * Declares system property reads for a data source, insert and update through an
 * rmsystemproperties container, and delete by id.
 */
using FenteLor;

namespace Meldanix.WorkView.Data
{
    internal interface ISystemPropertyDataAccess
    {
        ICoreObjectList<ISystemProperty> GetSystemProperties(string dataSourceName);
        void Insert(IDataObjectContainer<rmsystemproperties> systemPropertiesContainer);
        void Update(IDataObjectContainer<rmsystemproperties> systemPropertiesContainer);
        void Delete(string dataSourceName, long id);
    }
}
