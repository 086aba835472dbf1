/*
 * Creates an IMediaAccessTokenDataAccess for the given session.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaAccessTokenDataAccessFactory
{
    IMediaAccessTokenDataAccess Create(Meldanix.Core.Session session);
}
