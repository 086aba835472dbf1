/*
 * Creates and reads purchase orders in SAP over RFC through the SAP .NET Connector. GetDetails
 * makes one BAPI_PO_GETDETAIL call, with every detail section switched on. It maps the returned
 * structures and tables into typed arrays handed back through out parameters. CreatePO parses an
 * XML document and pulls each BAPI_PO_CREATE1 section out of it by XPath. It turns those objects
 * into RFC structures and tables and calls the BAPI inside one stateful session context. In that
 * same session it then commits or rolls back, depending on the RETURN messages. Both methods share
 * only the inherited _destination, used for function metadata and for every invoke.
 */
using System.Xml;
using SAP.Middleware.Connector;
using System.IO;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;
using Meldanix.SAPIntegration;

namespace Meldanix.SAPIntegration.Data
{
	using SAP = global::SAP;
	/// <summary>
	/// Holds no fields of its own apart from the XPath constants. Every call goes through the
	/// destination kept by the base class, so one instance's calls all reach the same SAP system.
	/// </summary>
	internal class PurchaseOrderService : BaseDataServiceObjectForRfc, IPurchaseOrderService
	{
		// see http://www.w3schools.com/xpath/xpath_syntax.asp for xpath syntax


		//Header info data
		private const string HEADER_LOC = "//BAPIMEPOHEADER";
		/// <summary>
		/// The X companion follows the BAPI change-flag convention: it marks which fields of the
		/// paired data structure carry values SAP should take.
		/// </summary>
		private const string HEADER_X_LOC = "//BAPIMEPOHEADERX";

		//PO Line items data
		private const string PO_LINE_ITEM_LOC = "//ArrayOfBAPIMEPOITEM";
		/// <summary>
		/// Paired with PO_LINE_ITEM_LOC the same way HEADER_X_LOC is paired with HEADER_LOC: one
		/// ArrayOf element holds the item rows, the other their flag rows.
		/// </summary>
		private const string PO_LINE_ITEMX_LOC = "//ArrayOfBAPIMEPOITEMX";

		/// <summary>
		/// Schedule lines are loaded as a table type and sent as the POSCHEDULE table, next to the
		/// items.
		/// </summary>
		private const string PO_SCHEDULE_LOC = "//ArrayOfBAPIMEPOSCHEDULE";
		/// <summary>
		/// The element name must match the one the XML carries for BAPIMEPOSCHEDULXTable. The
		/// loader searches for this exact text.
		/// </summary>
		private const string PO_SCHEDULEX_LOC = "//ArrayOfBAPIMEPOSCHEDULX";

		/// <summary>
		/// Vendor address, export/import header and its X partner are single structures, so the
		/// create call sends each as one RFC structure rather than a table.
		/// </summary>
		private const string PO_ADDRVENDOR_LOC = "//BAPIMEPOADDRVENDOR";
		private const string PO_EXPIMPHEADER_LOC = "//BAPIEIKP";
		private const string PO_EXPIMPHEADERX_LOC = "//BAPIEIKPX";

		/// <summary>
		/// Versions is a single structure while the all-versions path names an ArrayOf table; each
		/// is converted with the matching helper when the call is built.
		/// </summary>
		private const string PO_VERSIONS_LOC = "//BAPIMEDCM";
		private const string PO_ALL_VERSIONS_LOC = "//ArrayOfBAPIMEDCM_ALLVERSIONS";


		/// <summary>
		/// Both extension constants hold the same path, so EXTENSIONIN and EXTENSIONOUT are loaded
		/// from the same XML element and sent to SAP with identical content.
		/// </summary>
		private const string PO_EXTN_IN_LOC = "//ArrayOfBAPIPAREX";
		private const string PO_EXTN_OUT_LOC = "//ArrayOfBAPIPAREX";


		/// <summary>
		/// Account assignment rows, their profit-segment rows and their X flag rows live in three
		/// separate ArrayOf elements. They are loaded into three independent tables.
		/// </summary>
		private const string PO_ACCOUNT_LOC = "//ArrayOfBAPIMEPOACCOUNT";
		private const string PO_PROFITSEG_LOC = "//ArrayOfBAPIMEPOACCOUNTPROFITSEGMENT";
		private const string PO_ACCOUNTX_LOC = "//ArrayOfBAPIMEPOACCOUNTX";

		/// <summary>
		/// Delivery addresses are a table, one entry per row the XML supplies.
		/// </summary>
		private const string PO_ADDRDELIVERY_LOC = "//ArrayOfBAPIMEPOADDRDELIVERY";

