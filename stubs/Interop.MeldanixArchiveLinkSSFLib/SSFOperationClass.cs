// Stand-in for MeldanixArchiveLinkSSFLib.SSFOperationClass of the ArchiveLink SSF COM library.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace MeldanixArchiveLinkSSFLib
{
    /// <summary>
    /// One operation on the certificate address book at <see cref="ProfileName"/>: set the action
    /// and its inputs, then call <see cref="Execute"/>. The address book is a folder holding a hash
    /// of its password and one .cer file per loaded certificate.
    /// </summary>
    public class SSFOperationClass
    {
        private const string PasswordFile = "pab.pwd";
        private const string CertificateExtension = ".cer";

        public SSFAction Action { get; set; }

        /// <summary>The address book's location (a folder).</summary>
        public string ProfileName { get; set; }

        public string ProfilePassword { get; set; }

        /// <summary>The DER-encoded certificate to load or remove.</summary>
        public byte[] CertData { get; set; }

        /// <summary>The distinguished name of the certificate that signed, or that is removed.</summary>
        public string AuthId { get; set; }

        /// <summary>The detached PKCS#7 signature to validate.</summary>
        public byte[] SecurityKey { get; set; }

        /// <summary>The signed bytes.</summary>
        public byte[] Message { get; set; }

        public SSFResultCode Execute()
        {
            if (string.IsNullOrEmpty(ProfileName) || ProfilePassword == null)
            {
                return SSFResultCode.SSF_API_INVALID_INPUT;
            }
            try
            {
                switch (Action)
                {
                    case SSFAction.SSF_REQUEST_CREATE_PAB:
                        return CreateProfile(false);
                    case SSFAction.SSF_UPDATE_SAVE_PSE:
                        return CreateProfile(true);
                    case SSFAction.SSF_REQUEST_REMOVE_PAB:
                        return RemoveProfile();
                    case SSFAction.SSF_REQUEST_LOAD_CERTIFICATE:
                        return LoadCertificate();
                    case SSFAction.SSF_REQUEST_REMOVE_CERTIFICATE:
                        return RemoveCertificate();
                    case SSFAction.SSF_VALIDATE:
                        return Validate();
                    default:
                        return SSFResultCode.SSF_API_INVALID_INPUT;
                }
            }
            catch (CryptographicException)
            {
                return SSFResultCode.SSF_API_INVALID_CERTIFICATE;
            }
            catch (IOException)
            {
                return SSFResultCode.SSF_API_ERROR;
            }
            catch (UnauthorizedAccessException)
            {
                return SSFResultCode.SSF_API_ERROR;
            }
        }

        private string PasswordPath => Path.Combine(ProfileName, PasswordFile);

        private string PasswordHash()
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(ProfilePassword)));
            }
        }

        private SSFResultCode CreateProfile(bool keepExisting)
        {
            if (File.Exists(PasswordPath))
            {
                return keepExisting ? OpenProfile() : SSFResultCode.SSF_API_PROFILE_EXISTS;
            }
            Directory.CreateDirectory(ProfileName);
            File.WriteAllText(PasswordPath, PasswordHash());
            return SSFResultCode.SSF_OK;
        }

        private SSFResultCode OpenProfile()
        {
            if (!File.Exists(PasswordPath))
            {
                return SSFResultCode.SSF_API_NOPROFILE;
            }
            return File.ReadAllText(PasswordPath).Trim() == PasswordHash() ? SSFResultCode.SSF_OK : SSFResultCode.SSF_API_WRONG_PASSWORD;
        }

        private SSFResultCode RemoveProfile()
        {
            SSFResultCode open = OpenProfile();
            if (open != SSFResultCode.SSF_OK)
            {
                return open;
            }
            Directory.Delete(ProfileName, true);
            return SSFResultCode.SSF_OK;
        }

        private string CertificatePath(X509Certificate2 certificate)
        {
            return Path.Combine(ProfileName, certificate.Thumbprint + CertificateExtension);
        }

        private SSFResultCode LoadCertificate()
        {
            SSFResultCode open = OpenProfile();
            if (open != SSFResultCode.SSF_OK)
            {
                return open;
            }
            if (CertData == null || CertData.Length == 0)
            {
                return SSFResultCode.SSF_API_INVALID_INPUT;
            }
            X509Certificate2 certificate = new X509Certificate2(CertData);
            File.WriteAllBytes(CertificatePath(certificate), certificate.RawData);
            return SSFResultCode.SSF_OK;
        }

        private SSFResultCode RemoveCertificate()
        {
            SSFResultCode open = OpenProfile();
            if (open != SSFResultCode.SSF_OK)
            {
                return open;
            }
            X509Certificate2[] matches = CertData != null && CertData.Length > 0
                ? new[] { new X509Certificate2(CertData) }
                : LoadedCertificates().Where(c => SameName(c.Subject, AuthId)).ToArray();
            bool removed = false;
            foreach (X509Certificate2 certificate in matches)
            {
                string path = CertificatePath(certificate);
                if (File.Exists(path))
                {
                    File.Delete(path);
                    removed = true;
                }
            }
            return removed ? SSFResultCode.SSF_OK : SSFResultCode.SSF_API_NOCERTIFICATE;
        }

        private X509Certificate2[] LoadedCertificates()
        {
            return Directory.GetFiles(ProfileName, "*" + CertificateExtension)
                .Select(path => new X509Certificate2(File.ReadAllBytes(path)))
                .ToArray();
        }

        private SSFResultCode Validate()
        {
            SSFResultCode open = OpenProfile();
            if (open != SSFResultCode.SSF_OK)
            {
                return open;
            }
            if (SecurityKey == null || SecurityKey.Length == 0 || Message == null)
            {
                return SSFResultCode.SSF_API_INVALID_INPUT;
            }

            X509Certificate2[] loaded = LoadedCertificates();
            SignedCms cms = new SignedCms(new ContentInfo(Message), true);
            try
            {
                cms.Decode(SecurityKey);
                cms.CheckSignature(new X509Certificate2Collection(loaded), true);
            }
            catch (CryptographicException)
            {
                return SSFResultCode.SSF_API_SIGNATURE_INVALID;
            }

            // Every signer must be a certificate loaded into the address book, and, when an
            // AuthId is given, the one it names.
            foreach (SignerInfo signer in cms.SignerInfos)
            {
                X509Certificate2 certificate = signer.Certificate == null
                    ? null
                    : loaded.FirstOrDefault(c => c.Thumbprint == signer.Certificate.Thumbprint);
                if (certificate == null)
                {
                    return SSFResultCode.SSF_API_NOCERTIFICATE;
                }
                if (!string.IsNullOrEmpty(AuthId) && !SameName(certificate.Subject, AuthId))
                {
                    return SSFResultCode.SSF_API_NOCERTIFICATE;
                }
            }
            return cms.SignerInfos.Count > 0 ? SSFResultCode.SSF_OK : SSFResultCode.SSF_API_SIGNATURE_INVALID;
        }

        /// <summary>Distinguished names compared part by part, ignoring spaces, case and order.</summary>
        private static bool SameName(string subject, string authId)
        {
            if (authId == null)
            {
                return false;
            }
            Func<string, string[]> parts = name => name.Split(',')
                .Select(p => p.Replace(" ", string.Empty).ToUpperInvariant())
                .Where(p => p.Length > 0)
                .OrderBy(p => p, StringComparer.Ordinal)
                .ToArray();
            return parts(subject).SequenceEqual(parts(authId));
        }
    }
}
