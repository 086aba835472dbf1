/*
 * Collects barcode rows into a fixed-size table and sends them in one call to the XI barcode
 * service. AddRow fills the table in order through a running index. WriteBarcodes then posts the
 * whole table by reference and returns either the service message or the exception text. It also
 * converts whatever the table holds afterwards into the common BAPIBARC type.
 */
using System;
using System.Net;
using System.Web.Services.Protocols;

using Meldanix.SAPIntegration.Data;
using Meldanix.SAPIntegration.Common;
using Meldanix.SAPIntegration.Common.Data;

namespace Meldanix.SAPIntegration.WebData
{
	internal class BarCodeWriter : BaseDataServiceObjectForXI,IBarcodeWriter
	{
		/// <summary>
		/// Sized once in the constructor; slots after the last AddRow stay null and are sent along
		/// with the filled ones.
		/// </summary>
		protected Meldanix.SAP.BarcodeReference.BAPIBARC[] BAPITable;
		private int _index;

		public BarCodeWriter(SAPDestination destination, int size) : base(destination)
		{
			BAPITable = new Meldanix.SAP.BarcodeReference.BAPIBARC[size];
		}

		public void AddRow(string barcode, string contentRep, string sapdocID, string storeDate, string contentType)
		{
			Meldanix.SAP.BarcodeReference.BAPIBARC aRow = new Meldanix.SAP.BarcodeReference.BAPIBARC();
			aRow.BARCODE = barcode;
			aRow.CONTREP = contentRep;
			aRow.DOCID = sapdocID;
			aRow.ARDATE = storeDate;
			aRow.DOCTYPE = contentType;

			// The table never grows, so adding more rows than the size given to the constructor
			// throws IndexOutOfRangeException.
			BAPITable[_index] = aRow;
			_index++;
		}

		public string WriteBarcodes(out Common.SAPTypes.BAPIBARC[] barcodes)
		{
			 
			string returnMessage = null;
			Meldanix.SAP.BarcodeReference.BAPIRET2 result = new Meldanix.SAP.BarcodeReference.BAPIRET2();
			try
			{
				using (Meldanix.SAP.BarcodeReference.MI_BarcodeSendList_osService barcodeService = new Meldanix.SAP.BarcodeReference.MI_BarcodeSendList_osService())
				{
					WebProxy proxy = new WebProxy(_webProxy.Address.OriginalString + ":Sender_SOAP_BarcodeSendList", false, null, _webProxy.Credentials);
					barcodeService.Credentials = proxy.Credentials;
					barcodeService.Url = proxy.Address.OriginalString + ":Sender_SOAP_BarcodeSendList";
					// The table is passed by reference, so the service can replace it with its
					// returned rows, and those are what gets converted below.
					result = barcodeService.MI_BarcodeSendList_os(ref BAPITable);
				}

				returnMessage = result.MESSAGE;
			}
			catch (Exception ex)
			{
				// Failures show up only in the returned text; the conversion below still runs on
				// the table as it stood before the call.
				returnMessage = ex.Message;
			}

			Object[] XIBarcodeArray = BAPITable;
			barcodes = RFCDataUtil.XIArrayToRFCArray(XIBarcodeArray) as Meldanix.SAPIntegration.Common.SAPTypes.BAPIBARC[];
			return returnMessage;

		}
	}
}