		/// <summary>
		/// Component rows and their X flag rows, loaded as two tables.
		/// </summary>
		private const string PO_COMP_LOC = "//ArrayOfBAPIMEPOCOMPONENT";
		private const string PO_COMPX_LOC = "//ArrayOfBAPIMEPOCOMPONENTX";

		/// <summary>
		/// From here to the end of the constants, every path names an ArrayOf element. Each one is
		/// loaded into its own table type and sent as the BAPI table parameter listed beside it in
		/// CreatePO.
		/// </summary>
		private const string PO_COND_LOC = "//ArrayOfBAPIMEPOCOND";
		private const string PO_CONDHEADER_LOC = "//ArrayOfBAPIMEPOCONDHEADER";
		private const string PO_CONDHEADERX_LOC = "//ArrayOfBAPIMEPOCONDHEADERX";
		private const string PO_CONDX_LOC = "//ArrayOfBAPIMEPOCONDX";
		private const string PO_CONTRACTLIMITS_LOC = "//ArrayOfBAPIESUCC";
		private const string PO_EXITEM_LOC = "//ArrayOfBAPIEIPO";
		private const string PO_EXITEMX_LOC = "//ArrayOfBAPIEIPOX";
		private const string PO_LIMITS_LOC = "//ArrayOfBAPIESUHC";
		private const string PO_PARTNER_LOC = "//ArrayOfBAPIEKKOP";
		private const string PO_SERVICES_LOC = "//ArrayOfBAPIESLLC";
		private const string PO_SERVICETEXT_LOC = "//ArrayOfBAPIESLLTX";
		private const string PO_SHIPPING_LOC = "//ArrayOfBAPIITEMSHIP";
		private const string PO_SHIPPINGEXP_LOC = "//ArrayOfBAPIMEPOSHIPPEXP";
		private const string PO_SHIPPINGX_LOC = "//ArrayOfBAPIITEMSHIPX";
		private const string PO_SRVACCESSVALUES_LOC = "//ArrayOfBAPIESKLC";
		private const string PO_TEXTHEADER_LOC = "//ArrayOfBAPIMEPOTEXTHEADER";
		private const string PO_TEXTITEM_LOC = "//ArrayOfBAPIMEPOTEXT";

		/// <summary>
		/// Keeps no state itself and only hands the destination to the base class. Both methods
		/// below rely on it for repository lookups and invokes.
		/// </summary>
		public PurchaseOrderService(SAPDestination dest) : base(dest)
		{
		}



