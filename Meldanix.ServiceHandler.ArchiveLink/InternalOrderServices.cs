/*
 * Creates internal orders in the ERP system and links each new order back to a stored document.
 * Every public method reads the destination list from the data source named by the "dmsDataSource"
 * app setting, picks the destination for senderID, and gets an order service bound to it from
 * DataServiceFactory. Orders can be created from raw field values, from an XML string, or from a
 * document rendition read as XML. A link to documentID under INTERNAL_ORDER_OBJECT_TYPE is made
 * only when the service returns an empty error array. Details are read through the same
 * destination path, with no link made.
 */
namespace Meldanix.ServiceHandler.ArchiveLink {
    using Meldanix.SAPIntegration;
    using Meldanix.SAPIntegration.Common.Data;
    using Meldanix.SAPIntegration.Common.SAPTypes;
    using Meldanix.SAPIntegration.Data;
    using System.Configuration;
    using DestinationManager = Meldanix.SAPIntegration.Common.Data.SAPDestinationList;
    using DestinationInfo = Meldanix.SAPIntegration.Common.Data.SAPDestination;
    
    public class InternalOrderServices {
        
        /// <summary>
        /// Internal orders are linked under this ERP object type.
        /// </summary>
        private const string INTERNAL_ORDER_OBJECT_TYPE = "BUS2075";
        
        public InternalOrderServices() {
        }
        
        /// <summary>
        /// The field values go to CreateAppropriation unchanged and in this order. errorResults
        /// first holds the service's errors and, after a clean create, the linking outcome instead.
        /// </summary>
        public static string CreateRawInternalOrder(long documentID, string senderID, string controllingArea, string orderType, string projectName, string companyID, string requestCCtr, string currency, string applicant, string estimatedCost, string SAPDate, string businessArea, string sapDocType, out string[] errorResults) {
            string sapStatus = "";
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationManager destinations = access.GetDestinations();
            DestinationInfo dest = destinations.FindBySenderID(senderID);
            IInternalOrderServices srv = DataServiceFactory.NewInternalOrderService(dest);
            // The returned status value also serves as the order id for the link.
            errorResults = srv.CreateAppropriation(controllingArea, orderType, projectName, companyID, requestCCtr, currency, applicant, estimatedCost, SAPDate, businessArea, out sapStatus);
            
            // Success is an empty array, not null. A null array from the service would throw here.
            if ((errorResults.Length < 1)) {
                GenericLinkingServices.GenerateCompleteLink(documentID, sapStatus, sapDocType, InternalOrderServices.INTERNAL_ORDER_OBJECT_TYPE, out errorResults);
            }
            // Unlike the invoice services, the status is returned even when creation reported
            // errors.
            return (sapStatus);
        }
        
        public static string CreateInternalOrderFromRendition(long documentID, string senderID, long renditionID, string sapDocType, out string[] errorResults) {
            // The rendition is read before any destination lookup, so if reading it throws, the
            // service is never contacted.
            string orderData = ALDocHelpers.GetRenditionAsXMLString(documentID, renditionID);
            return CreateInternalOrder(documentID, senderID, sapDocType, orderData, out errorResults);
        }
        
        public static string CreateInternalOrder(long documentID, string senderID, string sapDocType, string xmlOrderData, out string[] errorResults) {
            string sapStatus = "";
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationManager destinations = access.GetDestinations();
            DestinationInfo dest = destinations.FindBySenderID(senderID);
            IInternalOrderServices srv = DataServiceFactory.NewInternalOrderService(dest);
            errorResults = srv.CreateAppropriation(xmlOrderData, out sapStatus);
            
            // The link is created only when the service reports no errors, and it then replaces
            // errorResults with the link outcome.
            if ((errorResults.Length < 1)) {
                GenericLinkingServices.GenerateCompleteLink(documentID, sapStatus, sapDocType, InternalOrderServices.INTERNAL_ORDER_OBJECT_TYPE, out errorResults);
            }
            // The status is returned whether or not linking succeeded, so callers must check
            // errorResults to know if the link exists.
            return (sapStatus);
        }
        
        /// <summary>
        /// The service's success flag and out values are returned as they are. Unlike the
        /// purchase-order details, nothing here strips NUL characters.
        /// </summary>
        public static bool GetInternalOrderDetails(string orderID, string senderID, out BAPI2075_2 masterData, out BAPI2075_3[] systemStatus, out BAPI2075_4[] userStatus) {
            DataAccess access = new DataAccess(ConfigurationManager.AppSettings["dmsDataSource"]);
            DestinationManager destinations = access.GetDestinations();
            DestinationInfo dest = destinations.FindBySenderID(senderID);
            IInternalOrderServices srv = DataServiceFactory.NewInternalOrderService(dest);
            return srv.GetDetails(orderID, out masterData, out systemStatus, out userStatus);
        }
    }
}
