/*
 * Builds incoming-invoice records from an XML string and sends them to SAP web services, either to
 * create an invoice or to park one, and reads an existing invoice's details back. CreateInvoice
 * and ParkInvoice both load the XML, use XPath to pull one address element, one header element and
 * tables of items, accounts, G/L accounts, materials, taxes, vendor splits and withholding taxes,
 * and point a generated client at the inherited _webProxy address plus a sender suffix before
 * calling it. The BAPIRET2 table that comes back decides the outcome. If its first entry is not a
 * success, the document number and fiscal year are blanked and every message is returned as a
 * prefixed string. GetDetails sends empty tables to the detail service, converts each result array
 * to the common SAP types, and reports success from that service's return table.
 */
using System;
using System.IO;
using System.Net;
using System.Xml;
using System.Xml.XPath;

using Meldanix.Logging;

using Meldanix.SAPIntegration.Data;

using Meldanix.SAP.InvoiceReference;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.SAPIntegration.WebData
{
  /// <summary>
  /// Service object over BaseDataServiceObjectForXI. Every public method takes its endpoint address
  /// and credentials from the inherited _webProxy field.
  /// </summary>
  internal class InvoiceDocumentServices : BaseDataServiceObjectForXI, IInvoiceDocumentService
  {

    /// <summary>
    /// The leading "//" makes each XPath match its element anywhere in the document, so the element
    /// names matter and nesting does not. The create and park loaders share these constants.
    /// </summary>
    private const string ADDRESS_LOC = "//BAPI_INCINV_CREATE_ADDRESSDATA";
    private const string HEADER_LOC = "//BAPI_INCINV_CREATE_HEADER";
    private const string LINE_ITEM_LOC = "//BAPI_INCINV_CREATE_ITEM";
    private const string GL_ACCOUNT_DATA_LOC = "//BAPI_INCINV_CREATE_GL_ACCOUNT";
    private const string EXTENSION_IN_LOC = "//BAPIPAREX";
    private const string TAX_DATA_LOC = "//BAPI_INCINV_CREATE_TAX";
    private const string ACCOUNT_DATA_LOC = "//BAPI_INCINV_CREATE_ACCOUNT";
    private const string WITHTAXDATA_LOC = "//BAPI_INCINV_CREATE_WITHTAX";
    private const string SPLIT_DATA_LOC = "//BAPI_INCINV_CREATE_VENDORSPLIT";
    private const string MATERIAL_DATA_LOC = "//BAPI_INCINV_CREATE_MATERIAL";

    /// <summary>
    /// The destination goes to the base class. Nothing in this class reads it directly.
    /// </summary>
    public InvoiceDocumentServices(SAPDestination destination)
      : base(destination)
    {
    }

    #region IInvoiceDocumentService Members

    /// <summary>
    /// Returns the flattened SAP messages, which are empty on success. For example, a return table
    /// whose first entry has TYPE "E", followed by a "W" entry, blanks both outs and yields two
    /// strings, "SAPError: …" and "SAPWarning: …".
    /// </summary>
    public string[] CreateInvoice(string xmlData, out string fiscalYear, out string invoiceDocNum)
    {
      BAPI_INCINV_CREATE_ADDRESSDATA addressData;
      BAPI_INCINV_CREATE_HEADER headerData;
      BAPI_INCINV_CREATE_ITEM[] items;
      BAPI_INCINV_CREATE_ACCOUNT[] accountsData;
      BAPI_INCINV_CREATE_GL_ACCOUNT[] glaccountsData;
      BAPI_INCINV_CREATE_MATERIAL[] materialsData;
      BAPIRET2[] returns;
      BAPI_INCINV_CREATE_TAX[] taxesData;
      BAPI_INCINV_CREATE_VENDORSPLIT[] vendorItemsSplitData;
      BAPI_INCINV_CREATE_WITHTAX[] withTaxesTable;

      MI_POInvoice_osService invRef;
      BAPIPAREX[] extensionIn;
      //load data here
      this.LoadInvoice(xmlData, out invoiceDocNum, out  addressData, out headerData,
        out items, out accountsData, out extensionIn, out glaccountsData, out materialsData,
        out returns, out taxesData, out vendorItemsSplitData, out withTaxesTable,
        out invRef);


      // The tables are passed by ref, so the service can replace them with its response. The
      // replaced returns array is the one inspected below. The fiscal year is the call's return
      // value, and the document number comes back through the out parameter.
      fiscalYear = invRef.MI_POInvoice_os(
        addressData,
        headerData,
        ref accountsData,
        ref extensionIn,
        ref glaccountsData,
        ref items,
        ref materialsData,
        ref returns,
        ref taxesData,
        ref vendorItemsSplitData,
        ref withTaxesTable,
        out invoiceDocNum);

      //process return codes
      if (ProcessCreateInvoiceErrors(invoiceDocNum, returns) == false)
      {
        // Reached only when the first return entry is not "S". Both outs are cleared so that a
        // failed call never reports a document number or year.
        invoiceDocNum = "";
        fiscalYear = "";
      }
      // Runs after the check, so with a non-success first entry every returned message is passed
      // back to the caller.
      return FlattenErrors(invoiceDocNum, returns);
    }


    /// <summary>
    /// Fills every out parameter from one parse of xmlData. invoiceDocNum always leaves this method
    /// empty, and the real number arrives later from the service.
    /// </summary>
    private void LoadInvoice(string xmlData,
        out string invoiceDocNum,
        out BAPI_INCINV_CREATE_ADDRESSDATA addressData,
        out BAPI_INCINV_CREATE_HEADER headerData,
        out BAPI_INCINV_CREATE_ITEM[] items,
        out BAPI_INCINV_CREATE_ACCOUNT[] accountsData,
        out BAPIPAREX[] extensionIn,
        out BAPI_INCINV_CREATE_GL_ACCOUNT[] glaccountsData,
        out BAPI_INCINV_CREATE_MATERIAL[] materialsData,
        out BAPIRET2[] returns,
        out BAPI_INCINV_CREATE_TAX[] taxesData,
        out BAPI_INCINV_CREATE_VENDORSPLIT[] vendorItemsSplitData,
        out BAPI_INCINV_CREATE_WITHTAX[] withTaxesTable,
        out MI_POInvoice_osService invRef)
    {
      // The reader only lives long enough to load the document. All XPath lookups below read the
      // already-loaded XmlDocument.
      using (StringReader xmlReader = new StringReader(xmlData))
      {
        XmlDocument doc = new XmlDocument();

        SecureXmlDocument.SecureLoad(doc, xmlReader);
        // The address and header are loaded as single elements. Every other section is loaded as
        // an array, because the service takes those as tables.
        addressData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_ADDRESSDATA>(
            doc, ADDRESS_LOC);

        headerData = XMLDataLoader.LoadDataElementGeneric<BAPI_INCINV_CREATE_HEADER>(
            doc, HEADER_LOC);

        items = XMLDataLoader.LoadDataElementArrayGeneric<BAPI_INCINV_CREATE_ITEM>(
            doc, LINE_ITEM_LOC);

        accountsData = XMLDataLoader.LoadDataElementArrayGeneric<BAPI_INCINV_CREATE_ACCOUNT>(
          doc, ACCOUNT_DATA_LOC);

        // The extension table is loaded only on the create path, because the parking service call
        // has no extension parameter.
        extensionIn = XMLDataLoader.LoadDataElementArrayGeneric<BAPIPAREX>(
            doc, EXTENSION_IN_LOC);

        glaccountsData = XMLDataLoader.LoadDataElementArrayGeneric<BAPI_INCINV_CREATE_GL_ACCOUNT>(
            doc, GL_ACCOUNT_DATA_LOC);

        materialsData = XMLDataLoader.LoadDataElementArrayGeneric<BAPI_INCINV_CREATE_MATERIAL>(
            doc, MATERIAL_DATA_LOC);
        // The return table is not read from the XML. A 64-slot array of null entries is sent, and
        // only what the service hands back through ref is examined afterwards.
        returns = new BAPIRET2[64];

        taxesData = XMLDataLoader.LoadDataElementArrayGeneric<BAPI_INCINV_CREATE_TAX>(
            doc, TAX_DATA_LOC);

        vendorItemsSplitData = XMLDataLoader.LoadDataElementArrayGeneric<BAPI_INCINV_CREATE_VENDORSPLIT>(
            doc, SPLIT_DATA_LOC);

        withTaxesTable = XMLDataLoader.LoadDataElementArrayGeneric<BAPI_INCINV_CREATE_WITHTAX>(
            doc, WITHTAXDATA_LOC);

        // The client is configured here and handed out through invRef for CreateInvoice to call.
        invRef = new MI_POInvoice_osService();
      
        
        WebProxy tempProxy =  _webProxy;
       
        WebProxy famProxy =
           new WebProxy(tempProxy.Address.OriginalString + ":Sender_SOAP_POInvoice",
              false, null, tempProxy.Credentials);
        invRef.Credentials = tempProxy.Credentials;
        // The endpoint is the proxy address's original string with ":Sender_SOAP_POInvoice"
        // appended. A proxy string "P" gives the Url "P:Sender_SOAP_POInvoice".
        invRef.Url = tempProxy.Address.OriginalString + ":Sender_SOAP_POInvoice";

        invoiceDocNum = "";
      }
    }


    #endregion


    #region IInvoiceDocumentService Members

    /// <summary>
    /// Follows the same load, configure, call, check and flatten sequence as CreateInvoice, but
    /// uses the InvoiceParkReference types. Those types are separate classes that share the create
    /// types' names, so the two paths need their own variables and helper overloads.
    /// </summary>
    public string[] ParkInvoice(string xmlData, out string fiscalYear, out string invoiceDocNum)
    {
      Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_ADDRESSDATA addressData;
      Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_HEADER headerData;
      Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_ITEM[] items;
      Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_ACCOUNT[] accountsData;
      Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_GL_ACCOUNT[] glaccountsData;
      Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_MATERIAL[] materialsData;
      Meldanix.SAP.InvoiceParkReference.BAPIRET2[] returns;
      Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_TAX[] taxesData;
      Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_VENDORSPLIT[] vendorItemsSplitData;
      Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_WITHTAX[] withTaxesTable;

      //load data here
      using (StringReader xmlReader = new StringReader(xmlData))
      {
        // The client is disposed when this block exits. That includes the return path after the
        // messages are flattened and any exception from the service call.
        using (Meldanix.SAP.InvoiceParkReference.MI_InvoiceParking_osService invRef = new Meldanix.SAP.InvoiceParkReference.MI_InvoiceParking_osService())
        {
          XmlDocument doc = new XmlDocument();

          SecureXmlDocument.SecureLoad(doc, xmlReader);
          addressData = XMLDataLoader.LoadDataElementGeneric<Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_ADDRESSDATA>(
              doc, ADDRESS_LOC);

          headerData = XMLDataLoader.LoadDataElementGeneric<Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_HEADER>(
              doc, HEADER_LOC);

          items = XMLDataLoader.LoadDataElementArrayGeneric<Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_ITEM>(
              doc, LINE_ITEM_LOC);

          accountsData = XMLDataLoader.LoadDataElementArrayGeneric<Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_ACCOUNT>(
            doc, ACCOUNT_DATA_LOC);

          glaccountsData = XMLDataLoader.LoadDataElementArrayGeneric<Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_GL_ACCOUNT>(
              doc, GL_ACCOUNT_DATA_LOC);

          materialsData = XMLDataLoader.LoadDataElementArrayGeneric<Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_MATERIAL>(
              doc, MATERIAL_DATA_LOC);
          // Same 64-slot empty return table as the create path. The service's ref output replaces
          // it.
          returns = new Meldanix.SAP.InvoiceParkReference.BAPIRET2[64];

          taxesData = XMLDataLoader.LoadDataElementArrayGeneric<Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_TAX>(
            doc, TAX_DATA_LOC);

          vendorItemsSplitData = XMLDataLoader.LoadDataElementArrayGeneric<Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_VENDORSPLIT>(
              doc, SPLIT_DATA_LOC);

          withTaxesTable = XMLDataLoader.LoadDataElementArrayGeneric<Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_WITHTAX>(
              doc, WITHTAXDATA_LOC);

          WebProxy tempProxy = _webProxy;

          WebProxy famProxy =
             new WebProxy(tempProxy.Address.OriginalString + ":Sender_SOAP_ParkInvoice",
                    false, null, tempProxy.Credentials);
          invRef.Credentials = tempProxy.Credentials;
          // Same addressing rule as creation, with the ":Sender_SOAP_ParkInvoice" suffix.
          invRef.Url = tempProxy.Address.OriginalString + ":Sender_SOAP_ParkInvoice";

          invoiceDocNum = "";

          // Unlike the create call, this call sends no extension table. The parameter list
          // otherwise matches it, and the fiscal year is again the return value.
          fiscalYear = invRef.MI_InvoiceParking_os(

            addressData,
            headerData,
            ref accountsData,
            ref glaccountsData,
            ref items,
            ref materialsData,
            ref returns,
            ref taxesData,
            ref vendorItemsSplitData,
            ref withTaxesTable,
            out invoiceDocNum);

          //process return codes
          if (ProcessParkErrors(invoiceDocNum, returns) == false)
          {
            // Only a non-success first return entry blanks the parked document number and year.
            invoiceDocNum = "";
            fiscalYear = "";
          }
          // Uses the parking overload, because the return entries are
          // InvoiceParkReference.BAPIRET2 objects.
          return FlattenErrorsForParking(invoiceDocNum, returns);
        }
      }
    }
    #endregion



    #region GetDetails
    /// <summary>
    /// Returns ProcessDetailErrors' verdict on the service's return table. The tables and header
    /// are converted to the common SAP types. addressData is always a new, empty instance, because
    /// the service call returns no address.
    /// </summary>
    public bool GetDetails(string invoiceDocNum,
        string fiscalYear,
        out Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_HEADER headerData,
        out Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_ADDRESSDATA addressData,
        out Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_ACCOUNT[] accountData,
        out Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_GL_ACCOUNT[] glAccountData,
        out Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_ITEM[] lineItemData,
        out Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_MATERIAL[] materialData,
        out Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_TAX[] taxData,
        out Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_VENDORSPLIT[] vendorItemSplitData,
        out Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_WITHTAX[] withTax)
    {

      // Declared here so that the using statement below can assign it and dispose of it.
      Meldanix.SAP.InvoiceGetDetailReference.MI_IncomingInvoiceGetDetail_osService boTestRef = null;

      // The request tables start as empty arrays. The service's ref output replaces each one
      // before it is converted.
      Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_ITEM[] items11 = new Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_ITEM[0];
      Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_GL_ACCOUNT[] glaccounts11 = new Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_GL_ACCOUNT[0];
      Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_ACCOUNT[] accounts11 = new Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_ACCOUNT[0];
      Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_MATERIAL[] materialNumberData11 = new Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_MATERIAL[0];
      Meldanix.SAP.InvoiceGetDetailReference.BAPIRET2[] return011 = new Meldanix.SAP.InvoiceGetDetailReference.BAPIRET2[0];
      Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_TAX[] taxes11 = new Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_TAX[0];
      Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_VENDORSPLIT[] vendorItemsSplitData11 = new Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_VENDORSPLIT[0];
      Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_WITHTAX[] withTaxesTable11 = new Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_WITHTAX[0];

      Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_HEADER header = new Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_HEADER();
      // The header is wrapped in a one-element array because XIArrayToRFCArray converts arrays.
      // Element 0 is taken back out after the conversion.
      Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_HEADER[] headerServiceType = new Meldanix.SAP.InvoiceGetDetailReference.BAPI_INCINV_DETAIL_HEADER[1] { header };
      // This initial array is discarded, because the conversion result overwrites the variable.
      Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_HEADER[] headerResultType = new Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_HEADER[1];

      using (boTestRef = new Meldanix.SAP.InvoiceGetDetailReference.MI_IncomingInvoiceGetDetail_osService())
      {

        WebProxy tempProxy = _webProxy;
        WebProxy famProxy =  new WebProxy(tempProxy.Address.OriginalString + ":Sender_SOAP_IncomingInvoiceGetDetail",
              false, null, tempProxy.Credentials);
        boTestRef.Credentials = tempProxy.Credentials;
        // Same addressing rule, with the ":Sender_SOAP_IncomingInvoiceGetDetail" suffix.
        boTestRef.Url = tempProxy.Address.OriginalString + ":Sender_SOAP_IncomingInvoiceGetDetail";

        // The fiscal year comes before the document number here, which is the reverse of
        // GetDetails' own parameter order. The header comes back through out, so the header
        // variable now refers to the service's object.
        boTestRef.MI_IncomingInvoiceGetDetail_os(fiscalYear, invoiceDocNum, ref accounts11, ref glaccounts11, ref items11, ref materialNumberData11, ref return011, ref taxes11, ref vendorItemsSplitData11, ref withTaxesTable11, out header);
      }
      // Needed because the out call replaced the header variable. Slot 0 still held the object
      // created before the call.
      headerServiceType[0] = header;
      addressData = new Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_ADDRESSDATA();
      var accountsResult = accounts11;
      // The "as" cast yields null instead of throwing if the converter returns an array of a
      // different type.
      accountData = RFCDataUtil.XIArrayToRFCArray(accountsResult) as Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_ACCOUNT[];
      var glaccountsResult = glaccounts11;
      glAccountData = RFCDataUtil.XIArrayToRFCArray(glaccountsResult) as Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_GL_ACCOUNT[];
      var lineItemResult = items11;
      lineItemData = RFCDataUtil.XIArrayToRFCArray(lineItemResult) as Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_ITEM[];
      var taxDataResult = taxes11;
      taxData = RFCDataUtil.XIArrayToRFCArray(taxDataResult) as Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_TAX[];
      var vendorItemSplitResult = vendorItemsSplitData11;
      vendorItemSplitData = RFCDataUtil.XIArrayToRFCArray(vendorItemSplitResult) as Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_VENDORSPLIT[];
      var withTaxResult = withTaxesTable11;
      withTax = RFCDataUtil.XIArrayToRFCArray(withTaxResult) as Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_WITHTAX[];
      var materialDataResult = materialNumberData11;
      materialData = RFCDataUtil.XIArrayToRFCArray(materialDataResult) as Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_MATERIAL[];
      var headerResults = headerServiceType;
      headerResultType = RFCDataUtil.XIArrayToRFCArray(headerResults) as Meldanix.SAPIntegration.Common.SAPTypes.BAPI_INCINV_DETAIL_HEADER[];
      // The converted header is the single element of the converted wrapper array.
      headerData = headerResultType[0];
      // True when the first return entry is "S", or when there are no entries and a document
      // number was given. It throws when there are no entries and no number.
      return ProcessDetailErrors(invoiceDocNum, return011);
    }
    #endregion
    #region PrivateMethods
    /// <summary>
    /// Only the first entry's TYPE decides the result. A table ordered [S, E] returns true and
    /// nothing is traced, while [E, S] returns false and traces every message.
    /// </summary>
    internal static bool ProcessCreateInvoiceErrors(string obj_Key, BAPIRET2[] returns)
    {
      bool retVal = true;
      if (returns.Length != 0)
      {
        if (returns[0].TYPE.Equals("S") == false)
        {
          retVal = false;
          ExtractErrorToTrace(returns);
        }
      }
      else
      {
        // An empty return table counts as success only if a document key came back.
        if (obj_Key.Length == 0)
        {
          // With no messages and no key there is nothing to report, so this raises an exception
          // instead of returning false.
          throw new Exception("Invoice not created properly. Received no error message from SAP.");
        }
      }
      return retVal;
    }

    /// <summary>
    /// Same rules as ProcessCreateInvoiceErrors, applied to the detail service's return type, and
    /// it traces through the detail logger.
    /// </summary>
    internal static bool ProcessDetailErrors(string obj_Key, Meldanix.SAP.InvoiceGetDetailReference.BAPIRET2[] returns)
    {
      bool retVal = true;
      if (returns.Length != 0)
      {
        if (returns[0].TYPE.Equals("S") == false)
        {
          retVal = false;
          ExtractDetailErrorToTrace(returns);
        }
      }
      else
      {
        if (obj_Key.Length == 0)
        {
          throw new Exception("Invoice not created properly. Received no error message from SAP.");
        }
      }
      return retVal;
    }


    /// <summary>
    /// Same rules as ProcessCreateInvoiceErrors, applied to parking return entries, with a
    /// parking-specific exception message.
    /// </summary>
    internal static bool ProcessParkErrors(string obj_Key, Meldanix.SAP.InvoiceParkReference.BAPIRET2[] returns)
    {
      bool retVal = true;
      if (returns.Length != 0)
      {
        if (returns[0].TYPE.Equals("S") == false)
        {
          retVal = false;
          ExtractParkErrorToTrace(returns);
        }
      }
      else
      {
        if (obj_Key.Length == 0)
        {
          throw new Exception("Invoice not parked properly. Received no error message from SAP.");
        }
      }
      return retVal;
    }

    /// <summary>
    /// Maps an SAP message type letter to a label. Any other value, including null (which a C#
    /// string switch sends to default), gets the "SAPError: " label.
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

    /// <summary>
    /// When the first entry is not "S", every entry is listed in order, success entries included,
    /// each prefixed by GetPrefix. When the first entry is "S", the result is empty even if later
    /// entries are errors.
    /// </summary>
    private static string[] FlattenErrors(string obj_Key, BAPIRET2[] returns)
    {
      string[] messages = new string[0];
      if (returns.Length != 0)
      {
        if (returns[0].TYPE.Equals("S") == false)
        {
          // Sized to the whole return table, so the result has exactly one string per entry.
          messages = new string[returns.Length];
          int i = 0;
          foreach (BAPIRET2 msg in returns)
          {
            string tempString = GetPrefix(msg.TYPE);
            messages[i] = tempString + msg.MESSAGE;
            i++;
          }
        }
      }
      else
      {
        if (obj_Key.Length == 0)
        {
          messages = new string[1];
          messages[0] = "Invoice created with blank key";
        }
      }
      return messages;
    }

    /// <summary>
    /// Same flattening rules as FlattenErrors, applied to parking return entries, with its own
    /// blank-key text.
    /// </summary>
    private static string[] FlattenErrorsForParking(string obj_Key, Meldanix.SAP.InvoiceParkReference.BAPIRET2[] returns)
    {
      string[] messages = new string[0];
      if (returns.Length != 0)
      {
        if (returns[0].TYPE.Equals("S") == false)
        {
          messages = new string[returns.Length];
          int i = 0;
          foreach (Meldanix.SAP.InvoiceParkReference.BAPIRET2 msg in returns)
          {
            string tempString = GetPrefix(msg.TYPE);
            messages[i] = tempString + msg.MESSAGE;
            i++;
          }
        }
      }
      else
      {
        if (obj_Key.Length == 0)
        {
          messages = new string[1];
          messages[0] = "Invoice Parked with blank key";
        }
      }
      return messages;
    }

    /// <summary>
    /// Writes only when Logger.MinimumLevel is exactly Trace. At any other level nothing is logged.
    /// At Trace it writes a heading line, then one line per entry's MESSAGE.
    /// </summary>
    internal static void ExtractErrorToTrace(BAPIRET2[] return0)
    {
      if (Logger.MinimumLevel == Microsoft.Extensions.Logging.LogLevel.Trace)
      {
        Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Creating Invoice failed. Writing tracing information to log.");
        foreach (BAPIRET2 layer in return0)
        {
          Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, layer.MESSAGE);
        }
      }
    }
    /// <summary>
    /// Same trace-only logging, applied to parking return entries.
    /// </summary>
    internal static void ExtractParkErrorToTrace(Meldanix.SAP.InvoiceParkReference.BAPIRET2[] return0)
    {
      if (Logger.MinimumLevel == Microsoft.Extensions.Logging.LogLevel.Trace)
      {
        Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Parking Invoice failed. Writing tracing information to log.");
        foreach (Meldanix.SAP.InvoiceParkReference.BAPIRET2 layer in return0)
        {
          Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, layer.MESSAGE);
        }
      }
    }


    /// <summary>
    /// Same trace-only logging, applied to detail-service return entries.
    /// </summary>
    internal static void ExtractDetailErrorToTrace(Meldanix.SAP.InvoiceGetDetailReference.BAPIRET2[] return0)
    {
      if (Logger.MinimumLevel == Microsoft.Extensions.Logging.LogLevel.Trace)
      {
        Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Parking Invoice failed. Writing tracing information to log.");
        foreach (Meldanix.SAP.InvoiceGetDetailReference.BAPIRET2 layer in return0)
        {
          Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, layer.MESSAGE);
        }
      }
    }
    #endregion
  }
}
