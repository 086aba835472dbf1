namespace Meldanix
{
    /// <summary>
    /// License information for the Accusoft product set.
    /// </summary>
    internal static class AccusoftLicense
    {
        /// <summary>
        /// The Solution Name.
        /// </summary>
        public static readonly string SolutionName = "Example Imaging Corp.";

        /// <summary>
        /// Solution Key 1.
        /// </summary>
        public static readonly long SolutionKey1 = 0;

        /// <summary>
        /// Solution Key 2.
        /// </summary>
        public static readonly long SolutionKey2 = 0;

        /// <summary>
        /// Solution Key 3.
        /// </summary>
        public static readonly long SolutionKey3 = 0;

        /// <summary>
        /// Solution Key 4.
        /// </summary>
        public static readonly long SolutionKey4 = 0;

        /// <summary>
        /// Accusoft BarcodeXpress 13 license information.
        /// </summary>
        public static class BarcodeXpress13
        {
            /// <summary>
            /// License Key.
            /// </summary>
            public static readonly string LicenseKey = "BARCODEXPRESS13_LICENSE_KEY_PLACEHOLDER";
        }

        /// <summary>
        /// Accusoft ImagXpress 13 license information.
        /// </summary>
        public static class ImagXpress13
        {
            /// <summary>
            /// License Key.
            /// </summary>
            public static readonly string LicenseKey = "IMAGXPRESS13_LICENSE_KEY_PLACEHOLDER";
        }

        /// <summary>
        /// Accusoft IsisXpress 7 license information.
        /// </summary>
        public static class IsisXpress7
        {
            /// <summary>
            /// License Key.
            /// </summary>
            public static readonly string LicenseKey = "ISISXPRESS7_LICENSE_KEY_PLACEHOLDER";
        }

        /// <summary>
        /// Accusoft ScanFixXpress 7 license information.
        /// </summary>
        public static class ScanFixXpress7
        {
            /// <summary>
            /// License Key.
            /// </summary>
            public static readonly string LicenseKey = "SCANFIXXPRESS7_LICENSE_KEY_PLACEHOLDER";
        }
    }
}
