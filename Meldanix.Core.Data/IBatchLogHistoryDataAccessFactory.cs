/*
 * Creates batch log history access bound to a Session.
 */
namespace Meldanix.Core.Data
{
    public interface IBatchLogHistoryDataAccessFactory
    {
        IBatchLogHistoryDataAccess Create(Session session);
    }
}
