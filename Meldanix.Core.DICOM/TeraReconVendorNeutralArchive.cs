/*
 * Builds the launch URL for a DICOM viewer served by a TeraRecon archive, using the named
 * parameter rows loaded for that archive. The constructor checks that the session's data source is
 * licensed for RCDIR before it keeps the parameters. GetDicomViewerUrl then reads the
 * "Authentication Domain", "Server", "Static Parameters" and "Enable HTTPS" values. It treats the
 * static parameters as a query string and adds the login, a Base64 user token and the study UID.
 * getUserToken creates a new access token through CoreAccessTokenManager every time the URL is
 * built.
 */
using System;
using System.Linq;
using System.Collections.Specialized;
using System.Text;
using System.Web;
using Meldanix.Common;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Class for constructing the Url with all the necesary query strings to launch
    /// the DICOM viewer from a TeraRecon VNA.
    /// </summary>
    public sealed class TeraReconVendorNeutralArchive : VendorNeutralArchiveBase
    {
        /// <summary>
        /// Parameter rows for this archive. Each lookup uses First, so a missing name throws
        /// InvalidOperationException when the URL is built, not when the object is constructed.
        /// </summary>
        private readonly System.Collections.Generic.IEnumerable<VendorNeutralArchiveParameter> _parameters;

        /// <summary>
        /// Gets the Vendor Archive type.
        /// </summary>
        /// <value>The type.</value>
        public override Common.Core.DICOM.VendorNeutralArchiveType Type
        {
            get { return Common.Core.DICOM.VendorNeutralArchiveType.TeraRecon; }
        }

        /// <summary>
        /// TeraReconVendorNeutralArchive constructor.
        /// </summary>
        /// <param name="session">The current session.</param>
        /// <param name="studyUID">The DICOM StudyInstanceUID for the study.</param>
        /// <param name="parameters">The collection of VNA Attributes</param>
        public TeraReconVendorNeutralArchive(Session session, string studyUID, System.Collections.Generic.IEnumerable<VendorNeutralArchiveParameter> parameters)
            : base(session, studyUID)
        {
            Guard.VerifyArgumentNotNull(parameters, "parameters");
            // The license check runs after the null check on parameters. A failure throws
            // DICOMLicenseException, with the message formatted with this archive's Type.
            if (!License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.RCDIR))
                throw new DICOMLicenseException(string.Format(Localization.Strings.GetString("STR_RC_DICOM_LICENSE_VIEWER_ERROR"), Type));
            _parameters = parameters;
        }

        /// <summary>
        /// Gets the Url to the DICOM viewer
        /// </summary>
        /// <returns>Url</returns>
        public override string GetDicomViewerUrl()
        {
            return this.getDicomViewerNonEncryptedUrl();
        }

        private string getDicomViewerNonEncryptedUrl()
        {

            string domainName = _parameters.First(param => param.Name == "Authentication Domain").Value;
            // For user "user1" and domain "domainA", id becomes "user1@domainA".
            string id = string.Format("{0}@{1}", this.Session.User.Name, domainName);
            string server = _parameters.First(param => param.Name == "Server").Value;
            string staticParameters = _parameters.First(param => param.Name == "Static Parameters").Value;

            // "Enable HTTPS" is stored as a number. "0" gives false and http; any other integer
            // gives true and https; non-numeric text throws FormatException.
            UriBuilder uriBuilder = new UriBuilder(FormatSchemeAndServer(Convert.ToBoolean(Convert.ToInt64(_parameters.First(param => param.Name == "Enable HTTPS").Value)), server))
            {
                Path = "iemv"
            };

            // The static pairs are kept, but the four assignments below overwrite any static key
            // with the same name.
            NameValueCollection queryString = HttpUtility.ParseQueryString(staticParameters);
            queryString["l"] = id;
            queryString["p"] = this.getUserToken();
            queryString["s1"] = StudyUID;
            queryString["mode"] = "ViewerOnly";

            // ToString on the collection from ParseQueryString produces a URL-encoded query, so
            // these values need no separate escaping.
            uriBuilder.Query = queryString.ToString();
            return uriBuilder.ToString();
        }

        /// <summary>
        /// Joins the user ID, the product number as a ushort, and a new single-reference token with
        /// colons, for example "42:&lt;product&gt;:&lt;token&gt;" for user 42. It returns the
        /// Base64 of the UTF-8 bytes.
        /// </summary>
        private string getUserToken()
        {

            long userNum = Session.User.ID;
            Common.Core.CoreAccessTokenProduct productNum = Common.Core.CoreAccessTokenProduct.RCDIR;
            ushort tokenProduct = Convert.ToUInt16(productNum, System.Globalization.CultureInfo.InvariantCulture);
            string token = Security.CoreAccessTokenManager.CreateToken(this.Session, productNum, Common.Core.CoreAccessTokenType.SingleReference);
            string userToken = String.Join(":", new object[] { userNum, tokenProduct, token });
            return System.Convert.ToBase64String(Encoding.UTF8.GetBytes(userToken));
        }
    }
}
