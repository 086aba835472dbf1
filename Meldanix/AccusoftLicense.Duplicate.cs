/*
 * Holds the licensing values that AccusoftBarCodeDetector applies to each new BarcodeXpress
 * instance before it configures the reader: the solution name goes through SetSolutionName and the
 * BarcodeXpress13 key through SetOEMLicenseKey.
 */
namespace Meldanix
{
    static class AccusoftLicense
    {
        public static readonly string SolutionName = "YOUR_SOLUTION_NAME";
        /// <summary>
        /// These four keys are passed, in order 1 through 4, as the four arguments of
        /// SetSolutionKey.
        /// </summary>
        public static readonly long SolutionKey1 = 0;
        public static readonly long SolutionKey2 = 0;
        public static readonly long SolutionKey3 = 0;
        public static readonly long SolutionKey4 = 0;

        /// <summary>
        /// Each nested class holds one product's OEM key.
        /// </summary>
        public static class BarcodeXpress13
        {
            public static readonly string LicenseKey = @"YOUR_BARCODEXPRESS13_OEM_LICENSE_KEY";
        }

        public static class ImagXpress13
        {
            public static readonly string LicenseKey = @"YOUR_IMAGXPRESS13_OEM_LICENSE_KEY"; 
        }

        public static class IsisXpress7
        {
            public static readonly string LicenseKey = @"YOUR_ISISXPRESS7_OEM_LICENSE_KEY";
        }

        public static class ScanFixXpress7
        {
            public static readonly string LicenseKey = @"YOUR_SCANFIXXPRESS7_OEM_LICENSE_KEY";
        }
    }
}
