/*
 * Contract for posting or parking invoices from XML and for reading back an invoice's header,
 * address, account, item, material, tax and vendor-split details.
 */
using System;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration
{
  public interface IInvoiceDocumentService: IDisposable
  {
    string[] CreateInvoice( string xmlData, out string fiscalYear, out string invoiceDocNum );
    string[] ParkInvoice( string xmlData, out string fiscalYear, out string invoiceDocNum );
    /// <summary>
    /// Details are keyed by document number and fiscal year, the same pair that the create and park
    /// methods hand back.
    /// </summary>
    bool GetDetails( string invoiceDocNum, string fiscalYear, out BAPI_INCINV_DETAIL_HEADER headerData,
      out BAPI_INCINV_DETAIL_ADDRESSDATA addressData, out BAPI_INCINV_DETAIL_ACCOUNT[] accountData,
      out BAPI_INCINV_DETAIL_GL_ACCOUNT[] glAccountData, out BAPI_INCINV_DETAIL_ITEM[] lineItemData,
      out BAPI_INCINV_DETAIL_MATERIAL[] materialData, out BAPI_INCINV_DETAIL_TAX[] taxData, out BAPI_INCINV_DETAIL_VENDORSPLIT[] vendorItemSplitData,
      out BAPI_INCINV_DETAIL_WITHTAX[] withTax );
  }
}
