/*
 * Creates allowed file type access from a data source name or a session.
 */
namespace Meldanix.Core.Data
{
    public interface IAllowedFileTypeDataAccessFactory
    {
        IAllowedFileTypeDataAccess Create(string dataSource);

        IAllowedFileTypeDataAccess Create(Session session);
    }
}
