namespace Meldanix
{
    /// <summary>
    /// License information for the Accusoft product set as it pertains to the ObnoNiaFlow solution.
    /// </summary>
    internal static class ObnoNiaAccusoftLicense
    {
        /// <summary>
        /// The Solution Name.
        /// </summary>
        public static readonly string SolutionName = "Sample Forms Vendor";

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
        /// Accusoft FormDirector 3 license information.
        /// </summary>
        public static class FormDirector3
        {
            /// <summary>
            /// License Key.
            /// </summary>
            public static readonly string LicenseKey = "FORMDIRECTOR3_LICENSE_KEY_PLACEHOLDER";
        }

        /// <summary>
        /// Accusoft FormFix 5 license information.
        /// </summary>
        public static class FormFix5
        {
            /// <summary>
            /// License Key.
            /// </summary>
            public static readonly string LicenseKey = "FORMFIX5_LICENSE_KEY_PLACEHOLDER";
        }
    }
}
