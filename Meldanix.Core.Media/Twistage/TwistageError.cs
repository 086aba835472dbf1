/*
 * Turns a WebException from the media service into one readable line and writes it to both the
 * trace log and the error viewer. When the response is an HTTP protocol error carrying an
 * error_category header with a known code, the line shows that code and the text
 * GetTwistageErrorMessage maps it to. Otherwise it falls back to the HTTP status code and
 * description, and when there is no usable response it reports the WebExceptionStatus alone.
 */
using System.Net;
using System.Text;
using Meldanix.Diagnostics;
using Meldanix.Logging;

namespace Meldanix.Core.Media.Twistage
{
	public class TwistageError
	{
		public TwistageError()
		{
		}

		public static void WriteMessage(WebException webEx)
		{
			string theErrorCategory = string.Empty;
			string theErrorID = string.Empty;
			string theResponseErrorCategory = string.Empty;
			string theErrorMessage = string.Empty;
			StringBuilder aMessageBuffer = new StringBuilder();
			// Only protocol errors that carry a response have headers and an HTTP status to
			// report; timeouts, name resolution failures and other statuses go to the else branch.
			if(webEx.Response != null && webEx.Status == WebExceptionStatus.ProtocolError)
			{
				if(webEx.Response.Headers["error_category"] != null)
				{
					if(webEx.Response.Headers["error_id"] != null)
					{
						theErrorID		= webEx.Response.Headers["error_id"];
					}
					theResponseErrorCategory	= webEx.Response.Headers["error_category"];
					// Example: category 3009 gives "Media Server Error with code: 3009 and status:
					// Invalid license key."
					theErrorMessage	= GetTwistageErrorMessage(theResponseErrorCategory);
					if( (theErrorMessage != null) && (theErrorMessage.Length > 0))
					{
						aMessageBuffer.Append("Media Server Error with code: ");
						aMessageBuffer.Append(theResponseErrorCategory);
						aMessageBuffer.Append(" and status: ");
						aMessageBuffer.Append(theErrorMessage);
					}
				}
				// Runs when the header is absent or the code is unknown, since
				// GetTwistageErrorMessage then returns an empty string. For example, a 404
				// response appends the enum name NotFound, followed by the response's status
				// description.
				if((theErrorMessage == null) || (theErrorMessage.Length <= 0))
				{
					aMessageBuffer.Append("HTTP Request Error with code: ");
					aMessageBuffer.Append(((HttpWebResponse)webEx.Response).StatusCode);
					aMessageBuffer.Append(" and status: ");
					aMessageBuffer.Append(((HttpWebResponse)webEx.Response).StatusDescription);
				}
			}
			else
			{
				aMessageBuffer.Append("HTTP Response Error with status: ");
				// Appends the enum name, for example "HTTP Response Error with status: Timeout".
				aMessageBuffer.Append(webEx.Status.ToString());
			}
			string theMessage;
			theMessage = aMessageBuffer.ToString();
			
			// Write messages to error log and error viewer
			_traceWriter.WriteError(theMessage);
			ErrorViewerWriter.WriteMessage(theMessage);
		}
		
		/// <summary>
		/// Matches the code as an exact string, so "1001" is found but " 1001" is not; codes
		/// without a case, including 3008 and 7004, return an empty string rather than null.
		/// </summary>
		private static string GetTwistageErrorMessage(string errorCode)
		{
			string errorText = string.Empty;

			//Error Codes from Twistage API
			switch(errorCode)
			{
				case "1001":
					errorText = "Access denied."; break;
				case "1002":
					errorText = "The IP specified by the #{request.remote_ip} parameter is not allowed to make signature requests."; break;
				case "2001":
					errorText = "The system is currently undergoing maintenance; you will not be able to upload videos, modify profiles or change settings."; break;
				case "2002":
					errorText = "You have exceeded the maximum allowed signatures per minute. Please wait at least one minute before trying again."; break;
				case "2003":
					errorText = "Company trial period has expired."; break;
				case "2004":
					errorText = "Invalid signature."; break;
				case "2005" :
					errorText = "Your API signature has expired. Please request a new one and try again."; break;
				case "2006":
					errorText = "User is not authorized to access APIs."; break;
				case "2007":
					errorText = "User is not authorized to edit content."; break;
				case "2008":
					errorText = "User is not authorized to create content."; break;
				case "3001":
					errorText = "Must pass in a contributor."; break;
				case "3002":
					errorText = "No Company."; break;
				case "3003":
					errorText = "Company mismatch."; break;
				case "3004":
					errorText = "The library_id parameter is not valid when already using a Library-level key."; break;
				case "3005":
					errorText = "No format is given for the request payload."; break;
				case "3006":
					errorText = "Invalid request format."; break;
				case "3007":
					errorText = "Invalid upload request, no \"redirect\" url specified.  Please refer to our documentation for the proper embedded upload request."; break;
				//case 3008 does not exist.
				case "3009":
					errorText = "Invalid license key."; break;
				case "3010":
					errorText = "User has been locked due to too many incorrect login attempts.Please contact support to re-enable your account."; break;
				case "3011":
					errorText = "No library."; break;
				case "3012":
					errorText = "The file you have selected is an invalid file or in an unsupported format."; break;
				case "3013":
					errorText = "The file you have selected is bigger than %s bytes (the maximum allowed)."; break;
				case "3014":
					errorText = "In uploading, Error occured while validating video metadata other than size, duration, or format."; break;
				case "3015":
					errorText = "Duration has exceeded, the file you have selected is longer than the maximum allowed."; break;
				case "3016":
					errorText = "The parameter specified by #{k} is the wrong attribute."; break;
				case "3017":
					errorText = "Asset was not provided."; break;
				case "3018":
					errorText = "Format name parameter #{format_name} not found."; break;
				case "3019":
					errorText = "URL was not provided."; break;
				case "4001":
					errorText = "Invalid origin information."; break;
				case "4002":
					errorText = "No upload servers are available at this time; please check back soon."; break;
				case "4003":
					errorText = "Sorry, uploading is temporarily disabled; please check back soon."; break;
				case "7001":
					errorText = "Error processing video, please try the upload again."; break;
				case "7002": //Exceptionable
					errorText = "Could not complete upload as the origin not found at the interim period of upload."; break;
				case "7003":
					errorText = "Empty metadata set."; break;
				// case 7004 does not exist.
				case "7005":
					errorText = "Failed to get progress for the specified parameters #{@progress_url} and #{err.to_s}."; break;
				case "7006": //Exceptionable
					errorText = "Getting progress for the specified parameter #{@progress_url} timed out."; break;
				default :
					break;
			}
			return errorText;
		}
		
		/// <summary>
		/// Shared by every WriteMessage call; as a static field initializer it runs before the
		/// field is first used, so its position after the methods does not matter.
		/// </summary>
		static readonly ContextualTraceLogWriter _traceWriter =
			new ContextualTraceLogWriter(
				"None,",
				"Twistage API",
				"");
	}
}
