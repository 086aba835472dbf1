/*
 * Factory returning an IOverlayDataAccess for a data source name.
 */
namespace Meldanix.Core.Data
{
    public interface IOverlayDataAccessFactory
    {
        IOverlayDataAccess Create(string datasourceName);
    }
}
