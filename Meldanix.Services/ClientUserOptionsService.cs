using Meldanix.Core;
using Meldanix.Types;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "UserOptions" requests of its user options pages.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "UserOptions")]
	public class ClientUserOptionsService : ServiceClassBase
	{
		/// <summary>
		/// Changes the session user's password. A refused change is answered with the core's error
		/// name as ErrorCode (with the length bounds when it is too short or too long); a change
		/// made answers no ErrorCode.
		/// </summary>
		[ServiceMethod("ChangePassword")]
		[ServiceParameter("OldPassword", true, ServiceParameterDirection.In)]
		[ServiceParameter("NewPassword", true, ServiceParameterDirection.In)]
		[ServiceParameter("VerifyPassword", true, ServiceParameterDirection.In)]
		[ServiceParameter("ErrorCode", false, ServiceParameterDirection.Output)]
		[ServiceParameter("minPasswordLength", false, ServiceParameterDirection.Output)]
		[ServiceParameter("maxPasswordLength", false, ServiceParameterDirection.Output)]
		private void ChangePassword()
		{
			try
			{
				User.ChangePassword(Session, GetRequestProperty("OldPassword", string.Empty),
					GetRequestProperty("NewPassword", string.Empty), GetRequestProperty("VerifyPassword", string.Empty));
			}
			catch (MeldanixException ex)
			{
				SystemProperties properties = SystemProperties.GetSystemProperties(Session.DataSourceName);
				SoaResponse.AddParameter("ErrorCode", ex.ErrorCode);
				SoaResponse.AddParameter("minPasswordLength", properties.MinPasswordLength);
				SoaResponse.AddParameter("maxPasswordLength", properties.MaxPasswordLength);
			}
		}
	}
}
