using Meldanix.Core;
using Meldanix.Core.Audit;

namespace Meldanix.Integrations.LOBBroker.Services
{
    /// <summary>
    /// Audit context for one broker call. It binds every audit entry to the caller's session and to
    /// one data source name. The broker calls the Log methods as it works, and each call saves
    /// exactly one entry right away.
    /// </summary>
    public class LOBBrokerServiceContext : IOperationContext
    {
        /// <summary>
        /// Every entry created here is tied to this session, so the session must be set before any
        /// Log method runs.
        /// </summary>
        private Session _session;
        /// <summary>
        /// Cleaned once at construction, so every entry from this context records the same data
        /// source value.
        /// </summary>
        private string _dataSourceName;

        /// <summary>
        /// Maps null to the literal "&lt;null&gt;" so audit rows show an explicit marker instead of
        /// a missing value. Other strings pass through unchanged: CleanArg(null) gives
        /// "&lt;null&gt;", CleanArg("") gives "", and CleanArg("ABC") gives "ABC".
        /// </summary>
        private static string CleanArg(string arg)
        {
            // Only null is replaced. Empty or whitespace strings are stored exactly as given.
            return arg == null? "<null>" : arg;
        }

        /// <summary>
        /// Constructor to pass the session and data source name to all derived objects
        /// </summary>
        /// <param name="session"></param>
        /// <param name="dataSourceName"></param>
        public LOBBrokerServiceContext(Session session, string dataSourceName)
        {
            // The session is stored as given, with no null check. A null session only surfaces
            // later, when an entry is created.
            _session = session;
            // A null data source name is recorded as "<null>" on every entry this context writes.
            _dataSourceName = CleanArg(dataSourceName);
        }

        #region IOperationContext Members

        /// <summary>
        /// LogException is used to log an Exception to the LOB audit table
        /// </summary>
        /// <param name="operationName">Name of the operation that generated the Exception</param>
        /// <param name="exceptionMessage">Message text from the Exception</param>
        public override void LogException(string operationName, string exceptionMessage)
        {
            // Called from every failure path in ExecuteOperation, so one failed call produces one
            // exception entry.
            LOBBrokerTxLogManager.ExceptionInOperation ex = AuditEntry.NewEntry<LOBBrokerTxLogManager.ExceptionInOperation>(_session);

            // The service passes the operation ID here, so this field holds an ID, not a display
            // name.
            ex.OperationName = CleanArg(operationName);
            // Only the message text is stored. The exception type and stack trace are not
            // recorded.
            ex.ExMessage = CleanArg(exceptionMessage);
            ex.DataSourceName = _dataSourceName;

            // If Save throws, the exception leaves this method and WasLogged stays unchanged.
            ex.Save();
            // Set only after a successful Save, so the flag means an entry was actually written.
            // This ordering holds in every Log method below.
            this.WasLogged = true;
        }

