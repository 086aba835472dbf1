/*
 * Calls the ARCHIV_BARCODE_GLOBAL function module over RFC to register a barcode for an archive
 * object. GenerateRequiredSAPObjects must run before WriteBarcode, because it creates the function
 * object that WriteBarcode fills and invokes.
 */
namespace Meldanix.SAPIntegration.Data
{
	using System;

	using Meldanix.Logging;
	using Meldanix.Logging.Legacy;
	using Meldanix.SAPIntegration.Common.Data;

	using global::SAP.Middleware.Connector;

	public class InternalBarcodeWriter : BaseDataServiceObjectForRfc
	{
		private IRfcFunction _bapiRfcFunction;

		public InternalBarcodeWriter(SAPDestination dest)
			: base(dest)
		{
		}

		public string WriteBarcode(string arObject, string barcode, string objectID, string objectType)
		{
			string returnString = "";
			try
			{
				// Insert Bapi parameters
				this._bapiRfcFunction.SetValue("AR_OBJECT", arObject);
				this._bapiRfcFunction.SetValue("BARCODE", barcode);
				this._bapiRfcFunction.SetValue("OBJECT_ID", objectID);
				this._bapiRfcFunction.SetValue("SAP_OBJECT", objectType);
				this._bapiRfcFunction.SetValue("NO_DOC_CHANGE", "X");
				this._bapiRfcFunction.SetValue("NO_CHECK", "X");
				this._bapiRfcFunction.SetValue("NO_POPUP", "X");
				this._bapiRfcFunction.SetValue("UPDATETASK", "");
				this._bapiRfcFunction.Invoke(this._destination);
				// Success and failure both come back as a string: either the RETURN value or the
				// exception message from the catch. Callers therefore compare text rather than
				// catching exceptions.
				returnString = this._bapiRfcFunction.GetString("RETURN");
			}
			catch (Exception e)
			{
				returnString = e.Message;
				Logger.ILogger.LogTraceProfile(Microsoft.Extensions.Logging.LogLevel.Trace, "Update Failed on Connection with error: " + returnString);
			}

			return returnString;
		}

		public override void GenerateRequiredSAPObjects()
		{
			this._bapiRfcFunction = this._destination.Repository.CreateFunction("ARCHIV_BARCODE_GLOBAL");
		}
	}
}
