using System;

namespace Meldanix.Core.IRD
{
    /// <summary>
    /// Process-wide singleton that hands out the factory for image replacement document data
    /// access; the data access adapter registers it at startup.
    /// </summary>
    public class IRDDataAccessRegistry
    {
        private IIRDDataAccessFactory _factory;

        private static Lazy<IRDDataAccessRegistry> _instance = new Lazy<IRDDataAccessRegistry>(() => new IRDDataAccessRegistry());
        public static IRDDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        private IRDDataAccessRegistry() { }

        /// <summary>
        /// Overwrites any earlier factory.
        /// </summary>
        public void InitializeFactory(IIRDDataAccessFactory factory)
        {
            _factory = factory;
        }

        /// <summary>
        /// The factory registered by <see cref="InitializeFactory"/>.
        /// </summary>
        public IIRDDataAccessFactory GetService()
        {
            return _factory;
        }
    }
}
