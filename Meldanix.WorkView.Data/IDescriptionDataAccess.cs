/*
 * Declares a description read by id, insert and update through an rmdescription container, and
 * delete by id.
 */
using FenteLor;

namespace Meldanix.WorkView.Data
{
    internal interface IDescriptionDataAccess
    {
        IDescription FromID(string dataSourceName, long id);
        void Insert(IDataObjectContainer<rmdescription> descriptionContainer);
        void Update(IDataObjectContainer<rmdescription> descriptionContainer);
        void Delete(string dataSourceName, long id);
    }
}
