/*
 * Defines audit message classes for data broker calls against line-of-business data sources, all
 * nested in a static holder class. Each class fixes a sub-action code through OpSubAction; the
 * codes run from 1 to 30 and none repeats in this file. FormatMessage builds the text by handing a
 * resource key and the class's values to GetTranslatedString. The two exception classes draw
 * OperationName, DataSourceName and ExMessage from their base; the other classes inherit
 * DataSourceName and, for most, CompanyID, and add lookup-specific string properties. Two pairs
 * use inheritance: GLDataElementLookup extends GLAccountLookup, and PostPOInvoice extends
 * PostNonPOInvoice, each reusing the parent's properties while supplying its own code and text.
 */
using Meldanix.Core;

namespace Meldanix.Core.Audit
{
    /// <summary>
    /// Data broker transaction logging
    /// </summary>
    public static class LOBBrokerTxLogManager
    {

        #region Exception Messages
        /// <summary>
        /// The two exception classes pass the same three values in the same order and differ only
        /// in their code, 1 or 2, and their resource key.
        /// </summary>
        public class ExceptionInOperation : LOBBrokerTxLogExceptionBase
        {
            protected sealed override long OpSubAction { get { return 1; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_OPERATION_EXCEPTION", OperationName, DataSourceName, ExMessage);
            }
        }
        public class LoggingFailure : LOBBrokerTxLogExceptionBase
        {
            protected sealed override long OpSubAction { get { return 2; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_OPER_LOG_EXCEPTION", OperationName, DataSourceName, ExMessage);
            }
        }
        #endregion

