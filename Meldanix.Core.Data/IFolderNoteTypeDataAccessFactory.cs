/*
 * Factory for IFolderNoteTypeDataAccess from a Session or a data source name.
 */
namespace Meldanix.Core.Data {
    public interface IFolderNoteTypeDataAccessFactory {
        IFolderNoteTypeDataAccess Create(Session session);

        IFolderNoteTypeDataAccess Create(string dataSourceName);
    }
}
