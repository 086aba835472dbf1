/*
 * Groups a solution name, four solution keys and one OEM license key per nested product class, in
 * the same layout as AccusoftLicense.
 */
namespace Meldanix
{
    static class ObnoNiaAccusoftLicense
    {
        public static readonly string SolutionName = "YOUR_FORMS_SOLUTION_NAME";
        /// <summary>
        /// There are four separate long keys, shaped like the ones AccusoftLicense passes to
        /// SetSolutionKey.
        /// </summary>
        public static readonly long SolutionKey1 = 0;
        public static readonly long SolutionKey2 = 0;
        public static readonly long SolutionKey3 = 0;
        public static readonly long SolutionKey4 = 0;

        public static class FormDirector3
        {
            public static readonly string LicenseKey = @"YOUR_FORMDIRECTOR3_OEM_LICENSE_KEY";
        }

        public static class FormFix5
        {
            public static readonly string LicenseKey = @"YOUR_FORMFIX5_OEM_LICENSE_KEY";
        }
    }
}
