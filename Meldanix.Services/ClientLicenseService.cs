using Meldanix.Core.License;

namespace Meldanix.Services
{
	/// <summary>
	/// The web client's "License" requests.
	/// </summary>
	[ServiceClass(typeof(ClientServiceProvider), "License")]
	public class ClientLicenseService : ServiceClassBase
	{
		/// <summary>
		/// A client licence for the session (licence type 1, the only one the web client asks
		/// for): the licence manager gives the session's client product's licence or refuses.
		/// licenseReturnCode is 0 when the session holds the licence, 1 when it was refused.
		/// </summary>
		[ServiceMethod("AcquireLicense")]
		[ServiceParameter("licenseTypeCode", true, ServiceParameterDirection.In)]
		[ServiceParameter("licenseSubTypeCode", false, ServiceParameterDirection.In)]
		[ServiceParameter("licenseServiceCode", false, ServiceParameterDirection.In)]
		[ServiceParameter("licenseReturnCode", true, ServiceParameterDirection.Output)]
		private void AcquireLicense()
		{
			LicenseBase license = null;
			bool acquired = GetRequestProperty("licenseTypeCode", 0L) == 1L
				&& LicenseManager.GetLicenseManager(Session.DataSourceName).TryAcquireClientLicense(Session, ClientProductCode.None, out license);
			SoaResponse.AddParameter("licenseReturnCode", acquired ? 0L : 1L);
		}
	}
}
