using Meldanix.Public;

namespace Meldanix.Applications.Web.Client.Diagnostics
{
	/// <summary>
	/// Provides access to diagnostics services
	/// </summary>
	public static class DiagnosticsServices
	{
		/// <summary>
		/// Determines whether the specified user has permissions to perform diagnostics
		/// </summary>
		/// <param name="sessionID">Session to determine permissions for</param>
		/// <returns>True if the user has diagnostics permissions, false otherwise</returns>
		public static bool GetWebServerAdminPrivilege(string sessionID)
		{
			//get the permissions the user has
			IRequest request = MeldanixWebUtility.SoaAccessor.Instance.CreateRequest("ONBASE\\WEB", "DiagnosticsPermissions\\GetWebServerAdminPermission", sessionID);
			IResponse response = MeldanixWebUtility.SoaAccessor.Instance.ExecuteRequest(request);
			// Throws when the "permission" parameter is missing or is not "True" or "False". It
			// never returns false for such a response.
			return bool.Parse(response.Parameters.Values["permission"].ToString());
		}
	}
}