        #region Operation Messages
        /// <summary>
        /// Here OperationName is declared on the class itself rather than inherited, and it is
        /// logged with the data source.
        /// </summary>
        public class AddOnOperation : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 3; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_ADDON_OPERATION", OperationName, DataSourceName);
            }
            public string OperationName { get; set; }
        }
        /// <summary>
        /// ObjectName takes the first position in the general list query text.
        /// </summary>
        public class GeneralListOperation : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 4; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_GENERAL_LIST_QUERY", ObjectName, DataSourceName);
            }
            public string ObjectName { get; set; }
        }
        #endregion

        #region Monitoring Messages
        /// <summary>
        /// Every operation and lookup message in this file passes DataSourceName as its last
        /// argument. The values in front of it are the search inputs, stored as strings exactly as
        /// the caller set them.
        /// </summary>
        public class VendorNameLookup : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 5; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VENDOR_NAME_LOOKUP", CompanyID, VendorName, DataSourceName);
            }
            public string VendorName { get; set; }
        }
        /// <summary>
        /// Six values are passed: company, PO number, release number, PO code, vendor and data
        /// source. Any property the caller leaves unset is passed as null.
        /// </summary>
        public class PONumberLookup : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 6; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_PO_LOOKUP", CompanyID, PoNumber, PoReleaseNumber, PoCode, VendorID, DataSourceName);
            }
            public string VendorID { get; set; }
            public string PoNumber { get; set; }
            public string PoReleaseNumber { get; set; }
            public string PoCode { get; set; }
        }
        /// <summary>
        /// Codes follow no declaration order: this class and the next two use 27 to 29. A new class
        /// needs a value that no other class here uses, and 30 is currently the highest.
        /// </summary>
        public class CompanyCodeLookup : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 27; } }
            protected sealed override string FormatMessage()
            {
                // The partial input is passed first, followed by the matched company ID and name.
                return GetTranslatedString("STR_RC_LOBBR_LOGX_COMPANYCODE_LOOKUP", PartialCompanyID, CompanyID, CompanyName, DataSourceName);
            }
            public string CompanyName { get; set; }
            public string PartialCompanyID { get; set; }
        }
        public class CurrencyCodeLookup : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 28; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_CURRENCYCODE_LOOKUP", PartialCurrencyID, CurrencyID, CurrencyDescription, DataSourceName);
            }
            public string CurrencyID { get; set; }
            public string PartialCurrencyID { get; set; }
            public string CurrencyDescription { get; set; }
        }
        /// <summary>
        /// Like the currency, GL and activity lookups, this one passes no CompanyID.
        /// </summary>
        public class TermsLookup : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 29; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_TERMS_LOOKUP", TermsID, TermsDescription, PartialTermsDescription, DataSourceName);
            }
            public string TermsID { get; set; }
            public string TermsDescription { get; set; }
            public string PartialTermsDescription { get; set; }
        }
        public class GLAccountCategoryLookup : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 7; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_GLACCTCAT_LOOKUP", AcctCatID, AcctCatDescription, DataSourceName);
            }
            public string AcctCatID { get; set; }
            public string AcctCatDescription { get; set; }
        }
        /// <summary>
        /// InvoiceDate and InvoiceAmount are strings, so they are logged as the caller formatted
        /// them; no date or number formatting is applied here.
        /// </summary>
        public class GetAPInvoiceCount : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 21; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_APINVCOUNT_LOOKUP", CompanyID, InvoiceNumber, InvoiceDate, InvoiceAmount, VendorID, DataSourceName);
            }
            public string InvoiceNumber { get; set; }
            public string InvoiceDate { get; set; }
            public string InvoiceAmount { get; set; }
            public string VendorID { get; set; }
        }
        public class GetBuyer : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 22; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_PO_BUYER_LOOKUP", CompanyID, PONumber, DataSourceName);
            }
            public string PONumber { get; set; }
        }
        public class GetPOHeader : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 23; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_PO_HEADER_LOOKUP", CompanyID, PONumber, DataSourceName);
            }
            public string PONumber { get; set; }
        }
        public class GetPOLines : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 24; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_PO_LINES_LOOKUP", CompanyID, PONumber, DataSourceName);
            }
            public string PONumber { get; set; }
        }
        /// <summary>
        /// The vendor master lookups hold codes 8 through 18 in declaration order. Each one logs
        /// CompanyID first and the data source last, with its own search keys in between.
        /// </summary>
        public class GetVenMasterRecordbyVenIDNCompID : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 8; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_ID", CompanyID, VendorID, DataSourceName);
            }
            public string VendorID { get; set; }
        }
        public class GetVenMasterRecordbyVenNameNCompID : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 9; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_NAME", CompanyID, VendorName, DataSourceName);
            }
            public string VendorName { get; set; }
        }
        public class GetVenMasterRecordbyZipCodeNCompID : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 10; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_ZIP", CompanyID, ZipCodes, DataSourceName);
            }
            public string ZipCodes { get; set; }
        }
        public class GetVenMasterRecordbyPhoneNCompID : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 11; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_PHONE", CompanyID, PhoneNumbers, DataSourceName);
            }
            public string PhoneNumbers { get; set; }
        }
        public class GetVenMasterRecordbyWebSiteNCompID : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 12; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_WEBSITE", CompanyID, WebSite, DataSourceName);
            }
            public string WebSite { get; set; }
        }
        public class GetVenMasterRecordByVenAddressNCompID : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 13; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_ADDR", CompanyID, StreetAddress, City, State, ZipCode, DataSourceName);
            }
            public string StreetAddress { get; set; }
            public string City { get; set; }
            public string State { get; set; }
            public string ZipCode { get; set; }
        }
        /// <summary>
        /// The fuzzy lookup passes every key it can take, ten values in all, so any key the caller
        /// did not supply still goes in, as null. In the call, phone comes before web site, which
        /// is not the order the properties are declared in; only the argument order affects the
        /// text.
        /// </summary>
        public class GetVendorMasterRecordFuzzy : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 14; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_FUZZY_LOOKUP", CompanyID, VendorID, VendorName, PhoneNumbers, WebSite, StreetAddress, City, State, ZipCode, DataSourceName);
            }
            public string VendorID { get; set; }
            public string VendorName { get; set; }
            public string WebSite { get; set; }
            public string PhoneNumbers { get; set; }
            public string StreetAddress { get; set; }
            public string City { get; set; }
            public string State { get; set; }
            public string ZipCode { get; set; }
        }
        public class GetVenMasterRecordbyBankAcctNCompID : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 15; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_BANKACCT", CompanyID, BankAcctNumber, DataSourceName);
            }
            public string BankAcctNumber { get; set; }
        }
        public class GetVenMasterRecordbyPoNumNCompID : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 16; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_PO", CompanyID, PONumber, DataSourceName);
            }
            public string PONumber { get; set; }
        }
        public class GetVenMasterRecordbyTaxIdNCompID : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 17; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_TAXID", CompanyID, TaxID, DataSourceName);
            }
            public string TaxID { get; set; }
        }
        public class GetVenMasterRecordbyVatIDNCompID : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 18; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_VEND_LOOKUP_BY_VATID", CompanyID, VatID, DataSourceName);
            }
            public string VatID { get; set; }
        }
        /// <summary>
        /// OpSubAction and FormatMessage are left unsealed here. Sealing them would stop
        /// GLDataElementLookup, which overrides both, from compiling.
        /// </summary>
        public class GLAccountLookup : LOBBrokerTxLogItemMessageBase
        {
            protected override long OpSubAction { get { return 19; } }
            protected override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_GL_ACCT_LOOKUP", SegmentPath, ID, Name, DataSourceName);
            }
            public string ID { get; set; }
            public string Name { get; set; }
            public string SegmentPath { get; set; }
        }
        /// <summary>
        /// This class inherits ID, Name and SegmentPath and puts DataElement in front of them. Its
        /// sealed overrides end the chain, so no further subclass can change code 20 or its text.
        /// </summary>
        public class GLDataElementLookup : GLAccountLookup
        {
            protected sealed override long OpSubAction { get { return 20; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_GL_DATA_LOOKUP", DataElement, SegmentPath, ID, Name, DataSourceName);
            }
            public string DataElement { get; set; }
        }
        /// <summary>
        /// These overrides stay unsealed because PostPOInvoice replaces both of them. It swaps code
        /// 25 for 26 and inserts PoNumber between the vendor and the company.
        /// </summary>
        public class PostNonPOInvoice : LOBBrokerTxLogItemMessageBase
        {
            protected override long OpSubAction { get { return 25; } }
            protected override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_INV_POST_NONPO", InvoiceNumber, VendorID, CompanyID, DataSourceName);
            }
            public string InvoiceNumber { get; set; }
            public string VendorID { get; set; }
        }
        /// <summary>
        /// InvoiceNumber and VendorID are reused from PostNonPOInvoice. An instance of this class
        /// is also a PostNonPOInvoice, so a type test for that class matches PO postings as well.
        /// </summary>
        public class PostPOInvoice : PostNonPOInvoice
        {
            protected sealed override long OpSubAction { get { return 26; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_INV_POST_PO", InvoiceNumber, VendorID, PoNumber, CompanyID, DataSourceName);
            }
            public string PoNumber { get; set; }
        }
        /// <summary>
        /// The activity and its description are logged with no company, followed by the data
        /// source.
        /// </summary>
        public class ActivityLookup : LOBBrokerTxLogItemMessageBase
        {
            protected sealed override long OpSubAction { get { return 30; } }
            protected sealed override string FormatMessage()
            {
                return GetTranslatedString("STR_LOBBR_LOGX_ACTIVITY_LOOKUP", Activity, Description, DataSourceName);
            }
            public string Activity { get; set; }
            public string Description { get; set; }
        }
        #endregion
    }
}
