using Meldanix.Common;

using System;
using System.Xml.Schema;

namespace Meldanix.Core.Providers
{
    /// <summary>
    /// Provides a global way to register a factory that creates an ICurrencyFormatProvider.
    /// </summary>
    public class CurrencyFormatProviderRegistry
    {
        /// <summary>
        /// Global instance of the registry class.
        /// </summary>
        public static CurrencyFormatProviderRegistry Instance
        {
            // Lazy creation builds the single instance on first access, and by default is
            // thread-safe.
            get { return _instance.Value; }
        }

        private CurrencyFormatProviderRegistry()
        {
        }

        /// <summary>
        /// Initializes a factory to use when creating an ICurrencyFormatProvider.
        /// </summary>
        /// <param name="factory">Factory for creating an ICurrencyFormatProvider.</param>
        public void InitializeFactory(ICurrencyFormatProviderFactory factory)
        {
            // A later call replaces the factory. Passing null restores the default factory.
            _factory = factory;
        }

        /// <summary>
        /// If the registry has a particular factory, return that, otherwise use a
        /// default implemented in this code.
        /// </summary>
        /// <returns>ICurrencyFormatProviderFactory to use.</returns>
        public ICurrencyFormatProviderFactory GetService()
        {
            // With no factory registered, a new default factory is created on every call rather
            // than being kept.
            return _factory ?? new CurrencyFormatProviderFactory();
        }

        /// <summary>
        /// Holds the single instance for this class.
        /// </summary>
        static Lazy<CurrencyFormatProviderRegistry> _instance =
            new Lazy<CurrencyFormatProviderRegistry>(() =>
                                            new CurrencyFormatProviderRegistry());

        ICurrencyFormatProviderFactory _factory;
    }
}
