/*
 * Creates markup data access bound to the given session.
 */
namespace Meldanix.Core
{
    public interface IMarkupDataAccessFactory
    {
        IMarkupDataAccess Create(Session session);
    }
}
