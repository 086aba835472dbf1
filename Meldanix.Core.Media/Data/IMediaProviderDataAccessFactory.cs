/*
 * Creates an IMediaProviderDataAccess from either a session or a data source name.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaProviderDataAccessFactory
{
    IMediaProviderDataAccess Create(Meldanix.Core.Session session);

    IMediaProviderDataAccess Create(string datasourceName);
}
