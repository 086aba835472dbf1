/*
 * Declares a lookup of the file types allowed for user groups, with a factory taking a data source
 * name or a session.
 */
namespace Meldanix.Core.Data
{
    public interface IUserGroupFileTypeDataAccess
    {
        UserGroupFileTypeList GetAllowedFileTypes();
    }

    public interface IUserGroupFileTypeDataAccessFactory
    {
        IUserGroupFileTypeDataAccess Create(string dataSource);
        IUserGroupFileTypeDataAccess Create(Session session);
    }
}
