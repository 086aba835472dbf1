/*
 * Posts a vendor invoice to SAP through BAPI_ACC_INVOICE_RECEIPT_POST, reading the BAPI structures
 * and tables from an XML document. CreateInvoice loads each section by XPath, converts it to RFC
 * parameters, and opens a stateful context so that the post and the following commit or rollback
 * run in one SAP session. On success the object key is reordered and the work is committed. On
 * posting errors the work is rolled back and the key is cleared. The result is a string array
 * built from the RETURN table, or the commit's errors when the commit fails.
 */
using System;
using System.IO;
using System.Xml;
using SAP.Middleware.Connector;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;
using Meldanix.SAPIntegration;

namespace Meldanix.SAPIntegration.Data
{
  class VendorInvoiceService : BaseDataServiceObjectForRfc, IVendorInvoiceService
  {
    /// <summary>
    /// Each path starts with //, so the element is found wherever it sits in the XML.
    /// </summary>
    private const string HEADER_LOC                   = "//BAPIACHE03";
    private const string ACCOUNT_PAYABLE_LOC          = "//ArrayOfBAPIACAP03";
    private const string ACCOUNT_GL_LOC               = "//ArrayOfBAPIACGL03";
    private const string ACCOUNT_TAX_LOC              = "//ArrayOfBAPIACTX01";
    private const string CURRENCY_AMOUNT_LOC          = "//ArrayOfBAPIACCR01";
    private const string ONE_TIME_CUSTOMER_LOC        = "//BAPIACPA00";
    private const string BAPI_EXTN                    = "//ArrayOfBAPIEXTC";
    private const string ACCOUNTING_CRITERIA_LOC      = "//ArrayOfBAPIACKECR";
    private const string PURCHASE_ORDER_CURRENCY_LOC  = "//ArrayOfBAPIACCRPO";
    private const string PURCHASE_ORDER_LINE_ITEMS_LOC = "//ArrayOfBAPIACPO00";
    private const string VALUE_COMPONENTS_LOC         = "//ArrayOfBAPIACKEVA";


    public VendorInvoiceService( SAPDestination dest )
      : base( dest )
    {
    }// end method VendorInvoiceService


