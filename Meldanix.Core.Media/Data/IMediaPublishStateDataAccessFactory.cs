/*
 * Creates an IMediaPublishStateDataAccess from either a data source name or a session.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaPublishStateDataAccessFactory
{
    IMediaPublishStateDataAccess Create(string dataSourceName);

    IMediaPublishStateDataAccess Create(Meldanix.Core.Session session);
}
