/*
 * Signs a small proof with a fresh 2048-bit RSA key using SHA-256 and PKCS#1 padding, then expects
 * WopiModule's non-public Verify to accept that signature against the public key.
 */
using System;
using System.Reflection;
using System.Security.Cryptography;
using Meldanix.Core.Wopi;
using Xunit;

namespace Meldanix.Tests.Core
{
    /// <summary>
    /// Proof signatures checked against a discovery proof key.
    /// </summary>
    public class WopiModuleTests
    {
        [Fact]
        public void AProofSignedWithTheDiscoveryKeyIsVerified()
        {
            byte[] proof = { 0, 0, 0, 4, 1, 2, 3, 4 };
            using (var rsa = new RSACryptoServiceProvider(2048))
            {
                byte[] signedProof = rsa.SignData(proof, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                // ExportCspBlob(false) exports only the public key, base64-encoded as the proof
                // key Verify takes.
                string proofKey = Convert.ToBase64String(rsa.ExportCspBlob(false));
                MethodInfo verify = typeof(WopiModule).GetMethod("Verify", BindingFlags.NonPublic | BindingFlags.Static);

                Assert.True((bool)verify.Invoke(null, new object[] { proof, signedProof, proofKey }));
            }
        }
    }
}
