/*
 * Checks that a file carrying an embedded PKCS#7 signature was signed with one specific public
 * key. VerifyFile asks crypt32 to open the file as a signed message and takes the first
 * certificate from the message's certificate store. That certificate's public key must match the
 * supplied bytes exactly, and only then is crypt32 asked to verify the message signature against
 * it. Any failed step or thrown exception yields false, and the certificate, message and store
 * handles are released in the finally block whatever the outcome.
 */
namespace Meldanix.Authentication.Utility
{
    using System;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography.X509Certificates;

    public class CodeVerificationHelper
    {
        /// <summary>
        /// Declarations for the crypt32 functions and values that VerifyFile passes to them.
        /// </summary>
        private static class CryptoAPI
        {
            public static readonly UInt32 CERT_QUERY_OBJECT_FILE = 0x00000001;
            public static readonly UInt32 CERT_QUERY_CONTENT_PKCS7_SIGNED_EMBED = 10;
            public static readonly UInt32 CERT_QUERY_FORMAT_BINARY = 1;
            /// <summary>
            /// 1 shifted left by 10 gives 1024, the bit-flag form of the content type above.
            /// </summary>
            public static readonly UInt32 CERT_QUERY_CONTENT_FLAG_PKCS7_SIGNED_EMBED = 1U << (int)CERT_QUERY_CONTENT_PKCS7_SIGNED_EMBED;
            /// <summary>
            /// 1 shifted left by 1 gives 2, the bit-flag form of the binary format.
            /// </summary>
            public static readonly UInt32 CERT_QUERY_FORMAT_FLAG_BINARY = 1U << (int)CERT_QUERY_FORMAT_BINARY;
            /// <summary>
            /// Evaluates to zero, since the compare value is zero whatever the shift.
            /// </summary>
            public static readonly UInt32 CERT_FIND_ANY = CERT_COMPARE_ANY << (int)CERT_COMPARE_SHIFT;
            public static readonly UInt32 CERT_COMPARE_ANY = 0;
            public static readonly UInt32 CERT_COMPARE_SHIFT = 16;
            public static readonly UInt32 CMSG_CTRL_VERIFY_SIGNATURE = 1;

            /// <summary>
            /// Sequential layout lets Marshal.PtrToStructure read the native certificate context;
            /// only pCertInfo is used.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
            public struct CERT_CONTEXT
            {
                public UInt32 dwCertEncodingType;
                public IntPtr pbCertEncoded;
                public UInt32 cbCertEncoded;
                public IntPtr pCertInfo;
                public IntPtr hCertStore;
            }

            [DllImport("crypt32.dll", SetLastError = true)]
            public static extern IntPtr CertFindCertificateInStore(
                IntPtr hCertStore,
                UInt32 dwCertEncodingType,
                UInt32 dwFindFlags,
                UInt32 dwFindType,
                IntPtr pszFindPara,
                IntPtr pPrevCertCntxt);

            [DllImport("crypt32.dll", SetLastError = true)]
            public static extern bool CryptQueryObject(
                UInt32 dwObjectType,
                [MarshalAs(UnmanagedType.LPWStr)] string pvObject,
                UInt32 dwExpectedContentTypeFlags,
                UInt32 dwExpectedFormatTypeFlags,
                UInt32 dwFlags,
                ref UInt32 pdwMsgAndCertEncodingType,
                ref UInt32 pdwContentType,
                ref UInt32 pdwFormatType,
                ref IntPtr phCertStore,
                ref IntPtr phMsg,
                ref IntPtr ppvContext);

            [DllImport("crypt32.dll", SetLastError = true)]
            public static extern bool CertFreeCertificateContext(IntPtr hCert);

            [DllImport("crypt32.dll", SetLastError = true)]
            public static extern bool CertCloseStore(IntPtr hStore, UInt32 dwFlags);

            [DllImport("crypt32.dll", SetLastError = true)]
            public static extern bool CryptMsgClose(IntPtr hMsg);

