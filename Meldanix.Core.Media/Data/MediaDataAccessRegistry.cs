/*
 * Lazily created singleton that supplies the media data access factory, which MediaAddressMap uses
 * to load address maps. Until InitializeFactory sets a factory, GetService returns a new default
 * one on each call.
 */
using System;

namespace Meldanix.Core.Media.Data
{
    public class MediaDataAccessRegistry
    {
        private IMediaDataAccessFactory _factory;

        #region Singleton
        public static Lazy<MediaDataAccessRegistry> _instance = 
                new Lazy<MediaDataAccessRegistry>(() => new MediaDataAccessRegistry());

        public static MediaDataAccessRegistry Instance { get { return _instance.Value; } }

        private MediaDataAccessRegistry()
        {
        }
        #endregion

        public void InitializeFactory(IMediaDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IMediaDataAccessFactory GetService()
        {
            return _factory ?? new MediaDataAccessFactory();
        }
    }
}
