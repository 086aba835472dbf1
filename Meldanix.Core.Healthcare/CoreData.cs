namespace Meldanix.Core.Healthcare
{
	/// <summary>
	/// The healthcare lists kept in the core cache, each with the number of its core CacheKey, so a
	/// value cast to CacheKey names the entry the list is stored under.
	/// </summary>
	public enum CoreData : long
	{
		AdmitTypeList = (long)CacheKey.HealthcareAdmitTypes,
		BannerList = (long)CacheKey.HealthcareBanners,
		ChartAccessReasonList = (long)CacheKey.HealthcareChartAccessReasons
	}
}
