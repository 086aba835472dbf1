/*
 * Resolves a destination from the "dmsDataSource" settings by sender ID and uses a purchase-order
 * service for it, either to fetch an order's details or to create an order from XML data. On
 * successful creation the document is linked to the new order number with business object type
 * "BUS2012" through GenericLinkingServices, and the order number is returned.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using Meldanix.SAPIntegration;
    using Meldanix.SAPIntegration.Common.Data;
    using Meldanix.SAPIntegration.Common.SAPTypes;
    using Meldanix.SAPIntegration.Data;
    using System;
    using System.Configuration;
    using DestinationManager = Meldanix.SAPIntegration.Common.Data.SAPDestinationList;
    using DestinationInfo = Meldanix.SAPIntegration.Common.Data.SAPDestination;
    
    public class PurchaseOrderServices {
        
        public PurchaseOrderServices() {
        }
        
        public static bool GetPurchaseOrderDetails(string purchaseOrderNum, string senderID, out BAPIADDRESS poAddress, out BAPIEKKOL poHeader, out BAPIPAREX[] exentionOut, out BAPIEKKOTX[] poHeaderTexts, out BAPIEKKN[] itemAccountAssignment, out BAPIEKES[] itemConfirmation, out BAPIESUC[] itemContractLimits, out BAPIEKBE[] itemHistory, out BAPIEKBES[] itemHistoryTotals, out BAPIESUH[] itemLimits, out BAPIEKET[] itemSchedules, out BAPIESLL[] itemServices, out BAPIESKL[] itemSrvValues, out BAPIEKPOTX[] itemTexts, out BAPIEKPO[] items, out BAPIESLLTX[] servicesTexts, out BAPIRETURN[] return0) {

            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationManager destinations = access.GetDestinations();
            DestinationInfo dest = destinations.FindBySenderID(senderID);
            IPurchaseOrderService srv = DataServiceFactory.NewPOService(dest);
            // All 17 out values come straight from GetDetails, whose bool result is returned
            // unchanged.
            bool success = srv.GetDetails(purchaseOrderNum, out poAddress, out poHeader, out exentionOut, out poHeaderTexts, out itemAccountAssignment, out itemConfirmation, out itemContractLimits, out itemHistory, out itemHistoryTotals, out itemLimits, out itemSchedules, out itemServices, out itemSrvValues, out itemTexts, out items, out servicesTexts, out return0);

            // Embedded NUL characters are stripped from the four value parts of each extension row
            // before they reach the caller.
            foreach (BAPIPAREX ext in exentionOut)
            {
                ext.Valuepart1 = ext.Valuepart1.Replace("\0", "");
                ext.Valuepart2 = ext.Valuepart2.Replace("\0", "");
                ext.Valuepart3 = ext.Valuepart3.Replace("\0", "");
                ext.Valuepart4 = ext.Valuepart4.Replace("\0", "");
            }

            return success;
        }
        
        public static string CreatePO(long documentID, string senderID, string sapDocType, string invoiceData, out string[] errorResults) {
            string POStore = "";
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationManager destinations = access.GetDestinations();
            DestinationInfo dest = destinations.FindBySenderID(senderID);
            IPurchaseOrderService srv = DataServiceFactory.NewPOService(dest);
            errorResults = srv.CreatePO(invoiceData, out POStore);
            
            string objectID = "";
            // An empty error array from CreatePO means the order was created; any entry means
            // failure, and an empty string is returned with the errors left in errorResults.
            if ((errorResults.Length < 1)) {
                // errorResults is then overwritten by the link result: null when linking succeeds,
                // or a one-element array when the writer reports text, while the new order number
                // is still returned.
                objectID = POStore;
                // We have a valid SAP purchase order, go ahead and create the bi-directional link.
                GenericLinkingServices.GenerateCompleteLink(documentID, objectID, sapDocType, "BUS2012", out errorResults);
            }
            else {
                return string.Empty;
            }
            return objectID;
        }
        
        public static string CreatePOFromRendition(long documentID, string senderID, string sapDocType, long renditionID, out string[] errorResults) {
            // The rendition is read as an XML string and used as the order data, so it must be in
            // the format CreatePO expects.
            string poData = ALDocHelpers.GetRenditionAsXMLString(documentID, renditionID);
            return CreatePO(documentID, senderID, sapDocType, poData, out errorResults);
        }
    }
}
