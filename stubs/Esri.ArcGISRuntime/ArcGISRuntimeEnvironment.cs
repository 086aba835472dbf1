// Stand-in for Esri.ArcGISRuntime.ArcGISRuntimeEnvironment: no native runtime is loaded. The
// licence key is only kept; no key is checked, so the licence reported stays Developer.
using System;

namespace Esri.ArcGISRuntime
{
    public static class ArcGISRuntimeEnvironment
    {
        private static string _installPath;
        private static string _licenseKey;

        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// The folder of the runtime; can only be set before Initialize.
        /// </summary>
        public static string InstallPath
        {
            get { return _installPath; }
            set
            {
                if (IsInitialized)
                {
                    throw new InvalidOperationException("InstallPath cannot be changed after the runtime is initialized.");
                }
                _installPath = value;
            }
        }

        public static void SetLicense(string licenseKey)
        {
            _licenseKey = licenseKey;
        }

        public static void Initialize()
        {
            IsInitialized = true;
        }

        public static License GetLicense()
        {
            return new License(LicenseType.Developer, LicenseLevel.Developer);
        }
    }
}
