/*
 * Checks that a text returned by the usage service was signed by the holder of an embedded
 * certificate's key. The signature string decodes to a small envelope of one version byte, a
 * two-byte length, and then the RSA signature. VerifySignature unpacks this envelope and verifies
 * the signature against the UTF-8 bytes of the data. The certificate follows
 * LicenseMeterUtility.UseLegacyKey, the flag that also selects the service endpoint, so changing
 * the flag switches both together.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Meldanix.Common;
namespace Meldanix.Core.License
{
    public static class UbbSignatureHelper
    {
        /// <summary>
        /// Highest envelope version accepted. Any first byte above it is rejected.
        /// </summary>
        private const byte VERSION = 0x00;

        /// <summary>
        /// Certificate used instead of the default one while UseLegacyKey is true.
        /// </summary>
        private const string BASE64_ENCODED_PUBLIC_KEY_LEGACY =
            "MIIEVDCCAzygAwIBAgIQAViXjUkLhrNDdq8MhCvDEjANBgkqhkiG9w0BAQUFADCBgzELMAkGA1UEBhMCVVMxCzAJBgNVBAgMAk9IMREwDwYDVQQHDAhXZXN0bGFrZTEYMBYGA1UECgwPSHlsYW5kIFNvZnR3YXJlMRYwFAYDVQQLDA1PbkJhc2UgT25saW5lMSIwIAYDVQQDDBlsaWN1c2FnZS5vbmJhc2VvbmxpbmUuY29tMB4XDTE0MTIxODE3MzM0NFoXDTE1MTIxODE3NTM0NFowgYMxCzAJBgNVBAYTAlVTMQswCQYDVQQIDAJPSDERMA8GA1UEBwwIV2VzdGxha2UxGDAWBgNVBAoMD0h5bGFuZCBTb2Z0d2FyZTEWMBQGA1UECwwNT25CYXNlIE9ubGluZTEiMCAGA1UEAwwZbGljdXNhZ2Uub25iYXNlb25saW5lLmNvbTCCASIwDQYJKoZIhvcNAQEBBQADggEPADCCAQoCggEBAMOjYYMQ38jT1S7cYfZXyqS7R/G8iOLRJDa0DkKOTunQcRx0mDeRaBxrVnnd7VlVFZq3jtCX+vjsTx1jwDoD2TBwqYDCzgPsAeh6U/ZoJZ0+mgmvV5PwUQnGysW9A84uZojT+v95VsuBwpIV6lqOMMKafkQ6Dmxv36VRqhfRvb+zPBlf9HOff21hBmK7b0MhocTFHMew2Yn1EPgmSZxhKS3gDz2RgX/ozG4m7foKS/HV7Zb5r/VyYDRcXUKPtot2TCx6KZj2JP/++Ul8cbrC2TeYxzjFmNDdRpDEVcHBzU0caS1y/sZ+m1ILo4sR8HZL5r3jDEtwr6EjFBGF3y7+3B0CAwEAAaOBwTCBvjAOBgNVHQ8BAf8EBAMCBPAwEwYDVR0lBAwwCgYIKwYBBQUHAwEweAYJKoZIhvcNAQkPBGswaTAOBggqhkiG9w0DAgICAIAwDgYIKoZIhvcNAwQCAgCAMAsGCWCGSAFlAwQBKjALBglghkgBZQMEAS0wCwYJYIZIAWUDBAECMAsGCWCGSAFlAwQBBTAHBgUrDgMCBzAKBggqhkiG9w0DBzAdBgNVHQ4EFgQUa6vW2U6BQ+Wd5KNCjGRFZ6OZvZQwDQYJKoZIhvcNAQEFBQADggEBALD2TMff6xCRlW4xfhmi/+kBncoFHp/XdbhYxTPDZDo26c/iNeYHWBJoUcE/hLckleBpr3fasIvvQhbjnQn6M3ptvRPEeBh0b/WFH86kRMDTZEyfgWYXHC1qT4h/A3eS9SXk8krqEXWFFkbwS2hc4Um7hoGpOIDBqNU1v8nVmyNM5xsrJ//UMlhRYZgafr/oanYeZpZWiLU/rnv31VDhL4mpOnSBdX0gKX4+CS6vVYVaW0ik2GZt8YBQwOVqQW4TZWNplNgarQoDbvAtCFEmV0a1dDoZhzMDUr1Vjwb7OW1v9+F5JOYRE7aF26ywuiu5oQhrPvptycQOLG7T/Ls2iOs=";

        /// <summary>
        /// Default certificate, used whenever UseLegacyKey is false. Only its public key takes part
        /// in verification.
        /// </summary>
        private const string BASE64_ENCODED_PUBLIC_KEY =
             "MIIFaTCCBFGgAwIBAgITQAAA0BRDJx2ZXtwwgAAAAADQFDANBgkqhkiG9w0BAQsFADBHMRMwEQYKCZImiZPyLGQBGRYDbmV0MRYwFAYKCZImiZPyLGQBGRYGT25CYXNlMRgwFgYDVQQDEw9PbkJhc2UtU1JWLUNBMDEwHhcNMTgwNDEwMjAxOTE1WhcNMjAwNDA5MjAxOTE1WjCBgDELMAkGA1UEBhMCVVMxDTALBgNVBAgTBG9oaW8xETAPBgNVBAcTCHdlc3RsYWtlMRgwFgYDVQQKEw9IeWxhbmQgU29mdHdhcmUxCzAJBgNVBAsTAklTMSgwJgYDVQQDEx9IeWxhbmRVc2FnZVJlcG9ydGluZy5vbmJhc2UuY29tMIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQDeLfilW7Bd+fDG1eZzPlG0YhRuFNS+eExyEDhWKN1swMLHcsvytbmnVhgzk4FwJ3qX2uBe4AeOlUogupazfqo0shZqtxAOclbna9PjQt99iL4VpPoL1kQ99+RtRS5zmkiKgONPgMZ02EJFusJleygmraRqAODL3kDtsiZx9LGd2QIDAQABo4ICljCCApIwCwYDVR0PBAQDAgWgMBMGA1UdJQQMMAoGCCsGAQUFBwMBMHgGCSqGSIb3DQEJDwRrMGkwDgYIKoZIhvcNAwICAgCAMA4GCCqGSIb3DQMEAgIAgDALBglghkgBZQMEASowCwYJYIZIAWUDBAEtMAsGCWCGSAFlAwQBAjALBglghkgBZQMEAQUwBwYFKw4DAgcwCgYIKoZIhvcNAwcwHQYDVR0OBBYEFOWeDODcf9uISwukjF1EoQ0wIiTYMB8GA1UdIwQYMBaAFEoalDZmiXpiYNxhGWdyOhfGiLiyMIHNBgNVHR8EgcUwgcIwgb+ggbyggbmGgbZsZGFwOi8vL0NOPU9uQmFzZS1TUlYtQ0EwMSxDTj1TUlYtQ0EwMSxDTj1DRFAsQ049UHVibGljJTIwS2V5JTIwU2VydmljZXMsQ049U2VydmljZXMsQ049Q29uZmlndXJhdGlvbixEQz1PbkJhc2UsREM9bmV0P2NlcnRpZmljYXRlUmV2b2NhdGlvbkxpc3Q/YmFzZT9vYmplY3RDbGFzcz1jUkxEaXN0cmlidXRpb25Qb2ludDCBwAYIKwYBBQUHAQEEgbMwgbAwga0GCCsGAQUFBzAChoGgbGRhcDovLy9DTj1PbkJhc2UtU1JWLUNBMDEsQ049QUlBLENOPVB1YmxpYyUyMEtleSUyMFNlcnZpY2VzLENOPVNlcnZpY2VzLENOPUNvbmZpZ3VyYXRpb24sREM9T25CYXNlLERDPW5ldD9jQUNlcnRpZmljYXRlP2Jhc2U/b2JqZWN0Q2xhc3M9Y2VydGlmaWNhdGlvbkF1dGhvcml0eTAhBgkrBgEEAYI3FAIEFB4SAFcAZQBiAFMAZQByAHYAZQByMA0GCSqGSIb3DQEBCwUAA4IBAQBYzpreC5F2aXFtxwOXCYivvLnv36WoVIl4zk/7vYR9AkGTkqQKnraW5cbS93mCbmKBPSJfHJHO6dr3rVVzp/7p6QEeNyvGIvrVfcjHa64e1fxumUHSTR7hyFUr8ni/jjKiiMJ4BQOZDy3M/o0OY34NFuvJAJfh4IMqAqf0i9lbIajl0XE7MnQMWBUYg5wyKBLUDoBOTF8o0kVCF39mKam1kS1y3EM6p4cMGuOekCX5bPguKtZ9gSKB207n/FiZcqZCl+Cke3nU6cka5+h1PNkjJdTKuU4+J3zdflzRThv+nxmazVcIN8MxiiECsVxWGpVSP/LOnM4KRElARQLGqE2V";

        public static bool VerifySignature(string data, string base64EncodedSignature)
        {
            // Both arguments are required. An empty data string is allowed and is verified as zero
            // bytes.
            Guard.VerifyArgumentNotNull(base64EncodedSignature, "base64EncodedSignature");
            Guard.VerifyArgumentNotNull(data, "data");

            // Envelope layout: byte 0 is the version, bytes 1 and 2 are a signed 16-bit length in
            // the machine's byte order, and the signature starts at byte 3. Invalid Base64 throws
            // FormatException here, and an empty result makes the version read below throw.
            byte[] encryptedDataToBeVerify = Convert.FromBase64String(base64EncodedSignature);
            if (encryptedDataToBeVerify[0] > VERSION)
            {
                //invalid version
                throw new ArgumentException(encryptedDataToBeVerify[0] + "is not a valid version.", "base64EncodedSignature");
            }

            byte[] dataInBytes = Encoding.UTF8.GetBytes(data);
            X509Certificate2 cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(getCertificateBytes());
            using (RSACryptoServiceProvider rsaProvider = (RSACryptoServiceProvider)cert.PublicKey.Key)
            {
                // Example: on a little-endian machine, the leading bytes 0x00, 0x80, 0x00 give
                // version 0 and length 128, so bytes 3 to 130 are copied as the signature.
                short encryptedDataLength = BitConverter.ToInt16(encryptedDataToBeVerify, 1);
                // Zero is rejected here as well as negative values. A blob too short for the
                // length field, or shorter than 3 plus the length, makes ToInt16 or BlockCopy
                // throw. Bytes after the signature are ignored.
                if (encryptedDataLength <= 0)
                {
                    //invalid length
                    throw new ArgumentException("Negative length (" + encryptedDataLength + ") for signature is not allowed.", "base64EncodedSignature");
                }

                byte[] encryptedDataInBytes = new byte[encryptedDataLength];
                Buffer.BlockCopy(encryptedDataToBeVerify, 3, encryptedDataInBytes, 0, encryptedDataLength);

                // Hashes the UTF-8 data with SHA-1 and checks the RSA signature with PKCS#1 v1.5
                // padding. A mismatch returns false instead of throwing, so callers must test the
                // result.
                return rsaProvider.VerifyData(dataInBytes, "SHA1", encryptedDataInBytes);
            }
        }

        /// <summary>
        /// Reads the flag on every call, so a change to the static field takes effect on the next
        /// verification.
        /// </summary>
        private static byte[] getCertificateBytes()
        {
            byte[] publicKeyCertBytes = Convert.FromBase64String(BASE64_ENCODED_PUBLIC_KEY);
            if(LicenseMeterUtility.UseLegacyKey)
            {
                publicKeyCertBytes = Convert.FromBase64String(BASE64_ENCODED_PUBLIC_KEY_LEGACY); 
            }

            return publicKeyCertBytes;
        }
    }
}
