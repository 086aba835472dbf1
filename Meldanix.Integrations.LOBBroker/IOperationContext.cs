/*
 * Base operation context whose hooks receive lookups, postings, failures and operation starts.
 * Every method here has an empty body, so calling one on this class does nothing, and a subclass
 * overrides only the hooks it needs. Each hook receives the search values of one call as strings,
 * such as company, vendor, PO or GL account fields.
 */
namespace Meldanix.Integrations.LOBBroker
{
	/// <summary>
	/// Abstract Operation Context
	/// </summary>
	public abstract class IOperationContext
	{
		/// <summary>
		/// Starts false; only this class and its subclasses can set it, so other callers can only
		/// read it.
		/// </summary>
		public bool WasLogged { get; protected set; } = false;

		/// <summary>
		/// Receives the operation name and exception text; the base class records neither.
		/// </summary>
		public virtual void LogException(string operationName, string exceptionMessage)
		{ }

		/// <summary>
		/// Takes the same arguments as LogException, and the base class ignores them.
		/// </summary>
		public virtual void LogLoggingFailure(string operationName, string exceptionMessage )
		{ }

		///<summary>
		/// Called when an AddOn operation starts.
		///</summary>
		///<param name="operationName">Name of the AddOn operation</param>
		public virtual void LogAddOnOperation(string operationName)
		{ }

		/// <summary>
		/// Called when a general query operation starts.
		/// </summary>
		/// <param name="operationName">Name of the general query operation</param>
		public virtual void LogGeneralQueryOperation(string operationName)
		{ }

		/// <summary>
		/// Each lookup hook from here on takes the identifiers and search terms of one lookup as
		/// separate strings, and the subclass decides which of them to record.
		/// </summary>
		public virtual void LogVendorNameLookup(string companyID, string vendorName)
		{ }

		public virtual void LogPONumberLookup(string companyID, string vendorID, string poNumber, string poReleaseNumber, string poCode)
		{ }

		public virtual void LogCompanyCodeLookup(string companyID, string companyName, string partialCompanyID)
		{ }

		public virtual void LogCurrencyCodeLookup(string currencyID, string currencyDescription, string partialCurrencyID)
		{ }

		public virtual void LogTermsLookup(string termsID, string termsDescription, string partialDescription)
		{ }

		public virtual void LogGLAccountCategoryLookup(string acctCatID, string acctCatDescription)
		{ }

		public virtual void LogGetVenMasterRecordbyVenIDNCompID(string companyID, string vendorID)
		{ }

		public virtual void LogGetVenMasterRecordbyVenNameNCompID(string companyID, string vendorName)
		{ }

		public virtual void LogGetVenMasterRecordbyZipCodeNCompID(string companyID, string zipCodes)
		{ }

		public virtual void LogGetVenMasterRecordbyPhoneNCompID(string companyID, string phoneNumbers)
		{ }

		public virtual void LogGetVenMasterRecordbyWebSiteNCompID(string companyID, string webSite)
		{ }

		public virtual void LogGetVenMasterRecordByVenAddressNCompID(string companyID, string streetAddress, string city, string state, string zipCode)
		{ }

		/// <summary>
		/// The fuzzy hook receives every vendor search field at once, so an override sees the full
		/// set of criteria of one call.
		/// </summary>
		public virtual void LogGetVendorMasterRecordFuzzy(string companyID, string vendorID, string vendorName, string phoneNumbers, string webSite, string streetAddress, string city, string state, string zipCode)
		{ }

		public virtual void LogGetVenMasterRecordbyBankAccountNumber(string companyID, string bankAcctNumber)
		{ }

		public virtual void LogGetVenMasterRecordbyPONumNCompID(string companyID, string poNumber)
		{ }

		public virtual void LogGetVenMasterRecordbyTaxID(string companyID, string taxID)
		{ }

		public virtual void LogGetVenMasterRecordbyVATID(string companyID, string vatID)
		{ }

		/// <summary>
		/// Log data for a call to GetGLAccount
		/// </summary>
		public virtual void LogGLAccountLookup(string searchID, string searchDescription, string segmentPath)
		{ }

		/// <summary>
		/// Log data for a call to GetAccounts
		/// </summary>
		public virtual void LogGLDataElementLookup(string searchID, string searchDescription, string dataElement, string segmentPath)
		{ }

		/// <summary>
		/// The invoice date and amount arrive as strings, so any parsing or formatting is left to
		/// the override.
		/// </summary>
		public virtual void LogGetAPInvoiceCount(string companyID, string invoiceNumber, string invoiceDate, string invoiceAmount, string vendorID)
		{ }

		public virtual void LogGetBuyer(string companyID, string poNumber)
		{ }

		public virtual void LogGetPOHeader(string companyID, string poNumber)
		{ }

		public virtual void LogGetPOLines(string companyID, string poNumber)
		{ }

		/// <summary>
		/// The posting hooks take the invoice number with company and vendor, and the PO variant
		/// adds the PO number.
		/// </summary>
		public virtual void LogPostNonPOInvoice(string companyID, string vendorID, string invoiceNumber)
		{ }

		public virtual void LogPostPOInvoice(string companyID, string vendorID, string invoiceNumber, string poNumber)
		{ }

		public virtual void LogActivityLookup(string activity, string description)
		{ }
	}
}
