/*
 * Wraps two XI SOAP services for purchase orders. GetDetails asks the detail service about one
 * order number and converts each returned XI structure array into the matching RFC-side type
 * through RFCDataUtil. CreatePO reads every input structure for the create service out of an XML
 * string with XMLDataLoader, sends them, and turns the returned message table into readable
 * strings. Both methods build the endpoint by appending a fixed sender suffix to the address of
 * the base class's _webProxy and reuse its credentials. The static helpers reduce SAP message
 * tables to a pass/fail flag or to prefixed message lines.
 */
using System;
using System.IO;
using Meldanix.Logging.Legacy;

using System.Xml;
using System.Web.Services.Protocols;


using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;
using Meldanix.SAPIntegration.Data;


namespace Meldanix.SAPIntegration.WebData
{
    /// <summary>
    /// Reads and creates purchase orders through the XI web services.
    /// </summary>
    internal class PurchaseOrderServices : BaseDataServiceObjectForXI, IPurchaseOrderService, IDisposable
    {
        #region Constants

        /// <summary>
        /// Element paths that CreatePO hands to XMLDataLoader, one per BAPI structure the create
        /// service takes; the names ending in X hold the matching change-flag structures that SAP
        /// BAPIs expect next to their data structures, so a data path and its X path are normally
        /// filled together in the input XML.
        /// </summary>
        private const string HEADER_LOC = "//BAPIMEPOHEADER";
        private const string HEADER_X_LOC = "//BAPIMEPOHEADERX";
        private const string PO_LINE_ITEM_LOC = "//BAPIMEPOITEM";
        private const string PO_LINE_ITEMX_LOC = "//BAPIMEPOITEMX";
        private const string PO_SCHEDULE_LOC = "//BAPIMEPOSCHEDULE";
        private const string PO_SCHEDULEX_LOC = "//BAPIMEPOSCHEDULX";
        private const string PO_ADDRVENDOR_LOC = "//BAPIMEPOADDRVENDOR";
        private const string PO_EXPIMPHEADER_LOC = "//BAPIEIKP";
        private const string PO_EXPIMPHEADERX_LOC = "//BAPIEIKPX";
        private const string PO_VERSIONS_LOC = "//BAPIMEDCM";
        private const string PO_ALL_VERSIONS_LOC = "//BAPIMEDCM_ALLVERSIONS";
        private const string PO_EXTN_IN_LOC = "//BAPIPAREX";
        private const string PO_EXTN_OUT_LOC = "//BAPIPAREX";
        private const string PO_ACCOUNT_LOC = "//BAPIMEPOACCOUNT";
        private const string PO_PROFITSEG_LOC = "//BAPIMEPOACCOUNTPROFITSEGMENT";
        private const string PO_ACCOUNTX_LOC = "//BAPIMEPOACCOUNTX";
        private const string PO_ADDRDELIVERY_LOC = "//BAPIMEPOADDRDELIVERY";
        private const string PO_COMP_LOC = "//BAPIMEPOCOMPONENT";
        private const string PO_COMPX_LOC = "//BAPIMEPOCOMPONENTX";
        private const string PO_COND_LOC = "//BAPIMEPOCOND";
        private const string PO_CONDHEADER_LOC = "//BAPIMEPOCONDHEADER";
        private const string PO_CONDHEADERX_LOC = "//BAPIMEPOCONDHEADERX";
        private const string PO_CONDX_LOC = "//BAPIMEPOCONDX";
        private const string PO_CONTRACTLIMITS_LOC = "//BAPIESUCC";
        private const string PO_EXITEM_LOC = "//BAPIEIPO";
        private const string PO_EXITEMX_LOC = "//BAPIEIPOX";
        private const string PO_LIMITS_LOC = "//BAPIESUHC";
        private const string PO_PARTNER_LOC = "//BAPIEKKOP";
        private const string PO_SERVICES_LOC = "//BAPIESLLC";
        private const string PO_SERVICETEXT_LOC = "//BAPIESLLTX";
        private const string PO_SHIPPING_LOC = "//BAPIITEMSHIP";
        private const string PO_SHIPPINGEXP_LOC = "//BAPIMEPOSHIPPEXP";
        private const string PO_SHIPPINGX_LOC = "//BAPIITEMSHIPX";
        private const string PO_SRVACCESSVALUES_LOC = "//BAPIESKLC";
        private const string PO_TEXTHEADER_LOC = "//BAPIMEPOTEXTHEADER";
        private const string PO_TEXTITEM_LOC = "//BAPIMEPOTEXT";
        #endregion

