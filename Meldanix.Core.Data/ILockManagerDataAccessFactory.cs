/*
 * Factory for ILockManagerDataAccess from a data source name or a Session.
 */
namespace Meldanix.Core.Data
{
    public interface ILockManagerDataAccessFactory
    {
        ILockManagerDataAccess Create(string dataSource);

        ILockManagerDataAccess Create(Session session);
    }
}
