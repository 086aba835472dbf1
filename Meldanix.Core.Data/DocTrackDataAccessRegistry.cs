using System;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry that will allow OnBase.NET.DocTrack to initialize the IDocTrackDataAccessFactory
    /// </summary>
    public class DocTrackDataAccessRegistry
    {
        private IDocTrackDataAccessFactory _factory;
        /// <summary>
        /// Lazy defaults to thread-safe creation, so concurrent first reads get one instance.
        /// </summary>
        private static Lazy<DocTrackDataAccessRegistry> _instance = new Lazy<DocTrackDataAccessRegistry>(() => new DocTrackDataAccessRegistry());

        /// <summary>
        /// Singleton instance
        /// </summary>
        public static DocTrackDataAccessRegistry Instance
        {
            get => _instance.Value;
        }

        private DocTrackDataAccessRegistry() { }

        /// <summary>
        /// Initialized the IDocTrackDataAccessFactory
        /// </summary>
        /// <param name="factory">Factory that needs to be injected into OnBase.Core</param>
        public void InitializeFactory(IDocTrackDataAccessFactory factory)
        {
            // Null is accepted and restores the default; a second call replaces the earlier
            // factory.
            _factory = factory;
        }

        internal IDocTrackDataAccessFactory GetService()
        {
            // When no factory has been injected, a new default factory is created on every call
            // and is not stored, so a later InitializeFactory still takes effect.
            if (_factory == null)
                return new DocTrackDataAccessFactory();

            return _factory;
        }
    }
}
