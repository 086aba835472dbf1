namespace Meldanix.PlatterManagement.F3
{
	/// <summary>
	/// Object to contain logging info and be passed down to PM for start and end logging
	/// </summary>
	public class LoggingInfo
	{
		/// <summary>
		/// Trace and span id involved in the request creating these logs. 
		/// This is any string data reused for other logs associated with this request.
		/// In the experience api/cvt, this will be x-ms-correlation-id header.
		/// </summary>
		public string CorrelationId { get; set; }
	}
}
