/*
 * Builds a JavaScript config object for the client-side unload manager once per session, caches
 * its text in session state, and registers it on a page with an embedded script resource. Later
 * calls in the same session reuse the cached text.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Text;
using System.Web.UI;

namespace Meldanix.Applications.Web.WindowsManager
{
    public static class UnloadManagerHelper
    {

		public static string GenerateClientSideData()
		{
			HttpSessionState session = HttpContext.Current.Session;
			var umConfigAttributeName = "umConfig";

			StringBuilder script = new StringBuilder();
			// The literal key equals umConfigAttributeName, so this check and the later store and
			// read use one session entry.
			if (session["umConfig"] == null)
			{
				// Doubled braces become literal braces in the output, and {0} receives the module
				// enum JSON.
				script.AppendFormat(
					@"var __UnloadManagerConfig = {{ virtualRoot: $OB.clientConfig.virtualRoot,
					enums: {0},
					strings: DataAccess.Strings.Get([ 'STR_RC_GENERIC_CLOSING_INSTRUCTIONS', 'STR_RC_UNSAVED_INCOMPLETE', 'STR_RC_RETURN_TO_CLIENT', 'STR_RC_ACTION_REQUIRED', 'STR_RC_ATTENTION_ITEMS', 'STR_RC_AUTOSAVE_PROMPT', 'STR_RC_CONTINUE_LOGGING_OUT', 'STR_RC_CONTINUE', 'STR_RC_PROCEED_AND_DISCARD_WARNING', 'STR_RC_OK', 'STR_RC_CANCEL', 'STR_RC_STAY_ON_PAGE', 'STR_RC_LEAVE_PAGE'],
					null, false)}};",
					UnloadHandler.GetModuleEnumJson()
				);

				session[umConfigAttributeName] = script.ToString();
			}

			return Convert.ToString(session[umConfigAttributeName]);
		}

		public static void RegisterScripts(Page page)
		{
			// The final true wraps the text in script tags, and the type-plus-key pair lets the
			// block be registered only once per page.
			page.ClientScript.RegisterClientScriptBlock(typeof(UnloadHandler), "umConfig", GenerateClientSideData(), true);
			EmbeddedScripts.RegisterClientScriptResource(page, "Meldanix.Web.Resources.Scripts.UnloadManager.js");
		}
	}
}
