/*
 * String error codes grouped by area: session and licensing, a missing response, DICOM and VNA
 * DICOM, and cryptography.
 */
namespace Meldanix.Types
{
	/// <summary>
	/// These are const, so their values are copied into callers at compile time, and a change
	/// reaches another assembly only when that assembly is rebuilt.
	/// </summary>
	public static class ErrorCodes
	{
		// Session exceptions
		public const string SessionAuthenticationFailedException = "SESSION_AUTHENTICATION_FAILED";
		/// <summary>
		/// A password-policy lock and a session user lock have separate codes, so code that looks
		/// for a locked account has to check both.
		/// </summary>
		public const string PasswordPolicyAccountLockedException = "PASSWORD_ACCOUNTLOCKED";
		public const string UserAccountLockedException = "SESSION_USER_ACCOUNT_LOCKED";
		public const string SystemLockedOutException = "SESSION_SYSTEM_LOCKEDOUT";
		/// <summary>
		/// The three licensing codes are distinct strings: invalid licensing, no licenses left, and
		/// no concurrent licenses left.
		/// </summary>
		public const string InvalidLicensingException = "INVALID_LICENSING";
		public const string MaxLicensesException = "MAX_LICENSES";
		public const string MaxConcurrentLicensesException = "MAX_CONCURRENT_LICENSES";
		public const string SessionNotFoundException = "SESSION_NOT_FOUND";
		public const string GACAssemblyNotFoundException = "GAC_ASSEMBLY_NOT_FOUND";
		public const string LicenseNotAvailableException = "LICENSE_NOT_AVAILABLE";

		public const string MissingResponseException = "MISSINGRESPONSE";

        /// <summary>
        /// The DICOM codes start with DICOM_ and the VNA ones with VNA_DICOM_, so matching on the
        /// DICOM_ prefix alone misses the VNA codes.
        /// </summary>
        public const string DICOMLicensingException = "DICOM_INVALID_LICENSING";
        public const string DICOMVendorNotSupportedException = "DICOM_VENDOR_NOT_SUPPORTED_EXCEPTION";
        public const string DICOMParameterException = "DICOM_PARAMETER_EXCEPTION";
        public const string DICOMException = "DICOM_EXCEPTION";
        public const string VNADICOMException = "VNA_DICOM_EXCEPTION";
        public const string VNADICOMViewTemplateException = "VNA_DICOM_VIEW_TEMPLATE_EXCEPTION";
		
		/// <summary>
		/// The crypto codes share no prefix, so compare whole strings rather than prefixes.
		/// </summary>
		public const string CryptoInvalidEncryptionException = "INVALID_ENCRYPTION";
		public const string CryptoUnableToDecryptException = "UNABLE_TO_DECRYPT";
		public const string CryptoUnableToEncryptException = "UNABLE_TO_ENCRYPT";
		public const string CryptoEqualityException = "UNABLE_TO_DETERMINE_EQUALITY";
		public const string CryptoObjectException = "UNABLE_TO_OBTAIN_CRYPTO_OBJECT";
		public const string CryptoException = "CRYPTO_EXCEPTION";
		public const string CryptoAlgorithmException = "UNABLE_TO_DETERMINE_ALGORITHM";
		public const string CryptoContextException = "UNABLE_TO_DETERMINE_CONTEXT";
	}
}
