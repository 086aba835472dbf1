/*
 * Factory for INoteTypeDataAccess from a data source name or a Session.
 */
namespace Meldanix.Core.Data {
    public interface INoteTypeDataAccessFactory{
        INoteTypeDataAccess Create(string dataSourceName);
        INoteTypeDataAccess Create(Session session);
    }
}