        #region Constructor

        /// <summary>
        /// Only passes the destination to the base class, which keeps the connection settings,
        /// including the _webProxy that both service calls read.
        /// </summary>
        public PurchaseOrderServices(SAPDestination destination) : base(destination) {}
        #endregion

        #region Public XI Methods

        /// <summary>
        /// Fetches one purchase order through the detail service and returns the data as RFC-side
        /// types in the out parameters. The result is true unless the returned message table holds
        /// an entry of type E or A, as decided by AnalyzeCompleteErrorStack. Service or conversion
        /// failures surface as exceptions, not as a false result.
        /// </summary>
        public bool GetDetails(string purchaseOrderNum, 
                                out BAPIADDRESS poAddress,
                                out BAPIEKKOL poHeader,
                                out BAPIPAREX[] exentionOut,
                                out BAPIEKKOTX[] poHeaderTexts,
                                out BAPIEKKN[] itemAccountAssignment,
                                out BAPIEKES[] itemConfirmation,
                                out BAPIESUC[] itemContractLimits,
                                out BAPIEKBE[] itemHistory,
                                out BAPIEKBES[] itemHistoryTotals,
                                out BAPIESUH[] itemLimits,
                                out BAPIEKET[] itemSchedules,
                                out BAPIESLL[] itemServices,
                                out BAPIESKL[] itemSrvValues,
                                out BAPIEKPOTX[] itemTexts,
                                out BAPIEKPO[] items,
                                out BAPIESLLTX[] servicesTexts,
                                out BAPIRETURN[] return0)
        {
            // Every out parameter is given a value up front because C# requires definite
            // assignment before the method can return, and the real values are only known after
            // the service call.
            poAddress = null;
            poHeader = null;
            exentionOut = null;
            poHeaderTexts = null;
            itemAccountAssignment = null; 
            itemConfirmation = null; 
            itemContractLimits = null; 
            itemHistory = null; 
            itemHistoryTotals = null; 
            itemLimits = null;
            itemSchedules = null;
            itemServices = null; 
            itemSrvValues = null; 
            itemTexts = null; 
            items = null;
            servicesTexts = null; 
            return0 = null;

            // The service returns the header as a single structure, while RFCDataUtil converts
            // arrays, so the header is later placed into the one-slot array xi to reuse the same
            // conversion.
            Meldanix.SAP.POReference.BAPIEKKOL poHeaderXI = new Meldanix.SAP.POReference.BAPIEKKOL();
            Meldanix.SAP.POReference.BAPIEKKOL[] xi = new Meldanix.SAP.POReference.BAPIEKKOL[1];
            Meldanix.SAP.POReference.BAPIPAREX[] exentionOutXI = new Meldanix.SAP.POReference.BAPIPAREX[0];
            // These pre-sized arrays are passed by ref, so the service may replace them with
            // arrays of its own length; the sizes chosen here are not a limit on how many rows
            // come back.
            Meldanix.SAP.POReference.BAPIEKKOTX[] poHeaderTextsXI = new Meldanix.SAP.POReference.BAPIEKKOTX[10];
            Meldanix.SAP.POReference.BAPIEKKN[] itemAccountAssignmentXI = new Meldanix.SAP.POReference.BAPIEKKN[10]; 
            Meldanix.SAP.POReference.BAPIEKES[] itemConfirmationXI = new Meldanix.SAP.POReference.BAPIEKES[10]; 
            Meldanix.SAP.POReference.BAPIESUC[] itemContractLimitsXI = new Meldanix.SAP.POReference.BAPIESUC[10]; 
            Meldanix.SAP.POReference.BAPIEKBE[] itemHistoryXI = new Meldanix.SAP.POReference.BAPIEKBE[10]; 
            Meldanix.SAP.POReference.BAPIEKBES[] itemHistoryTotalsXI = new Meldanix.SAP.POReference.BAPIEKBES[10]; 
            Meldanix.SAP.POReference.BAPIESUH[] itemLimitsXI = new Meldanix.SAP.POReference.BAPIESUH[10]; 
            Meldanix.SAP.POReference.BAPIEKET[] itemSchedulesXI = new Meldanix.SAP.POReference.BAPIEKET[10]; 
            Meldanix.SAP.POReference.BAPIESLL[] itemServicesXI = new Meldanix.SAP.POReference.BAPIESLL[10]; 
            Meldanix.SAP.POReference.BAPIESKL[] itemSrvValuesXI = new Meldanix.SAP.POReference.BAPIESKL[10]; 
            Meldanix.SAP.POReference.BAPIEKPOTX[] itemTextsXI = new Meldanix.SAP.POReference.BAPIEKPOTX[10]; 
            Meldanix.SAP.POReference.BAPIEKPO[] itemsXI = new Meldanix.SAP.POReference.BAPIEKPO[10]; 
            Meldanix.SAP.POReference.BAPIESLLTX[] servicesTextsXI = new Meldanix.SAP.POReference.BAPIESLLTX[10]; 
            // The message table is read twice after the call: converted for the caller and checked
            // directly by AnalyzeCompleteErrorStack.
            Meldanix.SAP.POReference.BAPIRETURN[] return0XI = new Meldanix.SAP.POReference.BAPIRETURN[64]; 

            // The using block disposes the service proxy as soon as the call returns; the by-ref
            // arrays and the out header stay valid after disposal because they are ordinary
            // objects.
            using (Meldanix.SAP.POReference.MI_POGetDetail_osService reference = new Meldanix.SAP.POReference.MI_POGetDetail_osService())
            {
                System.Net.WebProxy wb = _webProxy;
                // Given the same credentials as the shared proxy and the same address with the
                // detail sender suffix.
                System.Net.WebProxy wbRemote = new System.Net.WebProxy(wb.Address.OriginalString + ":Sender_SOAP_POGetDetail", false, null, wb.Credentials);
                reference.Credentials = wb.Credentials;
                // The endpoint is the shared proxy's original address string with
                // ":Sender_SOAP_POGetDetail" appended, so a null Address on _webProxy makes this
                // line throw before any call is made.
                reference.Url = wb.Address.OriginalString + ":Sender_SOAP_POGetDetail";
                // The order number is the eighth argument and the fixed values around it are sent
                // unchanged on every call; every array argument is by ref and receives what the
                // service returns.
                reference.MI_POGetDetail_os("", "", "", "", "", "", "", purchaseOrderNum, "X", "X", "X", ref exentionOutXI, ref poHeaderTextsXI, ref itemsXI, ref itemAccountAssignmentXI, ref itemConfirmationXI, ref itemContractLimitsXI, ref itemHistoryXI, ref itemHistoryTotalsXI, ref itemLimitsXI, ref itemSchedulesXI, ref itemServicesXI, ref itemSrvValuesXI, ref itemTextsXI, ref servicesTextsXI, ref return0XI,out poHeaderXI);
            }

            // The address out parameter is a new, empty instance; nothing from the service
            // response is copied into it.
            poAddress = new BAPIADDRESS();

            // Wrapping the header: xi has exactly one slot, so after conversion poHeaders[0] is
            // the converted header.
            xi[0] = poHeaderXI;
            BAPIEKKOL[] poHeaders = RFCDataUtil.XIArrayToRFCArray(xi) as BAPIEKKOL[];
            poHeader = poHeaders[0];
            // Each conversion result is cast with as, so if RFCDataUtil returns an array of
            // another type the out parameter ends up null rather than throwing.
            exentionOut = RFCDataUtil.XIArrayToRFCArray(exentionOutXI) as BAPIPAREX[];
            poHeaderTexts = RFCDataUtil.XIArrayToRFCArray(poHeaderTextsXI) as BAPIEKKOTX[];
            itemAccountAssignment = RFCDataUtil.XIArrayToRFCArray(itemAccountAssignmentXI) as BAPIEKKN[];
            itemConfirmation = RFCDataUtil.XIArrayToRFCArray(itemConfirmationXI) as BAPIEKES[];
            itemContractLimits = RFCDataUtil.XIArrayToRFCArray(itemContractLimitsXI) as BAPIESUC[];
            itemHistory = RFCDataUtil.XIArrayToRFCArray(itemHistoryXI) as BAPIEKBE[];
            itemHistoryTotals = RFCDataUtil.XIArrayToRFCArray(itemHistoryTotalsXI) as BAPIEKBES[];
            itemLimits = RFCDataUtil.XIArrayToRFCArray(itemLimitsXI) as BAPIESUH[];
            itemSchedules = RFCDataUtil.XIArrayToRFCArray(itemSchedulesXI) as BAPIEKET[];
            itemServices = RFCDataUtil.XIArrayToRFCArray(itemServicesXI) as BAPIESLL[];
            itemSrvValues = RFCDataUtil.XIArrayToRFCArray(itemSrvValuesXI) as BAPIESKL[];
            itemTexts = RFCDataUtil.XIArrayToRFCArray(itemTextsXI) as BAPIEKPOTX[];
            items = RFCDataUtil.XIArrayToRFCArray(itemsXI) as BAPIEKPO[];
            servicesTexts = RFCDataUtil.XIArrayToRFCArray(servicesTextsXI) as BAPIESLLTX[];
            return0 = RFCDataUtil.XIArrayToRFCArray(return0XI) as BAPIRETURN[];
            
            // The verdict is taken from the raw XI message array, not from the converted return0,
            // so it does not depend on RFCDataUtil.
            return AnalyzeCompleteErrorStack(return0XI);
        }

