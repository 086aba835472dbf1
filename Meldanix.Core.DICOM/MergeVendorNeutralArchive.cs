/*
 * Builds the viewer link for a Merge archive. Construction fails with a DICOMLicenseException
 * unless the RCDIR product is licensed for the session's data source, and a null parameter list is
 * rejected. GetDicomViewerUrl reads "Server", "Enable HTTPS", "Viewer Path" and "Static
 * Parameters" by exact name on every call. It appends the session user and the study UID to the
 * static query.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using Meldanix.Common;
using Meldanix.Localization;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// Builds the link that launches the DICOM viewer of a Merge archive: the archive's
    /// "Server", "Viewer Path", "Enable HTTPS" and "Static Parameters", with the user and the study.
    /// </summary>
    public sealed class MergeVendorNeutralArchive : VendorNeutralArchiveBase
    {
        private readonly IEnumerable<VendorNeutralArchiveParameter> _parameters;

        public override Common.Core.DICOM.VendorNeutralArchiveType Type
        {
            get { return Common.Core.DICOM.VendorNeutralArchiveType.Merge; }
        }

        public MergeVendorNeutralArchive(Session session, string studyUID, IEnumerable<VendorNeutralArchiveParameter> parameters)
            : base(session, studyUID)
        {
            Guard.VerifyArgumentNotNull(parameters, "parameters");
            // The check happens before the parameters are stored, so an instance exists only for a
            // licensed data source.
            if (!License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.RCDIR))
                throw new DICOMLicenseException(string.Format(Strings.GetString("STR_RC_DICOM_LICENSE_VIEWER_ERROR"), this.Type));
            _parameters = parameters;
        }

        public override string GetDicomViewerUrl()
        {
            // First throws when "Server" or "Enable HTTPS" is missing, whereas the optional
            // entries fall back to empty values.
            string server = _parameters.First(param => param.Name == "Server").Value;
            // The value goes through Convert.ToInt64, so "1" means HTTPS, "0" means HTTP, and
            // non-numeric text throws.
            bool enableHttps = Convert.ToBoolean(Convert.ToInt64(_parameters.First(param => param.Name == "Enable HTTPS").Value));
            VendorNeutralArchiveParameter viewerPath = _parameters.FirstOrDefault(param => param.Name == "Viewer Path");
            VendorNeutralArchiveParameter staticParameters = _parameters.FirstOrDefault(param => param.Name == "Static Parameters");

            UriBuilder uriBuilder = new UriBuilder(FormatSchemeAndServer(enableHttps, server))
            {
                Path = viewerPath == null ? string.Empty : viewerPath.Value
            };

            NameValueCollection queryString = HttpUtility.ParseQueryString(staticParameters == null ? string.Empty : staticParameters.Value);
            // These overwrite same-named keys from the static parameters; for example "user=x&a=1"
            // with user u1 ends as "user=u1&a=1&studyuid=…".
            queryString["user"] = Session.User.Name;
            queryString["studyuid"] = StudyUID;

            uriBuilder.Query = queryString.ToString();
            return uriBuilder.ToString();
        }
    }
}
