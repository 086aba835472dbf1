/*
 * Resolves an operation name to the text of an XSD schema embedded in the assembly. Two static
 * tables map each operation key to a schema file name, one for requests and one for responses.
 * GetRequestXsd picks the table from its flag, looks the key up with GetRequestXsdFile, and reads
 * the matching manifest resource with GetResourceData. An unknown operation yields an empty
 * string. Nothing is cached, so each call reads the resource again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Meldanix.Integrations.LOBBroker.Schemas
{
    /// <summary>
    /// Instances hold no state of their own. Both tables are static and shared by every instance,
    /// and are only read after type initialisation. A duplicate key in either initializer would
    /// make Add throw when the type is first used.
    /// </summary>
    public class SchemaDictionary
    {
        /*
         * Create a dictionary of every request xsd file. The responses will be put in a second dictionary
         */

        // Keys are functions available in the integration, values are the corresponding xsd file names
        // ie key is GetCompanyList, value for response is CompanyListResponse.xsd
        private static Dictionary<string, string> _requestSchemas = new Dictionary<string, string>()
        {
            { "GetCompanyList", "VoidRequest.xsd" },
            { "GetVendorList", "VoidRequest.xsd" },
            { "GetTermsList", "VoidRequest.xsd" },
            { "GetCurrencyCodesList", "VoidRequest.xsd" },
            { "GetProcessLevelList", "ProcessLevelListRequest.xsd" },
            { "GetPONumberOpenList", "VoidRequest.xsd" },
            { "GetAccountCategoryList", "VoidRequest.xsd" },
            { "GetGeneralLedgerSegments", "VoidRequest.xsd" },
            { "GetGLStructure", "VoidRequest.xsd" },
            { "GetFinancialWorktags", "VoidRequest.xsd" },
            { "GetVendorInvoices", "VendorInvoicesRequest.xsd" },
            { "CancelSupplierInvoice", "VendorInvoicesRequest.xsd" },
            { "GetActivityList", "VoidRequest.xsd" },
            { "GLAccountCategoryLookup", "AccountCategoryListRequest.xsd" },
            { "GetAPInvoiceCount", "APInvoiceCountRequest.xsd" },
            { "PostPOInvoice", "APInvoicePostingRequest.xsd" },
            { "PostNonPOInvoice", "APInvoicePostingRequest.xsd" },
            { "GetBuyer", "POHeaderRequest.xsd" },
            { "GLAccountLookup",  "GeneralLedgerLookupRequest.xsd" },
            { "GLDataElementLookup",  "GLDataElementLookupRequest.xsd" },
            { "GetPOHeader", "POHeaderRequest.xsd" },
            { "GetPOLines", "POHeaderRequest.xsd" },
            { "PONumberLookup", "PONumberOpenListRequest.xsd" },
            { "VendorNameLookup", "VendorInfoRequest.xsd" },
            { "CompanyLookup", "CompanyListRequest.xsd" },
            { "CurrencyCodesLookup", "CurrencyCodesListRequest.xsd" },
            { "TermsLookup", "TermsListRequest.xsd" },
            { "GetVendorMasterRecord", "VendorMasterRecordInfoRequest.xsd" },
            { "GetVenMasterRecordbyVenIDNCompID", "VendorMasterRecordInfoRequest.xsd" },
            { "GetVenMasterRecordbyTaxID", "VendorMasterRecordInfoRequest.xsd" },
            { "GetVenMasterRecordbyVATID", "VendorMasterRecordInfoRequest.xsd" },
            { "GetVenMasterRecordbyPONumNCompID", "VendorMasterRecordInfoRequest.xsd" },
            { "GetVenMasterRecordbyBankAccountNumber", "VendorMasterRecordInfoRequest.xsd" },
            { "GetVenMasterRecordbyPhoneNCompID", "VendorMasterRecordInfoRequest.xsd" },
            { "GetVenMasterRecordbyZipCodeNCompID", "VendorMasterRecordInfoRequest.xsd" },
            { "GetVenMasterRecordByVenAddressNCompID", "VendorMasterRecordInfoRequest.xsd" },
            { "GetVenMasterRecordbyWebSiteNCompID", "VendorMasterRecordInfoRequest.xsd" },
            { "GetVenMasterRecordbyVenNameNCompID", "VendorMasterRecordInfoRequest.xsd" },
            { "WorktagLookupOp", "WorktagsRequest.xsd" },
            { "PostingExport", "VoidRequest.xsd" },
            { "ActivityLookup", "ActivityListRequest.xsd" }
        };
        /// <summary>
        /// Lists the same operation keys as the request table, so a new operation needs an entry in
        /// both. Lookups use the default case-sensitive string comparer, so callers must match
        /// spelling exactly, such as the capital B in "GetVenMasterRecordByVenAddressNCompID" where
        /// its neighbours use "by".
        /// </summary>
        private static Dictionary<string, string> _responseSchemas = new Dictionary<string, string>()
        {
            { "GetCompanyList", "CompanyListResponse.xsd" },
            { "GetVendorList", "VendorListResponse.xsd" },
            { "GetTermsList", "TermsListResponse.xsd" },
            { "GetCurrencyCodesList", "CurrencyCodesListResponse.xsd" },
            { "GetProcessLevelList", "ProcessLevelListResponse.xsd" },
            { "GetPONumberOpenList", "PONumberOpenListResponse.xsd" },
            { "GetAccountCategoryList", "AccountCategoryListResponse.xsd" },
            { "GetGeneralLedgerSegments", "GeneralLedgerSegmentsResponse.xsd" },
            { "GetGLStructure", "GeneralLedgerStructureResponse.xsd" },
            { "GetFinancialWorktags", "WorktagsResponse.xsd" },
            { "GetVendorInvoices", "VendorInvoicesResponse.xsd" },
            { "CancelSupplierInvoice", "VendorInvoicesResponse.xsd" },
            { "GetActivityList", "ActivityListResponse.xsd" },
            { "GLAccountCategoryLookup", "AccountCategoryListResponse.xsd" },
            { "GetAPInvoiceCount", "APInvoiceCountResponse.xsd" },
            { "PostPOInvoice", "APInvoicePostingResponse.xsd" },
            { "PostNonPOInvoice", "APInvoicePostingResponse.xsd" },
            { "GetBuyer", "BuyerResponse.xsd" },
            { "GLAccountLookup",  "GeneralLedgerLookupResponse.xsd" },
            { "GLDataElementLookup",  "GLDataElementLookupResponse.xsd" },
            { "GetPOHeader", "POHeaderResponse.xsd" },
            { "GetPOLines", "POLinesResponse.xsd" },
            { "PONumberLookup", "PONumberOpenListResponse.xsd" },
            { "VendorNameLookup", "VendorListResponse.xsd" },
            { "CompanyLookup", "CompanyListResponse.xsd" },
            { "CurrencyCodesLookup", "CurrencyCodesListResponse.xsd" },
            { "TermsLookup", "TermsListResponse.xsd" },
            { "GetVendorMasterRecord", "VendorMasterRecordInfoResponse.xsd" },
            { "GetVenMasterRecordbyVenIDNCompID", "VendorMasterRecordInfoResponse.xsd" },
            { "GetVenMasterRecordbyTaxID", "VendorMasterRecordInfoResponse.xsd" },
            { "GetVenMasterRecordbyVATID", "VendorMasterRecordInfoResponse.xsd" },
            { "GetVenMasterRecordbyPONumNCompID", "VendorMasterRecordInfoResponse.xsd" },
            { "GetVenMasterRecordbyBankAccountNumber", "VendorMasterRecordInfoResponse.xsd" },
            { "GetVenMasterRecordbyPhoneNCompID", "VendorMasterRecordInfoResponse.xsd" },
            { "GetVenMasterRecordbyZipCodeNCompID", "VendorMasterRecordInfoResponse.xsd" },
            { "GetVenMasterRecordByVenAddressNCompID", "VendorMasterRecordInfoResponse.xsd" },
            { "GetVenMasterRecordbyWebSiteNCompID", "VendorMasterRecordInfoResponse.xsd" },
            { "GetVenMasterRecordbyVenNameNCompID", "VendorMasterRecordInfoResponse.xsd" },
            { "WorktagLookupOp", "WorktagsResponse.xsd" },
            { "PostingExport", "APInvoicePostingResponse.xsd" },
            { "ActivityLookup", "ActivityListResponse.xsd" }
        };

        /// <summary>
        /// Despite its name, it returns the response schema when bRequest is false. For example,
        /// ("GetBuyer", true) maps to "POHeaderRequest.xsd", while ("GetBuyer", false) maps to
        /// "BuyerResponse.xsd", read from the resource
        /// "Meldanix.Integrations.LOBBroker.CanonicalSchemas.BuyerResponse.xsd".
        /// </summary>
        public string GetRequestXsd(string operationID, bool bRequest)
        {
            string sxsd = GetRequestXsdFile(operationID, bRequest);

            string schema = string.Empty;
            // A key missing from the table comes back as null, and this check turns that into an
            // empty result instead of a resource lookup.
            if (!string.IsNullOrWhiteSpace(sxsd))
                schema = GetResourceData(sxsd);

            return schema;
        }

        private string GetRequestXsdFile(string operationID, bool bRequest)
        {
            // The flag only selects the table. The key format is the same in both.
            Dictionary<string, string> dicSchemas = bRequest ? _requestSchemas : _responseSchemas;
            string sxsd = string.Empty;
            // On a miss, TryGetValue sets the out value to null and overwrites the empty-string
            // initialiser, so callers must handle null. A null operationID makes TryGetValue throw
            // ArgumentNullException.
            dicSchemas.TryGetValue(operationID, out sxsd);

            return sxsd;
        }

        /// <summary>
        /// Opens the embedded resource stream from the assembly that contains this code and returns
        /// its whole text. The resource name must match the file name exactly, including case.
        /// </summary>
        private string GetResourceData(string xsdName)
        {
            String resourceName = String.Empty;
            String retString = String.Empty;

            // The manifest resource name is the prefix plus the file name, e.g. "VoidRequest.xsd"
            // becomes "Meldanix.Integrations.LOBBroker.CanonicalSchemas.VoidRequest.xsd". Renaming
            // the folder or default namespace changes this prefix.
            resourceName = string.Format("Meldanix.Integrations.LOBBroker.CanonicalSchemas.{0}", xsdName);

            // When using Reflection on managed assemblies use the friendly name, not the file name.
            using (var stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                // StreamReader uses UTF-8 by default and detects a byte-order mark. If a file name
                // is mapped but no resource has that name, the stream is null and this constructor
                // throws ArgumentNullException. Only unmapped operations produce an empty string.
                using (StreamReader reader = new StreamReader(stream))
                {
                    retString = reader.ReadToEnd();
                }
            }

            // Returns the full schema text as read, with no parsing or validation.
            return retString;
        }
    }
}
