// Stand-in for Esri.ArcGISRuntime.License: the licence the runtime reports.
namespace Esri.ArcGISRuntime
{
    public enum LicenseType
    {
        Developer,
        Standalone,
        NamedUser
    }

    public enum LicenseLevel
    {
        Developer,
        Lite,
        Basic,
        Standard,
        Advanced
    }

    public sealed class License
    {
        internal License(LicenseType licenseType, LicenseLevel licenseLevel)
        {
            LicenseType = licenseType;
            LicenseLevel = licenseLevel;
        }

        public LicenseType LicenseType { get; private set; }

        public LicenseLevel LicenseLevel { get; private set; }
    }
}
