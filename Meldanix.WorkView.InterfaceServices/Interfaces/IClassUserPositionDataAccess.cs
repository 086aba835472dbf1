/*
 * Looks up a user's position record for a class in a named data source, and inserts or updates raw
 * rmclassuserposition rows rather than the wrapper the lookup returns.
 */
using FenteLor;

namespace Meldanix.WorkView.InterfaceServices.Interfaces
{
    public interface IClassUserPositionDataAccess
    {
        IClassUserPosition GetFromClassID(string dataSourceName, long userId, long classId);

        void Insert(string dataSourceName, rmclassuserposition position);

        void Update(string dataSourceName, rmclassuserposition position);
    }
}