            [DllImport("crypt32.dll", SetLastError = true)]
            public static extern bool CryptMsgControl(
                IntPtr hMsg,
                UInt32 dwFlags,
                UInt32 dwCtrlType,
                IntPtr hCert);
        }

        /// <summary>
        /// trustedKey must hold the raw public key bytes in the form X509Certificate.GetPublicKey
        /// returns, because they are compared byte for byte. A null key throws inside the try and
        /// so gives false.
        /// </summary>
        public static bool VerifyFile(string path, byte[] trustedKey)
        {
            bool result = false;

            IntPtr hStore = IntPtr.Zero;
            IntPtr hMsg = IntPtr.Zero;
            IntPtr hCert = IntPtr.Zero;
            IntPtr pContext = IntPtr.Zero;

            UInt32 dwMsgEncoding = 0;
            UInt32 dwContentType = 0;
            UInt32 dwFormatType = 0;

            try
            {
                // Only a file with embedded signed content in binary form is accepted. If the call
                // fails or yields no store, result stays false.
                if (CryptoAPI.CryptQueryObject(
                    CryptoAPI.CERT_QUERY_OBJECT_FILE,
                     path,
                     CryptoAPI.CERT_QUERY_CONTENT_FLAG_PKCS7_SIGNED_EMBED,
                     CryptoAPI.CERT_QUERY_FORMAT_FLAG_BINARY,
                     0,
                     ref dwMsgEncoding,
                     ref dwContentType,
                     ref dwFormatType,
                     ref hStore,
                     ref hMsg,
                     ref pContext) &&
                     (hStore != IntPtr.Zero))
                {
                    // With no previous context passed, this returns the first certificate found in
                    // the message's store.
                    hCert = CryptoAPI.CertFindCertificateInStore(
                        hStore,
                        dwMsgEncoding,
                        0,
                        CryptoAPI.CERT_FIND_ANY,
                        IntPtr.Zero,
                        IntPtr.Zero);

                    // The key match comes first, so a file signed with any other certificate is
                    // rejected without its signature being checked.
                    if ((hCert != IntPtr.Zero) && compareKeys(new X509Certificate(hCert).GetPublicKey(), trustedKey))
                    {
                        // CryptMsgControl needs the certificate's CERT_INFO pointer, which is read
                        // out of the native context.
                        CryptoAPI.CERT_CONTEXT structCertContext =
                            (CryptoAPI.CERT_CONTEXT)Marshal.PtrToStructure(hCert, typeof(CryptoAPI.CERT_CONTEXT));

                        // True only when the message signature verifies with this certificate.
                        result = CryptoAPI.CryptMsgControl(
                            hMsg,
                            0,
                            CryptoAPI.CMSG_CTRL_VERIFY_SIGNATURE,
                            structCertContext.pCertInfo);
                    }
                }
            }
            catch
            {
                // Errors from marshalling, building the certificate or comparing keys all end here
                // as false.
                result = false;
            }
            finally
            {
                // Each handle is released only if it was obtained: certificate first, then
                // message, then store.
                if (hCert != IntPtr.Zero)
                {
                    CryptoAPI.CertFreeCertificateContext(hCert);
                }

                if (hMsg != IntPtr.Zero)
                {
                    CryptoAPI.CryptMsgClose(hMsg);
                }

                if (hStore != IntPtr.Zero)
                {
                    CryptoAPI.CertCloseStore(hStore, 0);
                }
            }

            return result;
        }

        /// <summary>
        /// Byte-by-byte equality that stops at a length mismatch or at the first differing byte.
        /// </summary>
        private static bool compareKeys(byte[] key1, byte[] key2)
        {
            if (key1.Length != key2.Length) return false;

            for (int i = 0; i < key1.Length; i++)
            {
                if (key1[i] != key2[i]) return false;
            }

            return true;
        }
    }
}
