using Meldanix.ReportingDashboards.Shared.Services;
using System;
using System.Globalization;

namespace Meldanix.ReportingDashboards.Shared.Core.Services
{
	class DateTimeFormatInfoService : IDateTimeFormatInfoService
	{
		/// <summary>
		/// Gets the first day of the week for the current culture
		/// </summary>
		public DayOfWeek FirstDayOfWeek
		{
			get
			{
				// CurrentInfo follows the calling thread's culture, so results can differ per
				// request.
				return DateTimeFormatInfo.CurrentInfo.FirstDayOfWeek;
			}
		}

		/// <summary>
		/// Gets the name of the day of the week for the current culture
		/// </summary>
		/// <param name="dayOfWeek">The day of the week in question</param>
		public string DayOfWeekName(DayOfWeek dayOfWeek)
		{
			// The name is localized, e.g. Monday comes back in the current culture's language.
			return DateTimeFormatInfo.CurrentInfo.GetDayName(dayOfWeek);
		}
	}
}
