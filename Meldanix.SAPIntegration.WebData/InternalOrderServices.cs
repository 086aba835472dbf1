/*
 * Reads and creates SAP internal orders through XI web services. GetDetails calls the order detail
 * service, maps its status tables and master data into the common SAP types, and reports success
 * from the returned message. Both CreateAppropriation overloads build a BAPI2075_7 master record,
 * one from separate field values and one from an XML document. Each hands that record to
 * CreateInternalOrder, which calls the create service and turns its return table into prefixed
 * message strings. Every service URL is the shared proxy address with an endpoint suffix appended,
 * and credentials come from that same proxy.
 */
using Meldanix.Logging;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Data;
using Meldanix.SAP.InternalOrderCreate;
using Meldanix.SAP.InternalOrderDetails;
using System;
using System.IO;
using System.Net;
using System.Web.Services;
using System.Xml;

namespace Meldanix.SAPIntegration.WebData
{
    internal class InternalOrderServices : BaseDataServiceObjectForXI, IInternalOrderServices
    {
        /// <summary>
        /// XPath for the master data element in the XML given to CreateAppropriation; it matches a
        /// BAPI2075_7 element anywhere in the document.
        /// </summary>
        private const string ORDER_MASTER_DATA_LOC = "//BAPI2075_7";

        public InternalOrderServices(SAPDestination destination) : base(destination)
        { }

        /// <summary>
        /// The out parameters are filled before the success check, so they carry whatever the
        /// service returned even when the result is false; exceptions from the call are not caught
        /// here.
        /// </summary>
        public bool GetDetails(string orderID,
            out Common.SAPTypes.BAPI2075_2 masterData,
            out Common.SAPTypes.BAPI2075_3[] systemStatus,
            out Common.SAPTypes.BAPI2075_4[] userStatus)
        {
            using (Meldanix.SAP.InternalOrderDetails.MI_InternalOrderGetDetail_osService service = new Meldanix.SAP.InternalOrderDetails.MI_InternalOrderGetDetail_osService())
            {
                WebProxy proxyTemplate = _webProxy;
                WebProxy proxy = new WebProxy(proxyTemplate.Address.OriginalString
                                        + ":Sender_SOAP_InternalOrderGetDetail", false, null, proxyTemplate.Credentials);
                //Use different auth. since each web call has it's own URL and credentials..
                service.Credentials = proxyTemplate.Credentials;
                service.Url = proxyTemplate.Address.OriginalString + ":Sender_SOAP_InternalOrderGetDetail";
                Meldanix.SAP.InternalOrderDetails.BAPI2075_2 RFCmasterData;
                // These tables start empty and are passed by reference so the service can replace
                // them with its results.
                Meldanix.SAP.InternalOrderDetails.BAPI2075_3[] RFCSystemStatus = new Meldanix.SAP.InternalOrderDetails.BAPI2075_3[0];
                Meldanix.SAP.InternalOrderDetails.BAPI2075_4[] RFCUserStatus = new Meldanix.SAP.InternalOrderDetails.BAPI2075_4[0];
                Meldanix.SAP.InternalOrderDetails.BAPI2075_5[] BAPIDescr = new Meldanix.SAP.InternalOrderDetails.BAPI2075_5[0];
                // Order numbers are sent as 12 characters with leading zeros, so "4711" becomes
                // "000000004711"; a value already 12 or more characters long is left unchanged.
                orderID = orderID.PadLeft(12, '0');

                Meldanix.SAP.InternalOrderDetails.BAPIRETURN result;

                // The language is fixed to English, and the description table is requested but not
                // handed back to the caller.
                RFCmasterData = service.MI_InternalOrderGetDetail_os(
                    "EN",
                    orderID,
                    ref BAPIDescr,
                    ref RFCSystemStatus,
                    ref RFCUserStatus,
                    out result
                    );

                Object[] XIStatus = RFCSystemStatus;
                systemStatus = RFCDataUtil.XIArrayToRFCArray(XIStatus) as Common.SAPTypes.BAPI2075_3[];

                Object[] XIUserStatus = RFCUserStatus;
                userStatus = RFCDataUtil.XIArrayToRFCArray(XIUserStatus) as Common.SAPTypes.BAPI2075_4[];

                masterData = RFCDataUtil.XIObjecttoRFC(RFCmasterData) as Common.SAPTypes.BAPI2075_2;

                bool callSuccess = false;
                // An empty message counts as success whatever the type, so a W return with no text
                // still gives true, while type E with the text "Order not found" gives false.
                if (result.MESSAGE.Length == 0 || result.TYPE.Equals("S"))
                {
                    callSuccess = true;
                }

                return callSuccess;
            }//using				
        }

        /// <summary>
        /// Builds the master record from the individual values and hands it to CreateInternalOrder;
        /// an empty returned array means the create went through, and orderID carries the new key.
        /// </summary>
        public string[] CreateAppropriation(
            string controllingArea,
            string orderType,
            string projectName,
            string companyID,
            string requestCCtr,
            string currency,
            string applicant,
            string estimatedCost,
            string SAPDate,
            string businessArea,
            out string orderID)
        {

            Meldanix.SAP.InternalOrderCreate.BAPI2075_7 masterData = LoadMasterData(controllingArea,
                                                                  orderType,
                                                                  projectName,
                                                                  companyID,
                                                                  requestCCtr,
                                                                  currency,
                                                                  applicant,
                                                                  estimatedCost,
                                                                  SAPDate,
                                                                  businessArea);


            return CreateInternalOrder(masterData, out orderID);
        }

