using System.ComponentModel;
using System.Web.Services;
using Meldanix.SAPIntegration.Common.SAPTypes;
using Meldanix.ServiceHandler.ArchiveLink;

namespace Meldanix.ArchiveLink
{
    /// <summary>
    /// This webservice is designed to allow OnBase documents to create, park and read incoming invoices in SAP directly by calling a web service.
    /// The service name is localized by default:  http://machinename/Product_Name/ArchiveLink/services/IncomingInvoiceService.asmx 
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [ToolboxItem(false)]
    public class IncomingInvoiceService : System.Web.Services.WebService
    {
        /// <summary>
        /// Takes care of creating all the invoices in the remote systems.
        /// </summary>
        /// <param name="documentID">OnBase doc id</param>
        /// <param name="senderID">code indicates which remote system </param>
        /// <param name="sapDocType">Code indicates the format of the XML</param>
        /// <param name="invoiceData">Raw data string</param>
        /// <param name="errorResults">BAPI response</param>
        /// <returns>An informational string</returns>
        [WebMethod]
        public string CreateIncomingInvoice(long documentID,
                                            string senderID,
                                            string sapDocType,
                                            string invoiceData,
                                            out string[] errorResults)
        {
            return IncomingInvoiceServices.GenerateInvoice(documentID, 
                                     senderID,
                                     sapDocType, 
                                     invoiceData, 
                                     out errorResults);
        }

        [WebMethod]
        public string CreateIncomingInvoiceRendition(long documentID,
                                            string senderID,
                                            string sapDocType,
                                            long renditionID,
                                            out string[] errorResults)
        {
            return IncomingInvoiceServices.GenerateInvoiceFromRendition(
                                     documentID,
                                     senderID,
                                     sapDocType,
                                     renditionID,
                                     out errorResults);
        }

        /// <summary>
        /// Parks all the invoices in the remote systems.
        /// </summary>
        /// <param name="documentID">OnBase doc id</param>
        /// <param name="senderID">code indicates which remote system </param>
        /// <param name="sapDocType">Code indicates the format of the XML</param>
        /// <param name="invoiceData">Raw date string</param>
        /// <param name="errorResults">BAPI response</param>
        /// <returns>An informational string.</returns>
        [WebMethod]
        public string ParkIncomingInvoice(long documentID,
                                          string senderID,
                                          string sapDocType,
                                          string invoiceData,
                                          out string[] errorResults)
        {
            return IncomingInvoiceServices.ParkInvoice(
                                     documentID,
                                     senderID,
                                     sapDocType,
                                     invoiceData,
                                     out errorResults);
        }

        [WebMethod]
        public string ParkIncomingInvoiceRendition(long documentID,
                                          string senderID,
                                          string sapDocType,
                                          long renditionID,
                                          out string[] errorResults)
        {
            return IncomingInvoiceServices.ParkInvoiceFromRendition(
                                     documentID,
                                     senderID,
                                     sapDocType,
                                     renditionID,
                                     out errorResults);
        }

        /// <summary>
        /// Gets the incoming invoice details as determined by the OBJID.
        /// </summary>
        /// <param name="objID">string OBJID value as provided by the IdocKey.</param>
        /// <param name="senderID">SAP Sender ID</param>
        /// <param name="headerData">BAPI header data</param>
        /// <param name="addressData">BAPI address data</param>
        /// <param name="accountData">BAPI account data</param>
        /// <param name="glAccountData">BAPI GL account data</param>
        /// <param name="lineItemData">BAPI line item data</param>
        /// <param name="materialData">BAPI material data</param>
        /// <param name="taxData">BAPI tax data</param>
        /// <param name="vendorItemSplitData">BAPI vendor item split data</param>
        /// <param name="withTax">BAPI withholding tax</param>
        /// <returns>Returns a bool for the status.</returns>
        [WebMethod]
        public bool GetIncomingInvoiceDetailsByOBJID(string objID, string senderID,
            out BAPI_INCINV_DETAIL_HEADER headerData, out BAPI_INCINV_DETAIL_ADDRESSDATA addressData,
            out BAPI_INCINV_DETAIL_ACCOUNT[] accountData, out BAPI_INCINV_DETAIL_GL_ACCOUNT[] glAccountData,
            out BAPI_INCINV_DETAIL_ITEM[] lineItemData, out BAPI_INCINV_DETAIL_MATERIAL[] materialData,
            out BAPI_INCINV_DETAIL_TAX[] taxData, out BAPI_INCINV_DETAIL_VENDORSPLIT[] vendorItemSplitData,
            out BAPI_INCINV_DETAIL_WITHTAX[] withTax)
        {
            return IncomingInvoiceServices.GetInvoiceDetails(objID, senderID, out headerData, out addressData, out accountData,
                out glAccountData, out lineItemData, out materialData, out taxData, out vendorItemSplitData, out withTax);
        }

        /// <summary>
        /// Gets the incoming invoice details as determined by the Fiscal Year and Invoice Number.
        /// </summary>
        /// <param name="invoiceDocNum">string Invoice Document Number value as provided by the InvoiceDocNum.</param>
        /// <param name="fiscalYear">string Fiscal yaer number value as provided by the FiscalYear Number.</param>
        /// <param name="senderID">SAP Sender ID</param>
        /// <param name="headerData">BAPI header data</param>
        /// <param name="addressData">BAPI address data</param>
        /// <param name="accountData">BAPI account data</param>
        /// <param name="glAccountData">BAPI GL account data</param>
        /// <param name="lineItemData">BAPI line item data</param>
        /// <param name="materialData">BAPI material data</param>
        /// <param name="taxData">BAPI tax data</param>
        /// <param name="vendorItemSplitData">BAPI vendor item split data</param>
        /// <param name="withTax">BAPI withholding tax</param>
        /// <returns>Returns a bool for the status.</returns>
        [WebMethod]
        public bool GetIncomingInvoiceDetails(string invoiceDocNum, string fiscalYear, string senderID,
            out BAPI_INCINV_DETAIL_HEADER headerData, out BAPI_INCINV_DETAIL_ADDRESSDATA addressData,
            out BAPI_INCINV_DETAIL_ACCOUNT[] accountData, out BAPI_INCINV_DETAIL_GL_ACCOUNT[] glAccountData,
            out BAPI_INCINV_DETAIL_ITEM[] lineItemData, out BAPI_INCINV_DETAIL_MATERIAL[] materialData,
            out BAPI_INCINV_DETAIL_TAX[] taxData, out BAPI_INCINV_DETAIL_VENDORSPLIT[] vendorItemSplitData,
            out BAPI_INCINV_DETAIL_WITHTAX[] withTax)
        {
            return IncomingInvoiceServices.GetInvoiceDetails(invoiceDocNum, fiscalYear, senderID, out headerData,
                out addressData, out accountData, out glAccountData, out lineItemData, out materialData, out taxData,
                out vendorItemSplitData, out withTax);
        }
    }
}
