using Meldanix.Core.License;
using Meldanix.Types;

namespace Meldanix.Core
{
	/// <summary>
	/// Handles license consumption requests by means of <see cref="LicenseManager"/>
	/// </summary>
	public static class DeferredLicenseUtility
	{
		/// <summary>
		/// Requests a client license consumption on this client's <see cref="Session.DataSourceName"/>
		/// </summary>
		/// <remarks>Generally, you should not call this method, licenses should be consumed by server processes in OnBase</remarks>
		/// <param name="session">The <see cref="Session"/> to consume a license for.</param>
		public static void ConsumeClientLicense( Session session )
		{
			LicenseManager licenseManager = LicenseManager.GetLicenseManager( session.DataSourceName );

			// A session that already holds an AppServer or ApplicationServer license does not take
			// a client license.
			if (!IsServerLicenseAcquired( session, licenseManager))
			{

				// This asks for every client product code at once, and LicenseManager decides
				// which of them is granted.
				licenseManager.AcquireClientLicense( session, ClientProductCode.AllClientProductCodes );
			}
		}

		private static bool IsServerLicenseAcquired(Session session, LicenseManager licenseManager)
		{
			return licenseManager.IsClientLicenseAcquired( session, ClientProductCode.AppServer ) ||
			       licenseManager.IsClientLicenseAcquired( session, ClientProductCode.ApplicationServer );
		}
	}
}