        /// <summary>
        /// Gives the same kind of result as the other overload, but reads the master record from
        /// XML whose BAPI2075_7 element holds the fields.
        /// </summary>
        public string[] CreateAppropriation(string xmlData, out string orderID)
        {

            Meldanix.SAP.InternalOrderCreate.BAPI2075_7 masterData;
            // This already disposes the streamreader internally, so we don't need to
            // reuse the returned datadoc
            using (StringReader xmlReader = new StringReader(xmlData))
            {

                XmlDocument xreader = new XmlDocument();


                using (StringReader sReader = new StringReader(xmlData))
                {
                    SecureXmlDocument.SecureLoad(xreader, sReader);
                }
                // The as cast yields null if the loader returns anything other than a BAPI2075_7,
                // and that null is what CreateInternalOrder then sends.
                masterData = XMLDataLoader.LoadDataElement(xreader,
                    ORDER_MASTER_DATA_LOC,
                    typeof(Meldanix.SAP.InternalOrderCreate.BAPI2075_7)) as Meldanix.SAP.InternalOrderCreate.BAPI2075_7;
            }
            return CreateInternalOrder(masterData, out orderID);
        }



        // Helper function wraps up the WebMethod into a simple method
        // Usefull for unit testing
        private static Meldanix.SAP.InternalOrderCreate.BAPI2075_7 LoadMasterData(
string controllingArea,
string orderType,
string projectName,
string companyID,
string requestCCtr,
string currency,
string applicant,
string estimatedCost,
string SAPDate,
string businessArea)
        {
            // Convert.ToDecimal parses estimatedCost with the current culture, so "1500.50" can
            // fail or be misread where a comma is the decimal separator. A non-numeric string
            // throws FormatException before any service call.
            Meldanix.SAP.InternalOrderCreate.BAPI2075_7 masterData = new Meldanix.SAP.InternalOrderCreate.BAPI2075_7()
            {

                ORDER_TYPE = orderType,
                ORDER_NAME = projectName,
                COMP_CODE = companyID,
                REQUEST_CCTR = requestCCtr,
                CURRENCY = currency,
                APPLICANT = applicant,
                ESTIMATED_COSTS = Convert.ToDecimal(estimatedCost),
                APPLICATION_DATE = SAPDate,
                CO_AREA = controllingArea,
                BUS_AREA = businessArea
            };

            return masterData;
        }

        //Internal order create business logic portion..
        private string[] CreateInternalOrder(Meldanix.SAP.InternalOrderCreate.BAPI2075_7 masterData, out string OrderID)
        {
            // The extension, return and relation tables start empty and are passed by reference;
            // only the return table is read afterwards.
            Meldanix.SAP.InternalOrderCreate.BAPIPAREX[] PraBAPIPAREX = new Meldanix.SAP.InternalOrderCreate.BAPIPAREX[0];
            Meldanix.SAP.InternalOrderCreate.BAPIRET2[] BAPIReturn = new Meldanix.SAP.InternalOrderCreate.BAPIRET2[0];
            Meldanix.SAP.InternalOrderCreate.BAPI2075_6[] RelationsToCopy = new Meldanix.SAP.InternalOrderCreate.BAPI2075_6[0];
            using (Meldanix.SAP.InternalOrderCreate.MI_InternalOrderCreate_osService iService = new Meldanix.SAP.InternalOrderCreate.MI_InternalOrderCreate_osService())
            {
                // No config options for this path, add in toward the end to guarantee future upgrades 
                // Work off the original's cred and domain.
                WebProxy proxyTemplate = _webProxy;
                WebProxy proxy = new WebProxy(proxyTemplate.Address.OriginalString
                                        + ":Sender_SOAP_InternalOrderCreate", false, null, proxyTemplate.Credentials);
                //Use different auth. since each web call has it's own URL and credentials..
                iService.Credentials = proxyTemplate.Credentials;
                iService.Url = proxyTemplate.Address.OriginalString + ":Sender_SOAP_InternalOrderCreate";

                iService.MI_InternalOrderCreate_os(masterData,
                    "", //AutomTrigger - leave this as empty string.
                    ref PraBAPIPAREX,
                    ref BAPIReturn,
                    ref RelationsToCopy,
                    out OrderID);
            }
            // The new key comes back through OrderID, and the message list is derived from both
            // that key and the return table.
            return FlattenIOErrors(OrderID, BAPIReturn);
        }

        //Convert our webservice responses into something histoical..
        internal static string[] FlattenIOErrors(string OrderID, Meldanix.SAP.InternalOrderCreate.BAPIRET2[] returns)
        {
            string[] sAPErrors = new string[0];
            if (returns.Length > 0)
            {
                if (!returns[0].TYPE.Equals("S"))
                {
                    sAPErrors = new string[returns.Length];
                    int i = 0;
                    foreach (Meldanix.SAP.InternalOrderCreate.BAPIRET2 value in returns)
                    {
                        string prefix = GetPrefix(value.TYPE);
                        sAPErrors[i] = prefix + value.MESSAGE;
                        i++;
                    }
                }
            }
            else
                if (OrderID.Length == 0)
            {
                sAPErrors = new string[1];
                sAPErrors[0] = "Internal Order created with blank key";
            }

            return sAPErrors;
        }

        /// <summary>
        /// Maps a BAPI return type letter to a text prefix; any letter not listed, and null, falls
        /// to the error prefix.
        /// </summary>
        private static string GetPrefix(string returnType)
        {
            string prefix = "";
            switch (returnType)
            {
                case "A":
                    prefix = "SAPAbort: ";
                    break;
                case "I":
                    prefix = "SAPInfo: ";
                    break;
                case "W":
                    prefix = "SAPWarning: ";
                    break;
                case "E":
                    prefix = "SAPError: ";
                    break;
                case "S":
                    prefix = "SAPSuccess: ";
                    break;
                default:
                    prefix = "SAPError: ";
                    break;
            }
            return prefix;
        }
    }
}
