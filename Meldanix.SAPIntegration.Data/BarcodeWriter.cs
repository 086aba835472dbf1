using System;
using System.Collections.Generic;
using SAP.Middleware.Connector;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Data
{
  /// <summary>
  /// RFC counterpart of WebData.BarCodeWriter: the rows gathered with AddRow are sent together to
  /// BAPI_BARCODE_SENDLIST (table BARCODES, export RETURN), and the table comes back as SAP left it.
  /// </summary>
  class BarcodeWriter : BaseDataServiceObjectForRfc, IBarcodeWriter
  {
    private readonly List<BAPIBARC> _rows = new List<BAPIBARC>();

    public BarcodeWriter( SAPDestination dest )
      : base( dest )
    {
    }

    public void AddRow( string barcode, string contentRep, string sapdocID, string storeDate, string contentType )
    {
      BAPIBARC row = new BAPIBARC();
      row.Barcode = barcode;
      row.Contrep = contentRep;
      row.Docid = sapdocID;
      row.Ardate = storeDate;
      row.Doctype = contentType;
      _rows.Add( row );
    }

    /// <summary>
    /// Like the XI writer, a failure returns the exception text instead of SAP's message, and the
    /// barcodes output then holds the rows as they were added.
    /// </summary>
    public string WriteBarcodes( out BAPIBARC[] barcodes )
    {
      string returnMessage = null;
      barcodes = _rows.ToArray();
      try
      {
        IRfcFunction bapiRfcFunction = _destination.Repository.CreateFunction( "BAPI_BARCODE_SENDLIST" );
        bapiRfcFunction.SetValue( "BARCODES", RFCDataUtil.RfcTypeArrayToRfcTable( barcodes, _destination, "BAPIBARC" ) );
        bapiRfcFunction.Invoke( _destination );

        returnMessage = bapiRfcFunction.GetStructure( "RETURN" ).GetString( "MESSAGE" );
        barcodes = bapiRfcFunction.GetTable( "BARCODES" ).RfcTableToRfcArray<BAPIBARC>();
      }
      catch ( Exception ex )
      {
        returnMessage = ex.Message;
      }
      return returnMessage;
    }
  }
}
