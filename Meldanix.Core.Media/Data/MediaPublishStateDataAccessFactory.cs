/*
 * Provides a process-wide registry that supplies the factory for publish state data access
 * objects. A factory installed through InitializeFactory replaces the built-in one.
 */
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Media.Data
{
    public class MediaPublishStateDataAccessRegistry
    {
        public static MediaPublishStateDataAccessRegistry Instance { get { return _instance.Value; } }
        /// <summary>
        /// Lazy creates the single registry on the first access to Instance and, in its default
        /// mode, creates it only once even when threads race.
        /// </summary>
        public static System.Lazy<MediaPublishStateDataAccessRegistry> _instance = new System.Lazy<MediaPublishStateDataAccessRegistry>(() => new MediaPublishStateDataAccessRegistry());
        private IMediaPublishStateDataAccessFactory _factory;

        private MediaPublishStateDataAccessRegistry()
        {
        }

        public void InitializeFactory(IMediaPublishStateDataAccessFactory factory)
        {
            _factory = factory;
        }

        /// <returns>The default factory is the OnBase DataAccessFactory</returns>
        internal IMediaPublishStateDataAccessFactory GetService()
        {
            // Without an installed factory, a new default factory is created on every call;
            // passing null to InitializeFactory brings this behaviour back.
            return _factory ?? new MediaPublishStateDataAccessFactory();
        }
    }

    internal class MediaPublishStateDataAccessFactory : IMediaPublishStateDataAccessFactory
    {
        #region IMediaPublishStateDataAccessFactory Members

        public IMediaPublishStateDataAccess Create(string dataSourceName)
        {
            return new MediaPublishStateDataAccess(dataSourceName);
        }
        public IMediaPublishStateDataAccess Create(Session session)
        {
            return new MediaPublishStateDataAccess(session);
        }

        #endregion
    }
}
