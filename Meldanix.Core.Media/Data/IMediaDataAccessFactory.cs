/*
 * Creates an IMediaDataAccess from either a data source name or a session.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaDataAccessFactory
{
    IMediaDataAccess Create(string dataSourceName);

    IMediaDataAccess Create(Meldanix.Core.Session session);
}
