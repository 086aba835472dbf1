using System.Web;
using System.Web.UI;

namespace Meldanix.Applications.Web.UI
{
	/// <summary>
	/// Make a javascript prompt that emulates the Visual Basic Message Box functionality
	/// </summary>
	public class MessageBox
	{
		const string MESSAGE_SCRIPT = "<script language=\"javascript\">$OB.notification.alert('{0}')</script>";
		const string CUSTOM_SCRIPT = "<script language=\"javascript\">{0}(\"{1}\");</script>";
		private Page _parent;

		/// <summary>
		/// This method instantiates a message box.  
		/// </summary>
		/// <param name="parent">Parent page in which the message box resides.</param>
		public MessageBox(Page parent)
		{
			_parent = parent;
		}

		/// <summary>
		/// This method displays the message box, with an OK button. 
		/// </summary>
		/// <param name="message"> The text you want to promt the user with.</param>
		public void Show(string message)
		{
			// Both methods use the same script key, so only the first message registered on a page
			// is shown. The message is JavaScript-encoded to fit inside the single quotes.
			_parent.ClientScript.RegisterStartupScript(GetType(), "_message_popup", string.Format(MESSAGE_SCRIPT, HttpUtility.JavaScriptStringEncode(message)));
		}

		/// <summary>
		/// This method displays the message box, with an OK button. 
		/// </summary>
		/// <param name="message"> The text you want to promt the user with.</param>
		/// <param name="clientFunction"> The client side function to be called</param>
		public void ShowCustom(string message, string clientFunction)
		{
			// The message is encoded, but clientFunction is placed into the script as it is, so
			// callers must pass a plain function name.
			_parent.ClientScript.RegisterStartupScript(GetType(), "_message_popup", string.Format(CUSTOM_SCRIPT, clientFunction, HttpUtility.JavaScriptStringEncode(message)));
		}
	}
}
