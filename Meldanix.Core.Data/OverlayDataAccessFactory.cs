/*
 * Creates a new OverlayDataAccess bound to the given data source name on each call, and is the
 * default factory the overlay registry falls back to.
 */
namespace Meldanix.Core.Data
{
    internal class OverlayDataAccessFactory : IOverlayDataAccessFactory
    {
        #region METHODS

        public IOverlayDataAccess Create(string datasourceName)
        {
            return new OverlayDataAccess(datasourceName);
        }

        #endregion
    }
}
