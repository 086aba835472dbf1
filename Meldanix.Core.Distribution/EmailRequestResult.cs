using Meldanix.Logging;
using System.Collections.Generic;

namespace Meldanix.Core.Distribution
{
	/// <summary>
	/// Represents a result of calling Distribution Service distribution methods.
	/// </summary>
	public class EmailRequestResult
	{
		/// <summary>
		/// Email request object handles.
		/// </summary>
		public IReadOnlyCollection<long> RequestIDs { get; set; }

		/// <summary>
		/// Indicates if call was successful for any email distribution or not at all.
		/// </summary>
		public bool Success { get; internal set; }
	}
}