        /// <summary>
        /// Creates a purchase order from an XML document whose elements match the *_LOC paths, and
        /// sets purchaseOrderNum to the number the service returns. The string array is empty when
        /// the create succeeded as judged by FlattenPOErrors, and otherwise holds one prefixed line
        /// per SAP message.
        /// </summary>
        public string[] CreatePO(string xmlData, out string purchaseOrderNum)
        {
            // All of these scalar flags are sent as empty strings on every call; none of them is
            // read from the XML.
            string testrun = "";
            string memoryuncommitted = "";
            string poreference = "";
            string pobinding = "";
            string bypassbudgetcheck = "";
            string bypasstablebufferlock = "";
            string bypassmessageinterface = "";

            // These initial instances and arrays are placeholders: each one is overwritten below
            // by the result of XMLDataLoader, so only their declared types matter here.
            Meldanix.SAP.POCreateReference.BAPIMEPOADDRVENDOR poAddrVendor = new Meldanix.SAP.POCreateReference.BAPIMEPOADDRVENDOR();
            Meldanix.SAP.POCreateReference.BAPIEIKP poExpImpHeader = new Meldanix.SAP.POCreateReference.BAPIEIKP();
            Meldanix.SAP.POCreateReference.BAPIEIKPX poExpImpHeaderX = new Meldanix.SAP.POCreateReference.BAPIEIKPX();
            Meldanix.SAP.POCreateReference.BAPIMEPOHEADER poHeader = new Meldanix.SAP.POCreateReference.BAPIMEPOHEADER();
            Meldanix.SAP.POCreateReference.BAPIMEPOHEADERX poHeaderX = new Meldanix.SAP.POCreateReference.BAPIMEPOHEADERX();
            Meldanix.SAP.POCreateReference.BAPIMEDCM poVersions = new Meldanix.SAP.POCreateReference.BAPIMEDCM();
            Meldanix.SAP.POCreateReference.BAPIMEDCM_ALLVERSIONS[] poAllVersions = new Meldanix.SAP.POCreateReference.BAPIMEDCM_ALLVERSIONS[0];
            Meldanix.SAP.POCreateReference.BAPIPAREX[] poExtensionIn = new Meldanix.SAP.POCreateReference.BAPIPAREX[0];
            Meldanix.SAP.POCreateReference.BAPIPAREX[] poExtensionOut = new Meldanix.SAP.POCreateReference.BAPIPAREX[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNT[] poItemsAccountAssignment = new Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNT[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNTPROFITSEGMENT[] poItemsAccountProfitSegment = new Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNTPROFITSEGMENT[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNTX[] poItemsAccountAssignmentX = new Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNTX[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOADDRDELIVERY[] poItemsAddrDelivery = new Meldanix.SAP.POCreateReference.BAPIMEPOADDRDELIVERY[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOCOMPONENT[] poItemsComponents = new Meldanix.SAP.POCreateReference.BAPIMEPOCOMPONENT[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOCOMPONENTX[] poItemsComponentsX = new Meldanix.SAP.POCreateReference.BAPIMEPOCOMPONENTX[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOCOND[] poItemsConditions = new Meldanix.SAP.POCreateReference.BAPIMEPOCOND[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOCONDHEADER[] poItemsConditionsHeader = new Meldanix.SAP.POCreateReference.BAPIMEPOCONDHEADER[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOCONDHEADERX[] poItemsConditionsHeaderX = new Meldanix.SAP.POCreateReference.BAPIMEPOCONDHEADERX[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOCONDX[] poItemsConditionsX = new Meldanix.SAP.POCreateReference.BAPIMEPOCONDX[0];
            Meldanix.SAP.POCreateReference.BAPIESUCC[] poItemsContractLimits = new Meldanix.SAP.POCreateReference.BAPIESUCC[0];
            Meldanix.SAP.POCreateReference.BAPIEIPO[] poItemsExpImpItem = new Meldanix.SAP.POCreateReference.BAPIEIPO[0];
            Meldanix.SAP.POCreateReference.BAPIEIPOX[] poItemsExpImpItemX = new Meldanix.SAP.POCreateReference.BAPIEIPOX[0];
            Meldanix.SAP.POCreateReference.BAPIESUHC[] poItemsLimits = new Meldanix.SAP.POCreateReference.BAPIESUHC[0];
            Meldanix.SAP.POCreateReference.BAPIEKKOP[] poItemsPartners = new Meldanix.SAP.POCreateReference.BAPIEKKOP[0];
            // The one-element arrays for items and schedules are likewise replaced by what
            // XMLDataLoader finds, whatever the number of matching elements.
            Meldanix.SAP.POCreateReference.BAPIMEPOSCHEDULE[] poSchedule = new Meldanix.SAP.POCreateReference.BAPIMEPOSCHEDULE[1];
            Meldanix.SAP.POCreateReference.BAPIMEPOSCHEDULX[] poScheduleX = new Meldanix.SAP.POCreateReference.BAPIMEPOSCHEDULX[1];
            Meldanix.SAP.POCreateReference.BAPIESLLC[] poServices = new Meldanix.SAP.POCreateReference.BAPIESLLC[0];
            Meldanix.SAP.POCreateReference.BAPIESLLTX[] poServicesText = new Meldanix.SAP.POCreateReference.BAPIESLLTX[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOITEM[] poItems = new Meldanix.SAP.POCreateReference.BAPIMEPOITEM[1];
            Meldanix.SAP.POCreateReference.BAPIMEPOITEMX[] poItemsX = new Meldanix.SAP.POCreateReference.BAPIMEPOITEMX[1];
            Meldanix.SAP.POCreateReference.BAPIITEMSHIP[] poShipping = new Meldanix.SAP.POCreateReference.BAPIITEMSHIP[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOSHIPPEXP[] poShippingExp = new Meldanix.SAP.POCreateReference.BAPIMEPOSHIPPEXP[0];
            Meldanix.SAP.POCreateReference.BAPIITEMSHIPX[] poShippingX = new Meldanix.SAP.POCreateReference.BAPIITEMSHIPX[0];
            Meldanix.SAP.POCreateReference.BAPIESKLC[] poSrvAccessValues = new Meldanix.SAP.POCreateReference.BAPIESKLC[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOTEXTHEADER[] poTextHeader = new Meldanix.SAP.POCreateReference.BAPIMEPOTEXTHEADER[0];
            Meldanix.SAP.POCreateReference.BAPIMEPOTEXT[] poTextItem = new Meldanix.SAP.POCreateReference.BAPIMEPOTEXT[0];
            // The message table is passed by ref, so the service replaces it and its final length
            // decides how many lines FlattenPOErrors can return.
            Meldanix.SAP.POCreateReference.BAPIRET2[] Return = new Meldanix.SAP.POCreateReference.BAPIRET2[10];

            Meldanix.SAP.POCreateReference.BAPIEIKP expImpHdrRetStrc = new Meldanix.SAP.POCreateReference.BAPIEIKP();
            // The StringReader wraps the caller's XML so it can be parsed without touching the
            // file system, and is disposed when the block ends.
            using (StringReader stringReader = new StringReader(xmlData))
            {
                XmlDocument xdoc = new XmlDocument();
                // The document is loaded through SecureXmlDocument instead of XmlDocument.Load, so
                // any loading rules that helper applies hold for every XML passed to CreatePO.
                SecureXmlDocument.SecureLoad(xdoc, stringReader);

                // Header-like structures are read with LoadDataElement into one object, while
                // item-level tables are read with LoadDataElements into arrays; the type argument
                // must match the cast, or the as cast yields null.
                poHeader = XMLDataLoader.LoadDataElement(xdoc, HEADER_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOHEADER)) as Meldanix.SAP.POCreateReference.BAPIMEPOHEADER;
                poHeaderX = XMLDataLoader.LoadDataElement(xdoc, HEADER_X_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOHEADERX)) as Meldanix.SAP.POCreateReference.BAPIMEPOHEADERX;
                poItems = XMLDataLoader.LoadDataElements(xdoc, PO_LINE_ITEM_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOITEM)) as Meldanix.SAP.POCreateReference.BAPIMEPOITEM[];
                poItemsX = XMLDataLoader.LoadDataElements(xdoc, PO_LINE_ITEMX_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOITEMX)) as Meldanix.SAP.POCreateReference.BAPIMEPOITEMX[];
                poSchedule = XMLDataLoader.LoadDataElements(xdoc, PO_SCHEDULE_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOSCHEDULE)) as Meldanix.SAP.POCreateReference.BAPIMEPOSCHEDULE[];
                poScheduleX = XMLDataLoader.LoadDataElements(xdoc, PO_SCHEDULEX_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOSCHEDULX)) as Meldanix.SAP.POCreateReference.BAPIMEPOSCHEDULX[];
                poAddrVendor = XMLDataLoader.LoadDataElement(xdoc, PO_ADDRVENDOR_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOADDRVENDOR)) as Meldanix.SAP.POCreateReference.BAPIMEPOADDRVENDOR;
                poExpImpHeader = XMLDataLoader.LoadDataElement(xdoc, PO_EXPIMPHEADER_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIEIKP)) as Meldanix.SAP.POCreateReference.BAPIEIKP;
                poExpImpHeaderX = XMLDataLoader.LoadDataElement(xdoc, PO_EXPIMPHEADERX_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIEIKPX)) as Meldanix.SAP.POCreateReference.BAPIEIKPX;
                poVersions = XMLDataLoader.LoadDataElement(xdoc, PO_VERSIONS_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEDCM)) as Meldanix.SAP.POCreateReference.BAPIMEDCM;
                poAllVersions = XMLDataLoader.LoadDataElements(xdoc, PO_ALL_VERSIONS_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEDCM_ALLVERSIONS)) as Meldanix.SAP.POCreateReference.BAPIMEDCM_ALLVERSIONS[];
                // PO_EXTN_IN_LOC and PO_EXTN_OUT_LOC hold the same path, so these two loads read
                // the same elements from the document.
                poExtensionIn = XMLDataLoader.LoadDataElements(xdoc, PO_EXTN_IN_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIPAREX)) as Meldanix.SAP.POCreateReference.BAPIPAREX[];
                poExtensionOut = XMLDataLoader.LoadDataElements(xdoc, PO_EXTN_OUT_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIPAREX)) as Meldanix.SAP.POCreateReference.BAPIPAREX[];
                poItemsAccountAssignment = XMLDataLoader.LoadDataElements(xdoc, PO_ACCOUNT_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNT)) as Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNT[];
                poItemsAccountProfitSegment = XMLDataLoader.LoadDataElements(xdoc, PO_PROFITSEG_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNTPROFITSEGMENT)) as Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNTPROFITSEGMENT[];
                poItemsAccountAssignmentX = XMLDataLoader.LoadDataElements(xdoc, PO_ACCOUNTX_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNTX)) as Meldanix.SAP.POCreateReference.BAPIMEPOACCOUNTX[];
                poItemsAddrDelivery = XMLDataLoader.LoadDataElements(xdoc, PO_ADDRDELIVERY_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOADDRDELIVERY)) as Meldanix.SAP.POCreateReference.BAPIMEPOADDRDELIVERY[];
                poItemsComponents = XMLDataLoader.LoadDataElements(xdoc, PO_COMP_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOCOMPONENT)) as Meldanix.SAP.POCreateReference.BAPIMEPOCOMPONENT[];
                poItemsComponentsX = XMLDataLoader.LoadDataElements(xdoc, PO_COMPX_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOCOMPONENTX)) as Meldanix.SAP.POCreateReference.BAPIMEPOCOMPONENTX[];
                poItemsConditions = XMLDataLoader.LoadDataElements(xdoc, PO_COND_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOCOND)) as Meldanix.SAP.POCreateReference.BAPIMEPOCOND[];
                poItemsConditionsHeader = XMLDataLoader.LoadDataElements(xdoc, PO_CONDHEADER_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOCONDHEADER)) as Meldanix.SAP.POCreateReference.BAPIMEPOCONDHEADER[];
                poItemsConditionsHeaderX = XMLDataLoader.LoadDataElements(xdoc, PO_CONDHEADERX_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOCONDHEADERX)) as Meldanix.SAP.POCreateReference.BAPIMEPOCONDHEADERX[];
                poItemsConditionsX = XMLDataLoader.LoadDataElements(xdoc, PO_CONDX_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOCONDX)) as Meldanix.SAP.POCreateReference.BAPIMEPOCONDX[];
                poItemsContractLimits = XMLDataLoader.LoadDataElements(xdoc, PO_CONTRACTLIMITS_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIESUCC)) as Meldanix.SAP.POCreateReference.BAPIESUCC[];
                poItemsExpImpItem = XMLDataLoader.LoadDataElements(xdoc, PO_EXITEM_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIEIPO)) as Meldanix.SAP.POCreateReference.BAPIEIPO[];
                poItemsExpImpItemX = XMLDataLoader.LoadDataElements(xdoc, PO_EXITEMX_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIEIPOX)) as Meldanix.SAP.POCreateReference.BAPIEIPOX[];
                poItemsLimits = XMLDataLoader.LoadDataElements(xdoc, PO_LIMITS_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIESUHC)) as Meldanix.SAP.POCreateReference.BAPIESUHC[];
                poItemsPartners = XMLDataLoader.LoadDataElements(xdoc, PO_PARTNER_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIEKKOP)) as Meldanix.SAP.POCreateReference.BAPIEKKOP[];
                poServices = XMLDataLoader.LoadDataElements(xdoc, PO_SERVICES_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIESLLC)) as Meldanix.SAP.POCreateReference.BAPIESLLC[];
                poServicesText = XMLDataLoader.LoadDataElements(xdoc, PO_SERVICETEXT_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIESLLTX)) as Meldanix.SAP.POCreateReference.BAPIESLLTX[];
                poShipping = XMLDataLoader.LoadDataElements(xdoc, PO_SHIPPING_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIITEMSHIP)) as Meldanix.SAP.POCreateReference.BAPIITEMSHIP[];
                poShippingExp = XMLDataLoader.LoadDataElements(xdoc, PO_SHIPPINGEXP_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOSHIPPEXP)) as Meldanix.SAP.POCreateReference.BAPIMEPOSHIPPEXP[];
                poShippingX = XMLDataLoader.LoadDataElements(xdoc, PO_SHIPPINGX_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIITEMSHIPX)) as Meldanix.SAP.POCreateReference.BAPIITEMSHIPX[];
                poSrvAccessValues = XMLDataLoader.LoadDataElements(xdoc, PO_SRVACCESSVALUES_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIESKLC)) as Meldanix.SAP.POCreateReference.BAPIESKLC[];
                poTextHeader = XMLDataLoader.LoadDataElements(xdoc, PO_TEXTHEADER_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOTEXTHEADER)) as Meldanix.SAP.POCreateReference.BAPIMEPOTEXTHEADER[];
                poTextItem = XMLDataLoader.LoadDataElements(xdoc, PO_TEXTITEM_LOC, typeof(Meldanix.SAP.POCreateReference.BAPIMEPOTEXT)) as Meldanix.SAP.POCreateReference.BAPIMEPOTEXT[];

                // The create proxy is built the same way as in GetDetails, but with the
                // ":Sender_SOAP_POCreate" suffix on the shared proxy's address.
                Meldanix.SAP.POCreateReference.MI_POCreate_osService reference = new Meldanix.SAP.POCreateReference.MI_POCreate_osService();
                System.Net.WebProxy wb = _webProxy;
                System.Net.WebProxy wbRemote = new System.Net.WebProxy(wb.Address.OriginalString + ":Sender_SOAP_POCreate", false, null, wb.Credentials);
                reference.Credentials = wb.Credentials;
                reference.Url = wb.Address.OriginalString + ":Sender_SOAP_POCreate";
                // The order of arguments follows the generated service signature, so reordering
                // the local variables here would send structures into the wrong parameters; the
                // by-ref tables come back as the service returns them.
                reference.MI_POCreate_os(testrun, memoryuncommitted, poreference, pobinding, bypassbudgetcheck, bypasstablebufferlock, poAddrVendor, poExpImpHeader, poExpImpHeaderX, poHeader, poHeaderX, bypassmessageinterface, poVersions, ref poAllVersions, ref poExtensionIn, ref poExtensionOut, ref poItemsAccountAssignment, ref poItemsAccountProfitSegment, ref poItemsAccountAssignmentX, ref poItemsAddrDelivery, ref poItemsComponents, ref poItemsComponentsX, ref poItemsConditions, ref poItemsConditionsHeader, ref poItemsConditionsHeaderX, ref poItemsConditionsX, ref poItemsContractLimits, ref poItemsExpImpItem, ref poItemsExpImpItemX, ref poItems, ref poItemsX, ref poItemsLimits, ref poItemsPartners, ref poSchedule, ref poScheduleX, ref poServices, ref poServicesText, ref poShipping, ref poShippingExp, ref poShippingX, ref poSrvAccessValues, ref poTextHeader, ref poTextItem, ref Return,out expImpHdrRetStrc,out purchaseOrderNum);
                
                // Only the returned number and message table decide the outcome; expImpHdrRetStrc
                // and the other returned tables are not passed back to the caller.
                return FlattenPOErrors(purchaseOrderNum, Return);
            }
        }


        #endregion
        #region Internal Static Methods

        /// <summary>
        /// Returns false as soon as any message has TYPE E or A, and true otherwise; an empty array
        /// therefore gives true. For example, types W, I, E give false at the third entry, while W,
        /// S give true.
        /// </summary>
        internal static bool AnalyzeCompleteErrorStack(Meldanix.SAP.POReference.BAPIRETURN[] returns)
		{
			bool s = true; 
			foreach(Meldanix.SAP.POReference.BAPIRETURN returnt in returns)
			{
				string type = returnt.TYPE;
				// Types are compared exactly and case-sensitively, so a lowercase e is not treated
				// as an error.
				if(type.Equals("E") || type.Equals("A"))
				{
					s = false; 
					break; 
				}
			}
			return s; 
		}
        /// <summary>
        /// Turns a create service message table into caller-facing lines; an empty result means
        /// success. If the first message is of type S, the result is empty even when later messages
        /// are warnings or errors. Otherwise every message becomes a prefixed line, so W "x" then S
        /// "y" gives "SAPWarning: x" and "SAPSuccess: y".
        /// </summary>
        internal static string[] FlattenPOErrors(string poNum, Meldanix.SAP.POCreateReference.BAPIRET2[] returns)
        {
            string[] ret = new string[0];
            if (returns.Length > 0)
            {
                // Only the first entry decides whether the messages are reported, which keeps the
                // success path free of informational lines.
                if (!returns[0].TYPE.Equals("S"))
                {
                    // One output line per returned message, in the same order, filled by the index
                    // i.
                    ret = new string[returns.Length];
                    int i = 0;
                    foreach (Meldanix.SAP.POCreateReference.BAPIRET2 ret2 in returns)
                    {
                        string s = GetPrefix(ret2.TYPE);
                        ret[i] = s + ret2.MESSAGE;
                        i++;
                    }
                }
            }
            else if (poNum.Length == 0)
            {
                // With no messages at all, an empty order number is still reported as a failure; a
                // non-empty number with no messages gives an empty array and counts as success.
                ret = new string[1];
                ret[0] = "Purchase Order created with blank key";
            }
            return ret;
        }

        /// <summary>
        /// Maps an SAP message type letter to the text placed in front of its message in
        /// FlattenPOErrors.
        /// </summary>
        private static string GetPrefix(String returnType)
        {
            string s = ""; 
			switch(returnType)
			{
				case "A":
					s = "SAPAbort: "; 
					break; 
				case "I":
					s = "SAPInfo: "; 
					break; 
				case "W":
					s = "SAPWarning: "; 
					break; 
				case "E":
					s = "SAPError: "; 
					break; 
				case "S":
					s = "SAPSuccess: "; 
					break; 
				// Any type outside the five known letters, including null and lowercase letters,
				// is labelled as an error, so unknown messages are never shown as success.
				default:
                    s = "SAPError: ";
                    break; 
			}
			return s; 
        }

        #endregion
    }
}
