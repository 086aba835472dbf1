/*
 * Maps an upload status keyword to a localized message for the file upload control.
 * GetErrorMessage compares the keyword against a fixed set, ignoring case, and returns a
 * StatusMessage that echoes the keyword as status with the matching text as msg.
 */
using System;
using System.Globalization;
using System.Web;

#nullable enable

namespace Meldanix.Controls.Web.FileUploadEnhanced
{
	/// <summary>
	/// Handles the status message for the FileUpload Control
	/// </summary>
	public static class UploadStatus
	{
		/// <summary>
		/// Returns an error message for a given error type.
		/// </summary>
		public static StatusMessage GetErrorMessage(string errorType)
		{
			StatusMessage msg = new StatusMessage();
			string errorString = "";

			// Despite the method name, success keywords such as successful and uploaded also map
			// to messages.
			if(InvariantEquals(errorType, "successful"))
			{
				errorString = Localize("STR_RC_IMPORTSUCCEEDED");
			}
			else if(InvariantEquals(errorType, "exceededmaxrequestlength"))
			{
				errorString = Localize("STR_RC_FAILEXCEEDBUFFER");
			}
			else if(InvariantEquals(errorType, "failfileformat"))
			{
				errorString = Localize("STR_RC_FAILFILEFORMAT");
			}
			else if(InvariantEquals(errorType, "failedfindingfile"))
			{
				errorString = Localize("STR_RC_FAILFINDINGFILE");
			}
			else if(InvariantEquals(errorType, "fileuploadfailed"))
			{
				errorString = Localize("STR_RC_UPLOADFAILED");
			}
			else if(InvariantEquals(errorType, "previewfailed"))
			{
				errorString = Localize("STR_RC_PREVIEWFAILED");
			}
			else if(InvariantEquals(errorType, "uploaded"))
			{
				errorString = Localize("STR_RC_UPLOADSUCCESSFUL");
			}
			else if(InvariantEquals(errorType, "commitsecondarycopiesfailed"))
			{
				errorString = Localize("STR_RC_COMMITSECONDARYCOPIESFAILED");
			}
			else if(InvariantEquals(errorType, "filenotaddedtomanagedfolder"))
			{
				errorString = Localize("STR_RC_RIM_ITEMS_NOT_AUTOFOLDERED");
			}
			else if(InvariantEquals(errorType, "filenotaddedtoreadinggroup"))
			{
				errorString = Localize("STR_RC_FAILEDADDTOREADINGGROUP");
			}
			else if (InvariantEquals(errorType, "documentlocked"))
			{
				errorString = Localize("STR_RC_IMPORT_ABORTED_DOCUMENT_LOCKED");
			}
			else if (InvariantEquals(errorType, "platterexception"))
			{
				errorString = Localize("STR_RC_PLATTERUNAVAILABLE");
			}

			// status is the caller's keyword as given, not normalized: "DocumentLocked" matches
			// the documentlocked branch yet status stays "DocumentLocked". An unrecognized keyword
			// gives an empty msg.
			msg.status = errorType;
			msg.msg = errorString;

			return msg;
		}

		/// <summary>
		/// Contains the status message for the File Upload control.
		/// </summary>
		public class StatusMessage
		{
			/// <summary>
			/// The status of the message
			/// </summary>
			public string status = "";

			/// <summary>
			/// The message to be displayed
			/// </summary>
			public string msg = "";
		}

		private static bool InvariantEquals(string a, string b)
		{
			// The invariant culture keeps matching independent of the server's culture. A null
			// errorType compares unequal to each keyword instead of throwing.
			return String.Compare(a, b, ignoreCase: true, CultureInfo.InvariantCulture) == 0;
		}

		/// <summary>
		/// Passes through to the shared LocalizeStrings instance, using the default escape type
		/// unless one is given.
		/// </summary>
		private static string Localize(string StringToLocalize, Applications.Web.EscapeType escapeType = default, params object[] formatValues)
		{
			return Applications.Web.MeldanixWebUtility.LocalizeStrings.Instance.Localize(StringToLocalize, escapeType, formatValues);
		}
	}
}
