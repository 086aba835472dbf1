/*
 * Holds a process-wide registry, created lazily on first access, from which MediaEventPoint gets
 * its data access factory. InitializeFactory can replace the factory at any time. Until then, or
 * after null is passed, GetService returns a new default factory on each call. That default
 * factory creates a MediaEventPointDataAccess for each session.
 */
using Meldanix.Core.Security;

using System;

namespace Meldanix.Core.Media.Data
{
    public class MediaEventPointDataAccessRegistry
    {
        private static Lazy<MediaEventPointDataAccessRegistry> _instance = new Lazy<MediaEventPointDataAccessRegistry>(() =>
        {
            return new MediaEventPointDataAccessRegistry();
        });

        public static MediaEventPointDataAccessRegistry Instance
        {
            get => _instance.Value;
        }

        private IMediaEventPointDataAccessFactory _factory;

        private MediaEventPointDataAccessRegistry()
        {
        }

        public void InitializeFactory(IMediaEventPointDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IMediaEventPointDataAccessFactory GetService()
        {
            return _factory ?? new MediaEventPointDataAccessFactory();
        }
    }

    internal class MediaEventPointDataAccessFactory : IMediaEventPointDataAccessFactory
    {
        public IMediaEventPointDataAccess Create(Session session)
        {
            return new MediaEventPointDataAccess(session);
        }
    }
}
