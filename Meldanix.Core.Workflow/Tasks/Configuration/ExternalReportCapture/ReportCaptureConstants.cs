/*
 * Internal string keys for external report capture properties and settings.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalReportCapture
{
	static class ReportCaptureConstants
	{
		/// <summary>
		/// These property keys contain spaces and capitals, so a lookup must match them exactly,
		/// spaces included.
		/// </summary>
		public const string MRN_PROPERTY_NAME_KEY = "Medical Record Number";

		public const string ACCT_PROPERTY_NAME_KEY = "Account Number";
		
		public const string BATCH_ID_PROPERTY_NAME_KEY = "Batch ID";

		/// <summary>
		/// This key and the next are single camel-case words, unlike the spaced keys around them.
		/// </summary>
		public const string SELECTED_DOCUMENTS_PROPERTY_NAME = "SelectedDocumentTypes";

		public const string SELECTED_STATUS_TYPE_NAME = "SelectedStatusType";

		public const string FACILITY_NAME_PROPERTY_NAME_KEY = "Facility Name";

		public const string INPATIENT_ADMIT_TYPE_PROPERTY_NAME_KEY = "Inpatient Admit Type";

		public const string PRINTER_NAME_PROPERTY_NAME_KEY = "Printer Name";
	}
}
