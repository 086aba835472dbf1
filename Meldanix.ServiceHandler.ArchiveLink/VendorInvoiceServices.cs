/*
 * Creates a vendor invoice from XML data through the invoice service for the destination matching
 * a sender ID, then links the document to the new invoice number with business object type "BKPF".
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using Meldanix.SAPIntegration;
    using Meldanix.SAPIntegration.Common.Data;
    using Meldanix.SAPIntegration.Data;
    using System.Configuration;
    using DestinationManager = Meldanix.SAPIntegration.Common.Data.SAPDestinationList;
    using DestinationInfo = Meldanix.SAPIntegration.Common.Data.SAPDestination;
    
    public class VendorInvoiceServices {
        
        public VendorInvoiceServices() {
        }
        
        public static string GenerateInvoice(long documentID, string senderID, string sapDocType, string invoiceData, out string[] errorResults) {
            string invoiceDocNum = "";
            string FYear = "";
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationManager destinations = access.GetDestinations();
            DestinationInfo dest = destinations.FindBySenderID(senderID);
            string preDefinedPartner = "";
            IVendorInvoiceService srv = DataServiceFactory.NewVendorInvoiceService(dest);
            errorResults = srv.CreateInvoice(invoiceData, out invoiceDocNum, out FYear, out preDefinedPartner);
            
            string objectID = "";
            // An empty error array means the invoice was created; otherwise an empty string is
            // returned and errorResults holds the service's errors.
            if ((errorResults.Length < 1)) {
                // Only the document number forms the object id, unlike the number plus fiscal year
                // key used for incoming invoices.
                objectID = invoiceDocNum;
                // We have a valid SAP invoice, go ahead and create the bi-directional link.
                GenericLinkingServices.GenerateCompleteLink(documentID, objectID, sapDocType, "BKPF", out errorResults);
            }
            else {
                return string.Empty;
            }
            // On success errorResults has been replaced by the link result, null or one entry, and
            // the invoice number is returned even if linking reported text.
            return objectID;
        }
        
        public static string GenerateInvoiceFromRendition(long documentID, string senderID, string sapDocType, long renditionID, out string[] errorResults) {
            // Reads the rendition as an XML string and passes it on as the invoice data.
            string invoiceData = ALDocHelpers.GetRenditionAsXMLString(documentID, renditionID);
            return GenerateInvoice(documentID, senderID, sapDocType, invoiceData, out errorResults);
        }
    }
}
