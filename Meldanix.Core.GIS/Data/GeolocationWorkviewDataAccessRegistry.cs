/*
 * Process-wide holder, created lazily on first use, for the factory that the GIS data classes use
 * to get data access. GetService returns the factory set through InitializeFactory, or a new
 * default factory while none is set.
 */
using System;

namespace Meldanix.Core.GIS.Data
{
    public class GeolocationWorkviewDataAccessRegistry
    {
        public static Lazy<GeolocationWorkviewDataAccessRegistry> _instance = new Lazy<GeolocationWorkviewDataAccessRegistry>(() => new GeolocationWorkviewDataAccessRegistry());

        private IGeolocationWorkviewDataAccessFactory _factory;

        public static GeolocationWorkviewDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        private GeolocationWorkviewDataAccessRegistry()
        {
        }

        public void InitializeFactory(IGeolocationWorkviewDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IGeolocationWorkviewDataAccessFactory GetService()
        {
            return _factory ?? new GeolocationWorkviewDataAccessFactory();
        }
    }
}
