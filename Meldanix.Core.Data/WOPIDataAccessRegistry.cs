/*
 * Holds one lazily created, process-wide registry that hands out the WOPI data access factory. A
 * factory passed to InitializeFactory takes the place of the default. Until then, or after null is
 * passed, GetService returns a new WOPIDataAccessFactory on each call.
 */
using System;

namespace Meldanix.Core.Data
{
    public class WOPIDataAccessRegistry
    {
        /// <summary>
        /// In its default mode, Lazy builds the single instance thread-safely on the first read of
        /// Instance.
        /// </summary>
        private static Lazy<WOPIDataAccessRegistry> _instance = new Lazy<WOPIDataAccessRegistry>(
            () =>
            {
                return new WOPIDataAccessRegistry();
            }
        );

        public static WOPIDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        public void InitializeFactory(IWOPIDataAccessFactory factory)
        {
            _factory = factory;
        }

        public IWOPIDataAccessFactory GetService()
        {
            return _factory ?? new WOPIDataAccessFactory();
        }

        private IWOPIDataAccessFactory _factory;

        private WOPIDataAccessRegistry()
        { }

    }
}
