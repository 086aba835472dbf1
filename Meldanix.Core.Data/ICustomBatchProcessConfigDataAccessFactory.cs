/*
 * Creates custom batch process config access bound to a Session.
 */
namespace Meldanix.Core.Data
{
    public interface ICustomBatchProcessConfigDataAccessFactory
    {
        ICustomBatchProcessConfigDataAccess Create(Session session);
    }
}
