namespace Meldanix.PlatterManagement.F3
{
	/// <summary>
	/// Class used as input for various ConversionService actions, used for optional inputs.
	/// </summary>
	public class ConversionOptionalInfo
	{
		/// <summary>
		///  Trace and span id involved in the request creating these logs. 
		/// This is any string data reused for other logs associated with this request.
		/// Try to use correlation same as Api/CVT usage to link to CVT request.
		/// If no data is provided, use trace() to create traceid logging info object, which includes start/end with linked id's
		/// </summary>
		public LoggingInfo LoggingInfo { get; set; }
	}
}
