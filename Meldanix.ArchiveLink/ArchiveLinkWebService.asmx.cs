/*
 * Publishes three ASMX SOAP services for internal orders, purchase orders and vendor invoices.
 * Each web method passes its arguments unchanged to the matching method under
 * ServiceHandler.ArchiveLink and returns its result. The out parameters are sent back to the SOAP
 * client as extra response elements alongside the return value. No validation, logging or error
 * handling happens at this layer; any exception from the service handlers reaches ASMX unchanged.
 */
using System;
using System.ComponentModel;
using System.Web.Services;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.ArchiveLink
{
    /// <summary>
    /// Declaring WS-I Basic Profile 1.1 conformance makes ASMX reject operation overloading, so
    /// each web method name in a class must stay unique.
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class InternalOrderService : WebService
    {
        /// <summary>
        /// The web method name differs from the handler method it calls,
        /// CreateInternalOrderFromRendition; renaming either does not affect the other.
        /// </summary>
        [WebMethod]
        public String CreateInternalOrderRendition(long documentID, string senderID, long renditionID,
            string sapDocType, out string[] errorResults)
        {
            // In this call renditionID comes before sapDocType. The purchase order and vendor
            // invoice rendition calls put sapDocType first, so take care when copying between
            // them.
            return ServiceHandler.ArchiveLink.InternalOrderServices.CreateInternalOrderFromRendition(documentID, senderID, renditionID, sapDocType, out errorResults);
        }

        [WebMethod]
        public String CreateInternalOrder(long documentID, string senderID, string sapDocType, string xmlOrderData, out string[] errorResults)
        {
            return ServiceHandler.ArchiveLink.InternalOrderServices.CreateInternalOrder(documentID, senderID, sapDocType, xmlOrderData, out errorResults);
        }

        [WebMethod]
        public Boolean GetInternalOrderDetails(string orderID, string senderID, out BAPI2075_2 masterData, out BAPI2075_3[] systemStatus, out BAPI2075_4[] userStatus)
        {
            // The Boolean result is returned together with the master data and the system and user
            // status arrays, all filled by the handler.
            return ServiceHandler.ArchiveLink.InternalOrderServices.GetInternalOrderDetails(orderID, senderID, out masterData, out systemStatus, out userStatus);
        }

        [WebMethod]
        public String CreateInternalOrderParameterized(long documentID, string senderID, string controllingArea, string orderType, string projectName, string companyID, string requestCCtr, string currency, string applicant, string estimatedCost, string SAPDate, string businessArea, string sapDocType, out string[] errorResults)
        {
            // Every business field is passed as a string, including estimatedCost and SAPDate. Any
            // parsing or formatting is left to CreateRawInternalOrder.
            return ServiceHandler.ArchiveLink.InternalOrderServices.CreateRawInternalOrder(documentID, senderID, controllingArea, orderType, projectName, companyID, requestCCtr, currency, applicant, estimatedCost, SAPDate, businessArea, sapDocType, out errorResults);
        }
    }

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class PurchaseOrderService : WebService
    {
        [WebMethod]
        public Boolean GetPurchaseOrderDetails(string purchaseOrderNum, string senderID, out BAPIADDRESS poAddress, out BAPIEKKOL poHeader, out BAPIPAREX[] exentionOut, out BAPIEKKOTX[] poHeaderTexts, out BAPIEKKN[] itemAccountAssignment, out BAPIEKES[] itemConfirmation, out BAPIESUC[] itemContractLimits, out BAPIEKBE[] itemHistory, out BAPIEKBES[] itemHistoryTotals, out BAPIESUH[] itemLimits, out BAPIEKET[] itemSchedules, out BAPIESLL[] itemServices, out BAPIESKL[] itemSrvValues, out BAPIEKPOTX[] itemTexts, out BAPIEKPO[] items, out BAPIESLLTX[] servicesTexts, out BAPIRETURN[] @return)
        {
            // The seventeen out parameters are forwarded in the same order they are declared.
            // @return escapes the C# keyword, so the SOAP element is named "return".
            return ServiceHandler.ArchiveLink.PurchaseOrderServices.GetPurchaseOrderDetails(purchaseOrderNum, senderID,out poAddress,
                out poHeader, out exentionOut, out poHeaderTexts, out itemAccountAssignment, out itemConfirmation,
                out itemContractLimits, out itemHistory, out itemHistoryTotals, out itemLimits, out itemSchedules,
                out itemServices, out itemSrvValues, out itemTexts, out items, out servicesTexts, out @return);
        }

        [WebMethod]
        public String CreatePurchaseOrder(long documentID, string senderID, string sapDocType, string invoiceData, out string[] errorResults)
        {
            // The handler method is CreatePO; invoiceData is passed unchanged as the purchase
            // order payload.
            return ServiceHandler.ArchiveLink.PurchaseOrderServices.CreatePO(documentID, senderID, sapDocType, invoiceData, out errorResults);
        }

        [WebMethod]
        public String CreatePurchaseOrderFromRendition(long documentID, string senderID, string sapDocType,long renditionID, out string[] errorResults)
        {
            // Here sapDocType precedes renditionID in both the web method and the handler call.
            return ServiceHandler.ArchiveLink.PurchaseOrderServices.CreatePOFromRendition(documentID, senderID, sapDocType, renditionID, out errorResults);
        }

    }

    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class VendorInvoiceService : WebService
    {
        [WebMethod]
        public String CreateVendorInvoiceRendition(long documentID, string senderID, string sapDocType, long renditionID,  out string[] errorResults)
        {
            // The argument order matches the purchase order rendition call: document, sender,
            // document type, then rendition.
            return ServiceHandler.ArchiveLink.VendorInvoiceServices.GenerateInvoiceFromRendition(documentID, senderID, sapDocType, renditionID, out errorResults);
        }

        [WebMethod]
        public String CreateVendorInvoice(long documentID, string senderID, string sapDocType, string invoiceData, out string[] errorResults)
        {
            // The handler method is GenerateInvoice, not a Create method, even though the web
            // method is named CreateVendorInvoice.
            return ServiceHandler.ArchiveLink.VendorInvoiceServices.GenerateInvoice(documentID, senderID, sapDocType, invoiceData, out errorResults);
        }
    }
}