		/// <summary>
		/// Makes a single stateless call, with no session context and no commit, since it only
		/// reads. Every out parameter is assigned once the invoke succeeds, whatever the boolean
		/// result. If the invoke or a conversion throws, the exception reaches the caller and the
		/// outs are not usable. The returned boolean is the result of analysing the RETURN table;
		/// the same table is also handed back raw as return0.
		/// </summary>
		public bool GetDetails(string purchaseOrderNum, out BAPIADDRESS poAddress, out BAPIEKKOL poHeader, out BAPIPAREX[] exentionOut, out BAPIEKKOTX[] poHeaderTexts, out BAPIEKKN[] itemAccountAssignment, out BAPIEKES[] itemConfirmation, out BAPIESUC[] itemContractLimits, out BAPIEKBE[] itemHistory, out BAPIEKBES[] itemHistoryTotals, out BAPIESUH[] itemLimits, out BAPIEKET[] itemSchedules, out BAPIESLL[] itemServices, out BAPIESKL[] itemSrvValues, out BAPIEKPOTX[] itemTexts, out BAPIEKPO[] items, out BAPIESLLTX[] servicesTexts, out BAPIRETURN[] return0)
			{
				// The function object is built from repository metadata for this destination, so
				// parameter names set below must exist in that BAPI's interface or SetValue will
				// throw.
				IRfcFunction func = _destination.Repository.CreateFunction("BAPI_PO_GETDETAIL");
				func.SetValue("PURCHASEORDER", purchaseOrderNum);
				// Every detail section is requested by setting its flag to "X", the BAPI value for
				// a ticked checkbox. Dropping a flag would leave the matching table in the result
				// without rows.
				func.SetValue("ITEMS", "X");
				func.SetValue("ACCOUNT_ASSIGNMENT", "X");
				func.SetValue("SCHEDULES", "X");
				func.SetValue("HISTORY", "X");
				func.SetValue("ITEM_TEXTS", "X");
				func.SetValue("HEADER_TEXTS", "X");
				func.SetValue("SERVICES", "X");
				func.SetValue("CONFIRMATIONS", "X");
				func.SetValue("SERVICE_TEXTS", "X");
				func.SetValue("EXTENSIONS", "X");
				// All reads below happen only after this returns; before the invoke, the
				// structures and tables hold no SAP data.
				func.Invoke(_destination);

				// The header and address come back as structures; everything else is a table, read
				// by its exact BAPI parameter name.
				SAP.Middleware.Connector.IRfcStructure poAddressStruct = func.GetStructure("PO_ADDRESS");
				SAP.Middleware.Connector.IRfcStructure poHeaderStruct = func.GetStructure("PO_HEADER");
				SAP.Middleware.Connector.IRfcTable exentionOutTable = func.GetTable("EXTENSIONOUT");
				SAP.Middleware.Connector.IRfcTable poHeaderTextsTable = func.GetTable("PO_HEADER_TEXTS");
				SAP.Middleware.Connector.IRfcTable itemAccountAssignmentTable = func.GetTable("PO_ITEM_ACCOUNT_ASSIGNMENT");
				SAP.Middleware.Connector.IRfcTable itemConfirmationTable = func.GetTable("PO_ITEM_CONFIRMATIONS");
				SAP.Middleware.Connector.IRfcTable itemContractLimitsTable = func.GetTable("PO_ITEM_CONTRACT_LIMITS");
				SAP.Middleware.Connector.IRfcTable itemHistoryTable = func.GetTable("PO_ITEM_HISTORY");
				SAP.Middleware.Connector.IRfcTable itemHistoryTotalsTable = func.GetTable("PO_ITEM_HISTORY_TOTALS");
				SAP.Middleware.Connector.IRfcTable itemLimitsTable = func.GetTable("PO_ITEM_LIMITS");
				SAP.Middleware.Connector.IRfcTable itemSchedulesTable = func.GetTable("PO_ITEM_SCHEDULES");
				SAP.Middleware.Connector.IRfcTable itemServicesTable = func.GetTable("PO_ITEM_SERVICES");
				SAP.Middleware.Connector.IRfcTable itemSrvValuesTable = func.GetTable("PO_ITEM_SRV_ACCASS_VALUES");
				SAP.Middleware.Connector.IRfcTable itemTextsTable = func.GetTable("PO_ITEM_TEXTS");
				SAP.Middleware.Connector.IRfcTable itemsTable = func.GetTable("PO_ITEMS");
				SAP.Middleware.Connector.IRfcTable servicesTextsTable = func.GetTable("PO_SERVICES_TEXTS");
				SAP.Middleware.Connector.IRfcTable returnTable = func.GetTable("RETURN");

				// Structures go through RfcStructureToRfcType and tables through
				// RfcTableToRfcArray. The result types mirror the DDIC structure names of each
				// parameter.
				poAddress = RFCDataUtil.RfcStructureToRfcType<BAPIADDRESS>(poAddressStruct, false);
				poHeader = RFCDataUtil.RfcStructureToRfcType<BAPIEKKOL>(poHeaderStruct, false);
				exentionOut = RFCDataUtil.RfcTableToRfcArray<BAPIPAREX>(exentionOutTable);
				poHeaderTexts = RFCDataUtil.RfcTableToRfcArray<BAPIEKKOTX>(poHeaderTextsTable);
				itemAccountAssignment = RFCDataUtil.RfcTableToRfcArray<BAPIEKKN>(itemAccountAssignmentTable);
				itemConfirmation = RFCDataUtil.RfcTableToRfcArray<BAPIEKES>(itemConfirmationTable);
				itemContractLimits = RFCDataUtil.RfcTableToRfcArray<BAPIESUC>(itemContractLimitsTable);
				itemHistory = RFCDataUtil.RfcTableToRfcArray<BAPIEKBE>(itemHistoryTable);
				itemHistoryTotals = RFCDataUtil.RfcTableToRfcArray<BAPIEKBES>(itemHistoryTotalsTable);
				itemLimits = RFCDataUtil.RfcTableToRfcArray<BAPIESUH>(itemLimitsTable);
				itemSchedules = RFCDataUtil.RfcTableToRfcArray<BAPIEKET>(itemSchedulesTable);
				itemServices = RFCDataUtil.RfcTableToRfcArray<BAPIESLL>(itemServicesTable);
				itemSrvValues = RFCDataUtil.RfcTableToRfcArray<BAPIESKL>(itemSrvValuesTable);
				itemTexts = RFCDataUtil.RfcTableToRfcArray<BAPIEKPOTX>(itemTextsTable);
				items = RFCDataUtil.RfcTableToRfcArray<BAPIEKPO>(itemsTable);
				servicesTexts = RFCDataUtil.RfcTableToRfcArray<BAPIESLLTX>(servicesTextsTable);
				// The RETURN table is converted for the caller and also kept as an RFC table for
				// the analysis on the next step.
				return0 = RFCDataUtil.RfcTableToRfcArray<BAPIRETURN>(returnTable);

				// The boolean comes from the RETURN table alone; the other tables play no part in
				// it.
				return RFCDataUtil.AnalyzeCompleteErrorStack(returnTable);
			}