        /// <summary>
        /// LogLoggingFailure is used to log an Exception that was thrown while logging another Exception
        /// </summary>
        /// <param name="operationName">Name of the operation that generated the Exception</param>
        /// <param name="exceptionMessage">Message text from the Exception</param>
        public override void LogLoggingFailure(string operationName, string exceptionMessage)
        {
            // Records a failure that happened while another failure was being audited. It writes
            // its own entry type so the two cases can be told apart.
            LOBBrokerTxLogManager.LoggingFailure ex = AuditEntry.NewEntry<LOBBrokerTxLogManager.LoggingFailure>(_session);

            // Values are cleaned the same way as in LogException, so the two entry kinds can be
            // compared side by side.
            ex.OperationName = CleanArg(operationName);
            ex.ExMessage = CleanArg(exceptionMessage);
            ex.DataSourceName = _dataSourceName;

            // A failure inside this Save is not handled here and leaves WasLogged unchanged.
            ex.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogAddOnOperation is used to log the execution of an add-on/plug-in LOB operation
        /// </summary>
        /// <param name="operationName">Name of the operation that was executed</param>
        public override void LogAddOnOperation(string operationName)
        {
            // Only the operation name and data source are recorded, since add-on operations carry
            // no standard fields.
            LOBBrokerTxLogManager.AddOnOperation op = AuditEntry.NewEntry<LOBBrokerTxLogManager.AddOnOperation>(_session);

            op.OperationName = CleanArg(operationName);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGeneralQueryOperation is used to log the execution of a General Query LOB operation
        /// </summary>
        /// <param name="operationName">Name of the operation that was executed</param>
        public override void LogGeneralQueryOperation(string operationName)
        {
            // The operation name is stored in the entry's ObjectName field, not an OperationName
            // field.
            LOBBrokerTxLogManager.GeneralListOperation op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GeneralListOperation>(_session);

            op.ObjectName = CleanArg(operationName);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogVendorNameLookup is used to log the execution of a VendorNameLookup LOB operation
        /// </summary>
        /// <param name="companyID">Context of the query</param>
        /// <param name="vendorName">Search string</param>
        public override void LogVendorNameLookup(string companyID, string vendorName)
        {
            // Search inputs are stored as the caller passed them, after null cleaning, so the
            // entry shows exactly what was searched.
            LOBBrokerTxLogManager.VendorNameLookup op = AuditEntry.NewEntry<LOBBrokerTxLogManager.VendorNameLookup>(_session);

            op.CompanyID = CleanArg(companyID);
            op.VendorName = CleanArg(vendorName);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogPONumberLookup is used to log the execution of a PONumberLookup LOB operation
        /// </summary>
        /// <param name="companyID">Context of the query</param>
        /// <param name="vendorID">Parameter for the query</param>
        /// <param name="poNumber">Parameter for the query</param>
        /// <param name="poReleaseNumber">Parameter for the query</param>
        /// <param name="poCode">Parameter for the query</param>
        public override void LogPONumberLookup(string companyID, string vendorID, string poNumber, string poReleaseNumber, string poCode)
        {
            // All five purchase order fields are cleaned one by one, so a partly filled lookup
            // still saves with "<null>" in the blanks.
            LOBBrokerTxLogManager.PONumberLookup op = AuditEntry.NewEntry<LOBBrokerTxLogManager.PONumberLookup>(_session);

            op.CompanyID = CleanArg(companyID);
            op.VendorID = CleanArg(vendorID);
            op.PoNumber = CleanArg(poNumber);
            op.PoReleaseNumber = CleanArg(poReleaseNumber);
            op.PoCode = CleanArg(poCode);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogCompanyCodeLookup is used to log the execution of a CompanyCodeLookup LOB operation
        /// </summary>
        /// <param name="companyID">Context of the query</param>
        /// <param name="companyName">Parameter for the query</param>
        /// <param name="partialCompanyID">Indicates whether to search for startswith or exact match search</param>
        public override void LogCompanyCodeLookup(string companyID, string companyName, string partialCompanyID)
        {
            // The partial flag is a string, and it is stored without cleaning, so a null flag
            // stays null in the entry.
            LOBBrokerTxLogManager.CompanyCodeLookup op = AuditEntry.NewEntry<LOBBrokerTxLogManager.CompanyCodeLookup>(_session);

            op.CompanyID = CleanArg(companyID);
            op.CompanyName = CleanArg(companyName);
            op.DataSourceName = _dataSourceName;
            // Assigned unchanged, unlike the fields above it.
            op.PartialCompanyID = partialCompanyID;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogCurrencyCodeLookup is used to log the execution of a CurrencyCodeLookup LOB operation
        /// </summary>
        /// <param name="currencyID">Parameter for the query</param>
        /// <param name="currencyDescription">Parameter for the query</param>
        /// <param name="partialCurrencyID">Indicates whether to search for startswith or exact match search</param>
        public override void LogCurrencyCodeLookup(string currencyID, string currencyDescription, string partialCurrencyID)
        {
            // As with companies, the partial flag is stored raw while the ID and description are
            // cleaned.
            LOBBrokerTxLogManager.CurrencyCodeLookup op = AuditEntry.NewEntry<LOBBrokerTxLogManager.CurrencyCodeLookup>(_session);

            op.CurrencyID = CleanArg(currencyID);
            op.CurrencyDescription = CleanArg(currencyDescription);
            op.DataSourceName = _dataSourceName;
            op.PartialCurrencyID = partialCurrencyID;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogTermsLookup is used to log the execution of a TermsLookup LOB operation
        /// </summary>
        /// <param name="termsID">Parameter for the query</param>
        /// <param name="termsDescription">Parameter for the query</param>
        /// <param name="partialDescription">Indicates partial or exact search</param>
        public override void LogTermsLookup(string termsID, string termsDescription, string partialDescription)
        {
            // The partialDescription argument is stored in the entry's PartialTermsDescription
            // field, without cleaning.
            LOBBrokerTxLogManager.TermsLookup op = AuditEntry.NewEntry<LOBBrokerTxLogManager.TermsLookup>(_session);

            op.TermsID = CleanArg(termsID);
            op.TermsDescription = CleanArg(termsDescription);
            op.DataSourceName = _dataSourceName;
            op.PartialTermsDescription = partialDescription;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGLAccountCategoryLookup is used to log the execution of a GLAccountCategory LOB operation
        /// </summary>
        /// <param name="acctCatID">Parameter for the query</param>
        /// <param name="acctCatDescription">Parameter for the query</param>
        public override void LogGLAccountCategoryLookup(string acctCatID, string acctCatDescription)
        {
            // Records the category ID and description in separate fields, both cleaned.
            LOBBrokerTxLogManager.GLAccountCategoryLookup op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GLAccountCategoryLookup>(_session);

            op.AcctCatID = CleanArg(acctCatID);
            op.AcctCatDescription = CleanArg(acctCatDescription);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetAPInvoiceCount is used to log the execution of a GetAPInvoiceCount LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="invoiceNumber">Parameter for the query</param>
        /// <param name="invoiceDate">Parameter for the query</param>
        /// <param name="invoiceAmount">Parameter for the query</param>
        /// <param name="vendorID">Parameter for the query</param>
        public override void LogGetAPInvoiceCount(string companyID, string invoiceNumber, string invoiceDate, string invoiceAmount, string vendorID)
        {
            // The invoice date and amount arrive as strings and are stored as text, with no
            // parsing or formatting.
            LOBBrokerTxLogManager.GetAPInvoiceCount op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetAPInvoiceCount>(_session);

            op.CompanyID = CleanArg(companyID);
            op.InvoiceNumber = CleanArg(invoiceNumber);
            op.InvoiceDate = CleanArg(invoiceDate);
            op.InvoiceAmount = CleanArg(invoiceAmount);
            op.VendorID = CleanArg(vendorID);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetBuyer is used to log the execution of a GetBuyer LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="poNumber">Parameter for the query</param>
        public override void LogGetBuyer(string companyID, string poNumber)
        {
            // Records the company and purchase order number used to look up the buyer.
            LOBBrokerTxLogManager.GetBuyer op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetBuyer>(_session);

            op.CompanyID = CleanArg(companyID);
            op.PONumber = CleanArg(poNumber);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetPOHeader is used to log the execution of a GetPOHeader LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="poNumber">Parameter for the query</param>
        public override void LogGetPOHeader(string companyID, string poNumber)
        {
            // Same fields as the buyer and line lookups, but a separate entry type, so these
            // operations stay apart in the audit log.
            LOBBrokerTxLogManager.GetPOHeader op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetPOHeader>(_session);

            op.CompanyID = CleanArg(companyID);
            op.PONumber = CleanArg(poNumber);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetPOLines is used to log the execution of a GetPOLines LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="poNumber">Parameter for the query</param>
        public override void LogGetPOLines(string companyID, string poNumber)
        {
            // Same company and purchase order number fields as the header lookup.
            LOBBrokerTxLogManager.GetPOLines op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetPOLines>(_session);

            op.CompanyID = CleanArg(companyID);
            op.PONumber = CleanArg(poNumber);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVenMasterRecordbyVenIDNCompID is used to log the execution of a GetVenMasterRecordbyVenIDNCompID LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="vendorID">Parameter for the query</param>
        public override void LogGetVenMasterRecordbyVenIDNCompID(string companyID, string vendorID)
        {
            // Each vendor master lookup variant has its own entry type. A new variant needs a
            // matching entry type with matching fields.
            LOBBrokerTxLogManager.GetVenMasterRecordbyVenIDNCompID op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVenMasterRecordbyVenIDNCompID>(_session);

            op.CompanyID = CleanArg(companyID);
            op.VendorID = CleanArg(vendorID);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVenMasterRecordbyVenNameNCompID is used to log the execution of a GetVenMasterRecordbyVenNameNCompID LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="vendorName">Parameter for the query</param>
        public override void LogGetVenMasterRecordbyVenNameNCompID(string companyID, string vendorName)
        {
            // Both the company ID and the vendor name are cleaned before they are stored.
            LOBBrokerTxLogManager.GetVenMasterRecordbyVenNameNCompID op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVenMasterRecordbyVenNameNCompID>(_session);

            op.CompanyID = CleanArg(companyID);
            op.VendorName = CleanArg(vendorName);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVenMasterRecordbyZipCodeNCompID is used to log the execution of a GetVenMasterRecordbyZipCodeNCompID LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="zipCodes">Parameter for the query</param>
        public override void LogGetVenMasterRecordbyZipCodeNCompID(string companyID, string zipCodes)
        {
            // This method stores companyID and zipCodes exactly as passed, so a null stays null in
            // this entry type.
            LOBBrokerTxLogManager.GetVenMasterRecordbyZipCodeNCompID op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVenMasterRecordbyZipCodeNCompID>(_session);

            op.CompanyID = companyID;
            op.ZipCodes = zipCodes;
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVenMasterRecordbyPhoneNCompID is used to log the execution of a GetVenMasterRecordbyPhoneNCompID LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="phoneNumbers">Parameter for the query</param>
        public override void LogGetVenMasterRecordbyPhoneNCompID(string companyID, string phoneNumbers)
        {
            // The phone numbers arrive as one string and are stored as one field.
            LOBBrokerTxLogManager.GetVenMasterRecordbyPhoneNCompID op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVenMasterRecordbyPhoneNCompID>(_session);

            op.CompanyID = CleanArg(companyID);
            op.PhoneNumbers = CleanArg(phoneNumbers);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVenMasterRecordbyWebSiteNCompID is used to log the execution of a GetVenMasterRecordbyWebSiteNCompID LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="webSite">Parameter for the query</param>
        public override void LogGetVenMasterRecordbyWebSiteNCompID(string companyID, string webSite)
        {
            // Records the company and website used for the vendor lookup.
            LOBBrokerTxLogManager.GetVenMasterRecordbyWebSiteNCompID op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVenMasterRecordbyWebSiteNCompID>(_session);

            op.CompanyID = CleanArg(companyID);
            op.WebSite = CleanArg(webSite);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVenMasterRecordByVenAddressNCompID is used to log the execution of a GetVenMasterRecordByVenAddressNCompID LOB Operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="streetAddress">Parameter for the query</param>
        /// <param name="city">Parameter for the query</param>
        /// <param name="state">Parameter for the query</param>
        /// <param name="zipCode">Parameter for the query</param>
        public override void LogGetVenMasterRecordByVenAddressNCompID(string companyID, string streetAddress, string city,
            string state, string zipCode)
        {
            // All four address parts are cleaned separately, so any missing part shows as
            // "<null>".
            LOBBrokerTxLogManager.GetVenMasterRecordByVenAddressNCompID op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVenMasterRecordByVenAddressNCompID>(_session);

            op.CompanyID = CleanArg(companyID);
            op.StreetAddress = CleanArg(streetAddress);
            op.City = CleanArg(city);
            op.State = CleanArg(state);
            op.ZipCode = CleanArg(zipCode);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVendorMasterRecordFuzzy is used to log the execution of a GetVendorMasterRecordFuzzy LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="vendorID">Parameter for the query</param>
        /// <param name="vendorName">Parameter for the query</param>
        /// <param name="phoneNumbers">Parameter for the query</param>
        /// <param name="webSite">Parameter for the query</param>
        /// <param name="streetAddress">Parameter for the query</param>
        /// <param name="city">Parameter for the query</param>
        /// <param name="state">Parameter for the query</param>
        /// <param name="zipCode">Parameter for the query</param>
        public override void LogGetVendorMasterRecordFuzzy(string companyID, string vendorID, string vendorName,
            string phoneNumbers, string webSite, string streetAddress, string city, string state, string zipCode)
        {
            // Records every search input, all nine cleaned, so the entry shows which inputs drove
            // the fuzzy match.
            LOBBrokerTxLogManager.GetVendorMasterRecordFuzzy op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVendorMasterRecordFuzzy>(_session);

            op.CompanyID = CleanArg(companyID);
            op.VendorID = CleanArg(vendorID);
            op.VendorName = CleanArg(vendorName);
            op.PhoneNumbers = CleanArg(phoneNumbers);
            op.WebSite = CleanArg(webSite);
            op.StreetAddress = CleanArg(streetAddress);
            op.City = CleanArg(city);
            op.State = CleanArg(state);
            op.ZipCode = CleanArg(zipCode);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVenMasterRecordbyBankAccountNumber is used to log the execution of a GetVenMasterRecordbyBankAccountNumber LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="bankAcctNumber">Parameter for the query</param>
        public override void LogGetVenMasterRecordbyBankAccountNumber(string companyID, string bankAcctNumber)
        {
            // The method name says BankAccountNumber, but it writes the BankAcctNCompID entry
            // type.
            LOBBrokerTxLogManager.GetVenMasterRecordbyBankAcctNCompID op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVenMasterRecordbyBankAcctNCompID>(_session);

            op.CompanyID = CleanArg(companyID);
            op.BankAcctNumber = CleanArg(bankAcctNumber);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVenMasterRecordbyPONumNCompID is used to log the execution of a GetVenMasterRecordbyPONumNCompID LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="poNumber">Parameter for the query</param>
        public override void LogGetVenMasterRecordbyPONumNCompID(string companyID, string poNumber)
        {
            // Writes the entry type spelled PoNum, while the method name uses PONum.
            LOBBrokerTxLogManager.GetVenMasterRecordbyPoNumNCompID op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVenMasterRecordbyPoNumNCompID>(_session);

            op.CompanyID = CleanArg(companyID);
            op.PONumber = CleanArg(poNumber);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVenMasterRecordbyTaxID is used to log the execution of a GetVenMasterRecordbyTaxID LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="taxID">Parameter for the query</param>
        public override void LogGetVenMasterRecordbyTaxID(string companyID, string taxID)
        {
            // Writes the entry type spelled TaxId, while the method name uses TaxID.
            LOBBrokerTxLogManager.GetVenMasterRecordbyTaxIdNCompID op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVenMasterRecordbyTaxIdNCompID>(_session);

            op.CompanyID = CleanArg(companyID);
            op.TaxID = CleanArg(taxID);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGetVenMasterRecordbyVATID is used to log the execution of a GetVenMasterRecordbyVATID LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="vatID">Parameter for the query</param>
        public override void LogGetVenMasterRecordbyVATID(string companyID, string vatID)
        {
            // Writes the entry type spelled VatID, while the method name uses VATID.
            LOBBrokerTxLogManager.GetVenMasterRecordbyVatIDNCompID op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GetVenMasterRecordbyVatIDNCompID>(_session);

            op.CompanyID = CleanArg(companyID);
            op.VatID = CleanArg(vatID);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGLAccountLookup is used to log the execution of a GLAccountLookup LOB operation
        /// </summary>
        /// <param name="searchID">Parameter passed via the request</param>
        /// <param name="searchDescription">Parameter passed via the request</param>
        /// <param name="segmentPath">Parameter passed via the request</param>
        public override void LogGLAccountLookup(string searchID, string searchDescription, string segmentPath)
        {
            // The search ID and description are stored in the generic ID and Name fields.
            LOBBrokerTxLogManager.GLAccountLookup op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GLAccountLookup>(_session);

            op.ID = CleanArg(searchID);
            op.Name = CleanArg(searchDescription);
            op.SegmentPath = CleanArg(segmentPath);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogGLDataElementLookup is used to log the execution of a GLDataElementLookup LOB operation
        /// </summary>
        /// <param name="searchID">Parameter passed via the request</param>
        /// <param name="searchDescription">Parameter passed via the request</param>
        /// <param name="dataElement">Parameter passed via the request</param>
        /// <param name="segmentPath">Parameter passed via the request</param>
        public override void LogGLDataElementLookup(string searchID, string searchDescription, string dataElement, string segmentPath)
        {
            // Uses the same ID and Name fields as the account lookup, plus the data element being
            // searched.
            LOBBrokerTxLogManager.GLDataElementLookup op = AuditEntry.NewEntry<LOBBrokerTxLogManager.GLDataElementLookup>(_session);

            op.ID = CleanArg(searchID);
            op.Name = CleanArg(searchDescription);
            op.DataElement = CleanArg(dataElement);
            op.SegmentPath = CleanArg(segmentPath);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogPostNonPOInvoice is used to log the execution of a PostNonPOInvoice LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="vendorID">Parameter for the query</param>
        /// <param name="invoiceNumber">Parameter for the query</param>
        public override void LogPostNonPOInvoice(string companyID, string vendorID, string invoiceNumber)
        {
            // Records a posting, not a lookup, so the entry names the invoice that was sent to the
            // data source.
            LOBBrokerTxLogManager.PostNonPOInvoice op = AuditEntry.NewEntry<LOBBrokerTxLogManager.PostNonPOInvoice>(_session);

            op.CompanyID = CleanArg(companyID);
            op.VendorID = CleanArg(vendorID);
            op.InvoiceNumber = CleanArg(invoiceNumber);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogPostPOInvoice is used to log the execution of a PostPOInvoice LOB operation
        /// </summary>
        /// <param name="companyID">Parameter for the query</param>
        /// <param name="vendorID">Parameter for the query</param>
        /// <param name="invoiceNumber">Parameter for the query</param>
        /// <param name="poNumber">Parameter for the query</param>
        public override void LogPostPOInvoice(string companyID, string vendorID, string invoiceNumber, string poNumber)
        {
            // Like the non-purchase-order posting, plus the purchase order number the invoice is
            // matched against.
            LOBBrokerTxLogManager.PostPOInvoice op = AuditEntry.NewEntry<LOBBrokerTxLogManager.PostPOInvoice>(_session);

            op.CompanyID = CleanArg(companyID);
            op.VendorID = CleanArg(vendorID);
            op.InvoiceNumber = CleanArg(invoiceNumber);
            op.PoNumber = CleanArg(poNumber);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        /// <summary>
        /// LogActivityLookup is used to log the execution of an ActivityLookup LOB operation
        /// </summary>
        /// <param name="activity">Activity value for the query</param>
        /// <param name="description">Description value for the query</param>
        public override void LogActivityLookup(string activity, string description)
        {
            // Records the activity and description search values, both cleaned.
            LOBBrokerTxLogManager.ActivityLookup op = AuditEntry.NewEntry<LOBBrokerTxLogManager.ActivityLookup>(_session);

            op.Activity = CleanArg(activity);
            op.Description = CleanArg(description);
            op.DataSourceName = _dataSourceName;

            op.Save();
            this.WasLogged = true;
        }

        #endregion
    }
}
