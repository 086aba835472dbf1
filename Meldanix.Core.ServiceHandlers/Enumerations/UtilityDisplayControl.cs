/*
 * Ways a document can be displayed, stored as long and numbered from 0 in declared order.
 */
using System;

namespace Meldanix.Core.ServiceHandlers.Enumerations
{
	public enum UtilityDisplayControl : long
	{
		/// <summary>
		/// ActiveX is value 0, so an unset UtilityDisplayControl holds this obsolete member.
		/// </summary>
		[Obsolete("The ActiveX display control is no longer supported")]
		ActiveX,
		FileService,
		HtmlOnly,
		HtmlOnlyImageViewer,
		MarkupLanguage,
		Ole,
		BrowserPdf,
		PhysicalRecords,
		Media,
		IDOLDocument,
		Undefined,
		UnityForm,
		DicomUrl,
		Wopi,
        VNADicomUrl,
		MediaStream,
		EsriMap,
		CADForgeViewable,
		Pdf,
		CADForgeViewer,
		Collection,
		DicomViewer,
		EsriMapViewer,
		FormsViewer,
		FullText,
		HTMLAutoText,
		HtmlFullText,
		ImageViewHtml,
		Markup,
		MediaStreaming,
		MultiViewer,
		OleViewer,
		PdfViewer,
		VNADicomViewer,
		Web,
		WopiViewer,
		/// <summary>
		/// BrowserPDF and OleControl reuse the values of BrowserPdf and OleViewer, so ToString on
		/// such a value may print either name.
		/// </summary>
		BrowserPDF = BrowserPdf,
		OleControl = OleViewer,
	}
}
