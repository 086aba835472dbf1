using System;
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups.ServiceLocators
{
    /// <summary>
    /// Each closed generic type keeps its own static default instance and override.
    /// </summary>
    public abstract class SingletonServiceLocator<TService>
        where TService : class, new()
    {
        private static TService _instanceOverride;
        // we want to preserve reference type semantics so we will explicitly not use a Lazy initializer here
        private static TService _defaultSingletonInstance = new TService();

        public static TService GetInstance()
        {
            // An override, once set, wins; passing null brings back the default.
            return _instanceOverride ?? _defaultSingletonInstance;
        }

        public static void OverrideService(TService service)
        {
            _instanceOverride = service;
        }
    }
}
