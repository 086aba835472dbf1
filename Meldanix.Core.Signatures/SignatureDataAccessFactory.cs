/*
 * Supplies signature data-access objects through one lazily built registry instance. A caller may
 * install its own factory with InitializeFactory, and GetService hands that factory back, or else
 * a new default factory that builds a SignatureDataAccess for the given data source name.
 */
using System;

namespace Meldanix.Core.Signatures
{
    public class SignatureDataAccessRegistry
    {
        private SignatureDataAccessRegistry()
        {
        }

        private static Lazy<SignatureDataAccessRegistry> _instance = new Lazy<SignatureDataAccessRegistry>(
            () => new SignatureDataAccessRegistry()
        );

        public static SignatureDataAccessRegistry Instance
        {
            get
            {
                return _instance.Value;
            }
        }

        public void InitializeFactory(ISignatureDataAccessFactory factory)
        {
            _factory = factory;
        }
        private ISignatureDataAccessFactory _factory;

        public ISignatureDataAccessFactory GetService()
        {
            // With no factory installed, each call returns a fresh default factory, and nothing is
            // cached.
            return _factory ?? new SignatureDataAccessFactory();
        }
    }

    internal class SignatureDataAccessFactory : ISignatureDataAccessFactory
    {
        #region ISignatureDataAccessFactory implementation

        public ISignatureDataAccess Create(string dataSource)
        {
            return new SignatureDataAccess(dataSource);
        }
        #endregion
    }
}
