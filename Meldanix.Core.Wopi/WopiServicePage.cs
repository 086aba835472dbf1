namespace Meldanix.Core.Wopi
{
	/// <summary>
	/// Service page names a configured WOPI endpoint path can end in.
	/// </summary>
	public static class WopiServicePage
	{
		/// <summary>
		/// The service page of the legacy WOPI server, whose host page lies beside it.
		/// </summary>
		public const string LegacyServicePage = "WopiService.svc";
	}
}
