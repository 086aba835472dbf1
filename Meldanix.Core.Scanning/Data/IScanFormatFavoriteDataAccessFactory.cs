/*
 * Creates scan format favorite data access for a given session.
 */
namespace Meldanix.Core.Scanning.Data
{
    public interface IScanFormatFavoriteDataAccessFactory
    {
        IScanFormatFavoriteDataAccess Create(Session session);
    }
}
