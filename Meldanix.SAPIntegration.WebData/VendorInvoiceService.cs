using System;
using System.IO;
using System.Net;
using System.Xml;

using Meldanix.SAP.NonPOReference;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.SAPIntegration.WebData
{
  /// <summary>
  /// Posts a vendor invoice through the XI service MI_NONPOInvoice_os, the web counterpart of
  /// Data.VendorInvoiceService: the same XML sections go to BAPI_ACC_INVOICE_RECEIPT_POST, and the
  /// same key and messages come back.
  /// </summary>
  internal class VendorInvoiceService : BaseDataServiceObjectForXI, IVendorInvoiceService
  {
    private const string HEADER_LOC = "//BAPIACHE03";
    private const string ACCOUNT_PAYABLE_LOC = "//BAPIACAP03";
    private const string ACCOUNT_GL_LOC = "//BAPIACGL03";
    private const string ACCOUNT_TAX_LOC = "//BAPIACTX01";
    private const string CURRENCY_AMOUNT_LOC = "//BAPIACCR01";
    private const string ONE_TIME_CUSTOMER_LOC = "//BAPIACPA00";
    private const string BAPI_EXTN = "//BAPIEXTC";
    private const string ACCOUNTING_CRITERIA_LOC = "//BAPIACKECR";
    private const string PURCHASE_ORDER_CURRENCY_LOC = "//BAPIACCRPO";
    private const string PURCHASE_ORDER_LINE_ITEMS_LOC = "//BAPIACPO00";
    private const string VALUE_COMPONENTS_LOC = "//BAPIACKEVA";

    public VendorInvoiceService(SAPDestination destination)
      : base(destination)
    {
    }

    /// <summary>
    /// Returns the flattened RETURN messages, empty on success. On success obj_Key is reordered as
    /// the RFC service does (company code, document number, fiscal year); on failure it is empty.
    /// </summary>
    public string[] CreateInvoice(string xmlData, out string obj_Key, out string obj_Sys, out string obj_Type)
    {
      using (StringReader reader = new StringReader(xmlData))
      {
        XmlDocument doc = new XmlDocument();
        SecureXmlDocument.SecureLoad(doc, reader);

        BAPIACHE03 header = XMLDataLoader.LoadDataElementGeneric<BAPIACHE03>(doc, HEADER_LOC);
        BAPIACPA00 oneTimeCustomer = XMLDataLoader.LoadDataElementGeneric<BAPIACPA00>(doc, ONE_TIME_CUSTOMER_LOC);
        BAPIACAP03[] accPayable = XMLDataLoader.LoadDataElementArrayGeneric<BAPIACAP03>(doc, ACCOUNT_PAYABLE_LOC);
        BAPIACGL03[] gLAccount = XMLDataLoader.LoadDataElementArrayGeneric<BAPIACGL03>(doc, ACCOUNT_GL_LOC);
        BAPIACTX01[] taxAccount = XMLDataLoader.LoadDataElementArrayGeneric<BAPIACTX01>(doc, ACCOUNT_TAX_LOC);
        BAPIACCR01[] currAmt = XMLDataLoader.LoadDataElementArrayGeneric<BAPIACCR01>(doc, CURRENCY_AMOUNT_LOC);
        BAPIACKECR[] criteria = XMLDataLoader.LoadDataElementArrayGeneric<BAPIACKECR>(doc, ACCOUNTING_CRITERIA_LOC);
        BAPIEXTC[] extensions = XMLDataLoader.LoadDataElementArrayGeneric<BAPIEXTC>(doc, BAPI_EXTN);
        BAPIACCRPO[] purchamt = XMLDataLoader.LoadDataElementArrayGeneric<BAPIACCRPO>(doc, PURCHASE_ORDER_CURRENCY_LOC);
        BAPIACPO00[] pOrder = XMLDataLoader.LoadDataElementArrayGeneric<BAPIACPO00>(doc, PURCHASE_ORDER_LINE_ITEMS_LOC);
        BAPIACKEVA[] value = XMLDataLoader.LoadDataElementArrayGeneric<BAPIACKEVA>(doc, VALUE_COMPONENTS_LOC);
        BAPIRET2[] returns = new BAPIRET2[0];

        using (MI_NONPOInvoice_osService service = new MI_NONPOInvoice_osService())
        {
          // Like the other XI services, the endpoint is the base proxy address with the sender
          // interface appended.
          WebProxy tempProxy = _webProxy;
          service.Credentials = tempProxy.Credentials;
          service.Url = tempProxy.Address.OriginalString + ":Sender_SOAP_NONPOInvoice";

          service.MI_NONPOInvoice_os(oneTimeCustomer, header, ref gLAccount, ref accPayable, ref taxAccount,
            ref criteria, ref currAmt, ref extensions, ref purchamt, ref pOrder, ref returns, ref value,
            out obj_Key, out obj_Sys, out obj_Type);
        }

        if (returns.Length == 0 && obj_Key.Length == 0)
        {
          throw new Exception("Item created with blank key. Received no error message from SAP");
        }

        string[] messages = new string[0];
        if (returns.Length > 0 && !returns[0].TYPE.Equals("S"))
        {
          // Once the first message is not a success, every message is listed with its type prefix
          // and the key is dropped.
          obj_Key = "";
          messages = new string[returns.Length];
          for (int i = 0; i < returns.Length; i++)
          {
            messages[i] = GetPrefix(returns[i].TYPE) + returns[i].MESSAGE;
          }
        }
        else
        {
          // "AAAAAAAAAABBBBCCCC" becomes "BBBBAAAAAAAAAACCCC", the order of the BKPF object key.
          obj_Key = obj_Key.Substring(10, 4) + obj_Key.Substring(0, 10) + obj_Key.Substring(14, 4);
        }
        return messages;
      }
    }

    private static string GetPrefix(string returnType)
    {
      switch (returnType)
      {
        case "A": return "SAPAbort: ";
        case "I": return "SAPInfo: ";
        case "W": return "SAPWarning: ";
        case "S": return "SAPSuccess: ";
        default: return "SAPError: ";
      }
    }
  }
}
