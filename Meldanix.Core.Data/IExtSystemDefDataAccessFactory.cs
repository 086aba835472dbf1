/*
 * Factory returning an IExtSystemDefDataAccess for a data source name.
 */
namespace Meldanix.Core.Data
{
    public interface IExtSystemDefDataAccessFactory
    {
        IExtSystemDefDataAccess Create(string dataSourceName);
    }
}
