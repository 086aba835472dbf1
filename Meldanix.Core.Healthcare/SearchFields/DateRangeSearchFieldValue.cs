/*
 * A date-range value for appointment searches whose Type always reads AppointmentDate. The
 * overload taking an AppointmentDateRangeType starts the range at today's midnight and sets the
 * end from the chosen window.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare.QueryFields;

namespace Meldanix.Core.Healthcare.SearchFields
{
	public class DateRangeSearchFieldValue : DateRangeQueryFieldValue
	{
		public DateRangeSearchFieldValue()
			: base()
		{
		}

		public override DateRangeQueryFieldType Type
		{
			get
			{
				return DateRangeQueryFieldType.AppointmentDate;
			}
		}

		public DateRangeSearchFieldValue(AppointmentDateRangeType type)
			: base()
		{
			FromDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);

			switch(type)
			{
				case AppointmentDateRangeType.Today:
					ToDate = DateTime.Now;
					break;
				case AppointmentDateRangeType.NextSevenDays:
					// Today counts as the first day, so adding six days covers seven; likewise 29
					// days covers thirty.
					ToDate = DateTime.Now.AddDays(6);
					break;
				case AppointmentDateRangeType.NextThirtyDays:
					ToDate = DateTime.Now.AddDays(29);
					break;
				default:
					break;
			}
			
		}
	}
}
