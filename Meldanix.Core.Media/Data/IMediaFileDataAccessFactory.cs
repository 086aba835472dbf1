/*
 * Creates an IMediaFileDataAccess for a data source name.
 */
namespace Meldanix.Core.Media.Data;

public interface IMediaFileDataAccessFactory
{
    IMediaFileDataAccess Create(string datasourceName);
}