		/// <summary>
		/// Returns message text built from SAP's replies. purchaseOrderNum holds the number SAP
		/// assigned, or "" when the create's RETURN shows errors and the work is rolled back. If
		/// the commit itself reports errors, the method returns those commit messages at once, with
		/// the number SAP gave still in purchaseOrderNum. Any exception after the session context
		/// starts ends the context and is rethrown.
		/// </summary>
		public string[] CreatePO(string xmlData, out string purchaseOrderNum)
		{
			#region local vars
			// These seven flag strings are never changed in this method. Each is passed unchanged
			// to the BAPI import parameter of the same name.
			string MEMORY_COMPLETE = "";				//1 char
			string MEMORY_UNCOMPLETE = "";
			string NO_AUTHORITY = "";
			string NO_MESSAGE_REQ = "";
			string NO_MESSAGING = "";
			string NO_PRICE_FROM_PO = "";
			string TESTRUN = "";

			// Every object here is assigned again from the XML below. The XML loader's results,
			// not these instances, are what reach SAP.
			BAPIMEPOADDRVENDOR POADDRVENDOR= new BAPIMEPOADDRVENDOR();
			BAPIEIKP POEXPIMPHEADER= new BAPIEIKP();
			BAPIEIKPX POEXPIMPHEADERX = new BAPIEIKPX();
			BAPIMEPOHEADER POHEADER = new BAPIMEPOHEADER();
			BAPIMEPOHEADERX POHEADERX = new BAPIMEPOHEADERX();		
			BAPIMEDCM VERSIONS = new BAPIMEDCM();
			BAPIMEDCM_ALLVERSIONSTable ALLVERSIONS = new BAPIMEDCM_ALLVERSIONSTable();
			BAPIPAREXTable EXTENSIONIN = new BAPIPAREXTable();
			BAPIPAREXTable EXTENSIONOUT = new BAPIPAREXTable();
			BAPIMEPOACCOUNTTable POACCOUNT = new BAPIMEPOACCOUNTTable();
			BAPIMEPOACCOUNTPROFITSEGMENTTable POACCOUNTPROFITSEGMENT = new BAPIMEPOACCOUNTPROFITSEGMENTTable();
			BAPIMEPOACCOUNTXTable POACCOUNTX = new BAPIMEPOACCOUNTXTable();
			BAPIMEPOADDRDELIVERYTable POADDRDELIVERY = new BAPIMEPOADDRDELIVERYTable();
			BAPIMEPOCOMPONENTTable POCOMPONENTS = new BAPIMEPOCOMPONENTTable();
			BAPIMEPOCOMPONENTXTable POCOMPONENTSX = new BAPIMEPOCOMPONENTXTable();
			BAPIMEPOCONDTable POCOND = new BAPIMEPOCONDTable();
			BAPIMEPOCONDHEADERTable POCONDHEADER = new BAPIMEPOCONDHEADERTable();
			BAPIMEPOCONDHEADERXTable POCONDHEADERX = new BAPIMEPOCONDHEADERXTable();
			BAPIMEPOCONDXTable POCONDX = new BAPIMEPOCONDXTable();
			BAPIESUCCTable POCONTRACTLIMITS = new BAPIESUCCTable();
			BAPIEIPOTable POEXPIMPITEM = new BAPIEIPOTable();
			BAPIEIPOXTable POEXPIMPITEMX = new BAPIEIPOXTable();
			BAPIESUHCTable POLIMITS = new BAPIESUHCTable();
			BAPIEKKOPTable POPARTNER = new BAPIEKKOPTable();
			BAPIMEPOSCHEDULETable POSCHEDULE = new BAPIMEPOSCHEDULETable();
			BAPIMEPOSCHEDULXTable POSCHEDULEX = new BAPIMEPOSCHEDULXTable();
			BAPIESLLCTable POSERVICES = new BAPIESLLCTable();
			BAPIESLLTXTable POSERVICESTEXT = new BAPIESLLTXTable();
			BAPIMEPOITEMTable POITEM = new BAPIMEPOITEMTable();
			BAPIMEPOITEMXTable POITEMX = new BAPIMEPOITEMXTable();
			BAPIITEMSHIPTable POSHIPPING = new BAPIITEMSHIPTable();
			BAPIMEPOSHIPPEXPTable POSHIPPINGEXP = new BAPIMEPOSHIPPEXPTable();
			BAPIITEMSHIPXTable POSHIPPINGX = new BAPIITEMSHIPXTable();
			BAPIESKLCTable POSRVACCESSVALUES = new BAPIESKLCTable();
			BAPIMEPOTEXTHEADERTable POTEXTHEADER = new BAPIMEPOTEXTHEADERTable();
			BAPIMEPOTEXTTable POTEXTITEM = new BAPIMEPOTEXTTable();


			#endregion

			// The reader and the parsed document are needed only inside this block. After it
			// closes, only the typed objects loaded from the document are used.
			using (StringReader rdr = new System.IO.StringReader(xmlData))
			{
				XmlDocument doc = new XmlDocument();
				// The XML is parsed through the SecureLoad helper into doc rather than by calling
				// doc.Load directly. Every LoadDataElement call below reads from this one parsed
				// tree.
				Meldanix.SecureXmlDocument.SecureLoad(doc, rdr);
				
				// The `as` cast yields null whenever the loader's result is not of the requested
				// type. Such a null is passed on as-is to the RFC conversion helpers below.
				POHEADER =  XMLDataLoader.LoadDataElement(doc, HEADER_LOC, typeof(BAPIMEPOHEADER)) as BAPIMEPOHEADER;
				POHEADERX = XMLDataLoader.LoadDataElement(doc, HEADER_X_LOC, typeof(BAPIMEPOHEADERX)) as BAPIMEPOHEADERX;
			
					
				// Item rows and item flag rows are loaded independently; nothing here checks that
				// the two tables have matching item numbers or row counts.
				POITEM = XMLDataLoader.LoadDataElement(doc, PO_LINE_ITEM_LOC, typeof(BAPIMEPOITEMTable)) as BAPIMEPOITEMTable;
				POITEMX = XMLDataLoader.LoadDataElement(doc, PO_LINE_ITEMX_LOC, typeof(BAPIMEPOITEMXTable)) as BAPIMEPOITEMXTable;
				POSCHEDULE = XMLDataLoader.LoadDataElement(doc, PO_SCHEDULE_LOC, typeof(BAPIMEPOSCHEDULETable)) as BAPIMEPOSCHEDULETable;
				POSCHEDULEX = XMLDataLoader.LoadDataElement(doc, PO_SCHEDULEX_LOC, typeof(BAPIMEPOSCHEDULXTable)) as BAPIMEPOSCHEDULXTable;
			
								
				POADDRVENDOR = XMLDataLoader.LoadDataElement(doc, PO_ADDRVENDOR_LOC, typeof(BAPIMEPOADDRVENDOR)) as BAPIMEPOADDRVENDOR;
				POEXPIMPHEADER = XMLDataLoader.LoadDataElement(doc, PO_EXPIMPHEADER_LOC, typeof(BAPIEIKP)) as BAPIEIKP;
				POEXPIMPHEADERX = XMLDataLoader.LoadDataElement(doc, PO_EXPIMPHEADERX_LOC, typeof(BAPIEIKPX)) as BAPIEIKPX;
						
				VERSIONS = XMLDataLoader.LoadDataElement(doc, PO_VERSIONS_LOC, typeof(BAPIMEDCM)) as BAPIMEDCM;
				ALLVERSIONS = XMLDataLoader.LoadDataElement(doc, PO_ALL_VERSIONS_LOC, typeof(BAPIMEDCM_ALLVERSIONSTable)) as BAPIMEDCM_ALLVERSIONSTable;


				// Both lookups use the same XPath, so the two tables are filled from one element.
				EXTENSIONIN = XMLDataLoader.LoadDataElement(doc, PO_EXTN_IN_LOC, typeof(BAPIPAREXTable)) as BAPIPAREXTable;
				EXTENSIONOUT = XMLDataLoader.LoadDataElement(doc, PO_EXTN_OUT_LOC, typeof(BAPIPAREXTable)) as BAPIPAREXTable;
			
				POACCOUNT = XMLDataLoader.LoadDataElement(doc, PO_ACCOUNT_LOC, typeof(BAPIMEPOACCOUNTTable)) as BAPIMEPOACCOUNTTable;
				POACCOUNTPROFITSEGMENT = XMLDataLoader.LoadDataElement(doc, PO_PROFITSEG_LOC, typeof(BAPIMEPOACCOUNTPROFITSEGMENTTable)) as BAPIMEPOACCOUNTPROFITSEGMENTTable;
				POACCOUNTX = XMLDataLoader.LoadDataElement(doc, PO_ACCOUNTX_LOC, typeof(BAPIMEPOACCOUNTXTable)) as BAPIMEPOACCOUNTXTable;
			
				POADDRDELIVERY = XMLDataLoader.LoadDataElement(doc, PO_ADDRDELIVERY_LOC, typeof(BAPIMEPOADDRDELIVERYTable)) as BAPIMEPOADDRDELIVERYTable;
			
				POCOMPONENTS = XMLDataLoader.LoadDataElement(doc, PO_COMP_LOC, typeof(BAPIMEPOCOMPONENTTable)) as BAPIMEPOCOMPONENTTable;
				POCOMPONENTSX = XMLDataLoader.LoadDataElement(doc, PO_COMPX_LOC, typeof(BAPIMEPOCOMPONENTXTable)) as BAPIMEPOCOMPONENTXTable;
			
				POCOND = XMLDataLoader.LoadDataElement(doc, PO_COND_LOC, typeof(BAPIMEPOCONDTable)) as BAPIMEPOCONDTable;
				POCONDHEADER = XMLDataLoader.LoadDataElement(doc, PO_CONDHEADER_LOC, typeof(BAPIMEPOCONDHEADERTable)) as BAPIMEPOCONDHEADERTable;
				POCONDHEADERX = XMLDataLoader.LoadDataElement(doc, PO_CONDHEADERX_LOC, typeof(BAPIMEPOCONDHEADERXTable)) as BAPIMEPOCONDHEADERXTable;
				POCONDX = XMLDataLoader.LoadDataElement(doc, PO_CONDX_LOC, typeof(BAPIMEPOCONDXTable)) as BAPIMEPOCONDXTable;
				POCONTRACTLIMITS = XMLDataLoader.LoadDataElement(doc, PO_CONTRACTLIMITS_LOC, typeof(BAPIESUCCTable)) as BAPIESUCCTable;
				POEXPIMPITEM = XMLDataLoader.LoadDataElement(doc, PO_EXITEM_LOC, typeof(BAPIEIPOTable)) as BAPIEIPOTable;
				POEXPIMPITEMX = XMLDataLoader.LoadDataElement(doc, PO_EXITEMX_LOC, typeof(BAPIEIPOXTable)) as BAPIEIPOXTable;
				POLIMITS = XMLDataLoader.LoadDataElement(doc, PO_LIMITS_LOC, typeof(BAPIESUHCTable)) as BAPIESUHCTable;
				POPARTNER = XMLDataLoader.LoadDataElement(doc, PO_PARTNER_LOC, typeof(BAPIEKKOPTable)) as BAPIEKKOPTable;
				POSERVICES = XMLDataLoader.LoadDataElement(doc, PO_SERVICES_LOC, typeof(BAPIESLLCTable)) as BAPIESLLCTable;
				POSERVICESTEXT = XMLDataLoader.LoadDataElement(doc, PO_SERVICETEXT_LOC, typeof(BAPIESLLTXTable)) as BAPIESLLTXTable;
				POSHIPPING = XMLDataLoader.LoadDataElement(doc, PO_SHIPPING_LOC, typeof(BAPIITEMSHIPTable)) as BAPIITEMSHIPTable;
				POSHIPPINGEXP = XMLDataLoader.LoadDataElement(doc, PO_SHIPPINGEXP_LOC, typeof(BAPIMEPOSHIPPEXPTable)) as BAPIMEPOSHIPPEXPTable;
				POSHIPPINGX = XMLDataLoader.LoadDataElement(doc, PO_SHIPPINGX_LOC, typeof(BAPIITEMSHIPXTable)) as BAPIITEMSHIPXTable;
				POSRVACCESSVALUES = XMLDataLoader.LoadDataElement(doc, PO_SRVACCESSVALUES_LOC, typeof(BAPIESKLCTable)) as BAPIESKLCTable;
				POTEXTHEADER = XMLDataLoader.LoadDataElement(doc, PO_TEXTHEADER_LOC, typeof(BAPIMEPOTEXTHEADERTable)) as BAPIMEPOTEXTHEADERTable;
				POTEXTITEM = XMLDataLoader.LoadDataElement(doc, PO_TEXTITEM_LOC, typeof(BAPIMEPOTEXTTable)) as BAPIMEPOTEXTTable;
				
			}

			// The create function is built after parsing, so malformed or mismatched XML fails
			// before any SAP call is made.
			IRfcFunction func = _destination.Repository.CreateFunction("BAPI_PO_CREATE1");

			// Flags go in as plain strings, and the one-character width noted on them is the BAPI
			// field length.
			func.SetValue("MEMORY_COMPLETE", MEMORY_COMPLETE);	//1 char
			func.SetValue("MEMORY_UNCOMPLETE", MEMORY_UNCOMPLETE);
			func.SetValue("NO_AUTHORITY",NO_AUTHORITY);
			func.SetValue("NO_MESSAGE_REQ",NO_MESSAGE_REQ);
			func.SetValue("NO_MESSAGING",NO_MESSAGING);
			func.SetValue("NO_PRICE_FROM_PO",NO_PRICE_FROM_PO);
			func.SetValue("TESTRUN",TESTRUN);

			// Single structures are built with RfcTypeToRfcStructure and table types with
			// RfcTypeArrayToRfcTable. Both get the destination along with the data.
			func.SetValue("POHEADER", RFCDataUtil.RfcTypeToRfcStructure(POHEADER, _destination));
			func.SetValue("POHEADERX", RFCDataUtil.RfcTypeToRfcStructure(POHEADERX, _destination));
			
			// Table parameters are set in full here. Each one replaces whatever the function
			// object held for that name.
			func.SetValue("POITEM", RFCDataUtil.RfcTypeArrayToRfcTable(POITEM, _destination));
			func.SetValue("POITEMX", RFCDataUtil.RfcTypeArrayToRfcTable(POITEMX, _destination));
			func.SetValue("POSCHEDULE", RFCDataUtil.RfcTypeArrayToRfcTable(POSCHEDULE, _destination));
			func.SetValue("POSCHEDULEX", RFCDataUtil.RfcTypeArrayToRfcTable(POSCHEDULEX, _destination));
						
			func.SetValue("POADDRVENDOR", RFCDataUtil.RfcTypeToRfcStructure(POADDRVENDOR, _destination));
			func.SetValue("POEXPIMPHEADER", RFCDataUtil.RfcTypeToRfcStructure(POEXPIMPHEADER, _destination));
			func.SetValue("POEXPIMPHEADERX", RFCDataUtil.RfcTypeToRfcStructure(POEXPIMPHEADERX, _destination));

			func.SetValue("VERSIONS", RFCDataUtil.RfcTypeToRfcStructure(VERSIONS, _destination));
			func.SetValue("ALLVERSIONS", RFCDataUtil.RfcTypeArrayToRfcTable(ALLVERSIONS, _destination));

			func.SetValue("EXTENSIONIN", RFCDataUtil.RfcTypeArrayToRfcTable(EXTENSIONIN, _destination));
			func.SetValue("EXTENSIONOUT", RFCDataUtil.RfcTypeArrayToRfcTable(EXTENSIONOUT, _destination));
			
			func.SetValue("POACCOUNT", RFCDataUtil.RfcTypeArrayToRfcTable(POACCOUNT, _destination));
			func.SetValue("POACCOUNTPROFITSEGMENT", RFCDataUtil.RfcTypeArrayToRfcTable(POACCOUNTPROFITSEGMENT, _destination));
			func.SetValue("POACCOUNTX", RFCDataUtil.RfcTypeArrayToRfcTable(POACCOUNTX, _destination));

			func.SetValue("POADDRDELIVERY", RFCDataUtil.RfcTypeArrayToRfcTable(POADDRDELIVERY, _destination));

			func.SetValue("POCOMPONENTS", RFCDataUtil.RfcTypeArrayToRfcTable(POCOMPONENTS, _destination));
			func.SetValue("POCOMPONENTSX", RFCDataUtil.RfcTypeArrayToRfcTable(POCOMPONENTSX, _destination));

			func.SetValue("POCOND", RFCDataUtil.RfcTypeArrayToRfcTable(POCOND, _destination));
			func.SetValue("POCONDHEADER", RFCDataUtil.RfcTypeArrayToRfcTable(POCONDHEADER, _destination));
			func.SetValue("POCONDHEADERX", RFCDataUtil.RfcTypeArrayToRfcTable(POCONDHEADERX, _destination));
			func.SetValue("POCONDX", RFCDataUtil.RfcTypeArrayToRfcTable(POCONDX, _destination));
			func.SetValue("POCONTRACTLIMITS", RFCDataUtil.RfcTypeArrayToRfcTable(POCONTRACTLIMITS, _destination));
			func.SetValue("POEXPIMPITEM", RFCDataUtil.RfcTypeArrayToRfcTable(POEXPIMPITEM, _destination));
			func.SetValue("POEXPIMPITEMX", RFCDataUtil.RfcTypeArrayToRfcTable(POEXPIMPITEMX, _destination));
			func.SetValue("POLIMITS", RFCDataUtil.RfcTypeArrayToRfcTable(POLIMITS, _destination));
			func.SetValue("POPARTNER", RFCDataUtil.RfcTypeArrayToRfcTable(POPARTNER, _destination));
			func.SetValue("POSERVICES", RFCDataUtil.RfcTypeArrayToRfcTable(POSERVICES, _destination));
			func.SetValue("POSERVICESTEXT", RFCDataUtil.RfcTypeArrayToRfcTable(POSERVICESTEXT, _destination));
			func.SetValue("POSHIPPING", RFCDataUtil.RfcTypeArrayToRfcTable(POSHIPPING, _destination));
			func.SetValue("POSHIPPINGEXP", RFCDataUtil.RfcTypeArrayToRfcTable(POSHIPPINGEXP, _destination));
			func.SetValue("POSHIPPINGX", RFCDataUtil.RfcTypeArrayToRfcTable(POSHIPPINGX, _destination));
			func.SetValue("POSRVACCESSVALUES", RFCDataUtil.RfcTypeArrayToRfcTable(POSRVACCESSVALUES, _destination));
			func.SetValue("POTEXTHEADER", RFCDataUtil.RfcTypeArrayToRfcTable(POTEXTHEADER, _destination));
			func.SetValue("POTEXTITEM", RFCDataUtil.RfcTypeArrayToRfcTable(POTEXTITEM, _destination));

			// The context must start before the create call, so that BAPI_TRANSACTION_COMMIT or
			// ROLLBACK runs in the same SAP session as BAPI_PO_CREATE1. Otherwise the commit would
			// apply to a session with no pending work. Every exit path below ends this context
			// exactly once.
			RfcSessionManager.BeginContext(_destination);

			SAP.Middleware.Connector.IRfcTable return0;
			try
			{
			// From here on, an exception from the invoke or a follow-up call goes to the catch
			// block, which ends the context before rethrowing.
			func.Invoke(_destination);
			return0 = func.GetTable("RETURN");

			// The number is read before the RETURN messages are checked. ProcessRFCErrors needs
			// both to decide between commit and rollback.
			purchaseOrderNum = func.GetString("EXPPURCHASEORDER");


			if (RFCDataUtil.ProcessRFCErrors(purchaseOrderNum, return0)) //no errors in the return - go ahead and commit the purchase order
			{
				// The commit is a separate RFC call in the same stateful context, so the pending
				// create is written only if this call succeeds.
				IRfcFunction bapiTransactionCommit = _destination.Repository.CreateFunction("BAPI_TRANSACTION_COMMIT");
				// WAIT is given a non-blank value, which asks the commit to wait for the update to
				// finish before returning.
				bapiTransactionCommit.SetValue("WAIT", "COMMIT AND WAIT");
				bapiTransactionCommit.Invoke(_destination);

				// btErrors is filled by reference only when the commit's RETURN structure holds
				// errors. It starts as null so that other paths never return stale text.
				string[] btErrors = null;
				if (!RFCDataUtil.ProcessBapiTransactionCommitErrors(bapiTransactionCommit.GetStructure("RETURN"), _destination, ref btErrors)) //process the return0 from the BAPI_TRANSACTION_COMMIT call
				{
					// This path returns before the final EndContext below, so the context is ended
					// here. The create's RETURN messages are not returned in this case, only the
					// commit errors.
					RfcSessionManager.EndContext(_destination);
					return btErrors;
				}
			}
			else
			{
				// Cleared so that a caller never receives a number for an order whose pending work
				// is about to be rolled back.
				purchaseOrderNum = "";

				//do a rollback
				IRfcFunction bapiTransactionRollback = _destination.Repository.CreateFunction("BAPI_TRANSACTION_ROLLBACK");
				// The rollback's own return data is not read; the messages the caller gets still
				// come from the create's RETURN table.
				bapiTransactionRollback.Invoke(_destination);
			}		
			}
			catch
			{
				// Ends the session before the exception leaves, so a failed invoke does not leave
				// a stateful context open on this destination.
				RfcSessionManager.EndContext(_destination);
				throw;
			}


			
			// Reached after a successful commit or after a rollback; an exception thrown between
			// BeginContext and here ends the context in the catch block above instead.
			RfcSessionManager.EndContext(_destination);


			// Reached only when the try block finished without returning early, so return0 is
			// always assigned here. After a rollback, purchaseOrderNum is "" when it is passed
			// with the create's messages.
			return RFCDataUtil.FlattenErrors(purchaseOrderNum, return0);
		}


	}
}
