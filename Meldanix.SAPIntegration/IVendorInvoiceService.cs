/*
 * Declares a disposable contract that creates an invoice from an XML string, with three out
 * strings.
 */
namespace Meldanix.SAPIntegration
{
	using Meldanix.SAPIntegration.Common.SAPTypes;
	using System;

	public interface IVendorInvoiceService : IDisposable
	{
		string[] CreateInvoice(
			string xmlData,
			out string obj_Key,
			out string obj_Sys,
			out string obj_Type);
	}
}
