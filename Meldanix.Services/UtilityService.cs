namespace Meldanix.Services
{
	/// <summary>
	/// The Utility provider's requests, addressed by method name alone ("Utility\GetSerializationContext").
	/// </summary>
	[ServiceClass(typeof(UtilityServiceProvider), "")]
	public class UtilityService : ServiceClassSkeleton
	{
		/// <summary>
		/// The request validation minimum of the server's configuration (Web.config's
		/// requestValidation minVersion) and its serialization flags, the same flags the optimized
		/// pipeline hands out. A client that gets a minimum of zero URL-encodes its requests;
		/// otherwise it takes the flags.
		/// </summary>
		[ServiceMethod("GetSerializationContext")]
		[ServiceParameter("minVersion", true, ServiceParameterDirection.Output)]
		[ServiceParameter("context", true, ServiceParameterDirection.Output)]
		private void GetSerializationContext()
		{
			SoaResponse.AddParameter("minVersion", (long)Configuration.Config.MinValidationVersion);
			SoaResponse.AddParameter("context", (long)Configuration.Config.SerializationContext.Flags);
		}
	}
}
