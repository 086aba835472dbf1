/*
 * Creates an IMediaItemDataAccess for a data source name.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaItemDataAccessFactory
{
    IMediaItemDataAccess Create(string dataSource);
}
