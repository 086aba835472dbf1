/*
 * Contract for collecting barcode rows with AddRow and writing them in one WriteBarcodes call;
 * implementations are disposable.
 */
using System;

using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration
{
  public interface IBarcodeWriter: IDisposable
  {
    void AddRow(             string barcode, 
             string contentRep, 
             string sapdocID, 
             string storeDate, 
             string contentType );

    string WriteBarcodes(out BAPIBARC[] barcodes );
  }
}
