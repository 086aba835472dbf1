using Meldanix.ReportingDashboards.Shared.Services;
using System;

namespace Meldanix.ReportingDashboards.Shared.Core.Services
{
	/// <summary>
	/// Concrete implementation of the <see cref="IDateTimeService"/> interface
	/// </summary>
	class DateTimeService : IDateTimeService
	{
		/// <summary>
		/// The current time in the time zone configured on this server
		/// </summary>
		public DateTime Now { get { return DateTime.Now; } }

		/// <summary>
		/// Gets the current date of the local time zone
		/// </summary>
		public DateTime Today { get { return DateTime.Today; } }
	}
}
