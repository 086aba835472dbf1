/*
 * Builds the viewer launch URL for a Vital archive, and can replace the whole query with one
 * encrypted value. The constructor checks the MRMVI license. GetDicomViewerUrl merges the static
 * parameters with the user name and study UID. Then, depending on "Viewer URL Encryption", it
 * either uses that query as is or passes it to getQueryStringTripleDESEncrypted. That method puts
 * a random salt in front through addSalt and encrypts with a key derived from the "Shared Secret"
 * parameter. getEncryptedQueryString then wraps the result as the single "e" value.
 */
using Meldanix.Common;
using Meldanix.Common.Core.DICOM;
using Meldanix.Core.Security;
using Meldanix.Localization;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using Meldanix.Types.Security.Cryptography.Legacy;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Class for Constructing the url with all the necessary query parameters to launch
    /// the DICOM viewer from a Vital VNA.
    /// </summary>
    public sealed class VitalVendorNeutralArchive : VendorNeutralArchiveBase
    {
        /// <summary>
        /// Lookups by name use First and throw when a name is absent. "Shared Secret" is read only
        /// on the encrypted path.
        /// </summary>
        private readonly IEnumerable<VendorNeutralArchiveParameter> _parameters;

        /// <summary>
        /// Gets the Vendor Archive type.
        /// </summary>
        /// <value>The type.</value>
        public override VendorNeutralArchiveType Type
        {
            get { return VendorNeutralArchiveType.VitalImages; }
        }

        /// <summary>
        /// VitalVendorNeutralArchive constructor.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="studyUID">The DICOM StudyInstanceUID for the study.</param>
        /// <param name="parameters">The collection of VNA Attributes</param>
        public VitalVendorNeutralArchive(Session session, string studyUID, 
                                         IEnumerable<VendorNeutralArchiveParameter> parameters)
            : base(session, studyUID)
        {
            Guard.VerifyArgumentNotNull(parameters, "parameters");
            // Failure throws DICOMLicenseException, with the message formatted with this archive's
            // Type.
            if (!License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.MRMVI))
                throw new DICOMLicenseException(string.Format(Strings.GetString("STR_RC_DICOM_LICENSE_VIEWER_ERROR"), this.Type));
            this._parameters = parameters;
        }

        /// <summary>
        /// Gets the Url to the DICOM viewer
        /// </summary>
        /// <returns>Url</returns>
        public override string GetDicomViewerUrl()
        {
            string server = this._parameters.First(param => param.Name == "Server").Value;
            string viewerPath = this._parameters.First(param => param.Name == "Viewer Path").Value;
            // "0" gives http and any other integer gives https; non-numeric text throws
            // FormatException.
            bool enableHttps = Convert.ToBoolean(Convert.ToInt64(this._parameters.First(param => param.Name == "Enable HTTPS").Value));
            // The stored number is parsed into the enum. Any value that reaches the default case
            // below throws InvalidOperationException.
            VitalURLEncryptionType encryptionType = Enum<VitalURLEncryptionType>.Parse(Convert.ToInt64(this._parameters.First(param => param.Name == "Viewer URL Encryption").Value));
            string staticParameters = this._parameters.First(param => param.Name == "Static Parameters").Value;

            UriBuilder uriBuilder = new UriBuilder(FormatSchemeAndServer(enableHttps, server))
            {
                Path = viewerPath
            };

            // The static pairs are kept, and "u" and "studyuid" overwrite any static keys of the
            // same name.
            NameValueCollection queryString = HttpUtility.ParseQueryString(staticParameters);
            queryString["u"] = this.Session.User.Name;
            queryString["studyuid"] = this.StudyUID;
            string query = queryString.ToString();

            switch (encryptionType)
            {
                case VitalURLEncryptionType.NonEncrypted:
                    uriBuilder.Query = query;
                    break;
                case VitalURLEncryptionType.TripleDES:
                    uriBuilder.Query = this.getQueryStringTripleDESEncrypted(query);
                    break;
                default:
                    throw new InvalidOperationException("This is not a known URL Encryption type");
            }

            return uriBuilder.ToString();
        }

        private string getQueryStringTripleDESEncrypted(string queryString)
        {
            // The salt is added before encryption, so the plaintext differs on every call, even
            // for the same user and study.
            queryString = this.addSalt(queryString);

            string sharedSecret = this._parameters.First(param => param.Name == "Shared Secret").Value;
            // Uses the ASCII bytes of the parameter with a null salt. CryptDeriveKey with SHA1 and
            // a size of 192 bits yields a 24-byte TripleDES key.
            PasswordDeriveBytes pdb = new PasswordDeriveBytes(Encoding.ASCII.GetBytes(sharedSecret), null);
            CryptoAlgorithm cryptoAlgorithm = CryptoAlgorithm.TripleDES;
            using (SymmetricCryptoProvider crypto = new SymmetricCryptoProvider(Key.FromBytes(pdb.CryptDeriveKey(cryptoAlgorithm.ToString(), "SHA1", 192, new byte[8])), TripleDES.Create()))
            {
                // The key is derived with an all-zero IV, and the query is encrypted with the same.
                return this.getEncryptedQueryString(crypto.Encrypt(queryString, new byte[8]));
            }
        }

        private string addSalt(string queryString)
        {
            // Rebuilds the collection with "salt" first, so it leads the encoded string. For
            // example, "u=a&studyuid=1.2" becomes "salt=<guid>&u=a&studyuid=1.2". An original key
            // named "salt" would overwrite the new GUID value.
            NameValueCollection originalQueryString = HttpUtility.ParseQueryString(queryString);
            NameValueCollection newQueryString = HttpUtility.ParseQueryString(string.Empty);
            newQueryString["salt"] = Guid.NewGuid().ToString();
            foreach (string key in originalQueryString.AllKeys)
            {
                newQueryString[key] = originalQueryString[key];
            }

            return newQueryString.ToString();
        }

        private string getEncryptedQueryString(string encryptedValue)
        {
            // Encoding through the collection URL-escapes characters such as '+', '/' or '=' in
            // the encrypted text.
            NameValueCollection queryString = HttpUtility.ParseQueryString(string.Empty);
            queryString["e"] = encryptedValue;

            return queryString.ToString();
        }
    }
}
