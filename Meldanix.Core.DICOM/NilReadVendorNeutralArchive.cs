/*
 * Wraps a NilRead mobile viewer around a supplied URL provider. The constructor requires the
 * provider and a NilReadMobile license for the session's data source. The link itself is delegated
 * to the provider, using the session and study UID held by the base class.
 */
using Meldanix.Common;
using Meldanix.Localization;

namespace Meldanix.Core.DICOM
{
    /// <summary>
    /// The NilRead (mobile) viewer: its link comes from the archive's URL provider.
    /// </summary>
    public sealed class NilReadVendorNeutralArchive : VendorNeutralArchiveBase
    {
        private readonly IDICOMURLProvider _urlProvider;

        public override Common.Core.DICOM.VendorNeutralArchiveType Type
        {
            get { return Common.Core.DICOM.VendorNeutralArchiveType.NilReadMobile; }
        }

        public NilReadVendorNeutralArchive(Session session, string studyUID, IDICOMURLProvider urlProvider)
            : base(session, studyUID)
        {
            Guard.VerifyArgumentNotNull(urlProvider, "urlProvider");
            // The check runs before the provider is stored, so an unlicensed data source gets a
            // DICOMLicenseException and no instance.
            if (!License.LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.NilReadMobile))
                throw new DICOMLicenseException(string.Format(Strings.GetString("STR_RC_DICOM_LICENSE_VIEWER_ERROR"), this.Type));
            _urlProvider = urlProvider;
        }

        public override string GetDicomViewerUrl()
        {
            // Only the viewing link is requested; the provider's search and thumbnail links are
            // not used here.
            return _urlProvider.GenerateViewingURL(Session, StudyUID);
        }
    }
}
