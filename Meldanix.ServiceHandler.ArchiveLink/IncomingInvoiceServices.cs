/*
 * Sends invoice data to the ERP destination matched by sender ID in the configured data source,
 * either as a new invoice or a parked one, and links the result to the document. Rendition-based
 * entry points first read the document's rendition as an XML string, then take the same path as
 * callers that pass the XML directly. Only when the service reports no errors is the object key
 * built from document number and fiscal year and passed to
 * GenericLinkingServices.GenerateCompleteLink. The detail lookups resolve the destination the same
 * way and read back an invoice by number and year.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using Meldanix.SAPIntegration;
    using Meldanix.SAPIntegration.Common.Data;
    using Meldanix.SAPIntegration.Common.SAPTypes;
    using Meldanix.SAPIntegration.Data;
    using System.Configuration;
    using DestinationManager = Meldanix.SAPIntegration.Common.Data.SAPDestinationList;
    using DestinationInfo = Meldanix.SAPIntegration.Common.Data.SAPDestination;
    
    /// <summary>
    /// Creates or parks incoming invoices in the ERP from document data and links them to the
    /// document as object type "BUS2081".
    /// </summary>
    public class IncomingInvoiceServices {
        
        private const int E_FORM_RENDITION_ID = 24;
        
        private const int XML_RENDITION_FILE_ID = 32;

        private const int E_FORM_DOCUMENT_TYPE = 104;
        
        public IncomingInvoiceServices() {
        }
        
        /// <summary>
        /// On success the errorResults out value is overwritten by the linking call, so it ends
        /// null when the link succeeds or holds the link error text when it fails. The invoice key
        /// is returned in both cases.
        /// </summary>
        public static string GenerateInvoice(long documentID, string senderID, string sapDocType, string invoiceData, out string[] errorResults) {
            string invoiceDocNum = "";
            string FYear = "";
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationManager destinations = access.GetDestinations();
            DestinationInfo dest = destinations.FindBySenderID(senderID);

            IInvoiceDocumentService srv = DataServiceFactory.NewInvoiceDocumentService(dest);
            // An empty array from the service means the invoice was created, and the number and
            // fiscal year outputs are then used to build the key.
            errorResults = srv.CreateInvoice(invoiceData, out invoiceDocNum, out FYear);
            
            string objectID = "";
            // Any error from the service skips linking and returns an empty string.
            if ((errorResults.Length < 1)) {
                // The object key is document number followed by fiscal year, e.g. "5105600123" +
                // "2024" -> "51056001232024".
                objectID = invoiceDocNum + FYear;
                // We have a valid SAP invoice, go ahead and create the bi-directional link.
                GenericLinkingServices.GenerateCompleteLink(documentID, objectID, sapDocType, "BUS2081", out errorResults);
            }
            else {
                // An empty return means no invoice exists in the ERP, and errorResults then still
                // holds the service's own errors for the caller to inspect.
                return string.Empty;
            }
            // The key is returned even if the link step failed, so the invoice already exists and
            // callers must still check errorResults.
            return (objectID);
        }
        
        /// <summary>
        /// The rendition is read as an XML string and passed unchanged to GenerateInvoice, so the
        /// create and link rules there apply.
        /// </summary>
        public static string GenerateInvoiceFromRendition(long documentID, string senderID, string sapDocType, long renditionID, out string[] errorResults) {
            string invoiceData = ALDocHelpers.GetRenditionAsXMLString(documentID, renditionID);

            // Next process for data
            return GenerateInvoice(documentID, senderID, sapDocType, invoiceData, out errorResults);
        }

        /// <summary>
        /// Same as the rendition path for creation, except that the data goes to ParkInvoice.
        /// </summary>
        public static string ParkInvoiceFromRendition(long documentID, string senderID, string sapDocType, long renditionID, out string[] errorResults) {
            string invoiceData = ALDocHelpers.GetRenditionAsXMLString(documentID, renditionID);

            // Next process for data
            return ParkInvoice(documentID, senderID, sapDocType, invoiceData, out errorResults);
        }
        
        /// <summary>
        /// Mirrors GenerateInvoice step for step, but calls the service's park operation. A parked
        /// invoice gets the same number-plus-year key and the same "BUS2081" link.
        /// </summary>
        public static string ParkInvoice(long documentID, string senderID, string sapDocType, string invoiceData, out string[] errorResults) {
            string invoiceDocNum = "";
            string FYear = "";
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationManager destinations = access.GetDestinations();
            DestinationInfo dest = destinations.FindBySenderID(senderID);

            IInvoiceDocumentService srv = DataServiceFactory.NewInvoiceDocumentService(dest);
            errorResults = srv.ParkInvoice(invoiceData, out invoiceDocNum, out FYear);

            string objectID = "";
            // Linking only runs when parking returned no errors, and a failed link replaces
            // errorResults without changing the returned key.
            if ((errorResults.Length < 1)) {
                objectID = invoiceDocNum + FYear;
                // We have a valid SAP invoice, go ahead and create the bi-directional link.
                GenericLinkingServices.GenerateCompleteLink(documentID, objectID, sapDocType, "BUS2081", out errorResults);
            }
            else {
                return string.Empty;
            }
            return (objectID);
        }

        /// <summary>
        /// Takes number and fiscal year separately, so no key splitting is done. The bool result
        /// and all nine out values come straight from the service's GetDetails call.
        /// </summary>
        public static bool GetInvoiceDetails(string invoiceDocNum, string fiscalYear, string senderID, out BAPI_INCINV_DETAIL_HEADER headerData, out BAPI_INCINV_DETAIL_ADDRESSDATA addressData, out BAPI_INCINV_DETAIL_ACCOUNT[] accountData, out BAPI_INCINV_DETAIL_GL_ACCOUNT[] glAccountData, out BAPI_INCINV_DETAIL_ITEM[] lineItemData, out BAPI_INCINV_DETAIL_MATERIAL[] materialData, out BAPI_INCINV_DETAIL_TAX[] taxData, out BAPI_INCINV_DETAIL_VENDORSPLIT[] vendorItemSplitData, out BAPI_INCINV_DETAIL_WITHTAX[] withTax) {
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationManager destinations = access.GetDestinations();
            DestinationInfo dest = destinations.FindBySenderID(senderID);
            IInvoiceDocumentService srv = DataServiceFactory.NewInvoiceDocumentService(dest);
            return srv.GetDetails(invoiceDocNum, fiscalYear, out headerData, out  addressData, out accountData, out  glAccountData, out  lineItemData, out  materialData, out  taxData, out  vendorItemSplitData, out withTax);
        }
        
        public static bool GetInvoiceDetails(string objID, string senderID, out BAPI_INCINV_DETAIL_HEADER headerData, out BAPI_INCINV_DETAIL_ADDRESSDATA addressData, out BAPI_INCINV_DETAIL_ACCOUNT[] accountData, out BAPI_INCINV_DETAIL_GL_ACCOUNT[] glAccountData, out BAPI_INCINV_DETAIL_ITEM[] lineItemData, out BAPI_INCINV_DETAIL_MATERIAL[] materialData, out BAPI_INCINV_DETAIL_TAX[] taxData, out BAPI_INCINV_DETAIL_VENDORSPLIT[] vendorItemSplitData, out BAPI_INCINV_DETAIL_WITHTAX[] withTax) {
            // Splits on a fixed 10-character document number at the start, so the key must be
            // number-first, e.g. "51056001232024" -> number "5105600123", year "2024". Strings
            // shorter than 10 characters throw. This matches the number-first order built
            // by GenerateInvoice and ParkInvoice.
            string FYear = objID.Substring(10);
            string iDocNum = objID.Substring(0, 10);
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationManager destinations = access.GetDestinations();
            DestinationInfo dest = destinations.FindBySenderID(senderID);
            IInvoiceDocumentService srv = DataServiceFactory.NewInvoiceDocumentService(dest);
            // The split parts are passed in the same order as the overload above, so both
            // overloads return the same data for a key built by GenerateInvoice or ParkInvoice.
            return srv.GetDetails(iDocNum, FYear, out headerData, out  addressData, out accountData, out  glAccountData, out  lineItemData, out  materialData, out  taxData, out  vendorItemSplitData, out withTax);
        }
    }
}
