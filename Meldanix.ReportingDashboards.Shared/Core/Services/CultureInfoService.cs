namespace Meldanix.ReportingDashboards.Shared.Core.Services
{
	using System.Globalization;
	using Meldanix.ReportingDashboards.Shared.Services;

	/// <summary>
	/// Concrete implementation of ICultureInfoService
	/// </summary>
	class CultureInfoService : ICultureInfoService
	{
		/// <summary>
		/// Culture info for current culture
		/// </summary>
		public CultureInfo CurrentCulture
		{
			// Read on every call, so it follows the calling thread's culture at that moment.
			get { return CultureInfo.CurrentCulture; }
		}
	}
}
