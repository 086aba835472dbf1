/*
 * Holds a process-wide registry, created lazily on first use, that supplies the factory for
 * UnityFormDataAccess objects; a factory passed to InitializeFactory replaces the built-in
 * default.
 */
using System;

namespace Meldanix.Core.Forms.Data
{
    public class UnityFormDataAccessRegistry
    {
        private static Lazy<UnityFormDataAccessRegistry> _instance = new Lazy<UnityFormDataAccessRegistry>(
            () => new UnityFormDataAccessRegistry());

        private IUnityFormDataAccessFactory _factory;

        public static UnityFormDataAccessRegistry Instance
        {
            get { return _instance.Value; }
        }

        private UnityFormDataAccessRegistry()
        {

        }

        public void InitializeFactory(IUnityFormDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IUnityFormDataAccessFactory GetService()
        {
            // Until a factory is injected, each call returns a new default factory instance.
            return _factory ?? new UnityFormDataAccessFactory();
        }
    }
}