    public string[] CreateInvoice( string xmlData, out string obj_Key, out string obj_Sys, out string obj_Type )
    {
      using ( StringReader reader = new StringReader( xmlData ) )
      {
        XmlDocument tDocXmlDocument = new XmlDocument();
        SecureXmlDocument.SecureLoad( tDocXmlDocument, reader );

        // Set Header Section
        BAPIACHE03 header = XMLDataLoader.LoadDataElement( tDocXmlDocument, HEADER_LOC, typeof( BAPIACHE03 ) ) as BAPIACHE03;
        BAPIACAP03Table accPayable = XMLDataLoader.LoadDataElement( tDocXmlDocument, ACCOUNT_PAYABLE_LOC, typeof( BAPIACAP03Table ) ) as BAPIACAP03Table;
        BAPIACGL03Table gLAccount = XMLDataLoader.LoadDataElement( tDocXmlDocument, ACCOUNT_GL_LOC, typeof( BAPIACGL03Table ) ) as BAPIACGL03Table;
        BAPIACTX01Table taxAccount = XMLDataLoader.LoadDataElement( tDocXmlDocument, ACCOUNT_TAX_LOC, typeof( BAPIACTX01Table ) ) as BAPIACTX01Table;
        BAPIACCR01Table currAmt = XMLDataLoader.LoadDataElement( tDocXmlDocument, CURRENCY_AMOUNT_LOC, typeof( BAPIACCR01Table ) ) as BAPIACCR01Table;
        BAPIACPA00 oneTimeCustomer = XMLDataLoader.LoadDataElement( tDocXmlDocument, ONE_TIME_CUSTOMER_LOC, typeof( BAPIACPA00 ) ) as BAPIACPA00;
        BAPIACKECRTable criteria = XMLDataLoader.LoadDataElement( tDocXmlDocument, ACCOUNTING_CRITERIA_LOC, typeof( BAPIACKECRTable ) ) as BAPIACKECRTable;
        BAPIEXTCTable extensions = XMLDataLoader.LoadDataElement( tDocXmlDocument, BAPI_EXTN, typeof( BAPIEXTCTable ) ) as BAPIEXTCTable;
        BAPIACCRPOTable purchamt = XMLDataLoader.LoadDataElement( tDocXmlDocument, PURCHASE_ORDER_CURRENCY_LOC, typeof( BAPIACCRPOTable ) ) as BAPIACCRPOTable;
        BAPIACPO00Table pOrder = XMLDataLoader.LoadDataElement( tDocXmlDocument, PURCHASE_ORDER_LINE_ITEMS_LOC, typeof( BAPIACPO00Table ) ) as BAPIACPO00Table;
        BAPIACKEVATable value = XMLDataLoader.LoadDataElement( tDocXmlDocument, VALUE_COMPONENTS_LOC, typeof( BAPIACKEVATable ) ) as BAPIACKEVATable;

        IRfcFunction bapiRfcFunction = _destination.Repository.CreateFunction( "BAPI_ACC_INVOICE_RECEIPT_POST" );
        bapiRfcFunction.SetValue( "DOCUMENTHEADER", RFCDataUtil.RfcTypeToRfcStructure( header, _destination ) );
        bapiRfcFunction.SetValue( "ACCOUNTPAYABLE", RFCDataUtil.RfcTypeArrayToRfcTable( accPayable, _destination ) );
        bapiRfcFunction.SetValue( "ACCOUNTGL", RFCDataUtil.RfcTypeArrayToRfcTable( gLAccount, _destination ) );
        bapiRfcFunction.SetValue( "ACCOUNTTAX", RFCDataUtil.RfcTypeArrayToRfcTable( taxAccount, _destination ) );
        bapiRfcFunction.SetValue( "CURRENCYAMOUNT", RFCDataUtil.RfcTypeArrayToRfcTable( currAmt, _destination ) );
        bapiRfcFunction.SetValue( "CUSTOMERCPD", RFCDataUtil.RfcTypeToRfcStructure( oneTimeCustomer, _destination ) );
        bapiRfcFunction.SetValue( "CRITERIA", RFCDataUtil.RfcTypeArrayToRfcTable( criteria, _destination ) );
        bapiRfcFunction.SetValue( "EXTENSION1", RFCDataUtil.RfcTypeArrayToRfcTable( extensions, _destination ) );
        bapiRfcFunction.SetValue( "PURCHASEAMOUNT", RFCDataUtil.RfcTypeArrayToRfcTable( purchamt, _destination ) );
        bapiRfcFunction.SetValue( "PURCHASEORDER", RFCDataUtil.RfcTypeArrayToRfcTable( pOrder, _destination ) );
        bapiRfcFunction.SetValue( "VALUEFIELD", RFCDataUtil.RfcTypeArrayToRfcTable( value, _destination ) );

        // Begins a stateful context so that BAPI_TRANSACTION_COMMIT or ROLLBACK acts on the
        // posting made over the same connection. Without it, the commit could run in another
        // session and the posting would not be saved.
        RfcSessionManager.BeginContext( _destination );

        bapiRfcFunction.Invoke( _destination );

        // The key, system and type are read before the error check, so they are set on every
        // return path.
        IRfcTable errors = bapiRfcFunction.GetTable( "RETURN" );
        obj_Key = bapiRfcFunction.GetString( "OBJ_KEY" );
        obj_Sys = bapiRfcFunction.GetString( "OBJ_SYS" );
        obj_Type = bapiRfcFunction.GetString( "OBJ_TYPE" );

        // ProcessRFCErrors decides from the key and the RETURN rows whether posting succeeded;
        // true leads to the commit.
        if ( RFCDataUtil.ProcessRFCErrors( obj_Key, errors ) )
        {
          IRfcFunction bapiRfcFunction_Com = _destination.Repository.CreateFunction( "BAPI_TRANSACTION_COMMIT" );
          // A non-blank WAIT makes the commit wait for the update to finish.
          bapiRfcFunction_Com.SetValue( "WAIT", "COMMIT AND WAIT" );
          bapiRfcFunction_Com.Invoke( _destination );
          // Moves characters 10 to 13 to the front. For example, the 18-character key
          // ABCDEFGHIJKLMNOPQR becomes KLMNABCDEFGHIJOPQR. A key shorter than 18 characters throws
          // ArgumentOutOfRangeException.
          obj_Key = obj_Key.Substring( 10, 4 ) + obj_Key.Substring( 0, 10 ) + obj_Key.Substring( 14, 4 );

          String[] transErrors = null;
          // If the commit reports errors, the context is closed and those messages are returned
          // instead of the posting's RETURN table.
          if ( !RFCDataUtil.ProcessBapiTransactionCommitErrors( bapiRfcFunction_Com.GetStructure( "RETURN" ), _destination, ref transErrors ) )
          {
            RfcSessionManager.EndContext( _destination );
            return transErrors;
          }
        }
        else // Function call errors, roll back the Tran
        {
          // On posting errors the rollback undoes the session's work, and obj_Key is emptied so
          // callers get no key.
          IRfcFunction bapiRfcFunction_Rol = _destination.Repository.CreateFunction( "BAPI_TRANSACTION_ROLLBACK" );
          bapiRfcFunction_Rol.Invoke( _destination );
          obj_Key = "";
        }

        RfcSessionManager.EndContext( _destination );

        // Flattens the RETURN rows into the returned string array, together with the key, which
        // may have been reordered or emptied.
        return RFCDataUtil.FlattenErrors( obj_Key, errors );
      }
    }
  }
}
