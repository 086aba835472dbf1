using System;
using Meldanix.Core;
using Meldanix.Logging;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "Utility" requests.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "Utility")]
	public class ClientUtilityService : ServiceClassBase
	{
		/// <summary>
		/// The web server's health check: alive when the data source's system properties can be
		/// read, not alive when they cannot.
		/// </summary>
		[ServiceMethod("IsAlive")]
		[ServiceParameter("datasource", true, ServiceParameterDirection.In)]
		[ServiceParameter("IsAlive", true, ServiceParameterDirection.Output)]
		private void IsAlive()
		{
			bool alive;
			try
			{
				alive = SystemProperties.GetSystemProperties(GetRequestProperty("datasource", string.Empty)) != null;
			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex);
				alive = false;
			}
			SoaResponse.AddParameter("IsAlive", alive);
		}
	}
}
