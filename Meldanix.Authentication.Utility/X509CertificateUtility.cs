/*
 * Maps a WCF certificate validation mode to a validator. The store location decides whether chain
 * trust builds chains in the machine context (LocalMachine) or the current user's. The revocation
 * mode applies only to the chain-based validators; None and PeerTrust ignore both arguments.
 */
namespace Meldanix.Authentication.Utility
{
    using System;
    using System.IdentityModel.Selectors;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel.Security;

    public static class X509CertificateUtility
    {
        public static X509CertificateValidator CreateCertificateValidator(
            X509CertificateValidationMode validationMode,
            X509RevocationMode revocationMode,
            StoreLocation storeLocation)
        {
            var isMachineTrusted = (storeLocation == StoreLocation.LocalMachine);
            var chainPolicy = new X509ChainPolicy() { RevocationMode = revocationMode };

            switch (validationMode)
            {
                case X509CertificateValidationMode.None:
                    return X509CertificateValidator.None;

                case X509CertificateValidationMode.PeerTrust:
                    return X509CertificateValidator.PeerTrust;

                case X509CertificateValidationMode.ChainTrust:
                    return X509CertificateValidator.CreateChainTrustValidator(isMachineTrusted, chainPolicy);

                case X509CertificateValidationMode.PeerOrChainTrust:
                    return X509CertificateValidator.CreatePeerOrChainTrustValidator(isMachineTrusted, chainPolicy);
                default:
                    // Custom, or any other unlisted value, reaches this branch and throws.
                    throw new InvalidOperationException("Unknown X509CertificateValidationMode " + validationMode);
            }
        }
    }
}
